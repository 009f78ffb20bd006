using System.IO;
using UnityEngine;

/// <summary>
/// Where downloaded files live: one folder per ConfigType under the persistent data path.
/// </summary>
public static class PathConfig
{
    public static string getFilePath(ConfigType type, string name, bool createFolder)
    {
        string folder = Path.Combine(Application.persistentDataPath, type.ToString());
        if (createFolder)
        {
            Directory.CreateDirectory(folder);
        }
        return Path.Combine(folder, name);
    }
}
