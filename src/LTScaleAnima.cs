using UnityEngine;

/// <summary>
/// Grows the object from nothing to full size.
/// </summary>
public class LTScaleAnima : LTAnimation
{
    protected override void Sample(float t)
    {
        transform.localScale = Vector3.one * t;
    }
}
