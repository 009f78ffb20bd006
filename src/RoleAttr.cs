/// <summary>
/// A role's row of data/roleConfig: RoleModel's texts (ID = role item id), its prices and, per level (index = level - 1),
/// its upgrade cost and bonuses. attr1..attr5 are "coin text,prop text" (an empty prop text: attr is a plain description).
/// </summary>
public class RoleAttr : RoleModel
{
    public int unlockPayConfigId;
    public int maxUpgradePayConfigId;
    // Coins to rise from level i + 1 to level i + 2.
    public int[] upgradeCoins;
    // Fraction added to the coins of a run (the coin text of attr1..attr5).
    public float[] coinAdd;
    // Fractions added to the time of magnet, shield and shark ride, and to the shark ride alone.
    public float[] propTimeAdd;
    public float[] rideSharkTimeAdd;
    // Free revives in one run.
    public int[] freeRevive;
}
