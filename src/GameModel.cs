/// <summary>
/// Game mode chosen in the menu, saved as int. The older names are the same modes: NORMAL = Endless
/// = NormalType, PKBoss = BossModel, PKRun = ChaseModel.
/// </summary>
public enum GameModel
{
    NormalType = 0,
    LevelModel = 1,
    BossModel = 2,
    ChaseModel = 3,
    Dist = 4,
    NORMAL = NormalType,
    Endless = NormalType,
    PKBoss = BossModel,
    PKRun = ChaseModel
}
