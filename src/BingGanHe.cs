/*
 * On trigger contact, hides itself, then triggers UI and audio feedback, skipping any manager
 * singleton that is null.
 */
using UnityEngine;

public class BingGanHe : MonoBehaviour
{
	void  OnTriggerEnter (Collider player)
	{
		gameObject.SetActiveRecursively (false);
		
		if( UIManager.instance != null )
			UIManager.instance.CallPanelFunction( "GameRunPanel", "PlayBingGanAni", 1 );
		
		if( MusicManager.instance != null )
			MusicManager.instance.PlayCoin( );
		
		if( UIManager.instance != null && UIManager.instance.GetPanel("GameRunPanel") != null )
		{
			// DontRequireReceiver avoids an error when no panel script handles ShowGold50.
			UIManager.instance.GetPanel("GameRunPanel").SendMessage( "ShowGold50", this.gameObject, SendMessageOptions.DontRequireReceiver );
		}
	}
	
}
