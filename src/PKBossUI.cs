/*
 * Fills the adventure panel with today's remaining rewarded boss and chase runs and toggles the
 * challenge page. Each button does nothing while RolesUI reports the boss guide is running.
 * Otherwise it hands the start of the game to RolesUI.
 */
using UnityEngine;

/// <summary>
/// Panel "PKBossPanel", the adventure: the level list, the boss fight with Jack and the chase, with today's rewarded
/// runs left.
/// </summary>
public class PKBossUI : MonoBehaviour
{
    public const string Name = "PKBossPanel";
    public static PKBossUI instance;

    public GameObject challengePage;
    public UILabel bossRemainLabel;
    public UILabel chaseRemainLabel;

    void Awake()
    {
        instance = this;
    }

    public void Show(AdventurePageType page)
    {
        // The challenge page is visible only for the Challege page type. Other page types hide it.
        challengePage.SetActive(page == AdventurePageType.Challege);
        // A key that was never saved reads 0, and a negative saved count is shown as 0.
        bossRemainLabel.text = "今日有奖挑战次数：" + Mathf.Max(0, MsgSaveManager.getInt(MsgSaveTag.nPKBossJackRemain));
        chaseRemainLabel.text = "今日有奖追逐次数：" + Mathf.Max(0, MsgSaveManager.getInt(MsgSaveTag.nChaseRunRemain));
    }

    public void OnClickLevel()
    {
        if (RolesUI.instance.isPKBossGuiding())
        {
            return;
        }
        // The mode in use is saved into gamePrevModel before the switch, because PKBossFailUI
        // restores it on the way back to the menu.
        LTUIInterface.instance.gamePrevModel = LTUIInterface.instance.gameModel;
        LTUIInterface.instance.gameModel = GameModel.LevelModel;
        GameDataManager.setVal(G_DataType.GameType, (int)GameModel.LevelModel);
        // This panel is hidden before the level game starts.
        UIManager.instance.HidePanel(Name);
        RolesUI.instance.OnClickStartGame();
    }

    public void OnClickPKJack()
    {
        if (RolesUI.instance.isPKBossGuiding())
        {
            return;
        }
        GameSrvCtl.DoSuperViseBtn(SuperVisor.AdventureUI_PKJack);
        RolesUI.instance.ActionBeforeJmpToPKBossUI();
        RolesUI.instance.StartBossGame();
    }

    public void OnClickChaseRun()
    {
        if (RolesUI.instance.isPKBossGuiding())
        {
            return;
        }
        GameSrvCtl.DoSuperViseBtn(SuperVisor.AdventureUI_ChaseRun);
        RolesUI.instance.ActionBeforeJmpToPKBossUI();
        RolesUI.instance.StartChaseGame();
    }

    void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
