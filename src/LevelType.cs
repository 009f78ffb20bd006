/// <summary>
/// Goal of a challenge level; ModelLevelMessage.levelType holds the value.
/// </summary>
public enum LevelType
{
    Crystal,
    CrystalLimitTime,
    Stone,
    Distance,
    Time,
    NPCTime,
    NPC,
    NpcCollection,
    PickupType,
    ObstacleType,
    躲避,
    道具
}
