using UnityEngine;

/// <summary>
/// The pose state of a human on the boat: opening CG, run, game over or riding the shark.
/// </summary>
public class HumansAnims : MonoBehaviour
{
    public humansState HumansState;
}
