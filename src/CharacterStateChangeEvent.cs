/*
 * Announces a new character state together with the character control it applies to; both values
 * are stored unchanged.
 */
using UnityEngine;
public class CharacterStateChangeEvent : GameEvent
{
    public const string Name = "CHARACTER_STATE_CHANGE_EVT";
    public CharacterStateType characterStateType;
    public CharacterControl playerControl;

    public CharacterStateChangeEvent(CharacterStateType type, CharacterControl playerControl) : base (Name)
    {
        characterStateType = type;
        this.playerControl = playerControl;
    }
}
