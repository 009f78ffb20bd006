// The channel SDK (AldeniaSDK) with its Java side (the AndroidSdk stand-in): start-up and the server's package list,
// the SDK's calls and their replies, and what the Java side pushes on its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidSdk;
using MiniJSON;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
    /// <summary>
    /// Read through AldeniaManager on every use, so each test sees the SDK object of the menu its
    /// own StartMenu built.
    /// </summary>
    static AldeniaSDK Sdk { get { return AldeniaManager.instance.aldeniaSDK; } }

    /// <summary>
    /// Two overloads, one for a raw item id and one for an ItemID value, both returning the item's
    /// Count.
    /// </summary>
    static long Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }

    static long Count(ItemID itemId) { return ItemManager.instance.GetItem(itemId).Count; }

    // PlayerHost.Start with the server's side (what the stand-in answers) set before the SDK's first frame asks it.
    void StartMenu(Action server)
    {
        PlayerPrefs.SetInt("IsTutorial", 0);
        Scenes.Register();
        Scenes.Boot();
        server();
        // One frame runs before the menu loads, so the server data set just above is already in
        // place when the SDK starts.
        Engine.Run(1);
        Engine.LoadScene("Menu");
        // Every test starts from the role screen, so anything the SDK does at start-up has run
        // before the test body.
        RunUntil(() => Panel("RolesPanel"), 300, "the role screen");
    }

    // A call whose answer comes back on a later frame: runs frames until the callback has had it.
    T Answer<T>(Action<Action<T>> call) where T : class
    {
        // The class constraint lets null mean "not answered yet". An empty string still counts as
        // an answer, which is why the lucky wheel and reward checks below can assert "".
        T answer = null;
        call(a => answer = a);
        RunUntil(() => answer != null, 10, "the SDK's answer");
        return answer;
    }

    [Fact]
    public void StartUpFetchesThePackageListAndItsTablesAndSwitchesReachTheGame()
    {
        StartMenu();
        Assert.True(Sdk.isSDKInitialized);
        // Index 2 picks the third row of each drop table from the default package list.
        Assert.Equal(new[] { 30, 50, 10, 10, 2, 30 }, ServerData.TresureBoxDropTable1[2]);
        Assert.Equal(new[] { 20, 40, 20, 15, 5, 20 }, ServerData.TresureBoxDropTable2[2]);
        Assert.Equal(new[] { 10, 30, 30, 20, 10, 10 }, ServerData.TresureBoxDropTable3[2]);
        Assert.Equal(new[] { 1000, 2500, 4000 }, ServerData.TresureBoxNumTable);
        // Each reward item is written as itemId_Count, so "2_100" is item 2 with a Count of 100.
        Assert.Equal("2_100 1_5 4_10 71_1 72_1 1040_2", string.Join(" ", ServerData.TresureBoxItemTable.Select(i => i.itemId + "_" + i.Count)));
        // The five lottery weights add up to 100 (40+30+15+10+5).
        Assert.Equal(new[] { 40f, 30f, 15f, 10f, 5f }, Sdk.getLotteryProbebility());
        Assert.Equal(new[] { 1, 30 }, new[] { ServerData.showResurrectGiftType, ServerData.showResurrectGiftRate });
        Assert.True(ServerData.isShowResurrectCloseBtn);
        Assert.Equal(new[] { "1", "2" }, ServerData.initAddPages);
        Assert.Equal(500, GameDataManager.getVali(G_DataType.CARD_MIN_DIS, false));
        Assert.True(Sdk.IsShowLottery());
        Assert.Equal("10001", Sdk.uid);
        // deviceLog and appLog switch the logs to the server from the reply on; configVerV2 asks for the config tables.
        Assert.Contains("SdkAPI.commonMethodT(stepLog, {\"step\":\"9\"}, CallCommonMethodCallback)", Log);
        Assert.Contains("SdkAPI.commonMethodT(configUpdate, {\"version\":\"1\"}, CallCommonMethodCallback)", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheServersDropTablesDropTheRunsTreasureBox()
    {
        // This package list carries only a dropList. The test passes once any PickupSpawn with
        // spawnID 5 is in the scene, within 600 frames of the start click.
        StartMenu(() => SdkAPI.PackageList = "{\"status\":1,\"dropList\":{\"rate1\":[[10000]],\"rate2\":[[0]],\"level\":[100000]}}");
        Do("click RolesPanel(Clone) OnClickStartGame");
        RunUntil(() => UnityEngine.Object.FindObjectsOfType<PickupSpawn>().Any(p => p.spawnID == 5), 600, "a treasure box dropped on the road");
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheServersChargeTableServesThePaymentsAndItsConditionsGateTheCharges()
    {
        StartMenu(() =>
        {
            // chargeV2 came with an earlier start; this start's package list names it and asks for the next tables.
            File.WriteAllText(PathConfig.getFilePath(ConfigType.FILE_OTHER, "chargeV2.json", true), "[{\"id\":131,\"type\":0,\"itemId\":1,"
                + "\"count\":300,\"money\":30,\"desc\":\"300钻石礼包\",\"validateMessage\":\"1_101_0\"},{\"id\":132,\"money\":20,\"validateMessage\":\"2_100_1\"}]");
            SdkAPI.PackageList = "{\"status\":1,\"param\":{\"itemChargeCfg\":\"chargeV2\",\"configVerV2\":\"3\"}}";
            SdkAPI.ConfigFiles["payShowV3"] = "[]";
        });
        // The charge table on disk has only ids 131 and 132, so id 2 has no charge item.
        Assert.Null(PaymentManager.instance.getChargeItem(2));
        Assert.True(Sdk.CanDoCharge(131));
        Assert.False(Sdk.CanDoCharge(132));
        // Holding item 101 turns the "1_101_0" condition of charge 131 from true to false.
        ItemManager.instance.AddItem(101, 1);
        Assert.False(Sdk.CanDoCharge(131));
        // configVerV2 3 leads to payShowV3 being fetched from ConfigFiles and saved, and the
        // version being stored in PlayerPrefs.
        Assert.True(FileUtil.HasCfg("payShowV3"));
        Assert.Equal(3, PlayerPrefs.GetInt("configVersion"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheJavaSidesChargeCheckIsAnsweredByTheItemsTheyName()
    {
        StartMenu();
        var asks = new[] { "1_101_0", "1_100_0", "1_100_0,2_100_3", "2_100_1", "3_131_0", "", "9_1_1", "1_100" };
        // Each push names its order id and callback after the condition, joined by '|'. All eight
        // are queued before a single run, and the answers are then read back by order id.
        for (int i = 0; i < asks.Length; i++) SdkAPI.Push("IsCanDoCharge", asks[i] + "|order" + i + "|canDoChargeResultT");
        Do("run 2");
        // Traced: "1_100_0" alone is false, yet "1_100_0,2_100_3" is true. The empty condition is
        // true, while "9_1_1" and the two-part "1_100" are false.
        Assert.Equal(new[] { true, false, true, false, true, true, false, false }, asks.Select((a, i) => SdkAPI.ChargeValidations["order" + i]));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ADiscountAsksThePriceAndGivesItsRewardOnlyWhenPaid()
    {
        StartMenu();
        long diamonds = Count(1);
        string offer = "{\"chargeId\":131,\"data\":\"1_1_300\",\"reqCode\":7,\"chargeType\":0,\"itemId\":1}";
        SdkAPI.Push("discount", offer);
        Do("run 2");
        Assert.True(Panel("UIChargeDitail"));
        // The dialog text shows the 30 price and the 300 diamonds for charge 131.
        Assert.Equal("是否花费30元购买300钻石?", UIManager.instance.GetPanel("UIChargeDitail").GetComponent<UIChargeDitail>().labMessage.text);
        Do("click UIChargeDitail(Clone) OnConfirm", "run 2");
        Assert.Contains("SdkAPI.payT(PaymentManager, OnPayResult, 131, 30, 300钻石礼包)", Log);
        // SdkAPI.Pays is still unset here, so the pay call goes out but no diamonds arrive.
        Assert.Equal(diamonds, Count(1));

        var results = new List<bool>();
        // Closing the dialog gives the callback false. After SdkAPI.Pays is set, confirming gives
        // true and adds the 300 diamonds exactly once.
        Sdk.CallDiscount(offer, results.Add);
        Do("click UIChargeDitail(Clone) OnClose", "run 2");
        SdkAPI.Pays = true;
        Sdk.CallDiscount(offer, results.Add);
        Do("click UIChargeDitail(Clone) OnConfirm", "run 2");
        Assert.Equal(new[] { false, true }, results);
        Assert.Equal(diamonds + 300, Count(1));
        Assert.Contains("恭喜你获得钻石x300\n", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ANicknameIsTakenOnlyWhenTheServerAcceptsIt()
    {
        StartMenu();
        Assert.Equal("10001", Sdk.getUid());
        var answers = new List<bool>();
        // The first name is accepted. The second, with a space and '!', gets the sensitive-word
        // message and leaves the nickname as 船长.
        Sdk.UpdateNickName("船长", "", answers.Add);
        Do("run 2");
        Sdk.UpdateNickName("船 长!", "", answers.Add);
        Do("run 2");
        Assert.Equal(new[] { true, false }, answers);
        Assert.Equal("船长", Sdk.getNickName());
        Assert.Contains("用户名带有敏感词，请重新输入！", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AScoreEntersTheRankAndGetsItsBeatRate()
    {
        StartMenu();
        Sdk.addRankData(6000);
        var rank = Json.Deserialize(Answer<string>(cb => Sdk.getGameRank(s => cb(s)))) as Dictionary<string, object>;
        // MiniJSON reads integers as long, hence 2L and 6000L. The score of 6000 added above comes
        // back as the best score at rank 2.
        Assert.Equal(2L, rank["myrank"]);
        Assert.Equal(6000L, rank["mybest"]);
        Sdk.getBeatRat(6000);
        Do("run 2");
        // The beat rate for 6000 comes back on a later frame and shows up as a 66% message in the
        // log.
        Assert.Contains("你击败了66%的玩家！", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void CardAndPuzzleRewardsAreDueOnlyWhenTheServerSaysSo()
    {
        StartMenu();
        var answers = new List<bool>();
        // The first reply to the card request is false and leaves GIVE_CARD_REWARD at -1. The
        // pushed reply with status 1 then reaches the same callback as true and sets the flag to
        // 1.
        Sdk.GetCardData(1101, answers.Add, true);
        Do("run 2");
        Assert.Equal(-1, GameDataManager.getVali(G_DataType.GIVE_CARD_REWARD, false));
        SdkAPI.Push("OnGotCardData", "{\"status\":1,\"data\":1}");
        Do("run 2");
        Assert.Equal(1, GameDataManager.getVali(G_DataType.GIVE_CARD_REWARD, false));
        Sdk.getPuzzlePieceData(answers.Add);
        Do("run 2");
        // The puzzle reply is keyed "state", not "status". Its callback also gets false and then
        // true.
        SdkAPI.Push("onGotPuzzlePieceData", "{\"state\":1,\"data\":1}");
        Do("run 2");
        Sdk.GetCanGiveReward(1, answers.Add);
        Do("run 2");
        // That makes five answers: card false, true; puzzle false, true; and GetCanGiveReward(1)
        // false.
        Assert.Equal(new[] { false, true, false, true, false }, answers);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheActivityConfigComesAndTheLuckyWheelGivesNoSpin()
    {
        StartMenu();
        // The activity config text names the lucky wheel, while the wheel's own result is an empty
        // string.
        Assert.Contains("幸运转盘", Answer<string>(cb => Sdk.GetActivityConfig(s => cb(s))));
        Assert.Equal("", Answer<string>(cb => Sdk.GetLuckyWheelResult(s => cb(s))));
        // An empty reply (a failed request) is answered with no config.
        var configs = new List<string>();
        Sdk.GetActivityConfig(s => configs.Add(s));
        SdkAPI.Push("OnGotActivityConfig", "");
        Do("run 2");
        Assert.Contains("", configs);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ACdKeyGrantsOnlyWhatAValidAnswerNames()
    {
        StartMenu();
        long diamonds = Count(1);
        // An unknown key only logs the invalid-operation message and grants nothing.
        Sdk.getCDKeyData("NOTAKEY");
        Do("run 2");
        Assert.Contains("无效的操作", Log);
        Assert.Equal(diamonds, Count(1));
        // The three entries show up as +50 of item 1, item 100 at Level 2, and a Count of 5 for
        // ItemID.MAX_STORY_ID.
        SdkAPI.Push("onGotCDKeyData", "{\"status\":1,\"data\":[\"1_1_50\",\"2_100_1\",\"3_1_5\"]}");
        Do("run 2");
        Assert.Equal(diamonds + 50, Count(1));
        Assert.Equal(2, ItemManager.instance.GetItem(100).Level);
        Assert.Equal(5, Count(ItemID.MAX_STORY_ID));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AShareToWeChatIsAnswered()
    {
        StartMenu();
        Assert.True(Sdk.IsCanShareWX());
        var answers = new List<bool>();
        Sdk.shareWeiXin(1200, answers.Add);
        Do("run 2");
        Assert.Equal(new[] { true }, answers);
        // The share passes the player activity and the score 1200 to WXApi.shareWeiXin.
        Assert.Contains("WXApi.shareWeiXin(com.unity3d.player.UnityPlayerActivity, 1200, ShareoWXCallback)", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheArenaGivesRivalsTakesResultsAndRanks()
    {
        StartMenu();
        Assert.Contains("小明", Answer<string>(cb => Sdk.GetCompetitionData(s => cb(s))));
        var committed = new List<bool>();
        Sdk.CommitCompetitionResult(true, 3000, 20001, committed.Add);
        Do("run 2");
        Assert.Equal(new[] { true }, committed);
        // An empty competition reply reaches the same callback as false.
        SdkAPI.Push("OnGotCompetitionResult", "");
        Do("run 2");
        Assert.Equal(new[] { true, false }, committed);
        // The list request with 2 returns a "data" array of two entries.
        Assert.Equal(2, ((Json.Deserialize(Answer<string>(cb => Sdk.GetCompetitionListData(s => cb(s), 2))) as Dictionary<string, object>)["data"] as List<object>).Count);
        // Collecting the reward gives an empty answer and logs the failure text.
        Assert.Equal("", Answer<string>(cb => Sdk.CollectionCompetitionReward(s => cb(s))));
        Assert.Contains("领取失败", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheUnreadMailCountReachesTheRoleScreensBadgeAndTheMailPageReadsThem()
    {
        StartMenu();
        UILabel badge = GameObject.Find("RolesPanel(Clone)").GetComponent<RolesUI>().messageNum;
        // The badge turns on only after the SDK's mail check answers, which can take up to 90
        // frames after the role screen opens.
        RunUntil(() => badge.gameObject.activeSelf, 90, "the badge after the SDK's mail check");
        Assert.Equal("2", badge.text);
        Do("click RolesPanel(Clone) OnClickMessage", "run 2");
        // Opening the mail page reads the messages and hides the badge.
        Assert.False(badge.gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheLotteryPageOpensWithTheCurrenciesAndAgainAfterItsDiscount()
    {
        StartMenu();
        Do("click AldeniaSDK ShowLotteryPage");
        // The expected call is built from the asteroid and coin counts at this point.
        // Assert.Single requires exactly one log line equal to it.
        string page = "SdkAPI.showLotteryPage(" + Count(ItemID.ASTEROID) + ", " + Count(ItemID.COIN) + ")";
        Assert.Single(Log, page);
        SdkAPI.Push("discountForLottery", "{\"chargeId\":2,\"data\":\"1_2_5000\",\"chargeType\":0,\"itemId\":2}");
        Do("run 2", "click UIChargeDitail(Clone) OnConfirm", "run 2");
        // Confirming the lottery discount opens the page again with the same two counts, so the
        // same line appears a second time.
        Assert.Equal(2, Log.Count(l => l == page));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AnOperatorChannelIsDetectedAndGetsTheBuyWording()
    {
        StartMenu(() =>
        {
            // The channel id is set before the SDK's first frame, so start-up sorts the channel
            // from it.
            SdkAPI.ChannelId = "1000000";
            SdkAPI.PackageList = "{\"status\":1,\"param\":{\"ShowBtUI\":\"0\"}}";
        });
        Assert.Equal("1000000", Sdk.getChannelID());
        // "1000000" makes the channel CM, an operator channel and is3Special, and none of the
        // other three.
        Assert.True(Sdk.IsCM() && Sdk.isOperators() && GameSrvCtl.is3Special());
        Assert.False(Sdk.IsCU() || Sdk.IsCX() || Sdk.IsCMMM());
        Assert.Equal((int)GameChannel.CHANNEL_CM, PlayerPrefs.GetInt("G_Channel"));
        Assert.Equal("1000000", GameDataManager.getValstr(G_DataType.CHANNEL_ID, false));
        Assert.False(Sdk.UseValidateUI());
        // On this channel the role screen's buy button uses the buy sprite.
        Assert.Equal(PageButtonController.BUY_IMAGE_NAME, GameObject.Find("RolesPanel(Clone)").GetComponent<RolesUI>().spBuyBtn.spriteName);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheChannelsLoginIsHeardByItsListeners()
    {
        StartMenu();
        var logins = new List<bool>();
        // The listener is added to a static event, so it hears every login report after this line.
        AldeniaSDK.OnChannelLoginListener += logins.Add;
        SdkAPI.Push("LeShiLoginStatus", "1");
        SdkAPI.Push("LeShiLoginStatus", "0");
        // One frame delivers both queued reports in order (true, false). Clicking LoginQHSuccess
        // then adds a third true.
        Do("run 1", "click AldeniaSDK LoginQHSuccess");
        Assert.Equal(new[] { true, false, true }, logins);
        Assert.Empty(Errors);
    }
}
