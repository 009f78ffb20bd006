/*
 * Pairs an obstacle component with the character control involved, storing both exactly as passed,
 * null included.
 */
using UnityEngine;
public class CharacterGetObstacleEvent : GameEvent
{
    public const string Name = "CHARACTER_GET_OBSTACLE_EVT";
    
	public ObstacleComponent obstacleComp;
	public CharacterControl playerControl;

    public CharacterGetObstacleEvent(ObstacleComponent obstacleComp, CharacterControl playerControl) : base (Name)
    {
		this.obstacleComp = obstacleComp;
		this.playerControl = playerControl;
    }
}
