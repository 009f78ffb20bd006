/// <summary>
/// 道具效果
/// </summary>
public enum TriggerResult
{
    /// <summary>
    /// Values are implicit from zero, so reordering changes any stored or serialized number.
    /// </summary>
    角色受伤,           // 角色受伤
    生成物体,           // 生成物体
    点击击飞,           // 点击击飞
    碰撞击飞,           // 碰撞击飞
    加速,               // 加速
    弹跳,               // 弹跳
};
