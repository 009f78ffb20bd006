/*
 * Two wrap modes, ONCE or LOOP, with underlying values 0 and 1.
 */
using UnityEngine;

public enum eWrapMode
{
	ONCE,
	LOOP
}
