using UnityEngine;

/// <summary>
/// A star stamped on: it shrinks from startScale to full size; when it lands, the panel above it
/// gets ShowStarBomb with the star.
/// </summary>
public class LTStarAnima : LTAnimation
{
    public float startScale = 2f;

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.one * Mathf.Lerp(startScale, 1f, t);
        if (t >= 1f) SendMessageUpwards("ShowStarBomb", transform, SendMessageOptions.DontRequireReceiver);
    }
}
