using UnityEngine;

/// <summary>
/// The end of an endless run (panel "GameOverPanel"): the run's coins, crystals, toy cards and
/// totals are saved when it shows, then it goes back to the menu.
/// </summary>
public class GameOverUI : MonoBehaviour
{
    public UILabel distanceLabel;
    public UILabel coinLabel;
    public UILabel scoreLabel;
    public UILabel bestLabel;

    void OnEnable()
    {
        distanceLabel.text = (int)DynamicData.RunDistance + "m";
        coinLabel.text = GameDataManager.getVali(G_DataType.DT_coin).ToString();
        scoreLabel.text = ((int)DynamicData.RunScore).ToString();
        SaveRunResult();
        bestLabel.text = MsgSaveManager.getInt(MsgSaveTag.RECORD_INTDSTANCE) + "m";
        LTUIInterface.instance.mInf.PlayRoleFailAnim();
    }

    void OnClickBack()
    {
        BackToMenu("GameOverPanel");
    }

    /// <summary>
    /// What a run that ends brings: its coins and crystals (with the role's bonus), its toy cards,
    /// the totals the tasks count and the distance record.
    /// </summary>
    public static void SaveRunResult()
    {
        int coins = GameDataManager.getVali(G_DataType.DT_coin);
        int distance = (int)DynamicData.RunDistance;
        ItemManager.instance.AddItem(ItemID.COIN, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.COIN));
        ItemManager.instance.AddItem(ItemID.Item_jewel, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.Item_jewel));
        MsgSaveManager.save(MsgSaveTag.nTotalCollectCoins, MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) + coins);
        MsgSaveManager.save(MsgSaveTag.nTotalDistance, MsgSaveManager.getInt(MsgSaveTag.nTotalDistance) + distance);
        if (NormalTask.instance != null)
        {
            MsgSaveManager.save(MsgSaveTag.nTotalDucks, MsgSaveManager.getInt(MsgSaveTag.nTotalDucks) + NormalTask.instance.curDuckCount);
        }
        if (distance > MsgSaveManager.getInt(MsgSaveTag.RECORD_INTDSTANCE))
        {
            MsgSaveManager.save(MsgSaveTag.RECORD_INTDSTANCE, distance);
        }
        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.SaveRunCards();
        }
    }

    /// <summary>
    /// As GameControl leaves a finished chase: the menu loads, the roles panel shows, and once
    /// the menu is there the end panel hides and the menu camera zooms back in.
    /// </summary>
    public static void BackToMenu(string panel)
    {
        UIManager.instance.HidePanel("GameRunPanel");
        LTUIInterface.instance.GotoMenuScene(delegate
        {
            UIManager.instance.HidePanel(panel);
            GameObject.Find("Start").SendMessage("BackZoomIn");
        });
        RolesUI.Show(-1, 0, 0);
    }
}
