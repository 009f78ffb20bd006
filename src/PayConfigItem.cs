/// <summary>
/// One row of the pay config table: the price of a thing in fragments, coins, diamonds or money (yuan).
/// </summary>
public class PayConfigItem
{
    public int id;
    public int buyInFragmentId;
    public int priceInFragment;
    public int priceInCoin;
    public int priceInDiamond;
    public int priceInMoney;
    // How many coins or diamonds to buy when the player is short of them.
    public int priceInLess;
}
