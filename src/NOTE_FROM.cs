/// <summary>
/// Action that led to a notice panel.
/// </summary>
public enum NOTE_FROM
{
    OPEN_GAME_CENTER,
    GET_RANK_DATA,
    OPEN_RANK
}
