/// <summary>
/// Game-wide run state.
/// </summary>
public static class Master
{
    /// <summary>
    /// Starts at Start; IsGameRun below reports a run only while this holds Running.
    /// </summary>
    public static GameState GameState { get; set; } = GameState.Start;
    public static GameState PreGameState { get; set; } = GameState.Start;
    public static GameMode gameMode = GameMode.NormalRun;

    public static bool IsGameRun()
    {
        // PreGameState and gameMode play no part in this check.
        return GameState == GameState.Running;
    }
}
