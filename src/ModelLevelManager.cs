using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The challenge levels, kept across scenes: level data (data/modelLevel), the chosen level, the
/// unlock rules, stamina (data/physical) that recovers over real time, best stars and the result
/// of each run with its star and VIP rewards.
/// </summary>
public class ModelLevelManager : MonoBehaviour
{
    public static ModelLevelManager instance;

    const string StarKey = "ModelLevelStar_";
    const string PhysicalKey = "ModelLevelPhysical";
    const string PhysicalTimeKey = "ModelLevelPhysicalTime";

    public List<ModelLevelMessage> levels = new List<ModelLevelMessage>();
    // The result of the last run; null before the first.
    public GameOverMessage gameOverMessage;

    // "max" stamina, "recoverSeconds" for one point, "chargeId" of a refill.
    Dictionary<string, int> physicalConfig = new Dictionary<string, int>();
    int curLevel;
    bool vipRewardGot;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        FileUtil.loadConfig("modelLevel", ref levels, null, false);
        FileUtil.loadConfig("physical", ref physicalConfig, null, false);
        ModelLevelUIController.ModelLevelImpl = new RowingModelLevelImpl();
    }

    #region levels
    public void setModelLevel(int levelID)
    {
        curLevel = levels.FindIndex(l => l.levelID == levelID);
    }

    public ModelLevelMessage getModelLevelMessage()
    {
        return levels[curLevel];
    }

    public int getBestStar(int levelID)
    {
        return PlayerPrefs.GetInt(StarKey + levelID, 0);
    }

    public int getTotalStar()
    {
        int stars = 0;
        foreach (ModelLevelMessage level in levels)
        {
            stars += getBestStar(level.levelID);
        }
        return stars;
    }

    /// <summary>
    /// The level at this place in the list is open once every level before it is passed: the
    /// count of MAX_STORY_ID, which a won run and the SDK's unlock rewards raise.
    /// </summary>
    public bool isLastLevelComplete(int index)
    {
        return index <= ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count;
    }

    public ModelLevelShowMessage getModelLevelShowMessage()
    {
        ModelLevelMessage level = getModelLevelMessage();
        int vipLevel = Mathf.Max(getPlayerVipLevel(), 1);
        ModelLevelShowMessage message = new ModelLevelShowMessage();
        message.starTargets = level.starTargets;
        message.starNumber = getBestStar(level.levelID);
        message.Star_Reward = level.getStarRewards();
        message.target = level.target;
        message.showVIPLevel = VipManager.instance.getVIPNameByLevel(vipLevel);
        message.vipReward = level.getVIPRewardByVIPLevel(vipLevel);
        message.physicalPoint = level.physicalPoint;
        message.probablyRewardSpriteName = new List<string>();
        foreach (List<Item> items in message.Star_Reward)
        {
            foreach (Item item in items)
            {
                if (!message.probablyRewardSpriteName.Contains(item.spriteName)) message.probablyRewardSpriteName.Add(item.spriteName);
            }
        }
        return message;
    }

    /// <summary>
    /// Checks the previous level, the stars and the stamina, in that order; Success spends the
    /// level's stamina.
    /// </summary>
    public EnterGameResult enterGame()
    {
        ModelLevelMessage level = getModelLevelMessage();
        if (!isLastLevelComplete(curLevel)) return EnterGameResult.Last_Level_Not_Complete;
        if (getTotalStar() < level.needStar) return EnterGameResult.Lock_Star;
        if (!isPermanent())
        {
            int physical = getPhysicalNumber();
            if (physical < level.physicalPoint) return EnterGameResult.Lock_Physical;
            // Recovery counts from the moment stamina drops below the maximum.
            if (physical >= getMaxPhysicalNumber()) PlayerPrefs.SetString(PhysicalTimeKey, DateTime.Now.Ticks.ToString());
            PlayerPrefs.SetInt(PhysicalKey, physical - level.physicalPoint);
        }
        return EnterGameResult.Success;
    }
    #endregion

    #region run
    /// <summary>
    /// The level HUD (ModelLevelGamePanel's UpdateGameUI) shows the number LevelModelManager passes.
    /// </summary>
    public void UpdateGameUI(float showNum)
    {
        UIManager.instance.CallPanelFunction("ModelLevelGamePanel", "UpdateGameUI", showNum);
    }

    public void GameFinish(float showNum)
    {
        ShowResult(getModelLevelMessage().getStarNumber(GameDataManager.getVali(G_DataType.DT_coin, false)));
    }

    public void GameDead(float showNum)
    {
        ShowResult(0);
    }

    public void GameTimeOver(float showNum)
    {
        ShowResult(0);
    }

    /// <summary>
    /// A reached goal passes the level with one to three stars; a death or the time running out
    /// leaves none. Stars above the best so far give their rewards once; the best is saved; then
    /// the result panel shows the run.
    /// </summary>
    void ShowResult(int stars)
    {
        ModelLevelMessage level = getModelLevelMessage();
        GameOverMessage message = new GameOverMessage();
        message.starNumber = stars;
        message.bestStarNum = getBestStar(level.levelID);
        message.starTarget = level.starTargets;
        message.Star_Reward = level.getStarRewards();
        message.rewardItems = new List<Item>();
        for (int i = message.bestStarNum; i < stars; i++)
        {
            foreach (Item item in message.Star_Reward[i])
            {
                ItemManager.instance.AddItem(item.itemId, item.Count);
                message.rewardItems.Add(item);
            }
        }
        if (stars > message.bestStarNum) PlayerPrefs.SetInt(StarKey + level.levelID, stars);
        Item passed = ItemManager.instance.GetItem(ItemID.MAX_STORY_ID);
        if (stars > 0 && passed.Count <= curLevel) ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, curLevel + 1 - passed.Count);
        int vipLevel = Mathf.Max(getPlayerVipLevel(), 1);
        message.VIP_Reward = level.getVIPRewardByVIPLevel(vipLevel);
        message.showLevelName = VipManager.instance.getVIPNameByLevel(vipLevel);
        gameOverMessage = message;
        vipRewardGot = false;

        UIManager.instance.ShowPanel(UI_ModelLevelResultPanel.Name, 0);
        UI_ModelLevelResultPanel.instance.message = message;
        UI_ModelLevelResultPanel.instance.Flush();
    }
    #endregion

    #region vip
    public int getPlayerVipLevel()
    {
        return VipManager.instance.getVipLevel();
    }

    /// <summary>
    /// The VIP reward of the last run: only with a VIP tier, after a passed run, once.
    /// </summary>
    public void getVIPModelLevelReward()
    {
        int vipLevel = getPlayerVipLevel();
        if (vipLevel == 0 || gameOverMessage == null || gameOverMessage.starNumber == 0 || vipRewardGot) return;
        vipRewardGot = true;
        foreach (Item item in getModelLevelMessage().getVIPRewardByVIPLevel(vipLevel))
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
        }
    }
    #endregion

    #region stamina
    public int getMaxPhysicalNumber()
    {
        return physicalConfig["max"];
    }

    /// <summary>
    /// Saved stamina plus a point for each recovery period passed since the saved time, up to the
    /// maximum.
    /// </summary>
    public int getPhysicalNumber()
    {
        int physical = PlayerPrefs.GetInt(PhysicalKey, getMaxPhysicalNumber());
        if (physical >= getMaxPhysicalNumber()) return physical;
        DateTime from = new DateTime(long.Parse(PlayerPrefs.GetString(PhysicalTimeKey, DateTime.Now.Ticks.ToString())));
        int points = (int)((DateTime.Now - from).TotalSeconds / physicalConfig["recoverSeconds"]);
        if (points > 0)
        {
            physical = Mathf.Min(physical + points, getMaxPhysicalNumber());
            PlayerPrefs.SetInt(PhysicalKey, physical);
            PlayerPrefs.SetString(PhysicalTimeKey, from.AddSeconds(points * physicalConfig["recoverSeconds"]).Ticks.ToString());
        }
        return physical;
    }

    /// <summary>
    /// Time to the next point, "mm:ss".
    /// </summary>
    public string getRemainTimeForRecoverPhysicalString()
    {
        getPhysicalNumber();
        DateTime from = new DateTime(long.Parse(PlayerPrefs.GetString(PhysicalTimeKey, DateTime.Now.Ticks.ToString())));
        TimeSpan left = from.AddSeconds(physicalConfig["recoverSeconds"]) - DateTime.Now;
        if (left < TimeSpan.Zero) left = TimeSpan.Zero;
        return string.Format("{0:D2}:{1:D2}", (int)left.TotalMinutes, left.Seconds);
    }

    /// <summary>
    /// Stamina never runs out at a VIP tier that has permanent stamina.
    /// </summary>
    public bool isPermanent()
    {
        return VipManager.instance.getVIPShowMessage(getPlayerVipLevel()).permanentPhysical;
    }

    /// <summary>
    /// Asks PaymentManager for the stamina charge; stamina is refilled when it answers paid, and
    /// onResult gets the answer.
    /// </summary>
    public void buyPhysical(CallBack_Void_B onResult)
    {
        PaymentManager.instance.StartPayment(physicalConfig["chargeId"], 1, ChargeType.ChargeType_BUY, -1, delegate (bool paid, int chargeId, int num)
        {
            if (paid)
            {
                PlayerPrefs.SetInt(PhysicalKey, getMaxPhysicalNumber());
            }
            onResult(paid);
        });
    }
    #endregion
}
