/*
 * Carries no data; only the Name given to the base identifies it.
 */
using UnityEngine;

public class CharacterFlyByItemEvent : GameEvent
{
    public const string Name = "CHARACTER_USE_FLY_EVT";

    public CharacterFlyByItemEvent() : base (Name)
    {
    }
}
