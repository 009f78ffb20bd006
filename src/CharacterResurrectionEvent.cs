/*
 * Carries no data; only its Name reaches the base event.
 */
using UnityEngine;
public class CharacterResurrectionEvent : GameEvent
{
    public const string Name = "CHARACTER_RESURRECTION_EVT";
	
	public CharacterResurrectionEvent() : base (Name)
	{
	}
}
