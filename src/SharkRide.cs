/*
 * Any trigger contact grants the shark-ride prop and deactivates this object.
 */
using UnityEngine;

public class SharkRide : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        PowerupManager.instance.GetRideSharkProp();
        gameObject.SetActive(false);
    }
}
