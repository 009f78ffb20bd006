using UnityEngine;

/// <summary>
/// The cameras' damping helpers: the same as Mathf.SmoothDamp and Quaternion.RotateTowards.
/// </summary>
public static class MathUtils
{
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
    {
        return Mathf.SmoothDamp(current, target, ref currentVelocity, smoothTime);
    }

    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
    {
        return Quaternion.RotateTowards(from, to, maxDegreesDelta);
    }
}
