using System.Collections.Generic;

/// <summary>
/// Values the server sends in the package list (AldeniaSDK fills them); empty until it answers.
/// </summary>
public static class ServerData
{
    public static Dictionary<string, string> Dynamicparams = new Dictionary<string, string>();
    public static int[][] TresureBoxDropTable1 = new int[0][];
    public static int[][] TresureBoxDropTable2 = new int[0][];
    public static int[][] TresureBoxDropTable3 = new int[0][];
    public static int[] TresureBoxNumTable = new int[0];
    public static Item[] TresureBoxItemTable = new Item[0];
    public static float[] lotteryProbabilities = new float[0];
    public static List<string> initAddPages = new List<string>();
    public static List<int> autoPayPropLevelIds = new List<int>();
    public static int showResurrectGiftType;
    public static int showResurrectGiftRate;
    public static bool isShowResurrectCloseBtn;

    /// <summary>
    /// A server switch: "1" (any positive number) or "true" is on; def when the server sent none.
    /// </summary>
    public static bool GetBoolParam(string key, bool def)
    {
        string value;
        if (!Dynamicparams.TryGetValue(key, out value))
        {
            return def;
        }
        int number;
        bool flag;
        return int.TryParse(value, out number) ? number > 0 : bool.TryParse(value, out flag) && flag;
    }
}
