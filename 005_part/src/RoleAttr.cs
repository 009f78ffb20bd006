/// <summary>
/// A role's row of data/roleConfig: RoleModel's texts (ID = role item id), its prices and, per level (index = level - 1),
/// its upgrade cost and bonuses.
/// </summary>
public class RoleAttr : RoleModel
{
    public int unlockPayConfigId;
    public int maxUpgradePayConfigId;
    // Coins to rise from level i + 1 to level i + 2.
    public int[] upgradeCoins;
    // Fractions added to the time of magnet, shield and shark ride, and to the shark ride alone.
    public float[] propTimeAdd;
    public float[] rideSharkTimeAdd;
    // Free revives in one run.
    public int[] freeRevive;
}
