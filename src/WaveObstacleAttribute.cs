using UnityEngine;

/// <summary>
/// Floats an obstacle in place: its model (first child, else itself) bobs up and down, out of step with its
/// neighbours as TresureBox bobs.
/// </summary>
[System.Serializable]
public class WaveObstacleAttribute : ObstacleAttribute
{
    public float height = 0.3f;
    public float speed = 2f;

    Transform model;
    float baseY;

    public override void Init(Transform tr)
    {
        Self = tr;
        model = tr.childCount > 0 ? tr.GetChild(0) : tr;
        baseY = model.localPosition.y;
    }

    public void Update()
    {
        Vector3 p = model.localPosition;
        p.y = baseY + Mathf.Sin((Time.time + Self.position.x + Self.position.z) * speed) * height;
        model.localPosition = p;
    }
}
