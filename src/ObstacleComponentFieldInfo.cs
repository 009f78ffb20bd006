/*
 * Turns a placed obstacle into a plain serializable record so an obstacle group layout can be
 * saved and rebuilt. CreateObstacleComponentInfo reads the obstacle's local transform, its
 * random-show settings, the move data that matches its type, its trigger data, its direction flags
 * and its AI type. Only two-point movers and curve movers fill the move fields. Other types keep
 * the field defaults. The two non-serialized flags are not saved and only track one run of the
 * layout.
 */
using UnityEngine;

/// <summary>
/// The saved placement of one obstacle in an ObstacleGroup layout: what ObstacleComponent.Deserialize and the move
/// attributes read back. Defaults are those of MoveObstacleAttribute and TriggerResultData.
/// </summary>
[System.Serializable]
public class ObstacleComponentFieldInfo
{
    public int obstacleID;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public bool random;
    public float randomRate;

    // Run state of the layout: the show decision was made / the obstacle is not (or no longer) shown.
    [System.NonSerialized]
    public bool isSpawned;
    [System.NonSerialized]
    public bool isHide;

    // Two-point and curve movers
    public Vector3 moveStart;
    public Vector3 moveEnd;
    public Vector3 PointB = new Vector3(0, 0, -2);
    public float moveSpeed = 3f;
    public float rotationSmooth = 5f;
    public float activeDistance = 50;
    public bool isLoop = true;
    public Vector3[] splinePoints = new Vector3[0];

    // Trigger results (bounce points are local to the obstacle)
    public Vector3 bounceTarget;
    public Vector3 bounceStart;
    public float flySpeed = 15;
    public float upSpeed = 15;
    public float gravity = 15;
    public float accTime = 0.7f;

    public bool up;
    public bool down;
    public bool left;
    public bool right;
    public AIType aiType;

    /// <summary>
    /// The transform values are local, so a rebuilt obstacle sits in the same place relative to its
    /// group's parent wherever the group is spawned.
    /// </summary>
    public static ObstacleComponentFieldInfo CreateObstacleComponentInfo(ObstacleComponent obstacle)
    {
        ObstacleComponentFieldInfo info = new ObstacleComponentFieldInfo();
        info.obstacleID = obstacle.obstacleID;
        info.localPosition = obstacle.transform.localPosition;
        info.localRotation = obstacle.transform.localRotation;
        info.localScale = obstacle.transform.localScale;
        info.random = obstacle.random;
        info.randomRate = obstacle.randomRate;
        // For a static or floating obstacle, this branch and the next are skipped, so moveStart
        // and moveEnd stay zero, moveSpeed stays 3, activeDistance stays 50 and splinePoints stays
        // empty.
        if (obstacle.type == ObstacleType.两点移动)
        {
            MoveObstacleAttribute move = obstacle.moveObstacleAttribute;
            info.moveStart = move.pointA;
            info.moveEnd = move.pointB;
            info.PointB = move.PointB;
            info.moveSpeed = move.Speed;
            info.rotationSmooth = move.RoationSmooth;
            info.activeDistance = move.ActiveDistance;
            info.isLoop = move.isLoop;
        }
        else if (obstacle.type == ObstacleType.曲线移动)
        {
            // Curve movers reuse moveSpeed, rotationSmooth, activeDistance and isLoop from the
            // two-point fields, but leave moveStart, moveEnd and PointB at their defaults.
            SplineObstacleAttribute spline = obstacle.splineObstacleAttribute;
            info.splinePoints = spline.points;
            info.moveSpeed = spline.speed;
            info.rotationSmooth = spline.RoationSmooth;
            info.activeDistance = spline.ActiveDistance;
            info.isLoop = spline.isLoop;
        }
        TriggerResultData data = obstacle.triggerData;
        // When no bounce transform is set, the saved point stays Vector3.zero.
        if (data.bounceTarget != null)
            info.bounceTarget = data.bounceTarget.localPosition;
        if (data.bounceStart != null)
            info.bounceStart = data.bounceStart.localPosition;
        // The trigger speeds, gravity and timing below, the direction flags and aiType are copied
        // for every obstacle type.
        info.flySpeed = data.flySpeed;
        info.upSpeed = data.upSpeed;
        info.gravity = data.gravity;
        info.accTime = data.accTime;
        info.up = obstacle.up;
        info.down = obstacle.down;
        info.left = obstacle.left;
        info.right = obstacle.right;
        info.aiType = obstacle.aiType;
        return info;
    }
}
