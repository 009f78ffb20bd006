/*
 * Drives the level mode the way a player reaches it, from the role screen through the adventure's
 * level list, the level preview, a level run and its result panel, and checks stars, rewards,
 * stamina and saved progress. Each test seeds the save through PlayerPrefs and items before or
 * right after opening the list, because the list, the preview and the entry checks read that
 * state. OpenList, Enter and RunToResult must be used in that order: a level item can only be
 * clicked on an open list, and the result panel only appears after Enter has brought the run to
 * Running. The fixed random seed makes the road's drops repeat, so coin-based star counts can be
 * asserted from the run's own totals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelModeTests : GameTest
{
    // The drops along the road (crystals among them) come out the same in every run.
    public LevelModeTests()
    {
        // The base constructor runs first and seeds with 1, so this later seed is the one every
        // run in this class uses.
        Random.InitState(8);
    }

    // The role screen's adventure, then the adventure's level entry: the level list.
    void OpenList()
    {
        // StartMenu waits for the role screen; the two clicks must follow in this order, since the
        // level entry button lives on the adventure panel the first click opens.
        StartMenu();
        Do("click RolesPanel(Clone) OnClickAdventure", "click PKBossPanel(Clone) OnClickLevel");
    }

    // Level 1 passed with its stars, so the next level opens (the save a player has after winning it).
    void PassFirstLevel()
    {
        // Saved before OpenList so the list is built with level 1 already showing its three stars.
        PlayerPrefs.SetInt("ModelLevelStar_1", 3);
        OpenList();
        // The MAX_STORY_ID count is what the game keeps as the last passed level (a won level 1
        // raises it to 1, a won level 2 to 2); with one here level 2 passes the entry check.
        ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, 1);
    }

    /// <summary>
    /// Clicks the level's list item to open its preview, then the preview's enter button, and waits
    /// up to 900 frames for a running game with the level HUD.
    /// </summary>
    void Enter(int level)
    {
        Do("click LevelItem" + level + " OnClick", "click ModelLevelShowPanel(Clone) clickEnterGameButton");
        RunUntil(() => Master.GameState == GameState.Running && Panel("ModelLevelGamePanel"), 900, "the level run");
    }

    // The test stands in for a player who dodges every obstacle.
    void RunToResult(bool dodge, int frames = 3000)
    {
        // The flag is set inside the condition, which RunUntil calls before each tick, so with
        // dodge on it is reapplied on every frame of the wait; with dodge off the character takes
        // its hits.
        RunUntil(() =>
        {
            if (dodge) PlayerControl.Instance.character.isInvicinble = true;
            return Panel("ModelLevelResultPanel");
        }, frames, "the level result");
    }

    /// <summary>
    /// Reads a UILabel by child path under a panel; a missing panel (GetPanel can return null) or
    /// path throws rather than returning empty text.
    /// </summary>
    static string Text(string panel, string path)
    {
        return UIManager.instance.GetPanel(panel).transform.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// The result panel's static instance, only meaningful once RunToResult has shown that panel.
    /// </summary>
    static UI_ModelLevelResultPanel Result { get { return UI_ModelLevelResultPanel.instance; } }

    [Fact]
    public void TheLevelListOpensFromTheAdventureAndThePreviewShowsTheChosenLevel()
    {
        OpenList();
        Assert.True(Panel("ModelLevelListPanel"));
        Assert.False(Panel("RolesPanel"));
        // On a fresh save level 1 is open and level 2 shows its lock; stamina starts at 20.
        Assert.False(GameObject.Find("LevelItem1").transform.Find("Lock").gameObject.activeSelf);
        Assert.True(GameObject.Find("LevelItem2").transform.Find("Lock").gameObject.activeSelf);
        Assert.Equal("x20", Text("ModelLevelListPanel", "Physical/Point"));

        // Saved after the list is built; the preview reads it when opened, so one star is lit and
        // only the first star reward is marked as got.
        PlayerPrefs.SetInt("ModelLevelStar_1", 1);
        Do("click LevelItem1 OnClick");
        UI_ModelLevelShowPanel show = UI_ModelLevelShowPanel.instance;
        Assert.Equal("当前目标：行驶200米", show.targetLabel.text);
        Assert.Equal(new[] { "gk_liangxing", "gk_anxing", "gk_anxing" }, show.starTargets.Select(s => s.GetComponent<UISprite>().spriteName));
        Assert.Equal("过关时金币达到10", show.starTargets[1].Find("Target").GetComponent<UILabel>().text);
        Assert.Equal("200金币 ", show.starRewards[1].Find("RewardList").GetComponent<UILabel>().text);
        Assert.Equal(new[] { true, false, false }, show.starRewards.Select(s => s.Find("IsGet").gameObject.activeSelf));
        // The preview's VIP text names the first tier while the save has none.
        Assert.Equal("白银会员", show.vipLabel.text);
        Assert.Equal(new[] { "xr_jinbi", "xr_zuanshi" }, show.probablyRewardGrid.Cast<Transform>().Select(t => t.GetComponent<UISprite>().spriteName));
        Assert.Equal("x100", show.vipRewardGrid.GetChild(0).Find("Count").GetComponent<UILabel>().text);

        // Below the top tier the VIP button offers the next tier.
        Do("click ModelLevelShowPanel(Clone) OnClickShowVIPButton");
        // The purchase panel offers the tier above the current one, which at no tier is the same
        // first tier the preview names.
        Assert.True(Panel("VIPPurchasePanel"));
        Assert.Equal("白银会员", UI_VIPPurchasePanel.instance.nameLabel.text);
        // Errors collects every Error and Exception log line of the whole test, so this also
        // covers the scene loads and clicks above.
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheFirstLevelIsWonByDrivingItsDistanceAndClosingReturnsToTheList()
    {
        OpenList();
        Enter(1);
        Assert.Equal("LevelGame", Application.loadedLevelName);
        Assert.True(GameControl.instance.isLevelMode);
        Assert.Equal(1, GroundManager.instance.levelID);
        // Entering unloads the menu, so the list panel no longer exists rather than being hidden.
        Assert.Null(UIManager.instance.GetPanel("ModelLevelListPanel"));
        // Stamina goes from 20 to 15, so entering level 1 costs 5.
        Assert.Equal(15, ModelLevelManager.instance.getPhysicalNumber());
        Do("wait 3");
        // The progress label is the integer distance over level 1's target of 200.
        Assert.Equal((int)DynamicData.RunDistance + "/200", Text("ModelLevelGamePanel", "Progress"));

        // Taken at the start of the run so the rewards can be checked as a difference.
        int gold = ItemManager.instance.GetItem(ItemID.COIN).Count;
        // Without dodging the run still ends in a win, since level 1 is won by distance alone.
        RunToResult(false);
        Assert.True(DynamicData.RunDistance >= 200);
        GameOverMessage message = Result.message;
        // One star for finishing plus one for each coin mark reached: 25 coins reach 10 but not
        // 30, giving 1 + 1 = 2 stars.
        int stars = 1 + new[] { 10, 30 }.Count(c => GameDataManager.getVali(G_DataType.DT_coin) >= c);
        Assert.Equal(stars, message.starNumber);
        Assert.Equal(ConstType.WIN_SPRTENAME, Result.winOrLoseLabel.spriteName);
        Assert.True(Result.vipButton.gameObject.activeSelf);
        Assert.Equal(stars, ModelLevelManager.instance.getBestStar(1));
        Assert.Equal(1, ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count);
        // Each earned star pays its reward in order; 2 stars give 100 + 200 = 300 on top of the
        // starting gold, and nothing else is expected in the balance.
        Assert.Equal(gold + new[] { 100, 200 }.Take(stars).Sum(), ItemManager.instance.GetItem(ItemID.COIN).Count);
        // One grid child is built for each reward item in the result message.
        Assert.Equal(message.rewardItems.Count, Result.rewardGrid.childCount);

        Do("wait 3");
        // After three seconds of animation each earned star is at full scale and every other star
        // is still at zero.
        Assert.Equal(Enumerable.Range(0, 3).Select(i => i < stars ? Vector3.one : Vector3.zero), Result.starAndTarget.Select(s => s.localScale));
        Assert.True(Result.starReward[stars - 1].Find("IsGet").gameObject.activeSelf);
        Assert.Equal(Vector3.one, Result.starReward[stars - 1].Find("IsGet").localScale);
        // The star animation logs its success line once per star, so the count equals the stars
        // earned.
        Assert.Equal(stars, Log.Count(l => l == "一个星级动画播放成功！"));
        Assert.NotNull(GameObject.Find("StarBomb(Clone)"));

        Do("click ModelLevelResultPanel(Clone) OnClose");
        // Closing loads the Menu scene again and opens the level list there instead of the role
        // screen.
        RunUntil(() => Application.loadedLevelName == "Menu" && Panel("ModelLevelListPanel"), 300, "the level list");
        Do("wait 3");
        Assert.Equal("ModelLevelListPanel(Clone)", UIManager.instance.GetTopPanel().name);
        // The list item shows the best stars saved for level 1 out of 3.
        Assert.Equal(stars + "/3", GameObject.Find("LevelItem1").transform.Find("Star").GetComponent<UILabel>().text);
        Assert.Equal(gold + new[] { 100, 200 }.Take(stars).Sum(), ItemManager.instance.GetItem(ItemID.COIN).Count);
        Assert.Empty(Errors);
    }

    [Fact]
    public void OnAFreshSaveTheFirstLevelStartsAfterTheTutorial()
    {
        // The tutorial flag set to 1 makes the first level run its tutorial before the level
        // itself starts.
        StartMenu(true);
        Do("click RolesPanel(Clone) OnClickAdventure", "click PKBossPanel(Clone) OnClickLevel");
        Do("click LevelItem1 OnClick", "click ModelLevelShowPanel(Clone) clickEnterGameButton");
        // Each direction is swiped only after its prompt's gesture is visible, and in this order,
        // so a prompt that never shows fails the wait.
        foreach (string dir in new[] { "left", "right", "up", "down" })
        {
            RunUntil(() => Panel("TutorialPanel") && UIManager.instance.GetPanel("TutorialPanel").GetComponent<TutorialUI>().gesture.activeSelf, 1800, "the " + dir + " prompt");
            Do("run 120", "swipe " + dir);
        }
        RunUntil(() => !TutorialManager.instance.isTutorial, 900, "the tutorial's end");
        // Finishing the tutorial saves the flag as 0, so the default of 1 passed here would show
        // if it were not saved.
        Assert.Equal(0, PlayerPrefs.GetInt("IsTutorial", 1));
        Assert.False(LevelModelManager.Instance.isComplete);
        // The level begins after the tutorial, with its distance counted from close to zero.
        Assert.True(Panel("ModelLevelGamePanel") && DynamicData.RunDistance < 10);
        RunToResult(true);
        Assert.Equal(ConstType.WIN_SPRTENAME, Result.winOrLoseLabel.spriteName);
        Assert.Empty(Errors);
    }

    [Fact]
    public void EnteringIsRefusedForAnUnpassedLevelTooFewStarsOrTooLittleStamina()
    {
        OpenList();
        Do("click LevelItem2 OnClick", "click ModelLevelShowPanel(Clone) clickEnterGameButton");
        // Level 2 is refused first because level 1 is not passed yet.
        Assert.Contains("上一关尚未通过，无法进入游戏！", Log);

        ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, 1);
        PlayerPrefs.SetInt("ModelLevelStar_1", 1);
        Do("click ModelLevelShowPanel(Clone) clickEnterGameButton");
        // With level 1 passed but only one star, entry is refused for stars; PassFirstLevel's
        // three stars are enough.
        Assert.Contains("已获得星星数不足，无法开启本关卡！", Log);

        // Stamina 4 is below level 1's entry cost of 5.
        PlayerPrefs.SetInt("ModelLevelPhysical", 4);
        Do("click LevelItem1 OnClick", "click ModelLevelShowPanel(Clone) clickEnterGameButton", "run 30");
        Assert.Contains("体力不足，无法进入关卡！", Log);
        // The refusal spends nothing and keeps the menu scene with the preview open.
        Assert.Equal(4, ModelLevelManager.instance.getPhysicalNumber());
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Panel("ModelLevelShowPanel"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void DyingFailsTheLevelWithNoStarsNoRewardAndNoVipClaim()
    {
        PassFirstLevel();
        Enter(2);
        int gold = ItemManager.instance.GetItem(ItemID.COIN).Count;
        RunToResult(false);
        // Without dodging level 2 ends in death, logged by the game.
        Assert.Contains("死亡!", Log);
        Assert.Equal(0, Result.message.starNumber);
        Assert.Equal(ConstType.LOSE_SPRITENAME, Result.winOrLoseLabel.spriteName);
        Assert.False(Result.vipButton.gameObject.activeSelf);
        // A rival distance above zero shows level 2 runs against a rival.
        Assert.True(GameDataManager.getVali(G_DataType.NPC_DISTANCE) > 0);
        Assert.Equal(0, ModelLevelManager.instance.getBestStar(2));
        // The passed-level count stays at 1, so a lost level opens nothing.
        Assert.Equal(1, ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count);
        Do("wait 2");
        // With no stars earned, every star stays at zero scale after the animation time.
        Assert.All(Result.starAndTarget, s => Assert.Equal(Vector3.zero, s.localScale));

        // A tier set at this point still adds no gold on close, since the lost level offers no VIP
        // reward.
        PlayerPrefs.SetInt("VipLevel", 1);
        Do("click ModelLevelResultPanel(Clone) OnClose", "run 60");
        Assert.Equal(gold, ItemManager.instance.GetItem(ItemID.COIN).Count);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheRivalLevelIsWonByPassingTheRival()
    {
        PassFirstLevel();
        Enter(2);
        Do("wait 3");
        // Level 2's progress label counts run time over a target of 1.
        Assert.Equal((int)DynamicData.RunTime + "/1", Text("ModelLevelGamePanel", "Progress"));
        RunUntil(() =>
        {
            PlayerControl.Instance.character.isInvicinble = true;
            // Passing the rival marks the level complete before the result panel shows.
            return LevelModelManager.Instance.isComplete;
        }, 3000, "passing the rival");
        Assert.Equal(1, GameDataManager.getVali(G_DataType.NPCCOLLETION));
        Assert.Empty(Errors);
        RunToResult(true);
        Assert.True(Result.message.starNumber > 0);
        // Winning level 2 raises the passed-level count to 2.
        Assert.Equal(2, ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count);
    }

    [Fact]
    public void RunningOutOfTimeFailsATimedLevel()
    {
        // Levels 1 to 4 passed with full stars and four passed levels recorded so level 5 can be
        // entered.
        for (int i = 1; i <= 4; i++) PlayerPrefs.SetInt("ModelLevelStar_" + i, 3);
        OpenList();
        ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, 4);
        Enter(5);
        Do("wait 5");
        // The time label counts down from 60 rounded up: at 5.2 seconds it shows 55s.
        Assert.Equal(Mathf.CeilToInt(60 - DynamicData.RunTime) + "s", Text("ModelLevelGamePanel", "Time"));
        RunToResult(true, 4000);
        Assert.True(DynamicData.RunTime > 60);
        // Running out of time pauses the game and shows a loss; the passed-level count stays at 4.
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal(ConstType.LOSE_SPRITENAME, Result.winOrLoseLabel.spriteName);
        Assert.Equal(4, ItemManager.instance.GetItem(ItemID.MAX_STORY_ID).Count);
        Assert.Empty(Errors);
    }

    // The goals counted by the level's target (pickups, cleared obstacles, ducks, props) add to the crystal counter.
    [Fact]
    public void ATargetLevelIsWonByPickingItsTargets()
    {
        for (int i = 1; i <= 6; i++) PlayerPrefs.SetInt("ModelLevelStar_" + i, 3);
        OpenList();
        ItemManager.instance.AddItem(ItemID.MAX_STORY_ID, 6);
        Enter(7);
        RunToResult(true, 5000);
        // Level 7 needs at least 40 on the crystal counter.
        Assert.True(GameDataManager.getVali(G_DataType.CRYSTAL_NUM) >= 40);
        Assert.Equal(ConstType.WIN_SPRTENAME, Result.winOrLoseLabel.spriteName);
        // A ride pickup during the finish show reaches the hidden run panel (PowerupManager).
        Assert.Empty(Errors.Where(e => !e.StartsWith("SendMessage UpdateSharkPanel has no receiver!")));
    }

    [Fact]
    public void TheVipRewardNeedsATierAndIsClaimedOnce()
    {
        OpenList();
        Enter(1);
        // The result is taken first so the balance below already holds the star rewards.
        RunToResult(false);
        int gold = ItemManager.instance.GetItem(ItemID.COIN).Count;
        Do("click ModelLevelResultPanel(Clone) OnClickGetVIPReward");
        Assert.True(Panel("VIPPurchasePanel"));
        Do("click VIPPurchasePanel(Clone) OnClickBuy", "run 5");
        // Until the SDK reports a payment, buying leaves the tier at 0 and the gold untouched.
        Assert.Equal(0, VipManager.instance.getVipLevel());
        Assert.Equal(gold, ItemManager.instance.GetItem(ItemID.COIN).Count);

        // With Pays set the SDK answers the next purchase as paid.
        AndroidSdk.SdkAPI.Pays = true;
        Do("click VIPPurchasePanel(Clone) OnClickBuy", "run 5");
        Assert.Equal(1, VipManager.instance.getVipLevel());
        Assert.False(Panel("VIPPurchasePanel"));
        // Clicked twice, yet the reward is claimed once: the button shows its claimed sprite and
        // only 100 gold is added on close.
        Do("click ModelLevelResultPanel(Clone) OnClickGetVIPReward", "click ModelLevelResultPanel(Clone) OnClickGetVIPReward");
        Assert.Equal(ConstType.VIP_YILINGQU_NAME, Result.vipButton.spriteName);
        Do("click ModelLevelResultPanel(Clone) OnClose", "run 60");
        Assert.Equal(gold + 100, ItemManager.instance.GetItem(ItemID.COIN).Count);
        Assert.Empty(Errors);
    }

    [Fact]
    public void StaminaRecoversOverTimeAndIsPermanentAtTheTopTier()
    {
        // Stamina 10 with the last recovery 601 seconds ago, stored as DateTime ticks.
        PlayerPrefs.SetInt("ModelLevelPhysical", 10);
        PlayerPrefs.SetString("ModelLevelPhysicalTime", System.DateTime.Now.AddSeconds(-601).Ticks.ToString());
        OpenList();
        Do("run 10");
        // The elapsed time brings stamina from 10 to 12 and leaves under five minutes on the
        // timer.
        Assert.Equal("x12", Text("ModelLevelListPanel", "Physical/Point"));
        Assert.Matches("^04:5\\d$", Text("ModelLevelListPanel", "Physical/Time"));
        Do("click Physical OnClickBuyPhysicalButton");
        Assert.True(Panel("ModelLeveBuyPhysicalPanel"));
        Do("click ModelLeveBuyPhysicalPanel(Clone) OnClickBuy", "run 5");
        // The unpaid stamina purchase fails and the count stays at 12.
        Assert.Contains("购买失败", Log);
        Assert.Equal(12, ModelLevelManager.instance.getPhysicalNumber());

        // The list is reopened so it reads the new tier.
        PlayerPrefs.SetInt("VipLevel", 3);
        Do("click ModelLevelListPanel(Clone) OnClose", "click RolesPanel(Clone) OnClickAdventure", "click PKBossPanel(Clone) OnClickLevel", "run 10");
        // At tier 3 the list shows full stamina, a permanent timer text and no buy button.
        Assert.Equal("x20", Text("ModelLevelListPanel", "Physical/Point"));
        Assert.Equal(ConstType.PERMANENT_PHYSICAL, Text("ModelLevelListPanel", "Physical/Time"));
        Assert.False(GameObject.Find("Physical").transform.Find("BuyButton").gameObject.activeSelf);
        // At the top tier the preview's VIP button shows the tier instead of offering one.
        Do("click LevelItem1 OnClick", "click ModelLevelShowPanel(Clone) OnClickShowVIPButton");
        Assert.True(Panel("VIPShowPanel"));
        Assert.False(Panel("VIPPurchasePanel"));
        Assert.False(UI_VIPShowPanel.instance.upgradeButton.activeSelf);
        Enter(1);
        // Entering at this tier spends no stamina: the stored count stays at 12 though the label
        // showed 20.
        Assert.Equal(12, ModelLevelManager.instance.getPhysicalNumber());
        Assert.Empty(Errors);
    }
}
