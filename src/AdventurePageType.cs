/// <summary>
/// Page the adventure panel opens on.
/// </summary>
public enum AdventurePageType
{
    Challege
}
