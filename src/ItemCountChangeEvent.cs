/// <summary>
/// Raised by ItemManager when the count of an item changes.
/// </summary>
public class ItemCountChangeEvent : GameEvent
{
    public const string Name = GameEventDispatcher.EventType.ItemCountChangeEvent;

    public ItemID itemId;

    public ItemCountChangeEvent(ItemID itemId) : base(Name)
    {
        this.itemId = itemId;
    }
}
