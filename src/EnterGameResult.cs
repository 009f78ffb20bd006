/// <summary>
/// Answer to a request to enter a challenge level.
/// </summary>
public enum EnterGameResult
{
    Success,
    Last_Level_Not_Complete,
    Lock_Star,
    Lock_Physical
}
