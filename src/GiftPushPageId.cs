/// <summary>
/// Page on which a gift push may show.
/// </summary>
public enum GiftPushPageId
{
    选人界面
}
