using UnityEngine;

/// <summary>
/// Treasure-box drops of one run, from the server's dropList: rate1..rate3 (TresureBoxDropTable1..3) serve the first,
/// second and third box of the run, and a run gets no box beyond the tables sent; a table's row is the run's level,
/// the number of "level" distances (TresureBoxNumTable) run so far, and its first value the chance per 10000 pickup
/// lines. Boxes dropped and road boxes collected (AddBox) both count. Without server tables a run gets one box, at
/// 500 per 10000.
/// </summary>
public static class ItemDropMgr
{
    const int DefaultRate = 500;

    static int dropNum;
    static int boxNum;

    public static void LevelInit()
    {
        dropNum = 0;
        boxNum = 0;
    }

    public static bool IsDropBox()
    {
        int boxIndex = dropNum + boxNum;
        int[][][] tables = { ServerData.TresureBoxDropTable1, ServerData.TresureBoxDropTable2, ServerData.TresureBoxDropTable3 };
        int rate;
        if (tables[0].Length == 0)
        {
            rate = boxIndex == 0 ? DefaultRate : 0;
        }
        else
        {
            if (boxIndex >= tables.Length || tables[boxIndex].Length == 0)
                return false;
            int level = 0;
            foreach (int distance in ServerData.TresureBoxNumTable)
            {
                if (DynamicData.RunDistance >= distance)
                    level++;
            }
            rate = tables[boxIndex][Mathf.Min(level, tables[boxIndex].Length - 1)][0];
        }
        if (Random.Range(0, 10000) >= rate)
            return false;
        dropNum++;
        return true;
    }

    public static void AddBox()
    {
        boxNum++;
    }
}
