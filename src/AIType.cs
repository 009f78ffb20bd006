/// <summary>
/// What the rival does with a road object: 普通 dodges it, 道具 goes for it.
/// </summary>
public enum AIType
{
    普通,
    道具
}
