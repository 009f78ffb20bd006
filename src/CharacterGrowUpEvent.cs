/*
 * Carries only the duration for the grow-up effect, stored without any validation.
 */
using UnityEngine;

public class CharacterGrowUpEvent : GameEvent
{
    public const string Name = "CHARACTER_GROW_UP_EVT";

    public float duration;

    public CharacterGrowUpEvent(float duration) : base (Name)
    {
        this.duration = duration;
    }
}
