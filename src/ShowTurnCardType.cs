/// <summary>
/// Why the turn-card panel is shown.
/// </summary>
public enum ShowTurnCardType
{
    Failure
}
