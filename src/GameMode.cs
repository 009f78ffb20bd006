/// <summary>
/// How the player moves: on the track, on a spline, flying or accelerating (camera follows it).
/// </summary>
public enum GameMode
{
    NormalRun,
    SplineRun,
    Fly,
    Acc
}
