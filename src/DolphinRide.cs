/*
 * On trigger contact, grants the dolphin ride prop, then deactivates itself.
 */
using UnityEngine;

public class DolphinRide : MonoBehaviour {
	
	void OnTriggerEnter (Collider other) {	
		PowerupManager.instance.GetRideDolphinProp();
	gameObject.SetActive(false);
	}
}
