/*
 * Moves a linked rainbow onto a target point when newPos is called.
 */
using UnityEngine;

public class GetrainbowPoint : MonoBehaviour {

	public Transform Rainbow=null;
	public Transform Point=null;
	
	public scenes SceneID;
	
	Getrainbow_Scene_Spc getrainbow_Scene_Spc;
	
	
	void Awake () {
		if(Rainbow){
			getrainbow_Scene_Spc=Rainbow.gameObject.GetComponent<Getrainbow_Scene_Spc>();
		}
	}
	
	void OnBecameVisible()
	{
	}
	
	public void newPos(){
		if(Rainbow&&Point){
			Rainbow.position=Point.position;
			// Resets the base height, or the rainbow's Update would keep bobbing around the old
			// one.
			getrainbow_Scene_Spc.NowH=Point.position.y;
		}
	}

}
