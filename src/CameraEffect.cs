using UnityEngine;

/// <summary>
/// Water drops over the camera for a second when the boat meets spray (obstacles, springboards, bombs, falls).
/// </summary>
public class CameraEffect : MonoBehaviour
{
    public void CamEffect()
    {
        LTUIInterface.instance.ShowWaterView(1f);
    }
}
