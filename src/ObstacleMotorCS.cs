using UnityEngine;

/// <summary>
/// A stand-alone two-point mover for spawned objects (MoveObjectSpawn): moves its first child between itself and
/// PointB with the fields and the logic of MoveObstacleAttribute, which it holds.
/// </summary>
public class ObstacleMotorCS : MonoBehaviour
{
    public MoveObstacleAttribute motor;

    public Vector3 PointA { get { return motor.PointA; } set { motor.PointA = value; } }
    public Vector3 pointA { get { return motor.pointA; } set { motor.pointA = value; } }
    public Vector3 PointB { get { return motor.PointB; } set { motor.PointB = value; } }
    public Vector3 pointB { get { return motor.pointB; } set { motor.pointB = value; } }
    public float Speed { get { return motor.Speed; } set { motor.Speed = value; } }
    public float MinDis { get { return motor.MinDis; } set { motor.MinDis = value; } }
    public float RoationSmooth { get { return motor.RoationSmooth; } set { motor.RoationSmooth = value; } }

    void OnEnable()
    {
        motor.Init(transform, transform.childCount > 0 ? transform.GetChild(0) : null);
        motor.Reset();
    }

    void Update()
    {
        motor.Update();
    }
}
