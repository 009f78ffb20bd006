using UnityEngine;

/// <summary>
/// Wrap mode and speed to play an animation clip with.
/// </summary>
[System.Serializable]
public class animValue
{
    public WrapMode wrapMode = WrapMode.ClampForever;
    public float speed = 1.0f;
}
