using UnityEngine;

/// <summary>
/// The SDK's way into the game UI (AldeniaManager.instance.mUIInf): panels, tips and notes go to
/// UIManager.
/// </summary>
public class SDKUIController
{
    public static void Initialize()
    {
        AldeniaManager.instance.mUIInf = new SDKUIController();
    }

    public void ShowPanel(string name, int depth)
    {
        UIManager.instance.ShowPanel(name, depth);
    }

    public GameObject getPanel(string name)
    {
        return UIManager.instance.GetPanel(name);
    }

    public void ShowAlertTip(string tip)
    {
        UIManager.instance.showAlertTip(tip);
    }

    /// <summary>
    /// A text note saying what could not be done and why, e.g. "打开游戏中心失败：网络无连接！".
    /// </summary>
    public void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string message)
    {
        string what = from == NOTE_FROM.OPEN_GAME_CENTER ? "打开游戏中心" : from == NOTE_FROM.GET_RANK_DATA ? "获取排行数据" : "打开排行榜";
        string why = reason == NOTE_REASON.NO_NET ? "网络无连接，请检查你的网络！" : "";
        NoticeLogoUI.showTextOnly(what + "失败：" + why + message, null);
    }
}
