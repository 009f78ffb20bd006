/// <summary>
/// Kind of pet model to build.
/// </summary>
public enum ModelType
{
    TYPE_SKELETON
}
