/*
 * Carries no data; the base event receives only its Name.
 */
using UnityEngine;
public class ModelLevelCompleteEvent : GameEvent
{
    public const string Name = "MODEL_LEVEL_COMPLETE_EVT";
	
	public ModelLevelCompleteEvent () : base (Name)
	{
		
	}
}
