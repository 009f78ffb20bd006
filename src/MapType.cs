/// <summary>
/// A map entry is a road piece (Normal) or a command (process).
/// </summary>
public enum MapType
{
    Normal,
    process
}
