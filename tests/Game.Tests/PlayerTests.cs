/*
 * Checks the test host and the event dispatcher. Do("run n") advances Unity's frame count by
 * exactly n and "quit" sets Host.Quit; the dispatcher calls the listeners of an event's name in
 * the order they were added until each is removed.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void PlayerTicksFramesUntilQuit()
    {
        Host.Start(Scenes.First);
        int started = Time.frameCount;
        Do("run 30");
        Assert.Equal(started + 30, Time.frameCount);
        Assert.False(Host.Quit);
        Do("quit");
        Assert.True(Host.Quit);
        Assert.Empty(Errors);
    }

    [Fact]
    public void EventsReachTheListenersOfTheirNameUntilRemoved()
    {
        var heard = new System.Collections.Generic.List<string>();
        OnGameEvent first = (sender, e) => heard.Add("first " + sender);
        OnGameEvent second = (sender, e) => heard.Add("second " + sender);
        GameEventDispatcher.addListener(CharacterDieEvent.Name, first);
        GameEventDispatcher.addListener(CharacterDieEvent.Name, second);
        GameEventDispatcher.dispatcherEvent("a", new CharacterDieEvent());
        // An event of another name reaches neither listener.
        GameEventDispatcher.dispatcherEvent("b", new CharacterResurrectionEvent());
        GameEventDispatcher.removeListener(CharacterDieEvent.Name, first);
        GameEventDispatcher.dispatcherEvent("c", new CharacterDieEvent());
        GameEventDispatcher.removeListener(CharacterDieEvent.Name, second);
        Assert.Equal(new[] { "first a", "second a", "second c" }, heard);
    }
}
