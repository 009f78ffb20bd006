/// <summary>
/// When an obstacle plays its sound.
/// </summary>
public enum ObstacleAudioType
{
    无,
    无限循环,
    动画触发,
    碰撞触发
}
