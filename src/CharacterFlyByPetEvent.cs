/*
 * Pet flight event whose duration defaults to 5 when the caller omits it.
 */
using UnityEngine;

public class CharacterFlyByPetEvent : GameEvent
{
    public const string Name = "CHARACTER_FLY_BY_PET_EVT";
	
	public float duration;

    public CharacterFlyByPetEvent(float duration = 5f) : base(Name)
    {
		this.duration = duration;
    }
}
