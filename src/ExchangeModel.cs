/// <summary>
/// Data holder for one exchange: two items, a count and a repeat flag.
/// </summary>
public class ExchangeModel
{
    public Item exchangeItem;
    public Item debrisItem;
    public int exchangeNum;
    public bool isExchangeAgain;//兑换成功后的再次兑换

    public ExchangeModel()
	{
	}
}
