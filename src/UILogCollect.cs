using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A debug window of the latest log lines (the editor and the test channel get one).
/// </summary>
public class UILogCollect : MonoBehaviour
{
    const int MAX_LINES = 30;

    private List<string> lines = new List<string>();

    void OnEnable()
    {
        Application.logMessageReceived += OnLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= OnLog;
    }

    private void OnLog(string message, string stackTrace, LogType type)
    {
        lines.Add(type == LogType.Log ? message : type + ": " + message);
        if (lines.Count > MAX_LINES)
        {
            lines.RemoveAt(0);
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Join("\n", lines.ToArray()));
    }
}
