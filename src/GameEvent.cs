using UnityEngine;

/// <summary>
/// Base of every game event; listeners are found by the name given here.
/// </summary>
public class GameEvent
{
    public readonly string name;

    public GameEvent(string name)
    {
        this.name = name;
    }
}
