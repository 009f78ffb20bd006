/*
 * Trigger zone: when the collider tagged Player enters, it broadcasts its shift angle, multipliers
 * and look height as a ChangeCameraAttriEvent, which CameraFollow takes as new easing targets,
 * unless a level-mode level is already complete.
 */
using UnityEngine;

public class ChangeCameraAttri : MonoBehaviour {
    public float shiftAngle = 30;
	public float disMulti;
	public float heightMulti;
	public float lookHeight;
	
	public Vector3 delta;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" )
		{
            if (GameControl.instance != null		//GameControl==null用于测试，自己可以将其拖到需要回到原视角的地方。
				    && GameControl.instance.isLevelMode 
					&& LevelModelManager.Instance != null
					&& LevelModelManager.Instance.isComplete) //龙珠刷新，但是是完成的情况下，不允许角色恢复原视角。
            {
            	
            }
            else{
            	
		    	GameEventDispatcher.dispatcherEvent(this, new ChangeCameraAttriEvent(shiftAngle, heightMulti, disMulti, lookHeight));
            	
            	
            }
		}
	}
}
