/// <summary>
/// How a pickup group places its pickups.
/// </summary>
public enum SpawnGroupType
{
    曲线,
    手动
}
