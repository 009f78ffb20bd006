/// <summary>
/// Result of a pet evolve.
/// </summary>
public enum EvoResult
{
    Success,
    InsufficientPet,
    NonQualified
}
