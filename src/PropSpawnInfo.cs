/*
 * A serialisable record of a prop's local transform, collider radius, spawn ID, duration and
 * showRate, filled and read by PropSpawn.
 */
using UnityEngine;

[System.Serializable]
public class PropSpawnInfo
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public int spawnID;
    public float duration;
    public float colliderRadius = 1;
    public float showRate = 1;
}
