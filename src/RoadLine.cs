using UnityEngine;

/// <summary>
/// Path points along a road piece, for the creatures that swim along it (MoveObstaclesCtrl looks it up on its parents).
/// </summary>
public class RoadLine : MonoBehaviour
{
    [System.Serializable]
    public class ScenePoints
    {
        public Transform[] Points;
    }

    public ScenePoints ScenesPoint;
}
