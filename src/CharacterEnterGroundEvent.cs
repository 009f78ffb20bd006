/*
 * Reports the ground entered; the constructor leaves playerControl null unless a caller sets it
 * afterwards.
 */
using UnityEngine;

public class CharacterEnterGroundEvent : GameEvent
{
    public const string Name = "CHARACTER_ENTER_GROUND_EVT";

    public Ground ground;
    public CharacterControl playerControl;

    public CharacterEnterGroundEvent(Ground ground) : base(Name)
    {
        this.ground = ground;
    }
}
