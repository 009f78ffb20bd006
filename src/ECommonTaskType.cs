/// <summary>
/// Kind of a run task (0-里程 1-金币 2-小鸭子).
/// </summary>
public enum ECommonTaskType
{
    None = -1,
    Distance = 0,
    Coin = 1,
    Duck = 2
}
