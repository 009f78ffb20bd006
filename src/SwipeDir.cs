using UnityEngine;

/// <summary>
/// 检测滑动方向
/// </summary>
public enum SwipeDir
{
    Up,         // 上滑动
    Down,       // 下滑动
    Left,       // 左滑动
    Right,      // 右滑动

    /// <summary>
    /// None comes after the four directions, so it is not the default; Up is zero.
    /// </summary>
    None,		// 无效滑动
};
