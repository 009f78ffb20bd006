/*
 * Produces a decaying random camera jitter and writes it into CameraFollow.shakeOffset every
 * frame. ShakeCamera and its presets set the intensity and duration, and Update evaluates the
 * amplitude curve over normalized time. When no shake is active, Update writes a zero offset.
 */
using UnityEngine;

public class CameraShakeEffects : MonoBehaviour 
{
	private const int HQ_MAX_SMOOTHNESS_FRAMES = 2;
	private const int LQ_MAX_SMOOTHNESS_FRAMES = 1;

    public AnimationCurve shakeAmplitudeCurve;
    public AnimationCurve distanceAmplitudeCurve;

    private float timeCounter = 0;
    private float shakeLength = 0;
    private float shakeIntensity = 0;

    public int interpolationFrames = 1;
    private bool shaking = false;

    CameraFollow cam;

    Vector3 target;
	Vector3 tVel;
	
    void Start()
    {
        cam = gameObject.GetComponent<CameraFollow>();
    }

    public void HeavyCameraShake(float length)
    {
        // Example: a camera 50 units from the origin gives a curve input of 50/200 = 0.25.
        ShakeCameraByDistance(Vector3.zero, 200f, 1f, length);
    }

    public void MediumCameraShake(float length)
    {
        ShakeCamera(.75f, length, true);
    }

    public void LightCameraShake(float length)
    {
        ShakeCamera(0.2f, length, true);
    }

    public void ShakeCamera(float intensity, float length, bool vibrate = true)
    {
        shaking = true;
        this.shakeIntensity = intensity;
        this.shakeLength = length;
        // A new shake restarts from the beginning and replaces any shake in progress.
        timeCounter = 0;
    }

    public void ShakeCameraByDistance(Vector3 source, float maxDistance, float intensity, float length)
    {
        float situationalMultiplier = Mathf.Clamp01((transform.position - source).magnitude / maxDistance);
        situationalMultiplier = distanceAmplitudeCurve.Evaluate(situationalMultiplier);

        ShakeCamera(intensity * situationalMultiplier, length, true);
    }

    void Update()
    {
        if (shaking)
        {
            timeCounter += Time.deltaTime;
            // The curve input is elapsed time over length, which goes from 0 to 1 over the shake.
            float shakeValue = shakeIntensity * shakeAmplitudeCurve.Evaluate(timeCounter / shakeLength);
            var dt = Time.deltaTime * 2f;
			// A new random point on the unit sphere is chosen each frame and smoothed over twice
			// the frame time, which softens the jitter.
			target = Vector3.SmoothDamp(target, Random.onUnitSphere * shakeValue, ref tVel, dt);
			// The frame that ends the shake still writes its offset; the offset is zeroed on the
			// next frame.
			if (timeCounter > shakeLength)
            {
                shaking = false;
            }

            cam.shakeOffset = target;

        }
        else
            cam.shakeOffset = Vector3.zero;
    }
}
