/// <summary>
/// Side a dialog box comes in from.
/// </summary>
public enum EnterDirection
{
    downleft,
    downRight
}
