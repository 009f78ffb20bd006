/// <summary>
/// Game event under the fixed name PET_AGE_CHANGE_EVT, carrying one pet id.
/// </summary>
public class PetAgeChangeEvent : GameEvent
{
    public const string Name = "PET_AGE_CHANGE_EVT";
    public PetAgeChangeEvent(int petID) : base(PetAgeChangeEvent.Name)
    {
        this.petID = petID;
    }

    public int petID;
}
