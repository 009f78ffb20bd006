/*
 * Same pickup flow as BingGanHe but passes 2 to PlayBingGanAni: hides itself on contact, then
 * plays UI and coin feedback, skipping null managers.
 */
using UnityEngine;

public class HanBao : MonoBehaviour
{
	void  OnTriggerEnter (Collider player)
	{
		gameObject.SetActiveRecursively (false);
		
		if( UIManager.instance != null )
			UIManager.instance.CallPanelFunction( "GameRunPanel", "PlayBingGanAni", 2 );
		
		if( MusicManager.instance != null )
			MusicManager.instance.PlayCoin( );
		

		
		if( UIManager.instance != null && UIManager.instance.GetPanel("GameRunPanel") != null)
		{
			UIManager.instance.GetPanel("GameRunPanel").SendMessage( "ShowGold50", this.gameObject, SendMessageOptions.DontRequireReceiver );
		}
	}
	
}
