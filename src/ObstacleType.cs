/// <summary>
/// How an obstacle moves; 静止 (zero) stays in place.
/// </summary>
public enum ObstacleType
{
    静止,
    两点移动,
    原地漂浮,
    曲线移动
}
