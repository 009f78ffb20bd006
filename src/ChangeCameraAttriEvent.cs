/*
 * Camera change request in two forms: a shift angle with a position delta, or a shift angle with
 * height and distance multipliers and an optional look height.
 */
using UnityEngine;

public class ChangeCameraAttriEvent : GameEvent
{
    public const string Name = "CHANGE_CAMERA_ATTRI_EVT";
    
    public float shiftAngle;
    public Vector3 delta;
    public float heightMulti;
    public float distanceMulti;
    public float lookHeight;

    /// <summary>
    /// Leaves both multipliers and the look height at zero.
    /// </summary>
    public ChangeCameraAttriEvent(float shiftAngle, Vector3 delta) : base (Name)
    {
        this.shiftAngle = shiftAngle;
        this.delta = delta;
    }
    
    public ChangeCameraAttriEvent(float shiftAngle, float heightMulti, float distanceMulti, float lookHeight = 0) : base (Name)
    {
        this.shiftAngle = shiftAngle;
        this.heightMulti = heightMulti;
        this.distanceMulti = distanceMulti;
        this.lookHeight = lookHeight;
    }
}
