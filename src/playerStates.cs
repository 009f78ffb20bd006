using UnityEngine;

/// <summary>
/// @brief 存储模型状态的标示符,用这些状态识别
/// </summary>
[AddComponentMenu("UrbanReignSystem/Animation/Animations")]
public enum playerStates {
	/// <summary>
	/// Order gives the values zero to two; reordering changes which state a stored number means.
	/// </summary>
	Player_01, //	UR_AN_Idle01_P1
	Player_02, //	UR_AN_Idle01_P2
	Player_03, //	UR_AN_Idle01_P3
};
