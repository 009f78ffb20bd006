/*
 * Two named orientation modes, NODE and TANGENT, valued 0 and 1.
 */
using UnityEngine;

public enum eOrientationMode
{
	NODE,
	TANGENT
}
