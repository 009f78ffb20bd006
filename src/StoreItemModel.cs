/// <summary>
/// Plain record for one store entry: an ID and text for sprites, price, title and description.
/// </summary>
public class StoreItemModel
{
    public int ID;
    public string bigspriteName;
    public string smallspriteName;
    public string price;
    public string title;
    public string description;
    public string buttonspriteName;

    public StoreItemModel()
	{
	}
}
