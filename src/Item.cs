/// <summary>
/// One item: its definition from data/itemConfig and the player's Count and Level of it.
/// </summary>
[System.Serializable]
public class Item
{
    public int itemId;
    public string name;
    public string description;
    public string spriteName;
    // Kind of item: "role", "pet", "fragment", "food", "skill", "card", "currency"...
    public string tag;
    // For skill items, the SkillManager method that the skill runs.
    public string commond;
    public int price;
    public int quality;
    public int Level;
    public int Count;
}
