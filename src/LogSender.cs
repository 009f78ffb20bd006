using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Telemetry (AldeniaManager.instance.logSender). Each log is printed and, while the server's
/// "appLog" switch is on (debug logs also when forced; step logs by DevieceLogManager's switch),
/// sent to the channel SDK's common method keyed by its kind: payIntent, debugLog, playLog,
/// collectInfo, stepLog.
/// </summary>
public class LogSender
{
    /// <summary>
    /// What the player set out to pay for: reason, item and its level, the step of the flow, where.
    /// </summary>
    public static void SaveIntentPayInfo(PayReason reason, int itemId, int level, int step, PayPos? pos = null, string note = "")
    {
        Dictionary<string, string> log = new Dictionary<string, string>();
        log["reason"] = reason.ToString();
        log["itemId"] = itemId + "";
        log["level"] = level + "";
        log["step"] = step + "";
        log["pos"] = pos + "";
        log["note"] = note;
        AldeniaManager.instance.logSender.Send("payIntent", log, AppLogOn());
    }

    public void SendDebugLog(bool force, int id, string message)
    {
        Dictionary<string, string> log = new Dictionary<string, string>();
        log["id"] = id + "";
        log["message"] = message;
        Send("debugLog", log, force || AppLogOn());
    }

    /// <summary>
    /// The finished run: won or not, distance, score, time, role and mode.
    /// </summary>
    public void sendPlayLog(bool win)
    {
        Dictionary<string, string> log = new Dictionary<string, string>();
        log["win"] = win ? "1" : "0";
        log["distance"] = (int)DynamicData.RunDistance + "";
        log["score"] = (int)DynamicData.RunScore + "";
        log["time"] = (int)DynamicData.RunTime + "";
        log["role"] = GameDataManager.getVali(G_DataType.GameRoleID) + "";
        log["mode"] = Master.gameMode.ToString();
        Send("playLog", log, AppLogOn());
    }

    /// <summary>
    /// What an egg gave, as "id_count" joined by commas.
    /// </summary>
    public void SendCollectInfo(List<Item> items, int eggId)
    {
        List<string> rewards = new List<string>();
        foreach (Item item in items)
        {
            rewards.Add(item.itemId + "_" + item.Count);
        }
        Dictionary<string, string> log = new Dictionary<string, string>();
        log["eggId"] = eggId + "";
        log["items"] = string.Join(",", rewards.ToArray());
        Send("collectInfo", log, AppLogOn());
    }

    private static bool AppLogOn()
    {
        return PlayerUtils.GetInt("appLog", -1) > 0;
    }

    public void Send(string kind, Dictionary<string, string> log, bool toServer)
    {
        Debug.Log("LogSender " + kind + " " + Json.Serialize(log));
        if (toServer)
        {
            AldeniaManager.instance.aldeniaSDK.CallCommonMethod(kind, log, null);
        }
    }
}
