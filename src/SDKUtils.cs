using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Reading values out of MiniJSON replies (numbers come as long or double, or as strings).
/// </summary>
public static class SDKUtils
{
    public static void Print(Dictionary<string, object> data)
    {
        Debug.Log(Json.Serialize(data));
    }

    /// <summary>
    /// The value as an int (a number or a numeric string); def when missing or not a whole number.
    /// </summary>
    public static int GetVal(Dictionary<string, object> data, string key, int def)
    {
        int value;
        return data.ContainsKey(key) && int.TryParse(Convert.ToString(data[key], CultureInfo.InvariantCulture), out value) ? value : def;
    }

    public static string GetVal(Dictionary<string, object> data, string key, string def)
    {
        return data.ContainsKey(key) && data[key] != null ? Convert.ToString(data[key], CultureInfo.InvariantCulture) : def;
    }

    /// <summary>
    /// The value when it is a T (e.g. a nested object or list), else def.
    /// </summary>
    public static T GetVal<T>(Dictionary<string, object> data, string key, T def)
    {
        return data.ContainsKey(key) && data[key] is T ? (T)data[key] : def;
    }
}
