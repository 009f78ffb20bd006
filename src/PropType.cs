/// <summary>
/// Props used from the game UI; FIRE is the magnet.
/// </summary>
public enum PropType
{
    FIRE,
    PROTECT,
    RIDE_DRIVER
}
