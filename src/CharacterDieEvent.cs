/*
 * Carries no data beyond the Name handed to the base event.
 */
using UnityEngine;

public class CharacterDieEvent : GameEvent
{
    public const string Name = "CHARACTER_DIE_EVT";

    public CharacterDieEvent() : base (Name)
    {
    }
}
