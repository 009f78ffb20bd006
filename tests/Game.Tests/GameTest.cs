// Each test starts from a fresh world and a fresh PlayerPrefs folder and drives the game through the player.
using System;
using System.Collections.Generic;
using System.IO;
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

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Debug.WriteToConsole = false;
        Engine.Reset();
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

    public virtual void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
