using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide values (run setup, counters of the run, SDK switches), kept in PlayerPrefs under
/// "G_" + the key's name so they survive a restart.
/// </summary>
public static class GameDataManager
{
    // Keys whose starting value is not 0 or "".
    private static readonly Dictionary<G_DataType, int> defaults = new Dictionary<G_DataType, int>
    {
        { G_DataType.GameType, (int)GameModel.NormalType },
        { G_DataType.GameRoleID, 100 },
        { G_DataType.GamePetID, -1 },
        { G_DataType.GameBeginLevel, 1 },
        { G_DataType.GameRunNum, 1 },
        { G_DataType.toolPetDebrisNum, -1 },
        { G_DataType.Pet_State, -1 },
        { G_DataType.selectedPetId, -1 }
    };

    private static readonly G_DataType[] runKeys =
    {
        G_DataType.CRYSTAL_NUM, G_DataType.NPCCOLLETION, G_DataType.NPC_DISTANCE, G_DataType.NPC_FIGHT_RESULT,
        G_DataType.ENEMY_CATCH, G_DataType.BOSS_FREE_RESURRECTION, G_DataType.Pet_State, G_DataType.selectedPetId,
        G_DataType.DT_coin, G_DataType.memberScore
    };

    private static string Key(G_DataType type)
    {
        return "G_" + type;
    }

    /// <summary>
    /// Saves the starting value of every key that has none yet.
    /// </summary>
    public static void Initialize()
    {
        foreach (KeyValuePair<G_DataType, int> pair in defaults)
        {
            if (!PlayerPrefs.HasKey(Key(pair.Key)))
            {
                PlayerPrefs.SetInt(Key(pair.Key), pair.Value);
            }
        }
    }

    /// <summary>
    /// Back to the starting values of a run: the run counters and DynamicData.
    /// </summary>
    public static void ResetInGame()
    {
        foreach (G_DataType type in runKeys)
        {
            PlayerPrefs.DeleteKey(Key(type));
        }
        DynamicData.RunDistance = 0;
        DynamicData.RunTime = 0;
        DynamicData.RunScore = 0;
        DynamicData.UsePropTime = 0;
    }

    /// <summary>
    /// The flag does not change the value read.
    /// </summary>
    public static int getVali(G_DataType type, bool flag = true)
    {
        int value;
        defaults.TryGetValue(type, out value);
        return PlayerPrefs.GetInt(Key(type), value);
    }

    public static string getValstr(G_DataType type, bool flag = true)
    {
        return PlayerPrefs.GetString(Key(type), "");
    }

    public static void setVal(G_DataType type, int value)
    {
        PlayerPrefs.SetInt(Key(type), value);
    }

    public static void setVal(G_DataType type, string value)
    {
        PlayerPrefs.SetString(Key(type), value);
    }

    public static void addVal(G_DataType type, int num)
    {
        setVal(type, getVali(type) + num);
    }

    public static void addVal(PickUpType type, int num)
    {
        addVal((G_DataType)type, num);
    }

    /// <summary>
    /// 0-based index of the chosen role (role item ids start at 100).
    /// </summary>
    public static int getCurrentRoleIndex()
    {
        return getVali(G_DataType.GameRoleID) - 100;
    }

    /// <summary>
    /// Pet id of the chosen pet, -1 when none.
    /// </summary>
    public static int getCurrentPetIndex()
    {
        int id = getVali(G_DataType.GamePetID);
        if (id < 0)
        {
            return -1;
        }
        return id > 100 ? id - 100 : id;
    }

    public static void setCurrentChannel(GameChannel channel)
    {
        PlayerPrefs.SetInt("G_Channel", (int)channel);
    }
}
