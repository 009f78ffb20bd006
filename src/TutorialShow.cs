/*
 * On first trigger contact since being enabled, shows the tutorial for its gesture and click
 * target; re-enabling allows it again.
 */
using UnityEngine;

public class TutorialShow : MonoBehaviour {
	
	public Gesture gesture = Gesture.None;
	
	//点击目标
	public GameObject clickTarget;
	[HideInInspector]
	public bool isTriggered;
	
	
	void OnEnable()
	{
		
		isTriggered = false;
		
	}

	void OnTriggerEnter(Collider other)
	{
		
		if (!isTriggered)
		{
			isTriggered = true;
		
			TutorialManager.instance.ShowTutorial(gesture,clickTarget);
		
		}
		
		
	}
	
	
}
