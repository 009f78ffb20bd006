using UnityEngine;

/// <summary>
/// Rival settings of a chase or NPC level (on the GroundManager children "Parameter1..6" and
/// "Level<id>"): the run distance at which the rival shows, the distance at which it starts riding,
/// and its prefab (null keeps NPCManager.NPCPrefab).
/// </summary>
public class LevelInfo : MonoBehaviour
{
    public float npcShowDistance = 200;
    public float npcRideDistance;
    public GameObject prefab;
}
