/*
 * Drives the pet screens by calling their panels' click methods and checks labels, sprites, item
 * counts and pet attributes after each step. The static helpers read the pet manager, item counts
 * and UI widgets by panel name and child path. OpenPets and OpenEvolve bring a test to its
 * starting screen, and Draw checks one egg reward against a snapshot of the tracked item counts.
 * Tests that buy something click through once unpaid and assert that nothing changed, then set
 * SdkAPI.Pays and repeat the same clicks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Pets, eggs and evolving from the role screen's pet button; payments answer "unpaid" unless a test sets SdkAPI.Pays.
public class PetTests : GameTest
{
    static PetManager Pets => PetManager.SharedPetManager();
    static ItemManager Items => ItemManager.instance;
    /// <summary>
    /// Owned amount of an item id, read fresh on every call, so each assertion compares against the
    /// state after the last click.
    /// </summary>
    static int Count(int id) => Items.GetItem(id).Count;
    /// <summary>
    /// Evolve level of pet 0 only; every test that reads it works on pet 0.
    /// </summary>
    static int Evo => Pets.GetPetAttribute(0).m_EvoLevel;
    static Transform Find(string panel, string path) => UIManager.instance.GetPanel(panel).transform.Find(path);
    static string Text(string panel, string path) => Find(panel, path).GetComponent<UILabel>().text;
    static string Sprite(string panel, string path) => Find(panel, path).GetComponent<UISprite>().spriteName;
    static bool Shown(string panel, string path) => Find(panel, path).gameObject.activeInHierarchy;
    /// <summary>
    /// Each click is followed by two frames so the opened or closed panels have settled before the
    /// next assertion reads them.
    /// </summary>
    void Click(string panel, string method) => Do("click " + panel + "(Clone) " + method, "run 2");

    // The role screen's pet button, with the pets of these ids owned.
    void OpenPets(params int[] owned)
    {
        StartMenu();
        // A pet is owned through item 31 plus its id: pet 0 is item 31 and pet 1 is item 32, the
        // items the exchange tests count.
        foreach (int id in owned) Items.AddItem(31 + id, 1);
        Do("click RolesPanel(Clone) OnClickChoosePet");
        Assert.True(Panel("PetChoosePanel"));
    }

    // From the detail screen of pet 0 at level 5 (its first evolve gate), feeding offers evolving: the evolve screen.
    void OpenEvolve()
    {
        OpenPets(0);
        // Four levels on item 31 take pet 0 from level 1, shown as "Lv.1" elsewhere, to level 5.
        Items.UpgradeItem(31, 4);
        Click("PetChoosePanel", "OnClickCheckPet");
        Click("CheckPetPanel", "OnClickFeedPet");
        Assert.Equal("宠物尚未进化，不能继续喂养，是否进化？", Text("EvolveTipPanel", "Info"));
        Click("EvolveTipPanel", "OKButtonClick");
        Assert.True(Panel("EvolvePanel"));
    }

    // Shows an egg's reward, checks that exactly it (and the price) went into the items, returns its item id.
    int Draw(string method)
    {
        // The ids an egg reward is looked up among, plus item 2, which pays the 500 price of the
        // normal egg.
        int[] ids = { 1, 2, 71, 72, 73, 1041 };
        // Snapshot of every tracked count before the draw, keyed by id.
        var before = ids.ToDictionary(i => i, Count);
        // The first draw is the egg button on the egg screen; later draws repeat from the reward
        // screen with ReTry.
        Click(method == "ReTry" ? "EggRewardUI" : "OpenEggPanel", method);
        RunUntil(() => Panel("EggRewardUI"), 120, "the egg's reward");
        // The newest reward is taken as the container's last child.
        Transform container = Find("EggRewardUI", "Reward/Container"), item = container.GetChild(container.childCount - 1);
        // The reward's item is found by matching its Logo sprite against each tracked item's
        // sprite name; LINQ First throws if none matches, which fails the test.
        int id = ids.First(i => Items.GetItem(i).spriteName == item.Find("Logo").GetComponent<UISprite>().spriteName);
        // The count label's first character is dropped and the rest parsed as the number given.
        int num = int.Parse(item.Find("Num").GetComponent<UILabel>().text.Substring(1));
        // Every tracked count must equal its snapshot, plus the reward on the drawn id and minus
        // 500 on item 2: drawing 3 of item 71 with 10000 coins leaves item 71 up by 3 and item 2
        // at 9500.
        foreach (int i in ids) Assert.Equal(before[i] + (i == id ? num : 0) - (i == 2 ? 500 : 0), Count(i));
        return id;
    }

    [Fact]
    public void ThePetButtonLeadsToTheEggScreenOfAPetNotOwnedAndTheDetailOfAnOwnedOneWhoTalks()
    {
        OpenPets(0);
        Assert.Equal("宠物一", Text("PetChoosePanel", "Name"));
        // The next pet, pet 1, is not owned, so checking it opens the egg screen with a notice
        // instead of the detail.
        Click("PetChoosePanel", "OnClickNextPet");
        Click("PetChoosePanel", "OnClickCheckPet");
        Assert.True(Panel("OpenEggPanel"));
        Assert.Equal("宠物二需要集齐10个召唤石，从扭蛋中有几率获得！", Text("NoticeLogoUI", "TextLogo/Message"));
        // The normal egg shows the sprite of item 1041, the fragment that later exchanges into pet
        // 1.
        Assert.Equal("fragment_1041", Sprite("OpenEggPanel", "Eggs/NormalEgg/Logo"));
        Click("NoticeLogoUI", "OnConfirm");
        Click("OpenEggPanel", "OnClose");
        // Both the egg screen and its notice must be gone after the two closes.
        Assert.False(Panel("OpenEggPanel") || Panel("NoticeLogoUI"));

        Click("PetChoosePanel", "OnClickPrevPet");
        Click("PetChoosePanel", "OnClickCheckPet");
        // Name, level and experience of the freshly owned pet 0, read in that order.
        Assert.Equal(new[] { "宠物一", "Lv.1", "0/100" }, new[] { "Name", "Level", "Exp" }.Select(l => Text("CheckPetPanel", "Info/" + l)));
        Assert.Equal("金币获取增加6%\n变大：撞开前方的障碍\n冷却时间20秒", Text("CheckPetPanel", "Curr/Desc"));
        // The next level's description is shown beside the current one.
        Assert.Equal("金币获取增加11%\n变大：撞开前方的障碍\n冷却时间19秒", Text("CheckPetPanel", "AreaNext/Desc"));
        Click("CheckPetPanel", "OnClickPetAction");
        // Poking picks one of two lines.
        Assert.Contains(Text("CheckPetPanel", "PetTalk/Label"), new[] { "好痒，别戳啦！", "嘿嘿，再摸摸我！" });
        // The poke line hides within 90 frames, then an idle line appears once the idle clip ends,
        // within 300 frames.
        RunUntil(() => !Shown("CheckPetPanel", "PetTalk"), 90, "the end of the talk");
        RunUntil(() => Shown("CheckPetPanel", "PetTalk"), 300, "the talk when the idle clip ends");
        Assert.Contains(Text("CheckPetPanel", "PetTalk/Label"), new[] { "今天天气真好！", "主人，我们去划船吧！", "好无聊呀~", "肚子好饿……", "主人，想吃小鱼干！" });

        // The pet model's container is captured first so the store can be shown to hide it and
        // closing the store to bring it back.
        Transform pet = UIManager.instance.GetPanel("CheckPetPanel").GetComponent<CheckPetUI>().PetContainer;
        Click("CheckPetPanel", "OnClickBuyDiamond");
        Assert.True(Panel("StorePanel") && !pet.gameObject.activeSelf);
        Click("StorePanel", "OnClose");
        Assert.True(!Panel("StorePanel") && pet.gameObject.activeSelf);

        Click("CheckPetPanel", "OnClickReturn");
        Click("PetChoosePanel", "OnClickReturn");
        // Both returns must close their screens and leave only the role screen.
        Assert.True(Panel("RolesPanel") && !Panel("CheckPetPanel") && !Panel("PetChoosePanel"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void FeedingSpendsFoodAndLevelsThePetUpWithItsAnimationAndWithoutFoodOffersTheFoodShop()
    {
        OpenPets(0);
        // With 3 of item 71, one feed leaves 1 of it.
        Items.AddItem(71, 3);
        Click("PetChoosePanel", "OnClickCheckPet");
        Click("CheckPetPanel", "OnClickFeedPet");
        Assert.Equal(1, Count(71));
        Assert.Contains(Text("CheckPetPanel", "PetTalk/Label"), new[] { "真好吃！", "谢谢主人，好饱呀！" });
        // The level label reaches Lv.2 within 200 frames, with the level-up effect and the LevelUp
        // animation state active at that moment.
        RunUntil(() => Text("CheckPetPanel", "Info/Level") == "Lv.2", 200, "the level-up");
        Assert.NotNull(GameObject.Find("PetLevelup(Clone)"));
        Assert.Equal(PetAnimState.LevelUp, CheckPetUI.instance.petAnims.animState);
        Do("run 100");
        // After 100 more frames the experience reads 100 of 150 for the new level.
        Assert.Equal("100/150", Text("CheckPetPanel", "Info/Exp"));

        Click("CheckPetPanel", "OnClickFeedPet");
        // The second feed leaves the count at 1 and opens the food shop instead.
        Assert.Equal(1, Count(71));
        Assert.Equal("x10 1元", Text("BuyPetFoodPanel", "Less"));
        Click("BuyPetFoodPanel", "OnBuyLess");
        Assert.Equal("是否花费1元购买普通鱼味零食?", Text("UIChargeDitail", "Message"));
        Click("UIChargeDitail", "OnConfirm");
        Do("run 5");
        // The unpaid charge adds no food.
        Assert.Equal(1, Count(71));
        Click("BuyPetFoodPanel", "OnClose");
        Click("CheckPetPanel", "OnClickViewFood");
        Assert.Equal("普通鱼味零食 x1  经验+100", Text("PetFoodPanel", "Food1/Label"));
        Click("PetFoodPanel", "OnClose");
        Click("CheckPetPanel", "OnClickReturn");
        // The choose screen shows the new level after returning.
        Assert.Equal("Lv.2", Text("PetChoosePanel", "Level"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ReachingTheTopLevelGivesTheFoodRewardAndFeedingEnds()
    {
        OpenPets(0);
        // Item 31 raised by 23 levels puts pet 0 at level 24, with the evolve level at 5 and 300
        // experience, so one feed reaches level 25.
        Items.UpgradeItem(31, 23);
        Items.AddItem(73, 2);
        Pets.GetPetAttribute(0).m_EvoLevel = 5;
        Pets.GetPetAttribute(0).m_Exp = 300;
        Click("PetChoosePanel", "OnClickCheckPet");
        Click("CheckPetPanel", "OnClickFeedPet");
        RunUntil(() => Panel("TipText"), 200, "the top-level reward");
        Assert.Equal("宠物满级奖励：普通鱼味零食x5，特制鱼味零食x5", Text("TipText", "Label"));
        // Level 25 plus 5 each of items 71 and 72 from the top-level reward.
        Assert.Equal(new[] { 25, 5, 5 }, new[] { Pets.GetPetItem(0).Level, Count(71), Count(72) });
        Do("run 60");
        Assert.True(Shown("CheckPetPanel", "AreaMaxt"));
        // At the top level both the feed and evolve buttons are hidden.
        Assert.False(Shown("CheckPetPanel", "BtnFeedPet") || Shown("CheckPetPanel", "BtnEvolve"));
        Click("CheckPetPanel", "OnClickFeedPet");
        // Clicking feed anyway spends nothing: item 73, already 0, stays 0 and item 71 stays 5.
        Assert.Equal(new[] { 0, 5 }, new[] { Count(73), Count(71) });
        Assert.Empty(Errors);
    }

    [Fact]
    public void AtALevelGateThePetEvolvesForDiamondsAndOnlyAPaidChargeBuysTheMissingOnes()
    {
        OpenPets(0);
        Items.UpgradeItem(31, 4);
        Items.AddItem(1, 20);
        Click("PetChoosePanel", "OnClickCheckPet");
        // At the level 5 gate the evolve button replaces the feed button.
        Assert.True(Shown("CheckPetPanel", "BtnEvolve") && !Shown("CheckPetPanel", "BtnFeedPet"));
        Click("CheckPetPanel", "OnClickEvolve");
        // Evolving spends all 20 of item 1 and raises the evolve level from 1 to 2.
        Assert.Equal(new[] { 2, 0 }, new[] { Evo, Count(1) });
        Assert.Equal("cw_jinhualandi", Sprite("CheckPetPanel", "Curr/NameBkg"));
        Assert.True(Shown("CheckPetPanel", "BtnFeedPet"));

        // Five more levels put the pet at level 10, where evolving needs item 1 again while the
        // test has none left.
        Items.UpgradeItem(31, 5);
        Click("CheckPetPanel", "OnClickReturn");
        Click("PetChoosePanel", "OnClickCheckPet");
        Click("CheckPetPanel", "OnClickEvolve");
        Assert.Equal("是否花费6元购买70钻石?", Text("UIChargeDitail", "Message"));
        Click("UIChargeDitail", "OnConfirm");
        Do("run 5");
        // The unpaid charge leaves the evolve level at 2 and item 1 at 0.
        Assert.Equal(new[] { 2, 0 }, new[] { Evo, Count(1) });

        AndroidSdk.SdkAPI.Pays = true;
        Click("CheckPetPanel", "OnClickEvolve");
        Click("UIChargeDitail", "OnConfirm");
        Do("run 5");
        // Paid, the evolve goes through and 50 of item 1 remain, 20 fewer than the 70 named in the
        // charge message.
        Assert.Equal(new[] { 3, 50 }, new[] { Evo, Count(1) });
        Assert.Empty(Errors);
    }

    [Fact]
    public void ThePetGoesOnBoardInsteadOfAnotherOnlyAfterConfirmingAndOffAgainAtOnce()
    {
        OpenPets(0, 1);
        // Pet 0 starts on board, so boarding pet 1 must replace it.
        Pets.m_OnBoatPetId = 0;
        int changes = 0;
        // Counts every ChangeShowPetEvent raised during the test.
        GameEventDispatcher.addListener(ChangeShowPetEvent.Name, (s, e) => changes++);
        Click("PetChoosePanel", "OnClickNextPet");
        Click("PetChoosePanel", "OnClickCheckPet");
        Click("CheckPetPanel", "OnClickCallPet");
        Assert.Equal("让宠物二代替宠物一上船吗？", Text("ConfirmChangeShowPetPanel", "Message"));
        // Nothing changes until the confirm.
        Assert.Equal(0, Pets.m_OnBoatPetId);
        Click("ConfirmChangeShowPetPanel", "OnConfirm");
        Assert.Equal(1, Pets.m_OnBoatPetId);
        Assert.Equal("cw_jinhua_xiuxi", Sprite("CheckPetPanel", "BtnCallPet"));
        Assert.Contains(Text("CheckPetPanel", "PetTalk/Label"), new[] { "出发喽！我来帮你！", "上船啦，冲呀！" });
        Click("CheckPetPanel", "OnClickReturn");
        // One event has been raised by the time the detail screen is left.
        Assert.Equal(1, changes);
        Assert.True(Shown("PetChoosePanel", "OnBoat"));

        Click("PetChoosePanel", "OnClickCheckPet");
        Click("CheckPetPanel", "OnClickCallPet");
        // Calling the pet already on board asks nothing and takes it off at once, leaving no pet
        // on board (-1).
        Assert.False(Panel("ConfirmChangeShowPetPanel"));
        Assert.Equal(-1, Pets.m_OnBoatPetId);
        Click("CheckPetPanel", "OnClickReturn");
        // Taking the pet off raises a second event.
        Assert.Equal(2, changes);
        Assert.False(Shown("PetChoosePanel", "OnBoat"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheEvolveScreenCountsFragmentsFromItsEggEvolvesWithThemAndSellsTheLevelForDiamonds()
    {
        OpenEvolve();
        Items.AddItem(1, 100);
        // The next evolve needs 2 fragments and none are owned.
        Assert.Equal("0/2", Text("EvolvePanel", "NextLevel/Progress"));
        // The add button opens the egg screen from the evolve screen; item 1 was topped up so the
        // super egg can be paid.
        Click("EvolvePanel", "AddPetNum");
        Click("OpenEggPanel", "OnSuperEgg");
        RunUntil(() => Panel("EggRewardUI"), 120, "the evolve egg's rewards");
        // The progress updates to 3 of 2 while the egg's rewards are still showing.
        Assert.Equal("3/2", Text("EvolvePanel", "NextLevel/Progress"));
        Click("EggRewardUI", "OnSure");
        Click("OpenEggPanel", "OnClose");
        Click("EvolvePanel", "OnEvolve");
        // Evolving uses 2 fragments, leaving 1 of item 1040, and the next step needs 3.
        Assert.Equal(new[] { 2, 1 }, new[] { Evo, Count(1040) });
        Assert.Equal("1/3", Text("EvolvePanel", "NextLevel/Progress"));

        // Item 1 is set to exactly 30, the price of the one-step level-up offered next.
        Items.AddItem(1, 30 - Count(1));
        Click("EvolvePanel", "OnEvolve");
        Assert.Equal("宠物需要达到10级，是否花费30钻石一键升级到10级", Text("EvolveTipPanel", "Info"));
        Click("EvolveTipPanel", "OKButtonClick");
        // The level-up takes the pet to level 10 and spends all 30 without evolving it: the evolve
        // level stays 2.
        Assert.Equal(new[] { 10, 0, 2 }, new[] { Pets.GetPetItem(0).Level, Count(1), Evo });
        Click("EvolvePanel", "OnClose");
        Assert.Equal("Lv.10", Text("CheckPetPanel", "Info/Level"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void MissingFragmentsAndTheOneStepEvolveAreChargedAndEvolveNothingUnlessPaid()
    {
        OpenEvolve();
        Click("EvolvePanel", "OnEvolve");
        // With no fragments, evolving offers a charge through the tip, then the charge detail.
        Assert.Equal("进化石需要达到2个，是否花费6元一键进化", Text("EvolveTipPanel", "Info"));
        Click("EvolveTipPanel", "OKButtonClick");
        Assert.Equal("是否花费6元升级宠物一?", Text("UIChargeDitail", "Message"));
        Click("UIChargeDitail", "OnConfirm");
        Click("EvolvePanel", "OnSuperEvolve");
        Assert.Equal("是否花费30元一键满级宠物一?", Text("UIChargeDitail", "Message"));
        Click("UIChargeDitail", "OnConfirm");
        Do("run 5");
        // Both unpaid charges, the single evolve and the one-step max evolve, leave the evolve
        // level at 1.
        Assert.Equal(1, Evo);

        AndroidSdk.SdkAPI.Pays = true;
        Click("EvolvePanel", "OnEvolve");
        Click("EvolveTipPanel", "OKButtonClick");
        Click("UIChargeDitail", "OnConfirm");
        Do("run 5");
        // Paid, the single evolve raises the level by one.
        Assert.Equal(2, Evo);
        Click("EvolvePanel", "OnSuperEvolve");
        Click("UIChargeDitail", "OnConfirm");
        Do("run 5");
        // The one-step evolve goes to level 5 and shows the max-level mark.
        Assert.Equal(5, Evo);
        Assert.True(Shown("EvolvePanel", "MaxLevel"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void NormalEggsCostCoinsAddTheirRewardAndEnoughFragmentsExchangeIntoThePet()
    {
        // No pet is owned, so the egg of pet 1 draws its fragments.
        OpenPets();
        // Seeding Unity's random generator makes the sequence of draws repeat from run to run.
        Random.InitState(10);
        Items.AddItem(2, 10000);
        Click("PetChoosePanel", "OnClickNextPet");
        Click("PetChoosePanel", "OnClickEgg");
        Click("NoticeLogoUI", "OnConfirm");
        Assert.Equal("500", Text("OpenEggPanel", "Eggs/NormalEgg/Price"));
        string method = "OnNormalEgg";
        while (Draw(method) != 1041) method = "ReTry";

        // Nine more fragments are added before a further checked draw.
        Items.AddItem(1041, 9);
        Draw("ReTry");
        int fragments = Count(1041), coins = Count(2);
        // This retry costs nothing: the exchange takes exactly 10 fragments, gives pet 1 as item
        // 32 and leaves the coins at their count before the retry.
        Click("EggRewardUI", "ReTry");
        Assert.True(Panel("EggRewardUI"));
        RunUntil(() => !Panel("EggRewardUI"), 300, "the exchange after the single reward's reveal");
        Assert.Equal(new[] { 1, fragments - 10, coins }, new[] { Count(32), Count(1041), Count(2) });
        // After the exchange the egg screens are closed and pet 1's lock is no longer shown.
        Assert.False(Panel("OpenEggPanel") || Panel("EggRewardUI") || Shown("PetChoosePanel", "Lock"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ASuperEggCostsDiamondsRevealsItsTenRewardsAndExchangesThePetByItself()
    {
        OpenPets();
        Items.AddItem(1, 100);
        // Eight fragments of pet 0 are owned before the super egg.
        Items.AddItem(1040, 8);
        Click("PetChoosePanel", "OnClickEgg");
        Click("NoticeLogoUI", "Close");
        Assert.Equal("100", Text("OpenEggPanel", "Eggs/SuperEgg/Price"));
        Click("OpenEggPanel", "OnSuperEgg");
        RunUntil(() => Panel("EggRewardUI"), 120, "the egg's rewards");
        Assert.Equal(10, Find("EggRewardUI", "Reward/Container").childCount);
        // Starting from 8, the pack's rewards must bring the fragments to at least 10.
        Assert.True(Count(1040) >= 10, "the pack's fragments were added");
        int fragments = Count(1040);
        RunUntil(() => !Panel("OpenEggPanel"), 300, "the exchange after the reveal");
        // The exchange into pet 0 happens once the reveal ends, without a click, and takes exactly
        // 10 fragments.
        Assert.Equal(new[] { 1, fragments - 10 }, new[] { Count(31), Count(1040) });
        Assert.Empty(Errors);
    }

    [Fact]
    public void AnOwnedPetsEggIsItsEvolveEggAndKeepsItsFragments()
    {
        OpenPets(0);
        Items.AddItem(1040, 12);
        Items.AddItem(2, 500);
        Click("PetChoosePanel", "OnClickEgg");
        Click("OpenEggPanel", "OnNormalEgg");
        RunUntil(() => Panel("EggRewardUI"), 120, "the egg's reward");
        Click("EggRewardUI", "OnClose");
        // With pet 0 owned, its egg spends the 500 coins and gives the reward, yet neither the pet
        // count nor the 12 fragments change.
        Assert.Equal(new[] { 1, 12, 0 }, new[] { Count(31), Count(1040), Count(2) });
        Assert.Empty(Errors);
    }

    [Fact]
    public void AnUnaffordableEggGoesToTheCurrencyChargesAndNothingIsDrawnUnlessPaid()
    {
        OpenPets();
        Click("PetChoosePanel", "OnClickEgg");
        Click("NoticeLogoUI", "Close");
        Click("OpenEggPanel", "OnNormalEgg");
        // With no coins, the normal egg offers a charge for coins instead of drawing.
        Assert.Equal("是否花费2元购买5000金币?", Text("UIChargeDitail", "Message"));
        Click("UIChargeDitail", "OnConfirm");
        Click("OpenEggPanel", "OnSuperEgg");
        // With no diamonds, the super egg offers a charge for the egg itself.
        Assert.Equal("是否花费10元购买扭蛋?", Text("UIChargeDitail", "Message"));
        Click("UIChargeDitail", "OnConfirm");
        Click("OpenEggPanel", "OnAddDiamond");
        Assert.Equal("是否花费6元购买70钻石?", Text("UIChargeDitail", "Message"));
        Click("UIChargeDitail", "OnConfirm");
        Do("run 60");
        Assert.False(Panel("EggRewardUI"));
        // All three unpaid charges leave items 1 and 2 at 0 and draw nothing.
        Assert.Equal(new[] { 0, 0 }, new[] { Count(1), Count(2) });
        // Each confirmed charge logs one pay call; the third comma-separated field of each is
        // checked in the order the charges were made.
        Assert.Equal(new[] { "2", "22", "1" }, Log.Where(l => l.StartsWith("SdkAPI.payT")).Select(l => l.Split(", ")[2]));
        Click("OpenEggPanel", "OnAddCoin");
        // The coin button opens the store rather than a charge.
        Assert.True(Panel("StorePanel"));

        AndroidSdk.SdkAPI.Pays = true;
        Click("OpenEggPanel", "OnSuperEgg");
        Click("UIChargeDitail", "OnConfirm");
        RunUntil(() => Panel("EggRewardUI"), 120, "the paid egg");
        // Paid, the super egg charge draws its full 10 rewards.
        Assert.Equal(10, Find("EggRewardUI", "Reward/Container").childCount);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ThePayConfirmAndTheChargeDetailAnswerOnConfirmAndOnClose()
    {
        OpenPets(0);
        // Turning on SHOW_PAY_CONFIRM puts a pay confirm in front of the charge detail.
        GameDataManager.setVal(G_DataType.SHOW_PAY_CONFIRM, 1);
        Click("PetChoosePanel", "OnClickCheckPet");
        Click("CheckPetPanel", "OnClickFeedPet");
        Click("BuyPetFoodPanel", "OnBuyLess");
        Assert.Equal("是否花费1元购买10个普通鱼味零食?", Text("PayConfirmUI", "Message"));
        Click("PayConfirmUI", "Close");
        // Closing the confirm closes both, with no charge detail opened.
        Assert.False(Panel("PayConfirmUI") || Panel("UIChargeDitail"));
        Click("BuyPetFoodPanel", "OnBuyLess");
        Click("PayConfirmUI", "OnConfirm");
        Assert.Equal("10个普通鱼味零食", Text("UIChargeDitail", "Desc"));
        Click("UIChargeDitail", "OnClose");
        // Closing the charge detail logs no pay call.
        Assert.DoesNotContain(Log, l => l.StartsWith("SdkAPI.payT"));

        AndroidSdk.SdkAPI.Pays = true;
        Click("BuyPetFoodPanel", "OnBuyMore");
        Click("PayConfirmUI", "OnConfirm");
        Click("UIChargeDitail", "OnConfirm");
        Do("run 3");
        // Paid, the larger pack gives 50 of item 71 and the food shop closes itself.
        Assert.Equal(50, Count(71));
        Assert.False(Panel("BuyPetFoodPanel"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheSkillNoticePausesARunningGameAndOnlyCancellingResumesIt()
    {
        StartRun();
        var answers = new List<bool>();
        // Each answer to the notice is appended to the list: true for confirm, false for close.
        NoticeSkillUI.Show("技能", 1, answers.Add, 100);
        // The notice shows the sprite of the item bound to skill 1.
        Assert.Equal(Items.GetItem(LTUIInterface.instance.mInf.getSkillItemId(1)).spriteName, Sprite("NoticeSkillUI", "Logo"));
        Assert.False(LTUIInterface.instance.IsGameRunState());
        Click("NoticeSkillUI", "OnConfirm");
        // Confirming closes the notice but leaves the game paused.
        Assert.False(LTUIInterface.instance.IsGameRunState() || Panel("NoticeSkillUI"));
        // The state is flipped back to running so the second notice starts from a running game.
        LTUIInterface.instance.ReverseGameState();
        NoticeSkillUI.Show("技能", 1, answers.Add, 100);
        Click("NoticeSkillUI", "Close");
        Assert.True(LTUIInterface.instance.IsGameRunState());
        // The two answers arrive in the order the notice was answered.
        Assert.Equal(new[] { true, false }, answers);
        Assert.Empty(Errors);
    }
}
