/// <summary>
/// Why a notice panel is shown.
/// </summary>
public enum NOTE_REASON
{
    NO_NET
}
