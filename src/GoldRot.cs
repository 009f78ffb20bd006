using UnityEngine;

public class GoldRot : MonoBehaviour {
	public Gold gold;
	Transform Self;

public int Speed=200;
	// Use this for initialization
	void Start () {
	Self=transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins at twice Speed, so 200 gives 400 degrees per second.
		Self.Rotate(Vector3.up*Time.deltaTime*Speed*2, Space.World);
	}
	
	void OnBecameVisible()
	{
	
		this.enabled = true;
	}
	
	void OnBecameInvisible()
	{
		
		this.enabled=false;
	}
}
