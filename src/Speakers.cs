/// <summary>
/// Who speaks in a dialog box.
/// </summary>
public enum Speakers
{
    Boss,
    BigHead
}
