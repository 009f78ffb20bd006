using UnityEngine;

/// <summary>
/// Marks a coin model (GoldRot.gold); it carries no logic of its own.
/// </summary>
public class Gold : MonoBehaviour
{
}
