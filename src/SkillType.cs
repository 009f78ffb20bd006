/// <summary>
/// Skill kinds. Values match the Use_Skill animation ids; pet skills are pet id + 1 (1..4).
/// </summary>
public enum SkillType
{
    NONE = 0,
    GrowUp = 1,
    MAGNET = 2,
    SPEEDUP = 3,
    FLY_BY_PET = 4,
    CLEANOBSTACLE = 5,
    SHIELD = 6,
    OBSTACLE_TO_GOLD = 7,
    FLY_BY_ITEM = 8,
    RIDE_DRIVER = 9
}
