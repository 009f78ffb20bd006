using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The road sequence of each theme, walked in order by GroundManager. Themes[theme - 1] lists the entries, separated by
/// ',' and wrapping at the end: "map_obstacle_speed" lays Road_theme_map with layout obstacle (1-based) at that speed,
/// "a|b" picks one of the alternatives at random, and "P_cmd_arg" is a command: 1 boss roads at speed arg,
/// 2 go on at entry arg (1-based), 3 switch to theme arg.
/// </summary>
public class MapRandom : MonoBehaviour
{
    public string[] Themes;

    [HideInInspector]
    public int SceneMapId;

    /// <summary>
    /// The current theme, kept by AssetManager (boss roads and the end of the rainbow road read it there).
    /// </summary>
    public int SceneID
    {
        get { return AssetManager.instance.SceneId; }
        set { AssetManager.instance.SceneId = value; }
    }

    public MapConfig GetNextMapContent()
    {
        string[] entries = Themes[SceneID - 1].Split(',');
        if (SceneMapId >= entries.Length)
            SceneMapId = 0;
        string[] alts = entries[SceneMapId++].Split('|');
        string[] fields = alts[Random.Range(0, alts.Length)].Trim().Split('_');
        if (fields[0] == "P")
            return new MapConfig(MapType.process, SceneID, int.Parse(fields[1]), 0, float.Parse(fields[2]));
        return new MapConfig(MapType.Normal, SceneID, int.Parse(fields[0]), int.Parse(fields[1]), float.Parse(fields[2]));
    }

    /// <summary>
    /// Theme -> road id -> copies to preload: every road of the lists and the rainbow gold roads, one copy per
    /// appearance, at most two.
    /// </summary>
    public Dictionary<int, Dictionary<int, LoadMapInfo>> GetAllMapID()
    {
        Dictionary<int, Dictionary<int, LoadMapInfo>> ids = new Dictionary<int, Dictionary<int, LoadMapInfo>>();
        for (int t = 1; t <= Themes.Length; t++)
        {
            foreach (string entry in Themes[t - 1].Split(',', '|'))
            {
                string[] fields = entry.Trim().Split('_');
                if (fields[0] != "P")
                    AddMap(ids, t, int.Parse(fields[0]));
            }
        }
        if (RainbowManger.instance != null)
        {
            string[] gold = RainbowManger.instance.GoldLevels;
            for (int t = 1; t <= gold.Length; t++)
            {
                foreach (string entry in gold[t - 1].Split(','))
                    AddMap(ids, t, int.Parse(entry.Split('_')[0]));
            }
        }
        return ids;
    }

    static void AddMap(Dictionary<int, Dictionary<int, LoadMapInfo>> ids, int theme, int map)
    {
        Dictionary<int, LoadMapInfo> maps;
        if (!ids.TryGetValue(theme, out maps))
            ids[theme] = maps = new Dictionary<int, LoadMapInfo>();
        LoadMapInfo info;
        if (!maps.TryGetValue(map, out info))
            maps[map] = info = new LoadMapInfo();
        if (info.num < 2)
            info.num++;
    }
}
