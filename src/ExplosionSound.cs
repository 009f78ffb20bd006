/*
 * Plays the bomb sound once on Awake, only while music is on.
 */
using UnityEngine;

//玩家爆炸音效
public class ExplosionSound : MonoBehaviour {
	
	void Awake () {
		if( MusicManager.instance != null && MusicManager.instance.IsMusicOn  )
		{	
				MusicManager.instance.PlayBomb( );
		}
	}
	
}
