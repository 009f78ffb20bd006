/// <summary>
/// Raised when the SDK reports the number of unread mails; RolesUI shows it on the mail badge.
/// </summary>
public class OnMailCountChangeEvent : GameEvent
{
    public int curCount;

    public OnMailCountChangeEvent(int count) : base("OnMailCountChangeEvent")
    {
        curCount = count;
    }
}
