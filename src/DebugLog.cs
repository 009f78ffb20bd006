/*
 * Each GUI pass draws a top-left label showing the current ground's obstacle name, an underscore
 * and that ground's move speed, once a ground manager and current ground exist.
 */
using UnityEngine;

public class DebugLog : MonoBehaviour {

	private GroundManager groundManager;

	// Use this for initialization
	void Start () {

	}

	void OnGUI() {
		// Retried each pass until the singleton is found, then cached.
		if(groundManager == null)
			groundManager = GroundManager.instance;
		if(groundManager != null && groundManager.curGround != null)
		{
			Obstacles obstacles = groundManager.curGround.GetComponent<Obstacles>();
			if(obstacles != null)
			{
				GUI.skin.label.fontSize = 35;
				string str = obstacles.GetObstacleName();
				str += "_" + GroundManager.instance.curGround.GetComponent<Ground>().moveSpeed;
				GUI.Label(new Rect(0, 0, 800, 100), str);
			}
		}
	}
}
