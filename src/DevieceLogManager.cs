using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start-up steps of the device (AldeniaSDK's 6-12, then the start of a run), sent to the server
/// while its "deviceLog" switch is on. The switch is saved as "device_log", so the steps before
/// the server's answer follow the last answer.
/// </summary>
public class DevieceLogManager : MonoBehaviour
{
    public static DevieceLogManager instance;

    const int START_GAME_STEP = 13;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SendStartGameStep()
    {
        sendStepLog(START_GAME_STEP);
    }

    public void sendStepLog(int step)
    {
        int on;
        int.TryParse(PlayerUtils.GetString("device_log", ""), out on);
        Dictionary<string, string> log = new Dictionary<string, string>();
        log["step"] = step + "";
        AldeniaManager.instance.logSender.Send("stepLog", log, on > 0);
    }
}
