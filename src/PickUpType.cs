/// <summary>
/// Counter a pickup adds to; each has the number of its G_DataType twin.
/// </summary>
public enum PickUpType
{
    CRYSTAL_NUM = (int)G_DataType.CRYSTAL_NUM,
    DT_coin = (int)G_DataType.DT_coin,
    memberScore = (int)G_DataType.memberScore
}
