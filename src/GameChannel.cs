/// <summary>
/// Carrier channel the game is published on.
/// </summary>
public enum GameChannel
{
    CHANNEL_MM,
    CHANNEL_CM,
    CHANNEL_CU,
    CHANNEL_CX
}
