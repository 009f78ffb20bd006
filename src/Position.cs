/// <summary>
/// Lane the character stands in.
/// </summary>
public enum Position
{
    Middle,
    Left,
    Right
}
