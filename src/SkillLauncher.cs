/// <summary>
/// Who started a skill.
/// </summary>
public enum SkillLauncher
{
    NONE,
    PLAYER,
    PET
}
