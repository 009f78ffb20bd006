/// <summary>
/// Raised by a pet's screen model (the sender) when it starts an animation state.
/// </summary>
public class PetUIAnimChangeEvent : GameEvent
{
    public const string Name = "evt_pet_ui_anim_change";

    public PetAnimState animState;

    public PetUIAnimChangeEvent(PetAnimState animState) : base(Name)
    {
        this.animState = animState;
    }
}
