using System.Collections.Generic;

/// <summary>
/// The pay config table by id: data/payShowCfg, or the server's copy that its "payShowCfg" parameter names.
/// </summary>
public static class PayConfigManager
{
    public static string Pay_Config_File_Name = "payShowCfg";

    private static Dictionary<int, PayConfigItem> configs;

    public static void Initialize()
    {
        List<PayConfigItem> rows = new List<PayConfigItem>();
        FileUtil.loadConfig(Pay_Config_File_Name, ref rows, null, false);
        configs = new Dictionary<int, PayConfigItem>();
        foreach (PayConfigItem row in rows)
        {
            configs[row.id] = row;
        }
    }

    /// <summary>
    /// The row, or null when there is none.
    /// </summary>
    public static PayConfigItem getPayConfig(int id)
    {
        if (configs == null)
        {
            Initialize();
        }
        PayConfigItem item;
        configs.TryGetValue(id, out item);
        return item;
    }
}
