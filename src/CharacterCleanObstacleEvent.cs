/*
 * Carries no data; only the Name passed to the base identifies it.
 */
using UnityEngine;
public class CharacterCleanObstacleEvent : GameEvent
{
    public const string Name = "CHARACTER_INVINCIBLE_EVT";

    public CharacterCleanObstacleEvent() : base (Name)
    {
    }
}
