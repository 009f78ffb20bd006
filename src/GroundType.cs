/// <summary>
/// Kind of road being laid.
/// </summary>
public enum GroundType
{
    Normal,
    Tutorial,
    Boss,
    Rainbow
}
