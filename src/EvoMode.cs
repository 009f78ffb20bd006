/// <summary>
/// Plain evolve or advanced evolve.
/// </summary>
public enum EvoMode
{
    Normal,
    Advanced
}
