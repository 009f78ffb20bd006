public enum TriggerType
{
    /// <summary>
    /// The default value of this enum is 普通, so an unset field reads as a plain hit.
    /// </summary>
    普通, // 普通damage
    上跳, // 跳上障碍物
    下滑, // 角色滑过障碍物或者指定方向滑动
};
