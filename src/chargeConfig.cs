/// <summary>
/// One charge point of the item charge table (data/itemChargeCfg): a buy of count of the item, or an
/// upgrade of the item, for money (yuan). validateMessage: conditions under which the charge is offered.
/// </summary>
public class chargeConfig
{
    public int id;
    public ChargeType type;
    public int itemId;
    public int count;
    public float money;
    public string desc;
    public string validateMessage;
}
