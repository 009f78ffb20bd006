// The menu: the start into the role screen, the role screen's jobs, the way back from a run, the run's task and the
// task rewards.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static RolesUI Roles => RolesUI.instance;
    static Item Item(int id) => ItemManager.instance.GetItem(id);
    /// <summary>
    /// Item 2 is the coin item, whose count tests seed through the ItemCount_2 pref.
    /// </summary>
    static int Coins => Item(2).Count;
    static Transform Start => GameObject.Find("Start").transform;
    /// <summary>
    /// The name of the model under the boat's role mount, i.e. the role currently shown.
    /// </summary>
    static string RoleModel => Start.Find("Boat/Role").GetChild(0).name;
    /// <summary>
    /// The camera counts as at a view when within 0.01 of that view's marker.
    /// </summary>
    static bool CameraAt(string view) => Vector3.Distance(Camera.main.transform.position, Start.Find("Views/" + view).position) < 0.01f;
    static string Text(string panel, string path) => UIManager.instance.GetPanel(panel).transform.Find(path).GetComponent<UILabel>().text;

    /// <summary>
    /// Panels are clicked by their instance name, which carries the (Clone) suffix.
    /// </summary>
    void Click(string panel, string method) => Do("click " + panel + "(Clone) " + method);

    // The charge detail page of a purchase confirmed; the SDK answers on a later frame.
    void Pay() => Do("click UIChargeDitail(Clone) OnConfirm", "run 3");

    [Fact]
    public void TheProgramStartsInTheMenuAndZoomsIntoTheRoleScreenWhileTheMenusCreaturesPlay()
    {
        PlayerPrefs.SetInt("IsTutorial", 0);
        // The first scene boots and hands over to Menu before Start returns.
        Host.Start(Scenes.First);
        Assert.Equal("Menu", Application.loadedLevelName);
        Do("run 2");
        // Two frames in, the camera is still zooming and the role screen is not shown yet.
        Assert.False(Panel("RolesPanel"));
        Assert.Equal("Player_1(Clone)", RoleModel);
        RunUntil(() => Panel("RolesPanel"), 60, "the role screen after the zoom");
        Assert.True(CameraAt("Role"));
        // A fresh save shows role 100 at level 1, the first index dot lit and one full heart.
        Assert.Equal("LV.1", Roles.attrRoleLevel.text);
        Assert.Equal("xr_wenzi_erzi", Roles.attrRoleName1.spriteName);
        Assert.Equal(new[] { "xr_lvdian", "xr_huidian", "xr_huidian", "xr_huidian", "xr_huidian" }, Roles.attrRoleIndex.Select(s => s.spriteName));
        Assert.Equal(1, Roles.commLifeSprite.Count(s => s.spriteName == "xr_manxin"));
        Assert.Equal("4", Roles.upgradeNumLabel.text);
        Assert.False(Roles.roleBuyArea.activeSelf);
        // The first-run hint points at the start button.
        Assert.Equal(1, MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep));
        Assert.True(Roles.handBtnStart.activeSelf);

        // After 2.5 seconds the menu's creatures are in their looping animations.
        Do("wait 2.5");
        Assert.True(GameObject.Find("Flog").GetComponent<Animation>().IsPlaying("AwaitLocal"));
        Assert.Equal(Vector3.zero, GameObject.Find("Flog/Body").transform.localPosition);
        Assert.True(GameObject.Find("Monkey/Body").GetComponent<Animation>().IsPlaying("fly"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void RolesAreBrowsedWithButtonsKeysAndSwipesAroundTheRingOnlyWhileTheRoleScreenIsOnTop()
    {
        StartMenu();
        Do("run 1"); // the role screen's Start (it counts the roles) comes on the frame after it shows
        // Roles 100 to 104 form a ring; each step below moves one place.
        Click("RolesPanel", "OnClickNextRole");
        Assert.Equal(101, Roles.curRoleId);
        Assert.Equal("Player_2(Clone)", RoleModel);
        Do("key D");
        Assert.Equal(102, Roles.curRoleId);
        Do("swipe left");
        Assert.Equal(103, Roles.curRoleId);
        Do("swipe right", "key A", "key A");
        // From 103, swipe right and A twice step back three places: 102, 101, 100.
        Assert.Equal(100, Roles.curRoleId);
        Click("RolesPanel", "OnClickPrevRole");
        // Going back from the first role wraps to the last, 104, shown as Player_5.
        Assert.Equal(104, Roles.curRoleId);
        Assert.Equal("Player_5(Clone)", RoleModel);
        Click("RolesPanel", "OnClickNextRole");
        Assert.Equal(100, Roles.curRoleId);

        // The VIP page over the role screen: keys and swipes leave the role alone.
        Click("RolesPanel", "OnClickVIP");
        Assert.Equal("VIP0 普通玩家", UI_VIPShowPanel.instance.GetComponentsInChildren<UILabel>().First().text);
        // With the VIP page on top, neither key nor swipe changes the role.
        Do("key D", "swipe left");
        Assert.Equal(100, Roles.curRoleId);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ALockedRoleShowsItsLockViewCannotPlayAndUnlocksOnlyWhenPaid()
    {
        StartMenu();
        // Role 101 is locked on a fresh save, so the lock view shows instead of the upgrade
        // button.
        Do("key D");
        Assert.True(Roles.roleBuyArea.activeSelf);
        Assert.Equal("6 元", Roles.roleBuyPriceUseMoney.text);
        Assert.False(Roles.btnUpgrade.gameObject.activeSelf);
        Click("RolesPanel", "OnClickStartGame");
        Do("run 3");
        // Starting a locked role opens the alert instead of a run; the scene stays Menu.
        Assert.True(Panel("LockRoleAlertView"));
        Assert.Equal("冬装大头儿子还未解锁，解锁后才能开始游戏", Text("LockRoleAlertView", "Tip"));
        Assert.Equal("Menu", Application.loadedLevelName);
        Click("LockRoleAlertView", "OnClose");
        Click("RolesPanel", "OnClickAdventure");
        // The adventure button reuses the alert with its own text and does not open the adventure
        // panel.
        Assert.Equal("冬装大头儿子还未解锁，解锁后才能去冒险", Text("LockRoleAlertView", "Tip"));
        Assert.False(Panel("PKBossPanel"));

        // Unpaid, the role stays locked.
        Click("LockRoleAlertView", "OnClose");
        Click("RolesPanel", "OnClickBuyRole");
        Pay();
        // The logged SDK call carries the role's item id 101, its price 6 and its name.
        Assert.Contains("SdkAPI.payT(PaymentManager, OnPayResult, 101, 6, 冬装大头儿子)", Log);
        Assert.Equal(0, Item(101).Count);
        Assert.True(Roles.roleBuyArea.activeSelf);

        AndroidSdk.SdkAPI.Pays = true;
        Click("RolesPanel", "OnClickStartGame");
        // The alert's unlock button starts the same payment as the role screen's buy button.
        Click("LockRoleAlertView", "OnClickUnlock");
        Pay();
        // Once paid, the role item is owned, the alert closes and the role screen switches to its
        // unlocked view.
        Assert.Equal(1, Item(101).Count);
        Assert.False(Panel("LockRoleAlertView"));
        Assert.False(Roles.roleBuyArea.activeSelf);
        Assert.True(Roles.btnUpgrade.gameObject.activeSelf);
        Assert.Equal("xr_huangdian", Roles.attrRoleIndex[0].spriteName);
        Assert.Empty(Errors);
    }

    [Fact]
    public void CoinsRaiseTheLevelWhenEnoughAndTheMaxUpgradeOnlyWhenPaidAndTheLevelIsTheRunsHealth()
    {
        // 1500 coins: enough for the 1000-coin first upgrade but not the 2000-coin second.
        PlayerPrefs.SetInt("ItemCount_2", 1500);
        StartMenu();
        Click("RolesPanel", "OnClickUpgrade");
        Assert.Equal("1000", UpgradeUI.instance.priceLabel.text);
        Click("UpgradePanel", "OnClickUpgrade");
        Assert.Equal(2, Item(100).Level);
        // 1500 - 1000 = 500 coins left, and the role is at level 2.
        Assert.Equal(500, Coins);
        Assert.Equal("LV.2", Roles.attrRoleLevel.text);
        Assert.Equal("500", Roles.CommCoinNum_Label.text);
        Assert.Equal("金币+5%", Roles.jinbiLabel.text);
        Assert.Equal(2, Roles.commLifeSprite.Count(s => s.spriteName == "xr_manxin"));
        Assert.Equal("2000", UpgradeUI.instance.priceLabel.text);

        // 500 coins are short of 2000, so this upgrade changes nothing.
        Click("UpgradePanel", "OnClickUpgrade");
        Assert.Equal(2, Item(100).Level);
        Assert.Equal(500, Coins);
        // The ui command prints the screen to Output, where the refusal tip is found; three
        // seconds later the tip panel is gone.
        Do("ui", "wait 3");
        Assert.Contains("金币不足，升级需要2000金币", Output.ToString());
        Assert.False(Panel("TipText"));

        // The max upgrade goes through the SDK and changes nothing unpaid.
        Click("UpgradePanel", "OnClickUpgradeMax");
        Pay();
        Assert.Equal(2, Item(100).Level);
        AndroidSdk.SdkAPI.Pays = true;
        Click("UpgradePanel", "OnClose");
        Click("RolesPanel", "OnClickUpgradeMax");
        Pay();
        // Paid, the max upgrade sets level 5 and hides its own button.
        Assert.Equal(5, Item(100).Level);
        Assert.False(Roles.btnUpgradeMax.gameObject.activeSelf);
        Assert.Equal("LV.5", Roles.attrRoleLevel.text);

        Click("RolesPanel", "OnClickStartGame");
        RunUntil(() => Master.GameState == GameState.Running, 900, "the run");
        // The run's health equals the role's level, 5.
        Assert.Equal(5, Healthy.instance.HealthyValue);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheLevelListTakesThePlaceOfTheRoleScreenAndClosingItReturnsToNormalRuns()
    {
        StartMenu();
        Click("RolesPanel", "OnClickAdventure");
        Assert.True(Panel("PKBossPanel"));
        Click("PKBossPanel", "OnClickLevel");
        Assert.True(Panel("ModelLevelListPanel"));
        // The level list replaces the role screen, which no longer exists, and sets the level
        // mode.
        Assert.Null(UIManager.instance.GetPanel("RolesPanel"));
        Assert.Equal(GameModel.LevelModel, LTUIInterface.instance.gameModel);

        Click("ModelLevelListPanel", "OnClose");
        // The role screen is back one frame after closing, with the normal mode restored.
        Do("run 1");
        Assert.True(Panel("RolesPanel"));
        Assert.Equal(GameModel.NormalType, LTUIInterface.instance.gameModel);
        Click("RolesPanel", "OnClickStartGame");
        // Starting from there loads the normal Game scene within five frames.
        RunUntil(() => Application.loadedLevelName == "Game", 5, "the normal run's scene");
        Assert.Empty(Errors);
    }

    // The adventure's boss fight and chase: their scene and mode, one of today's rewarded runs spent with its tip, and
    // before the boss its two lines of dialog.
    [Theory]
    [InlineData("OnClickPKJack", "BossGame", GameModel.BossModel, MsgSaveTag.nPKBossJackRemain, "今日有奖挑战次数还剩\n1次")]
    [InlineData("OnClickChaseRun", "ChaseGame", GameModel.ChaseModel, MsgSaveTag.nChaseRunRemain, "今日有奖追逐次数还剩\n1次")]
    public void TheBossFightAndTheChaseLoadTheirScenesAndModesAndSpendARewardedRun(string click, string scene, GameModel mode, MsgSaveTag remain, string tip)
    {
        // Two rewarded runs left today, so one spent leaves 1.
        MsgSaveManager.save(remain, 2);
        StartMenu();
        Click("RolesPanel", "OnClickAdventure");
        Click("PKBossPanel", click);
        Assert.Equal(mode, LTUIInterface.instance.gameModel);
        // The mode before the boss fight or chase is remembered as normal.
        Assert.Equal(GameModel.NormalType, LTUIInterface.instance.gamePrevModel);
        Assert.Equal(1, MsgSaveManager.getInt(remain));
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Null(UIManager.instance.GetPanel("PKBossPanel"));
        // The tip reports the rewarded runs left, here 1.
        RunUntil(() => Panel("TipText") && Text("TipText", "Label") == tip, 30, "the tip");
        if (mode == GameModel.BossModel)
        {
            // The boss's line comes first and the answer after it; each is waited for in turn.
            RunUntil(() => Panel("DialogBoxPanel") && Text("DialogBoxPanel", "Box/Text") == "哈哈哈，我是不会被打败的！", 300, "the boss's line");
            RunUntil(() => Panel("DialogBoxPanel") && Text("DialogBoxPanel", "Box/Text") == "别得意太早啦！", 300, "the answer");
        }
        RunUntil(() => Master.GameState == GameState.Running, 900, "the run");
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheRewardPackCountsDownFromTheFirstEntryAndGivesItsCoinsOnlyWhenPaid()
    {
        StartMenu();
        // The saved first-entry value is a deadline in seconds (ticks divided by 10,000,000); 48
        // hours is 172800 seconds, less the few seconds elapsed.
        long left = long.Parse(MsgSaveManager.getString(MsgSaveTag.sDateOfEnterGameFirst)) - DateTime.Now.Ticks / 10000000;
        Assert.InRange(left, 172780, 172800);
        // The countdown shows hours, minutes and seconds, so 47 or 48 hours.
        Assert.Matches("^4[78]:[0-5][0-9]:[0-5][0-9]$", Roles.LabelTimeCount.text);
        Click("RolesPanel", "OnClickRwdLibao");
        Assert.Equal("金币 x20000", GifUI.instance.itemLabel.text);
        Click("GifPanel", "OnClickBuy");
        Pay();
        // Unpaid, no coins are added and the pack button stays.
        Assert.Equal(0, Coins);
        Assert.True(Roles.BtnRwdLibao.activeSelf);

        AndroidSdk.SdkAPI.Pays = true;
        Click("GifPanel", "OnClickBuy");
        Pay();
        // Paid, the pack's 20000 coins arrive and its button and panel close.
        Assert.Equal(20000, Coins);
        Assert.False(Roles.BtnRwdLibao.activeSelf);
        Assert.False(Panel("GifPanel"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AfterTheDeadlineTheCountdownHidesAndAPushedPackShowsOnEntry()
    {
        // A deadline one second in the past.
        MsgSaveManager.save(MsgSaveTag.sDateOfEnterGameFirst, "" + (DateTime.Now.Ticks / 10000000 - 1));
        GameDataManager.setVal(G_DataType.PUSH_TYPE, 4);
        StartMenu();
        // Past the deadline the pack button stays while the countdown label hides.
        Assert.True(Roles.BtnRwdLibao.activeSelf);
        Assert.False(Roles.LabelTimeCount.gameObject.activeSelf);
        // The pushed type set above opens the pack panel by itself on entry.
        Assert.True(Panel("GifPanel"));
        Assert.Equal("lb_jiangli", GifUI.instance.titleSprite.spriteName);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheRideAndPetScreensLeaveTheRoleScreenAndComeBackToItAndTheRideGoesOnTheRun()
    {
        // 5000 coins are exactly spent by the next ride, leaving 0.
        PlayerPrefs.SetInt("ItemCount_2", 5000);
        StartMenu();
        Click("RolesPanel", "OnClickChangeRide");
        Assert.True(Panel("RideChoosePanel"));
        Assert.False(Panel("RolesPanel"));
        // The pet is hidden while the ride screen is up.
        Assert.False(Start.Find("Boat/Pet").gameObject.activeSelf);
        Click("RideChoosePanel", "OnClickNextRide");
        Click("RideChoosePanel", "OnClickBuy");
        Click("RideChoosePanel", "OnClickUse");
        Assert.Equal(0, Coins);
        // The bought ride, 402, becomes the used one.
        Assert.Equal(402, RiderManager.getInstance().getUsedRiderID());
        Click("RideChoosePanel", "OnClickReturn");
        // The camera's move back to the role view takes about a second.
        Do("wait 1.1");
        Assert.True(Panel("RolesPanel"));
        Assert.True(Start.Find("Boat/Pet").gameObject.activeSelf);
        Assert.True(CameraAt("Role"));

        Click("RolesPanel", "OnClickChoosePet");
        Do("wait 1.1");
        Assert.True(Panel("PetChoosePanel"));
        Assert.False(Panel("RolesPanel"));
        Assert.True(CameraAt("Pet"));
        Click("PetChoosePanel", "OnClickReturn");
        Do("wait 1.1");
        Assert.True(Panel("RolesPanel"));
        Assert.True(CameraAt("Role"));

        Click("RolesPanel", "OnClickStartGame");
        // The used ride is handed to the run as its tool id.
        Assert.Equal(402, GameDataManager.getVali(G_DataType.GameToolID));
        Assert.Empty(Errors);
    }

    // The hands of the first visits: upgrade, then pet, then adventure; Return zooms out and a tap zooms back in.
    [Fact]
    public void TheFirstRunHintsLeadToUpgradePetAndAdventureAndReturnZoomsOutUntilATap()
    {
        // Guide step 2 puts the hand on the upgrade button instead of the start button.
        MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 2);
        StartMenu();
        Assert.True(Roles.handBtnUpGrade.activeSelf);
        Assert.False(Roles.handBtnStart.activeSelf);
        Click("RolesPanel", "OnClickUpgrade");
        // Opening the upgrade moves the guide step from 2 to 4.
        Assert.Equal(4, MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep));
        Assert.False(Roles.handBtnUpGrade.activeSelf);
        Click("UpgradePanel", "OnClose");

        Click("RolesPanel", "OnClickReturn");
        Do("wait 1.1");
        Assert.False(Panel("RolesPanel"));
        Assert.True(CameraAt("Main"));
        Do("wait 1");
        // After zooming out the role screen stays hidden until a tap.
        Assert.False(Panel("RolesPanel"));
        Do("tap", "wait 1.1");
        Assert.True(Panel("RolesPanel"));
        Assert.True(Roles.handBtnPet.activeSelf);

        Click("RolesPanel", "OnClickChoosePet");
        Click("PetChoosePanel", "OnClickReturn");
        // Returning from the pet screen moves the step to 6 and the hand to the adventure button.
        Assert.Equal(6, MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep));
        Assert.True(Roles.handBtnMaoXian.activeSelf);
        Click("RolesPanel", "OnClickAdventure");
        // Opening the adventure moves the step to 7 and hides the last hand.
        Assert.Equal(7, MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep));
        Assert.False(Roles.handBtnMaoXian.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void BackFromARunTheMenuZoomsBackInOnTheRoleScreenShownOnce()
    {
        StartRun();
        Do("click GameControl fucBackToMenu");
        RunUntil(() => Application.loadedLevelName == "Menu" && Panel("RolesPanel"), 5, "the menu");
        Do("wait 1.1");
        Assert.True(CameraAt("Role"));
        Assert.Equal("Player_1(Clone)", RoleModel);
        Assert.True(Panel("RolesPanel"));
        // Two show lines in all: one from the first menu visit and one on return, so the return
        // shows the role screen once.
        Assert.Equal(2, Log.Count(l => l == "RolesUI--ShowPage:-1"));
        // The guide step has moved from a fresh save's 1 to 3 after the run.
        Assert.Equal(3, MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep));
        Assert.Empty(Errors);
    }

    // The run's task (here the coin task of TaskAndReward): its progress follows the run's coins, it pays its reward once
    // when done, and the next run's task starts afresh.
    [Fact]
    public void TheRunsTaskFollowsTheRunPaysItsRewardOnceAndTheNextRunStartsAfresh()
    {
        NormalTask.initTaskVOList();
        // Only the task with index 1 is kept, so it is the run's task.
        NormalTask.VecCommnTaskVO.RemoveAll(t => t.nIndex != 1);
        StartRun();
        NormalTask task = NormalTask.instance;
        Assert.Equal("拾取 50个金币。", task.taskContent.text);
        Assert.Equal("gq_jinbiicon", task.typeSprite.spriteName);
        Assert.Equal("100", task.rewardNum.text);
        RunUntil(() => GameDataManager.getVali(G_DataType.DT_coin) > 0 && task.scoreLabel.text == GameDataManager.getVali(G_DataType.DT_coin).ToString(), 600, "the run's coins on the task");
        int coins = int.Parse(task.scoreLabel.text);
        // The done rate is the share of 50 coins in percent: 12 coins give 24.
        Assert.Equal(coins * 2, task.getTaskDoneRate());
        Assert.Equal("拾取" + (50 - coins) + "个金币", task.getTaskLeftDesc());
        // The task's reward is not paid until the task is done.
        Assert.Equal(0, Coins);

        // The rest of the task's coins.
        GameDataManager.setVal(G_DataType.DT_coin, 50);
        Do("run 60");
        // At 50 coins the task pays its 100 once and is saved as completed.
        Assert.Equal(100, Coins);
        Assert.Equal("1", MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers));
        Assert.Equal("50", task.scoreLabel.text);

        Do("click GameControl fucBackToMenu");
        RunUntil(() => Panel("RolesPanel"), 60, "the menu");
        Click("RolesPanel", "OnClickStartGame");
        RunUntil(() => Master.GameState == GameState.Running && Panel("GameRunPanel"), 900, "the next run");
        Do("run 30");
        // The next run's task starts from that run's own coins and pays nothing again.
        Assert.Equal(100, Coins);
        Assert.Equal(GameDataManager.getVali(G_DataType.DT_coin).ToString(), task.scoreLabel.text);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ARunTasksTargetIsItsFirstFilledTarget()
    {
        // With both coin and distance targets filled, the coin target is the one returned.
        Assert.Equal(50, new TaskVO { nTaskType = 1, nTargetCoinNum = 50, nTargetKmNum = 500 }.getTargetValue());
        Assert.Equal(3, new TaskVO { nTaskType = 1, nTargetRoleNum = 3 }.getTargetValue());
        Assert.Equal(2, new TaskVO { nTaskType = 1, nTargetPetMaxNum = 2 }.getTargetValue());
        // A task of type 3 returns 0 even with a coin target set.
        Assert.Equal(0, new TaskVO { nTaskType = 3, nTargetCoinNum = 50 }.getTargetValue());
    }

    // The role screen's gold store: a coin pack is refused unpaid and nothing is added; closed, the role screen
    // answers keys again.
    [Fact]
    public void TheGoldStoresPackIsRefusedUnpaidAndItsCloseGivesTheRoleScreenItsKeysBack()
    {
        StartMenu();
        Click("RolesPanel", "OnClickGoldStore");
        // The D key is ignored while the store is on top, so the role is still 100.
        Do("key D", "click Buy2 OnClick");
        Pay();
        // The latest SDK call names item 2, price 2 and the pack's name.
        Assert.Equal("SdkAPI.payT(PaymentManager, OnPayResult, 2, 2, 5000金币)", Log.Last(l => l.StartsWith("SdkAPI.payT")));
        Assert.Equal(0, Coins);
        Click("StorePanel", "OnClose");
        Do("key D");
        // After closing the store the same key steps the role to 101.
        Assert.Equal(101, Roles.curRoleId);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheTaskRewardsShowTheLongTasksProgressAndADoneOneIsClaimedOnce()
    {
        MsgSaveManager.save(MsgSaveTag.nTotalCollectCoins, 3200);
        StartMenu();
        Click("RolesPanel", "OnClickGoldStore");
        Assert.True(Panel("StorePanel"));
        // The role screen's rewards button still opens the reward panel while the store is open.
        Click("RolesPanel", "OnClickRewards");
        Transform grid = UIManager.instance.GetPanel("RewardPanel").GetComponent<RewardUI>().grid;
        Func<int, string, string> row = (i, part) => grid.Find("Task" + i + "/" + part).GetComponent<UILabel>().text;
        // Ten task rows are listed.
        Assert.Equal(10, grid.childCount);
        Assert.Equal("累计拾取 3000个金币。", row(9, "Desc"));
        // Task 9 needs 3000 coins and the saved 3200 already exceed it.
        Assert.Equal("3200/3000", row(9, "Ratio"));
        Assert.Equal("1/2", row(12, "Ratio"));
        Assert.Equal("0/1", row(15, "Ratio"));
        // Only done tasks have a claim button: task 6 and 9 do, tasks 10 and 12 do not.
        Assert.NotNull(GameObject.Find("Claim6"));
        Assert.Null(GameObject.Find("Claim10"));
        Assert.Null(GameObject.Find("Claim12"));

        Do("click Claim9 OnClick", "run 1");
        // Claiming task 9 pays 1000 coins and removes its claim button.
        Assert.Equal(1000, Coins);
        Assert.Equal("1000", Roles.CommCoinNum_Label.text);
        Assert.Null(GameObject.Find("Claim9"));
        Assert.True(grid.Find("Task9/Done").gameObject.activeSelf);
        // The completed list records task 9.
        Assert.Equal("9", MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers));
        Assert.Empty(Errors);
    }

    // A run's coins come home with the role's coin bonus (the coin text of its level): here 15% for the pilot, whose
    // run has brought 20 coins when it ends on the rock of the first road.
    [Fact]
    public void TheRunsCoinsComeHomeWithTheRolesCoinBonus()
    {
        StartMenu();
        // Owning role 103 lets it run; A twice steps back from 100 to 104 and then 103.
        ItemManager.instance.AddItem(103, 1);
        Do("key A", "key A");
        Assert.Equal("金币+15%", Roles.jinbiLabel.text);
        Click("RolesPanel", "OnClickStartGame");
        RunUntil(() => Master.GameState == GameState.Running && GroundManager.instance.curGround != null && GroundManager.instance.curGround.name == "Road_1_1", 900, "the first road");
        // The run's coins are set to 20 just before steering into the rock.
        GameDataManager.setVal(G_DataType.DT_coin, 20);
        Do("swipe left");
        RunUntil(() => Panel("ResurrectPanel"), 300, "the death on the rock in the left lane");
        Click("ResurrectPanel", "OnClose");
        Assert.True(Panel("GameOverPanel"));
        Assert.Equal(20, GameDataManager.getVali(G_DataType.DT_coin));
        // The role's 15% bonus on 20 coins is 3, so 23 reach the balance.
        Assert.Equal(23, Coins);
        Assert.Empty(Errors);
    }
}
