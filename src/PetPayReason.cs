/// <summary>
/// Why the pet code asks for a payment.
/// </summary>
public enum PetPayReason
{
    Buy_Egg_Normal,
    Buy_Egg_Super
}
