/*
 * Per-object spawn settings: ID, show rate, duration and a hidden spawn type.
 */
using UnityEngine;

public class SpawnBase : MonoBehaviour
{

    public int spawnID = 1;

    public float showRate = 1f;
	
	[HideInInspector]
	public SpawnType type;
	
	public float duration;
}
