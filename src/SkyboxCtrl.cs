/*
 * Moves this object to the player's position every frame, after all Update calls have run.
 */
using UnityEngine;
public class SkyboxCtrl : MonoBehaviour
{
    public Transform tr;
    void Start()
    {
        tr = transform;
    }
    void LateUpdate()
    {
        tr.position = PlayerControl.Instance.trans.position;
    }
}
