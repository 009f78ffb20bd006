/// <summary>
/// Normal or advanced egg.
/// </summary>
public enum EggType
{
    Normal,
    Advanced
}
