/*
 * Any collider entering this trigger makes the rainbow manager exit the road; nothing is filtered.
 */
using UnityEngine;

public class ExitRainbowRoad : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		RainbowManger.instance.ExitRainbowRoad();
	}
}
