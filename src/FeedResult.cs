/// <summary>
/// Result of feeding the current pet.
/// </summary>
public enum FeedResult
{
    Success,
    ReachToMaxLevel,
    InsufficientFood,
    EvoLimited
}
