/*
 * Spins the object 500 degrees per second: about local -z when Mode is 1, about local y when Mode
 * is 2.
 */
using UnityEngine;

public class ShipMotor : MonoBehaviour 
{
	public int Mode = 2;
	private Transform Self;
	void Start ( )
	{
		Self = transform;
	}
	
	void Update ()
	{
		if(Mode == 1)Self.Rotate(-Vector3.forward * Time.deltaTime * 500);
		if(Mode == 2)Self.Rotate(Vector3.up * Time.deltaTime * 500);
		
	}
}
