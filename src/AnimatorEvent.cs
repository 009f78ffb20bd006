/*
 * Event carrying a player animator event type plus an optional integer parameter, which defaults
 * to zero.
 */
using UnityEngine;
public class AnimatorEvent : GameEvent
{
    public const string Name = "Player_Animator_Evt";
	
    public AnimatorEventType eventType;
	public int param = 0;
	
	public AnimatorEvent(AnimatorEventType type, int _param=0) : base (Name)
    {
		eventType = type;
		param = _param;
    }
}
