/*
 * Magnet event whose duration defaults to 10 when the constructor gets no argument.
 */
using UnityEngine;


public class CharacterUseMagnetEvent : GameEvent
{
    public const string Name = "CHARACTER_US_MANET_EVT";
	
	public float duration;

    public CharacterUseMagnetEvent(float duration = 10f) : base(Name)
    {
		this.duration = duration;
    }
}
