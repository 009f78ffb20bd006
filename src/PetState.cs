/// <summary>
/// Where a pet model is shown.
/// </summary>
public enum PetState
{
    UI,
    CG,
    Game
}
