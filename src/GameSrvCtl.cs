/*
 * Static helpers for UI code: string keys for server-side switches, a button hook that sends an
 * enum value to the debug log sender, and a check against four SDK variants.
 */
using UnityEngine;

public class GameSrvCtl
{
	/// <summary>
	/// strLotteryUI_Buy10 is read by OpenEggUI.showHand through ServerData.GetBoolParam.
	/// </summary>
	public static string strPetChooseUI_Buy = "PetChooseUI_Buy";
	public static string strPetChooseUI_Egg = "PetChooseUI_Egg";
	public static string strLotteryUI_Buy10 = "EggUI_BuyTen";
	public static string strRoleUI_LiBaoRate = "RoleUI_LiBaoRate";
	public static string strGameRunUI_KaPianRate = "GameRunUI_KaPianRate";
	public static string strUpGradeUI_MaxLevel = "UpGradeUI_MaxLevel";
	public static string strRoleUI_Pet = "RoleUI_Pet";
	public static string strModelLevel_VIP = "ModelLevel_VIP";
	public static string strPetCheckUI_Shop = "PetCheckUI_Shop";

    public static void DoSuperViseBtn(SuperVisor btnType)
    {
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnType, "");
    }

    /// <summary>
    /// True when any of IsCM, IsCMMM, IsCX or IsCU returns true; the checks run in that order and
    /// stop at the first true one.
    /// </summary>
    public static bool is3Special()
    {
        return (AldeniaManager.instance.aldeniaSDK.IsCM() || AldeniaManager.instance.aldeniaSDK.IsCMMM() || AldeniaManager.instance.aldeniaSDK.IsCX() || AldeniaManager.instance.aldeniaSDK.IsCU());
    }

    public static bool is_1_5_open()
    {
        return true;
    }
}
