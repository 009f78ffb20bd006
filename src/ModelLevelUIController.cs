/// <summary>
/// Holds the game side that the level screens call; ModelLevelManager sets it.
/// </summary>
public static class ModelLevelUIController
{
    public static ModelLevelInterface ModelLevelImpl;
}
