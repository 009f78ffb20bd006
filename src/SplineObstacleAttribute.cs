using UnityEngine;

/// <summary>
/// Moves an obstacle's child along a smooth curve through points local to the obstacle, at speed units per second;
/// with isLoop it turns back at each end, else it stops at the last point.
/// </summary>
[System.Serializable]
public class SplineObstacleAttribute : ObstacleAttribute
{
    public Transform child;
    public Vector3[] points = new Vector3[0];
    public float speed = 3f;
    public bool isLoop = true;
    public float RoationSmooth = 5f;
    public float ActiveDistance = 50;

    float pos;
    int dir = 1;

    public void Init(Transform self, Transform child)
    {
        Self = self;
        this.child = child;
        Reset();
    }

    public void Deserialize(ObstacleComponentFieldInfo obsInfo, Transform tr)
    {
        Self = tr;
        points = obsInfo.splinePoints;
        speed = obsInfo.moveSpeed;
        RoationSmooth = obsInfo.rotationSmooth;
        ActiveDistance = obsInfo.activeDistance;
        isLoop = obsInfo.isLoop;
    }

    public void Reset()
    {
        pos = 0;
        dir = 1;
        if (child != null && points.Length > 0)
            child.position = Self.TransformPoint(points[0]);
    }

    public void Update()
    {
        if (child == null || points.Length < 2)
            return;
        int last = points.Length - 1;
        int seg = Mathf.Min((int)pos, last - 1);
        pos += dir * speed * Time.deltaTime / Mathf.Max(Vector3.Distance(points[seg], points[seg + 1]), 0.01f);
        if (pos >= last)
        {
            pos = last;
            dir = isLoop ? -1 : 0;
        }
        else if (pos <= 0)
        {
            pos = 0;
            dir = 1;
        }
        Vector3 target = Self.TransformPoint(PointAt(pos));
        Vector3 step = target - child.position;
        child.position = target;
        if (step != Vector3.zero && RoationSmooth > 0)
            child.rotation = Quaternion.Lerp(child.rotation, Quaternion.LookRotation(step), Time.deltaTime * RoationSmooth);
    }

    // Catmull-Rom through the points; the missing neighbour at each end is the end point itself.
    Vector3 PointAt(float u)
    {
        int last = points.Length - 1;
        int i = Mathf.Min((int)u, last - 1);
        float t = u - i;
        Vector3 p0 = points[Mathf.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Mathf.Min(i + 2, last)];
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
    }

    public void DrawGizmos(Transform tr)
    {
        for (int i = 0; i + 1 < points.Length; i++)
            Debug.DrawLine(tr.TransformPoint(points[i]), tr.TransformPoint(points[i + 1]), Color.yellow);
    }
}
