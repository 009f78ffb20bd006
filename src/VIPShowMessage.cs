/// <summary>
/// One VIP tier, a row of data/vip (row 0 is the player without VIP).
/// </summary>
public class VIPShowMessage
{
    public string levelName;
    public string vipNameSpriteName;
    public string iconName;
    // The charge that buys this tier.
    public int chargeId;
    public bool permanentPhysical;
}
