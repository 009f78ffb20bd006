/// <summary>
/// When an obstacle plays its animations.
/// </summary>
public enum ObstacleAnimType
{
    无,
    待机循环,
    待机循环加距离触发,
    待机循环加碰撞触发,
    播放一次加距离触发,
    距离触发加待机循环,
    随机动画
}
