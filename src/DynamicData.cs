/// <summary>
/// Values of the current run; GameDataManager.ResetInGame clears them.
/// </summary>
public static class DynamicData
{
    public static float RunDistance;
    public static float RunTime;
    public static float RunScore;
    public static float UsePropTime;
}
