/// <summary>
/// Raised when the pet on the boat has changed.
/// </summary>
public class ChangeShowPetEvent : GameEvent
{
    public const string Name = "CHANGE_SHOW_PET_EVT";

    public ChangeShowPetEvent() : base(Name)
    {
    }
}
