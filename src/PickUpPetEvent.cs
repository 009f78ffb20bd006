/// <summary>
/// Sent when the boat picks up a pet prop; petId is the pet that comes on board.
/// </summary>
public class PickUpPetEvent : GameEvent
{
    public const string Name = "PICK_UP_PET_EVT";

    public int petId;

    public PickUpPetEvent(int petId) : base(Name)
    {
        this.petId = petId;
    }
}
