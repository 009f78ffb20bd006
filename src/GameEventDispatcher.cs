/*
 * Delivers named events to delegate lists in one static dictionary keyed by event name.
 * addListener and removeListener edit a name's list, and dispatcherEvent calls that list in the
 * order the listeners were added.
 */
using System.Collections.Generic;

public delegate void OnGameEvent(object sender, GameEvent evt);

/// <summary>
/// Sends each event synchronously to the listeners of its name, in the order they were added.
/// </summary>
public static class GameEventDispatcher
{
    public static class EventType
    {
        public const string ItemCountChangeEvent = "ItemCountChangeEvent";
    }

    private static Dictionary<string, List<OnGameEvent>> listeners = new Dictionary<string, List<OnGameEvent>>();

    public static void addListener(string name, OnGameEvent listener)
    {
        if (!listeners.ContainsKey(name))
        {
            listeners[name] = new List<OnGameEvent>();
        }
        // Adding the same delegate twice makes it run twice per event, and Remove takes out only
        // one copy.
        listeners[name].Add(listener);
    }

    public static void removeListener(string name, OnGameEvent listener)
    {
        if (listeners.ContainsKey(name))
        {
            listeners[name].Remove(listener);
        }
    }

    public static void dispatcherEvent(object sender, GameEvent evt)
    {
        if (!listeners.ContainsKey(evt.name))
        {
            return;
        }
        // Looping over a copy lets a listener add or remove listeners during the event without
        // breaking the foreach.
        foreach (OnGameEvent listener in listeners[evt.name].ToArray())
        {
            listener(sender, evt);
        }
    }
}
