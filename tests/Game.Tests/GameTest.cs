// Each test starts from a fresh world and a fresh PlayerPrefs folder and drives the game through the player.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "boat-runner-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Output = new StringWriter();
    protected readonly List<string> Log = new List<string>();
    protected readonly List<string> Errors = new List<string>();
    protected readonly PlayerHost Host;

    // The game's static fields as a fresh program starts with them; each test puts them back, as a restart would.
    static readonly List<(FieldInfo field, object value)> statics = typeof(GameEvent).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, Copy(f.GetValue(null)))).ToList();

    static object Copy(object value)
    {
        if (value is System.Collections.IDictionary || value is System.Collections.IList && !(value is Array))
            return Activator.CreateInstance(value.GetType(), value);
        return value is Array a ? a.Clone() : value;
    }

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Debug.WriteToConsole = false;
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        foreach (var (field, value) in statics) field.SetValue(null, Copy(value));
        Application.logMessageReceived += OnLog;
        Host = new PlayerHost(Output);
    }

    void OnLog(string message, string stack, LogType type)
    {
        Log.Add(message);
        if (type == LogType.Error || type == LogType.Exception) Errors.Add(message + "\n" + stack);
    }

    protected void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    // Runs frames until the condition holds; fails after maxFrames.
    protected void RunUntil(Func<bool> condition, int maxFrames = 900, string what = "the condition")
    {
        for (int i = 0; i < maxFrames && !condition(); i++) Engine.Tick();
        Assert.True(condition(), what + " was not reached in " + maxFrames + " frames\n" + string.Join("\n", Errors.Concat(Output.ToString().Split('\n')).Take(10)));
    }

    // The program started the way it ships: boot, then the menu with its role screen.
    protected void StartMenu(bool tutorial = false)
    {
        PlayerPrefs.SetInt("IsTutorial", tutorial ? 1 : 0);
        Host.Start("Menu");
        RunUntil(() => Panel("RolesPanel"), 300, "the role screen");
    }

    // From the role screen's start button to a running game with its HUD.
    protected void StartRun(bool tutorial = false)
    {
        StartMenu(tutorial);
        Do("click RolesPanel(Clone) OnClickStartGame");
        RunUntil(() => Master.GameState == GameState.Running && Panel("GameRunPanel"), 900, "a running game with its HUD");
    }

    protected static bool Panel(string name)
    {
        GameObject panel = UIManager.instance.GetPanel(name);
        return panel != null && panel.activeInHierarchy;
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
