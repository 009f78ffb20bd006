/*
 * Asks the SDK for the config tables only when the MAIN_CONFIG version is above the locally saved
 * "configVersion". The reply's tables are written to disk, then that version is saved so later
 * start-ups skip the request.
 */
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Fetches the server's config tables when the package list names a newer config version
/// (configVerV2 → MAIN_CONFIG) and saves each as FILE_OTHER/&lt;name&gt;.json, where FileUtil
/// finds server copies. Reply: {"name":"configUpdate","status":1,"files":{"&lt;name&gt;":&lt;table&gt;,...}}.
/// </summary>
public class ConfigUpdateManager : MonoBehaviour
{
    public static ConfigUpdateManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Initialize()
    {
        int version = GameDataManager.getVali(G_DataType.MAIN_CONFIG, false);
        // With MAIN_CONFIG 5 and a saved version of 4, the request goes out; with a saved 5 or
        // higher it does not.
        if (version <= PlayerUtils.GetInt("configVersion", 0))
        {
            return;
        }
        Dictionary<string, string> param = new Dictionary<string, string>();
        param["version"] = version + "";
        AldeniaManager.instance.aldeniaSDK.CallCommonMethod("configUpdate", param, OnGotConfigs);
    }

    private void OnGotConfigs(string reply)
    {
        Dictionary<string, object> data = (Dictionary<string, object>)Json.Deserialize(reply);
        // A reply with no status reads as 0, so nothing is saved and the next Initialize asks
        // again.
        if (SDKUtils.GetVal(data, "status", 0) <= 0)
        {
            return;
        }
        foreach (KeyValuePair<string, object> file in SDKUtils.GetVal(data, "files", new Dictionary<string, object>()))
        {
            File.WriteAllText(PathConfig.getFilePath(ConfigType.FILE_OTHER, file.Key + ".json", true), Json.Serialize(file.Value));
            Debug.Log("ConfigUpdateManager saved " + file.Key);
        }
        // This runs only after every file has been written, so a write that throws leaves the old
        // version and the tables are fetched again.
        PlayerUtils.Save("configVersion", GameDataManager.getVali(G_DataType.MAIN_CONFIG, false));
    }
}
