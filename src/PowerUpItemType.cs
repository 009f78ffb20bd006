/// <summary>
/// Ride power-up currently held.
/// </summary>
public enum PowerUpItemType
{
    None,
    Shark,
    Dolphin
}
