using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Built from a string "count_cd_recover", for example "3_1.5_2" gives 3 attacks, a 1.5 s cooldown
/// and a 2 s recovery.
/// </summary>
public class BossAction
{

    public int attackNum;
    public float attackCD;
    public float recoverTime;
    public BossAction(string action)
    {
        // Throws if there are fewer than three fields or a field is not a number; the decimal
        // point is always '.', whatever the device's culture.
        string[] fields = action.Split('_');
        attackNum = Int32.Parse(fields[0]);
        attackCD = float.Parse(fields[1], CultureInfo.InvariantCulture);
        recoverTime = float.Parse(fields[2], CultureInfo.InvariantCulture);
    }

}
#region Json
[Serializable]
public class RobotInstruction
{
    #region Json
    public int id;
    public float duration;
    public int attackID;
    public float attackCD;
    public int trackFirst;
    public int trackSecond;
    public int trackThird;
    #endregion
}

[Serializable]
public class CamareAttribute
{
    public string info;
    public float distance;
    public float height;
    public float lookAtHeight;
    public float shiftAngle;
}
#endregion
