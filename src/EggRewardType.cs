/// <summary>
/// Kind of reward shown by the egg tip.
/// </summary>
public enum EggRewardType
{
    Item
}
