/*
 * Abstract base class whose empty virtual hooks cover init, per-frame logic, becoming visible and
 * gizmo drawing.
 */
using UnityEngine;

public abstract class ObstacleAttribute
{
    public Transform Self;

    public virtual void Init(Transform tr)
    {
    }

    public virtual void Logic()
    {
    }

    public virtual void OnBecameVisible()
    {
    }

    public virtual void DrawGizmos()
    {
    }
}
