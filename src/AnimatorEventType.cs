/// <summary>
/// Animation requests sent to the player, pet and driver models.
/// </summary>
public enum AnimatorEventType
{
    Jump,
    Roll,
    Turn_Left,
    Turn_Right,
    HighJump,
    Fall_To_Ground,
    Rise_To_Air,
    Hurt,
    Dead,
    Resurrection,
    Use_Skill,
    Need_Pet,
    Pet_Idle,
    Role_Idle,
    Mission_Success,
    Mission_Failed
}
