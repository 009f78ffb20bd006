/// <summary>
/// Raised by ItemManager when the level of an item changes.
/// </summary>
public class ItemUpgradeEvent : GameEvent
{
    public const string Name = "ItemUpgradeEvent";

    public ItemID itemId;

    public ItemUpgradeEvent(ItemID itemId) : base(Name)
    {
        this.itemId = itemId;
    }
}
