/*
 * Moves a child transform back and forth between two world points and eases its rotation toward
 * one of them. The points are rebuilt every frame from the owner transform, so the path follows
 * the owner as it moves or turns. Init stores the owner and child and puts the child at the
 * owner's position, Update must run each frame to advance it, Deserialize loads the tuning values,
 * and Reset restarts travel toward the far point.
 */
using UnityEngine;

[System.Serializable]
public class MoveObstacleAttribute {
    public Transform Self;
    public Transform child;
    public Vector3 PointA=new Vector3(0, 0, 2);
    /// <summary>
    /// Local offset from the owner: Update rotates it by Self.rotation and adds Self.position, so
    /// an unrotated owner at (0,0,10) gives pointB (0,0,8).
    /// </summary>
    public Vector3 PointB = new Vector3(0, 0, -2);
    public Vector3 pointA;
    public Vector3 pointB;
    public float Speed = 3f;
    /// <summary>
    /// Compared squared against sqrMagnitude, so 0.2 means an arrival radius of 0.2 (0.04 squared).
    /// </summary>
    public float MinDis = 0.2f;
    public bool isLoop = true;
    public float RoationSmooth = 5f;
    public float ActiveDistance = 50;

    /// <summary>
    /// False while the child heads to pointB, true while it heads back to pointA.
    /// </summary>
    bool A_B = false;
    float dis;
    /// <summary>
    /// Cleared when a non-looping child reaches pointB; only Reset sets it again.
    /// </summary>
    bool enableMove = true;
    Vector3 toTarget;
    Quaternion targetRotation;

    public void DrawGizmos()
    {
        if (child)
        {
            Debug.DrawLine(pointA, pointB, Color.yellow);
        }
    }

    public void Update()
    {
        if (!enableMove) return;
        if (child)
        {
            // pointA is always the owner's current position, so the near end of the path is the
            // owner itself.
            pointA = Self.position; ;
            pointB = Self.rotation * PointB + Self.position;
            if (!A_B)
            {
                // The step has a fixed length of Speed*deltaTime, e.g. 3 * 0.02 s = 0.06 units per
                // frame, whatever the remaining distance.
                child.Translate((pointB - child.position).normalized * Speed * Time.deltaTime, Space.World);
                dis = (pointB - child.position).sqrMagnitude;
                if (dis < MinDis * MinDis)
                {
                    if (isLoop) { A_B = true; }
                    else { enableMove = false; }
                }
            }
            else
            {
                child.Translate((pointA - child.position).normalized * Speed * Time.deltaTime, Space.World);
                dis = (pointA - child.position).sqrMagnitude;
                if (dis < MinDis * MinDis) { A_B = false; }
            }
            toTarget = (A_B ? pointB : pointA) - child.position;
            // LookRotation on a zero vector is skipped. In that case targetRotation keeps its previous
            // facing.
            if (toTarget != Vector3.zero)
                targetRotation = Quaternion.LookRotation(toTarget.normalized);

            // A value of 0 or below leaves the rotation untouched; otherwise the blend factor is
            // deltaTime*RoationSmooth, e.g. 0.02 * 5 = 0.1 per frame.
            if (RoationSmooth > 0)
                child.rotation = Quaternion.Lerp(child.rotation, targetRotation, Time.deltaTime * RoationSmooth); 
 
        }
    }

    public void OnBecameVisible()
    {
        // Snaps the child back to pointA without changing the travel direction in A_B.
        child.position = Self.position;
    }

    public void Deserialize(ObstacleComponentFieldInfo obsInfo)
    {
        // These two points only last until the next Update with a child, which rebuilds them from
        // Self.
        pointA = obsInfo.moveStart;
        pointB = obsInfo.moveEnd;
        PointB = obsInfo.PointB;
        Speed = obsInfo.moveSpeed;
        RoationSmooth = obsInfo.rotationSmooth;
        ActiveDistance = obsInfo.activeDistance;
        isLoop = obsInfo.isLoop;
    }

    public void Init(Transform tr, Transform child)
    {
        Self = tr;
        this.child = child;
        if (child)
        {
            // The start position equals pointA, so travel begins at the near end heading to
            // pointB.
            child.position = Self.position;
        }
    }

    public void Reset()
    {
        A_B = false;
        enableMove = true;
    }

}
