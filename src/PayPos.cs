/// <summary>
/// Place logged with a pay intent.
/// </summary>
public enum PayPos
{
    AD,
    GAMEUI_OPEN_EGG,
    PET_UP_GRADE,
    PAY_POS_EVOLVE_PET_FRIGMENT
}
