using UnityEngine;

public class FlyerProp : MonoBehaviour {
	
	/// <summary>
	/// Holds a bone position for other scripts; this component does no work itself.
	/// </summary>
	public Transform flyerBonePos;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}	
}
