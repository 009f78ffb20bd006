/*
 * Three named ways to handle end points: AUTO, AUTOCLOSED or EXPLICIT.
 */
using UnityEngine;

public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
