/// <summary>
/// State of the current run; Master.GameState starts at Start.
/// </summary>
public enum GameState
{
    Start,
    Running,
    Pause,
    Die,
    LevelComplete
}
