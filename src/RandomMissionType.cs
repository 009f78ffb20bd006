/// <summary>
/// Distance mission of a run. Mission2..Mission5 are picked at random; with none or Awards current
/// a new mission may be picked.
/// </summary>
public enum RandomMissionType
{
    none = 0,
    Xiaobai = 1,
    Mission2 = 2,
    Mission3 = 3,
    Mission4 = 4,
    Mission5 = 5,
    Awards = 6
}
