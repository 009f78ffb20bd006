using UnityEngine;

/// <summary>
/// Saved player records in PlayerPrefs, keyed by the tag's name.
/// </summary>
public static class MsgSaveManager
{
    public static int getInt(MsgSaveTag tag)
    {
        return PlayerPrefs.GetInt(tag.ToString(), 0);
    }

    public static string getString(MsgSaveTag tag)
    {
        return PlayerPrefs.GetString(tag.ToString(), "");
    }

    public static void save(MsgSaveTag tag, int value)
    {
        PlayerPrefs.SetInt(tag.ToString(), value);
    }

    public static void save(MsgSaveTag tag, string value)
    {
        PlayerPrefs.SetString(tag.ToString(), value);
    }
}
