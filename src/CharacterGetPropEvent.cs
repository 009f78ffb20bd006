/*
 * Reports which prop type a character received, with an optional duration that defaults to 0 when
 * omitted.
 */
using UnityEngine;

public class CharacterGetPropEvent : GameEvent
{
    public const string Name = "CHARACTER_GET_PROP_EVT";

    public CharacterControl characterCtrl;
    public PropSpawnType propType;
    public float duration;

    public CharacterGetPropEvent(CharacterControl characterCtrl, PropSpawnType propType, float duration = 0f) : base(Name)
    {
        this.characterCtrl = characterCtrl;
        this.propType = propType;
        this.duration = duration;
    }
}
