/*
 * Scene identifiers counted from 1, so SceneSp is 4 and 0 matches none.
 */
using UnityEngine;

//关卡资源名称
public enum scenes 
{
	Scene01 = 1,
	Scene02,
	Scene03,
	SceneSp
}
