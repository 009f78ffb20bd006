using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Config tables in JSON: the server copy when one has been downloaded, else Resources/data/name.
/// </summary>
public static class FileUtil
{
    static FileUtil()
    {
        // Config rows have float fields; LitJson reads numbers as int or double.
        JsonMapper.RegisterImporter<double, float>(value => (float)value);
        JsonMapper.RegisterImporter<int, float>(value => value);
    }

    private static string CfgPath(string name, bool createFolder)
    {
        return PathConfig.getFilePath(ConfigType.FILE_OTHER, name + ".json", createFolder);
    }

    /// <summary>
    /// Fills data from the table; data stays as it was when there is none. Every caller passes
    /// null and false for extra and flag, which select nothing here.
    /// </summary>
    public static void loadConfig<T>(string name, ref T data, object extra, bool flag)
    {
        string text = null;
        if (HasCfg(name))
        {
            text = File.ReadAllText(CfgPath(name, false));
        }
        else
        {
            TextAsset asset = Resources.Load("data/" + name, typeof(TextAsset)) as TextAsset;
            if (asset != null)
            {
                text = asset.text;
            }
        }
        if (!string.IsNullOrEmpty(text))
        {
            data = JsonMapper.ToObject<T>(text);
        }
    }

    /// <summary>
    /// True when a server copy of the table has been downloaded.
    /// </summary>
    public static bool HasCfg(string name)
    {
        return File.Exists(CfgPath(name, false));
    }

    /// <summary>
    /// Creates the folder, or the file and its folder, when missing.
    /// </summary>
    public static void makesureFileExist(string path, bool isFolder)
    {
        if (isFolder)
        {
            Directory.CreateDirectory(path);
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        if (!File.Exists(path))
        {
            File.Create(path).Dispose();
        }
    }
}
