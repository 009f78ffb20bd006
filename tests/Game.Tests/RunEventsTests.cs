/*
 * Plays real runs from the menu and waits frame by frame for road events, asserting on the
 * character's flags, the boat's health, the log and the run UI. Run starts every test, optionally
 * through a setup that runs before the start click, then waits until the game state is Running
 * with the run panel up. Live and Obstacle find active objects, Ahead measures them along z from
 * the boat, and Count counts log lines by prefix. Tests depend on the layout of the first roads,
 * such as the rock in the left lane of Road_1_1 and the props of Road_1_4.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The run's events: obstacles, pickups, props, skills and rides, death and revive, the rainbow road, random missions.
public class RunEventsTests : GameTest
{
    static Character C => PlayerControl.Instance.character;
    static int Coins => GameDataManager.getVali(G_DataType.DT_coin);
    static string Road => GroundManager.instance.curGround.name;
    /// <summary>
    /// Sideways offset of the boat from the current road's start point; a value near 0 is the
    /// middle lane, as the magnet test checks.
    /// </summary>
    static float X => PlayerControl.Instance.trans.position.x - GroundManager.instance.curGround.StartPoint.position.x;

    // A run from the role screen; levels raise the role (its level is the boat's health), pet is put on the boat
    // as the pet screen's call button does.
    void Run(int levels = 0, int pet = -1, Action setup = null)
    {
        StartMenu();
        // Setup runs before the pet and the role's level are set and before the start click, so
        // values it places, such as server parameters or the mission distance, are in place when
        // the run begins.
        setup?.Invoke();
        if (pet >= 0)
        {
            ItemManager.instance.AddItem(31 + pet, 1);
            PetManager.SharedPetManager().m_OnBoatPetId = pet;
        }
        // Item 100 is the role: with 0 levels the health is 1, with 1 it is 2 and with 2 it is 3,
        // as the tests assert.
        ItemManager.instance.UpgradeItem(100, levels);
        Do("click RolesPanel(Clone) OnClickStartGame");
        // Starting the run may take up to 900 frames before the state is Running with the run
        // panel shown.
        RunUntil(() => Master.GameState == GameState.Running && Panel("GameRunPanel"), 900, "a running game");
    }

    /// <summary>
    /// Same wait as RunUntil with the description first and a default of 900 frames.
    /// </summary>
    void Until(Func<bool> condition, string what, int frames = 900) => RunUntil(condition, frames, what);

    /// <summary>
    /// Returns whichever active object of the type matches first, or null if none does, so callers
    /// keep the match narrow.
    /// </summary>
    static T Live<T>(Func<T, bool> match) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(o => o.gameObject.activeInHierarchy && match(o));

    /// <summary>
    /// Positive for objects in front of the boat along z, negative for those passed.
    /// </summary>
    static float Ahead(Component o) => o.transform.position.z - PlayerControl.Instance.trans.position.z;

    // The nearest obstacle of that id ahead of the boat.
    static ObstacleComponent Obstacle(int id) => UnityEngine.Object.FindObjectsOfType<ObstacleComponent>()
        .Where(o => o.gameObject.activeInHierarchy && o.obstacleID == id && Ahead(o) > 0).OrderBy(Ahead).FirstOrDefault();

    /// <summary>
    /// Counts log lines by prefix; the road-entry line for Road_1_1 counted twice means the boat
    /// has reached that road a second time.
    /// </summary>
    int Count(string line) => Log.Count(l => l.StartsWith(line));

    [Fact]
    public void AHitHurtsTheBoatThenItIsInvincibleForTwoSeconds()
    {
        Run(levels: 1);
        // One level gives health 2, and no ObstacleManager object exists in the run.
        Assert.Equal(2, Healthy.instance.HealthyValue);
        Assert.Null(UnityEngine.Object.FindObjectOfType<ObstacleManager>());
        Until(() => Road == "Road_1_1", "the first road");
        Do("swipe left");
        // The left-lane rock of the first road costs one point of health.
        Until(() => Healthy.instance.HealthyValue == 1, "a hit on the rock in the left lane");
        Assert.Contains("OnCharacterGetObstacle : Rock(Clone)", Log);
        Do("swipe right", "swipe right");
        // Two swipes right reach the right lane's rock within 60 frames; the contact is logged but
        // health stays 1 and the run goes on.
        Until(() => Count("OnCharacterGetObstacle") == 2, "the rock in the right lane", 60);
        Assert.Equal(1, Healthy.instance.HealthyValue);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Empty(Errors);
    }

    [Fact]
    public void APadBouncesTheBoatIntoTheAirAndItLands()
    {
        Run();
        Until(() => Road == "Road_1_2", "the second road");
        // The pad on the second road lifts the boat above a height of 4, and a vertical speed line
        // is logged.
        Until(() => PlayerControl.Instance.trans.position.y > 4, "a bounce off the pad");
        Assert.Contains(Log, l => l.StartsWith("SpeedY:"));
        // The landing must come within 120 frames, grounded near height 0, with no health lost.
        Until(() => C.characterController.isGrounded && PlayerControl.Instance.trans.position.y < 0.1f, "the landing", 120);
        Assert.Equal(1, Healthy.instance.HealthyValue);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AShieldBreaksOnTheRockInsteadOfTheBoat()
    {
        Run();
        float duration = 0;
        // The prop call returns true and writes its duration of 10 through the ref argument.
        Assert.True(LTUIInterface.instance.mInf.UseProp(PropType.PROTECT, ref duration));
        Assert.Equal(10, duration);
        Assert.True(C.isShield);
        Until(() => Road == "Road_1_1", "the first road");
        Do("swipe left");
        Until(() => !C.isShield, "the shield's hit");
        Assert.Contains("OnCharacterGetObstacle : Rock(Clone)", Log);
        // The shield takes the rock's hit and the health stays at 1.
        Assert.Equal(1, Healthy.instance.HealthyValue);
        Do("swipe right", "swipe right");
        // A second contact within 60 frames does not end the run.
        Until(() => Count("OnCharacterGetObstacle") == 2, "the next rock within the shield's grace", 60);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Empty(Errors);
    }

    [Fact]
    public void MovingObstaclesMove()
    {
        Run(levels: 2);
        MoveObstaclesCtrl duck = null;
        // The assignment inside the condition keeps the first duck found within 50 units ahead.
        Until(() => (duck = Live<MoveObstaclesCtrl>(d => Ahead(d) > 0 && Ahead(d) < 50)) != null, "a duck ahead");
        Vector3 start = duck.transform.position;
        Do("run 15");
        // In 15 frames the duck must move more than one unit.
        Assert.True(Vector3.Distance(duck.transform.position, start) > 1, "the duck swims along the road's line");
        // Obstacle id 4 is the crocodile; it may take up to 1500 frames to come within 45 units.
        Until(() => Obstacle(4) != null && Ahead(Obstacle(4)) < 45, "a crocodile close ahead", 1500);
        Transform croc = Obstacle(4).obstacleTrans;
        start = croc.position;
        Do("run 15");
        // Its sideways movement over 15 frames must exceed half a unit.
        Assert.True(Mathf.Abs(croc.position.x - start.x) > 0.5f, "the crocodile swims across: " + start + " " + croc.position);
        // A duck put where no road line is above it has no path: it stays where it is put.
        Transform spot = new GameObject("Spot").transform, lone = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene1/Road_1_2").GetComponentInChildren<MoveObstaclesCtrl>(true).gameObject).transform;
        spot.position = PlayerControl.Instance.trans.position + Vector3.forward * 20;
        // The copy is switched off before parenting and on again after, so it comes alive already
        // under the spot 20 units ahead of the boat.
        lone.gameObject.SetActive(false);
        lone.parent = spot;
        lone.gameObject.SetActive(true);
        Do("run 5");
        // After five frames the copy is still exactly at the spot.
        Assert.Equal(spot.position, lone.position);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TappedCreaturesAreKnockedAway()
    {
        Run(levels: 2);
        Until(() => Road == "Road_1_4", "the fourth road");
        ObstacleComponent crab = null;
        // Obstacle id 9 is the crab, waited for until it is within 30 units on the fourth road.
        Until(() => (crab = Obstacle(9)) != null && Ahead(crab) < 30, "the crab ahead");
        Vector3 start = crab.obstacleTrans.position;
        Do("tap " + crab.name, "run 10");
        // Ten frames after the tap the crab has risen more than one unit, and 60 frames later it
        // is switched off with the health still at 3.
        Assert.True(crab.obstacleTrans.position.y > start.y + 1, "the crab flies off");
        Do("run 60");
        Assert.False(crab.gameObject.activeSelf);
        Assert.Equal(3, Healthy.instance.HealthyValue);
        // Any active frog will do; the wait compares squared distance with 40 squared, 1600, to
        // stay within 40 units.
        TapAttack frog = Live<TapAttack>(f => true);
        Until(() => (frog.transform.position - PlayerControl.Instance.trans.position).sqrMagnitude < 40 * 40, "the frog jumping");
        Do("run 30");
        float score = DynamicData.RunScore;
        Do("tap Frog");
        // The tap must add at least 50 to the run's score.
        Assert.True(DynamicData.RunScore >= score + 50, "a knocked frog scores 50");
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheFrogBesideTheRoadFliesOffWhenTapped()
    {
        Run();
        TapAttackLocal frog = null;
        Until(() =>
        {
            // Invincibility is set again on every frame of the wait, so the run cannot end during
            // the up to 9000 frames it may take to find the frog.
            C.isInvicinble = true;
            // The frog must be between 0 and 30 units ahead: within 15 of a point 15 units ahead.
            frog = Live<TapAttackLocal>(f => Mathf.Abs(Ahead(f) - 15) < 15);
            return frog != null;
        }, "the frog beside the road", 9000);
        Do("tap Frog", "run 10");
        Assert.Contains("Be Attack!!!", Log);
        // Ten frames after the tap the frog's child has moved more than one unit up.
        Assert.True(frog.child.localPosition.y > 1, "the frog flies off");
        Assert.Empty(Errors);
    }

    [Fact]
    public void ThePetsCleanSkillClearsTheObstaclesAhead()
    {
        // Pet 4 is put on board, whose skill clears the obstacles ahead.
        Run(pet: 4);
        Until(() => Road == "Road_1_1", "the first road");
        Do("swipe left");
        ObstacleComponent rock = null;
        // The skill is used when the left-lane rock is under 12 units ahead.
        Until(() => (rock = Obstacle(1)) != null && Ahead(rock) < 12, "the rock close ahead");
        Do("click GameRunPanel(Clone) OnClickSkill");
        Until(() => !rock.gameObject.activeSelf, "the rock cleared", 90);
        Do("run 60");
        // The rock is cleared within 90 frames and no obstacle contact is logged at all.
        Assert.Equal(0, Count("OnCharacterGetObstacle"));
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Empty(Errors);
    }

    [Fact]
    public void CoinsAddToTheRunAndFlyToTheBoatUnderAMagnet()
    {
        Run();
        Until(() => Coins > 0, "a coin picked up");
        Do("run 1");
        // One frame after a pickup the coin label shows the run's coin value.
        Assert.Equal(Coins.ToString(), GameRunUI.instance.coinLabel.text);
        Until(() => C.isMagnet, "the magnet on the road");
        int coins = Coins;
        Do("run 40");
        // While the magnet lasts, at least three coins are picked up within 40 frames even though
        // the boat stays in the middle lane.
        Assert.True(Coins >= coins + 3, "the left lane's coins fly to the boat in the middle lane: " + coins + " -> " + Coins);
        Assert.True(Mathf.Abs(X) < 0.5f);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ABoxScoresAndTheRainbowTriggerLeadsOntoTheGoldRoadAndBack()
    {
        Run();
        Until(() => Road == "Road_1_4", "the fourth road");
        Do("swipe right");
        float score = DynamicData.RunScore;
        // The right lane of the fourth road holds a box; its pickup shows the box animation within
        // 60 frames and adds at least 100 to the score.
        Until(() => GameRunUI.instance.boxAni.activeSelf, "the box picked up", 60);
        Assert.True(DynamicData.RunScore >= score + 100);
        Until(() => RainbowManger.instance.isInRainbow, "the rainbow");
        // Entering the rainbow switches the ground to the rainbow type within 30 frames, and the
        // road is then Road_1_5.
        Until(() => GroundManager.instance.groundType == GroundType.Rainbow, "the gold road", 30);
        Do("run 10");
        Assert.Equal("Road_1_5", Road);
        Until(() => !RainbowManger.instance.isInRainbow, "the rainbow's exit", 600);
        Assert.Equal(GroundType.Normal, GroundManager.instance.groundType);
        // Back on the normal ground, a hit is still not taken.
        Assert.False(Healthy.instance.HasHit(1), "5 s of invincibility after the rainbow");
        Assert.Empty(Errors);
    }

    [Fact]
    public void AnIcePopBringsFiftyCoinsAndTheFlyerPropFliesOntoTheRainbow()
    {
        Run(levels: 2, pet: 0);
        Until(() => Road == "Road_1_4", "the fourth road");
        Do("swipe left");
        // The left lane of the fourth road holds the ice pop box.
        Until(() => GameRunUI.instance.bingGanAni.activeSelf, "the ice pop box picked up", 90);
        int coins = Coins;
        Until(() => !GameRunUI.instance.bingGanAni.activeSelf, "the ice pop animation", 90);
        // The coin count is taken when the animation shows and must be at least 50 higher once it
        // ends.
        Assert.True(Coins >= coins + 50, "50 coins: " + coins + " -> " + Coins);
        Until(() => C.isFly, "the flyer prop", 90);
        // The flyer prop puts the boat in the rainbow while it flies, onto Road_1_5 within 30
        // frames.
        Assert.True(RainbowManger.instance.isInRainbow);
        Until(() => Road == "Road_1_5", "the gold road", 30);
        Until(() => !C.isFly, "the flight's end", 300);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Empty(Errors);
    }

    /// <summary>
    /// Sum of the run's toy cards over ids 201 to 204.
    /// </summary>
    static int RunCards => Enumerable.Range(201, 4).Sum(id => GameRunUI.instance.getCardNumByID(id));

    // The server's toy-card rates (per 100000, by cards owned) come with its parameters.
    void CardRate(string rate, int owned = 0) => Run(setup: () =>
    {
        // The owned count of ToyMemberCard3 is set before the run starts, along with the rate
        // string read from the server parameters.
        ItemManager.instance.AddItem(ItemID.ToyMemberCard3, owned);
        ServerData.Dynamicparams["ToyCardRate"] = rate;
    });

    [Fact]
    public void ToyCardsDropAtTheServersRateAndJoinTheOwnedOnesWhenTheRunEnds()
    {
        // With nothing owned and a rate of 100000 in the first entry, a card drops within 1500
        // frames.
        CardRate("29_100000,30_0");
        Until(() => RunCards > 0, "a toy card picked up", 1500);
        int id = Enumerable.Range(201, 4).First(i => GameRunUI.instance.getCardNumByID(i) > 0);
        // The card labels are indexed by id minus 201: card 203 shows on label 2.
        Assert.Equal("1", GameRunUI.instance.cardLabels[id - 201].text);
        Assert.True(GameRunUI.instance.toycardAni.activeSelf);
        Until(() => Panel("ResurrectPanel"), "the revive offer", 1500);
        int cards = RunCards;
        Do("click ResurrectPanel(Clone) OnClose");
        Assert.True(Panel("GameOverPanel"));
        // Closing the revive offer moves the run's cards into the owned items: the owned totals
        // equal the run's count.
        Assert.Equal(cards, Enumerable.Range(201, 4).Sum(i => ItemManager.instance.GetItem(i).Count));
        Assert.Empty(Errors);
    }

    [Fact]
    public void NoToyCardDropsOnceOneKindReachesThirty()
    {
        // With 30 owned and only a rate of 100000 for 30, no card drops during the whole run.
        CardRate("30_100000", 30);
        Until(() => Panel("ResurrectPanel"), "the end of the run", 1500);
        Assert.Equal(0, RunCards);
    }

    // Pets 0..3 use grow-up, magnet, speed-up and flight, at their skill item's level (here 2: one second more).
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void APetSkillWaitsForThePetsShowThenLastsItsLevelsDuration(int pet)
    {
        // The checks are indexed by pet id: grow-up and flight must also make the boat invincible.
        Func<Character, bool>[] on = { c => c.isGrowUp && c.isInvicinble, c => c.isMagnet, c => c.isSpeedUp, c => c.isFly && c.isInvicinble };
        // The pet's skill item, 301 plus its id, gets one level before the run.
        Run(levels: 2, pet: pet, setup: () => ItemManager.instance.UpgradeItem(301 + pet, 1));
        // The skill is used only after the road's own magnet ends, so the magnet flag read later
        // comes from the pet's skill.
        Until(() => Log.Contains("endSkill:MAGNET"), "the road's magnet over");
        Do("click GameRunPanel(Clone) OnClickSkill");
        // Using the skill pauses the game for the pet's show, which ends within 150 frames.
        Assert.Equal(GameState.Pause, Master.GameState);
        Until(() => Master.GameState == GameState.Running, "the pet's show over", 150);
        float start = Time.time;
        Assert.True(on[pet](C));
        // Right after the show the cooldown fill is still above half.
        Assert.True(GameRunUI.instance.skillCD.fillAmount > 0.5f);
        if (pet == 2) Assert.False(Healthy.instance.HasHit(1), "the speed-up's boat breaks what it hits");
        Until(() => !on[pet](C), "the skill's end");
        // Timed from the end of the show, the skill lasts its listed duration plus about one
        // second: a listed 5 gives 5.9 to 6.2 seconds.
        Assert.InRange(Time.time - start, SkillManager.Instance.skillList[pet].duration + 0.9f, SkillManager.Instance.skillList[pet].duration + 1.2f);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ThePetsFlightEasesTheSpeedToTheFlightsMultiplier()
    {
        // Flying, the speed multiplier goes to the flight's 2, not to a mix of it and the water's 1.
        Run(levels: 2, pet: 3);
        Until(() => Log.Contains("endSkill:MAGNET"), "the road's magnet over");
        Do("click GameRunPanel(Clone) OnClickSkill");
        Until(() => Master.GameState == GameState.Running, "the pet's show over", 150);
        // Three seconds into the flight the multiplier has eased to between 1.8 and 2.
        Do("wait 3");
        Assert.True(C.isFly);
        Assert.InRange(PlayerControl.Instance.characterState.speedMultiplier, 1.8f, 2f);
    }

    [Fact]
    public void ThePropsOfTheGameUiAndTheRideKeyLastTenSeconds()
    {
        Run(levels: 2);
        Until(() => Log.Contains("endSkill:MAGNET"), "the road's magnet over");
        float duration = 0;
        // Both props are used while the run is running, and both calls return true.
        Assert.True(LTUIInterface.instance.mInf.UseProp(PropType.FIRE, ref duration));
        Assert.True(LTUIInterface.instance.mInf.UseProp(PropType.PROTECT, ref duration));
        // The ride key starts the ride with its tip and a driver on the boat.
        Do("key K");
        Assert.True(C.isMagnet && C.isShield && C.isRide);
        Assert.True(GameRunUI.instance.riderTip.activeSelf && ShipsControl.instance.Driver != null);
        float start = Time.time;
        Until(() => !C.isMagnet && !C.isShield && !C.isRide, "the props' end");
        // All three flags end together within 9.9 to 10.2 seconds, and the ride's tip and driver
        // go with them.
        Assert.InRange(Time.time - start, 9.9f, 10.2f);
        Assert.False(GameRunUI.instance.riderTip.activeSelf || ShipsControl.instance.Driver != null);
        Master.GameState = GameState.Pause;
        // Once the game is paused, using a prop returns false.
        Assert.False(LTUIInterface.instance.mInf.UseProp(PropType.FIRE, ref duration));
        Assert.Empty(Errors);
    }

    // The growth lasts the prop's duration unless, as here, the spline road's no-skill zone ends it first.
    [Fact]
    public void TheShieldPropOnTheRoadGrowsTheBoat()
    {
        Run(levels: 2);
        // The prop is reached in the right lane of the second pass over Road_1_1.
        Until(() => Count("进入新路段：Road_1_1") == 2, "the first road again", 1500);
        Do("swipe right");
        Until(() => C.isGrowUp, "the shield prop");
        Assert.True(C.isInvicinble);
        Assert.Equal(10, PlayerControl.Instance.GetComponent<SkillControl>().growUpDuration);
        Do("run 30");
        // Thirty frames into the growth the boat's container is scaled to 2, and after the growth
        // ends it returns to 1.1.
        Assert.Equal(Vector3.one * 2, ShipsControl.instance.PlayerContainer.transform.localScale);
        Until(() => !C.isGrowUp, "the growth's end");
        Do("run 30");
        Assert.Equal(Vector3.one * 1.1f, ShipsControl.instance.PlayerContainer.transform.localScale);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ThreeDolphinsInARowGiveADolphinRide()
    {
        Run(levels: 2);
        // The wait needs the boat exactly in the middle lane and more than 65 units into the first
        // road before it moves right.
        Until(() => Road == "Road_1_1" && X == 0 && PlayerControl.Instance.trans.position.z > GroundManager.instance.curGround.StartPoint.position.z + 65, "past the right lane's rock");
        Do("swipe right");
        PowerupManager rides = PowerupManager.instance;
        // Two dolphins collected fill the bar to two thirds, checked to three decimals, without a
        // ride yet.
        Until(() => rides.powerUpItemNum == 2, "two dolphins in the right lane of the second road");
        Assert.Equal("ride_Dolphin", GameRunUI.instance.sharkBar.spriteName);
        Assert.Equal(2 / 3f, GameRunUI.instance.sharkBar.fillAmount, 3);
        Assert.False(PlayerFlags.instance.isRideShark);
        // The third dolphin starts the ride within 60 frames, still on Road_1_2, hiding the boat
        // and resetting the collected count to 0.
        Until(() => PlayerFlags.instance.isRideShark, "the third dolphin", 60);
        Assert.Equal("Road_1_2", Road);
        Assert.False(ShipsControl.instance.Boat.activeSelf);
        Assert.Equal(0, rides.powerUpItemNum);
        float start = Time.time;
        Until(() => !PlayerFlags.instance.isRideShark, "the ride's end");
        // The ride lasts 9.9 to 10.2 seconds, after which the boat is shown again.
        Assert.InRange(Time.time - start, 9.9f, 10.2f);
        Assert.True(ShipsControl.instance.Boat.activeSelf);
        Assert.False(Healthy.instance.HasHit(1), "3 s of invincibility after the ride");
        Assert.Empty(Errors);
    }

    [Fact]
    public void ThreeSharksInARowGiveASharkRide()
    {
        Run(levels: 2);
        // Set invincible at once so the boat survives until it reaches Road_1_1 a second time.
        Healthy.instance.SetInvincible(1000);
        Until(() => Count("进入新路段：Road_1_1") == 2, "the first road again", 1500);
        Do("swipe left");
        // Three sharks in the left lane of that road start the shark ride, showing the shark in
        // place of the boat.
        Until(() => PlayerFlags.instance.isRideShark, "three sharks in the left lane");
        Assert.Equal(PowerUpItemType.Shark, PowerupManager.instance.curPowerUpType);
        Assert.True(PowerupManager.instance.sharkObject.activeSelf);
        Assert.False(ShipsControl.instance.Boat.activeSelf);
        // The ride ends within 600 frames and the shark is hidden again.
        Until(() => !PlayerFlags.instance.isRideShark, "the ride's end", 600);
        Assert.False(PowerupManager.instance.sharkObject.activeSelf);
        Assert.False(Healthy.instance.HasHit(1), "3 s of invincibility after the ride");
        Assert.Empty(Errors);
    }

    void DieOnTheFirstRock(Action setup = null)
    {
        // With no levels the health is 1, so the left-lane rock of the first road ends the run.
        Run(setup: setup);
        Until(() => Road == "Road_1_1", "the first road");
        Do("swipe left");
        Until(() => Master.GameState == GameState.Die, "the death on the rock");
        // The death is confirmed by its log line as well as by the game state.
        Assert.Contains("死亡!", Log);
    }

    [Fact]
    public void DeathOffersARevivePaidInDiamondsAndTheRevivedBoatRunsOnInvincible()
    {
        // The setup gives exactly 10 diamonds, all of which the revive spends.
        DieOnTheFirstRock(() => ItemManager.instance.AddItem(ItemID.Diamond, 10));
        Do("wait 1.4");
        // The offer is not yet up after 1.4 seconds but appears within the next 10 frames, with
        // the game paused.
        Assert.False(Panel("ResurrectPanel"));
        Until(() => Panel("ResurrectPanel"), "the revive offer", 10);
        Assert.Equal(GameState.Pause, Master.GameState);
        Do("click ResurrectPanel(Clone) OnClickResurrect");
        Assert.False(Panel("ResurrectPanel"));
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Equal("1", GameRunUI.instance.hpLabel.text);
        Assert.Equal(0, ItemManager.instance.GetItem(ItemID.Diamond).Count);
        // The revive counter goes to 1 and the health label reads 1.
        Assert.Equal(1, GameDataManager.getVali(G_DataType.BOSS_FREE_RESURRECTION));
        Assert.False(Healthy.instance.HasHit(1), "3 s of invincibility after the revive");
        float distance = DynamicData.RunDistance;
        Do("run 30");
        // After the revive the boat covers more than 10 units in 30 frames.
        Assert.True(DynamicData.RunDistance > distance + 10);
        Assert.Empty(Errors);
    }

    // Without diamonds the revive asks to buy the diamond pack: unpaid it leaves the boat dead, paid it revives.
    [Fact]
    public void WithoutDiamondsOnlyAPaidDiamondPackRevives()
    {
        DieOnTheFirstRock();
        Until(() => Panel("ResurrectPanel"), "the revive offer", 60);
        Do("click ResurrectPanel(Clone) OnClickResurrect", "click UIChargeDitail(Clone) OnConfirm", "run 5");
        // Unpaid, the offer stays up, the game stays paused and no diamonds are added.
        Assert.True(Panel("ResurrectPanel"));
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal(0, ItemManager.instance.GetItem(ItemID.Diamond).Count);
        AndroidSdk.SdkAPI.Pays = true;
        Do("click ResurrectPanel(Clone) OnClickResurrect", "click UIChargeDitail(Clone) OnConfirm", "run 5");
        Assert.Equal(GameState.Running, Master.GameState);
        // Paid, 60 diamonds remain: the pack's 70 less the revive's 10.
        Assert.Equal(60, ItemManager.instance.GetItem(ItemID.Diamond).Count);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ClosingTheOfferEndsTheRunAndBringsItsCoinsAndDistanceToTheTotals()
    {
        Run();
        // The run is left alone until it ends on its own, which may take up to 1500 frames.
        Until(() => Panel("ResurrectPanel"), "the death", 1500);
        // The round's coins and the distance, truncated to an integer, are read while the offer is
        // open.
        int coins = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.COIN), distance = (int)DynamicData.RunDistance;
        Assert.True(coins > 0 && distance > 0);
        // The expected coin total is the round's coins plus those already owned.
        coins += ItemManager.instance.GetItem(ItemID.COIN).Count;
        Do("click ResurrectPanel(Clone) OnClose");
        Assert.True(Panel("GameOverPanel") && !Panel("GameRunPanel"));
        Assert.Equal(coins, ItemManager.instance.GetItem(ItemID.COIN).Count);
        Assert.Equal(Coins, MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins));
        Assert.Equal(distance, MsgSaveManager.getInt(MsgSaveTag.nTotalDistance));
        // The saved record distance equals this run's distance, the only run played.
        Assert.Equal(distance, MsgSaveManager.getInt(MsgSaveTag.RECORD_INTDSTANCE));
        Do("click GameOverPanel(Clone) OnClickBack");
        // Back from the game over screen, the menu scene loads with the role screen within 60
        // frames.
        Until(() => Application.loadedLevelName == "Menu" && Panel("RolesPanel"), "the menu", 60);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AfterThirtyRevivesDeathEndsTheRunAtOnce()
    {
        Run();
        // With the counter at 30, death skips the revive offer and goes straight to the game over
        // screen.
        GameDataManager.setVal(G_DataType.BOSS_FREE_RESURRECTION, 30);
        Until(() => Panel("GameOverPanel"), "the game over", 1500);
        Assert.False(Panel("ResurrectPanel") || Panel("GameRunPanel"));
    }

    [Fact]
    public void TheXiaobaiMissionGivesItsItemAtItsDistanceThenRandomMissionsFollow()
    {
        // The mission's distance is set to 150 before the run starts so it is reached early.
        Run(levels: 2, setup: () => RandomMissionManager.instance.xiaobaiDistance = 150);
        RandomMissionManager missions = RandomMissionManager.instance;
        Do("run 1");
        Assert.Equal(RandomMissionType.Xiaobai, missions.curMissionType);
        Assert.Equal("mission_1", GameRunUI.instance.targetSprite.spriteName);
        // Reaching that distance gives one of the mission's item, logs it and shows the award.
        Until(() => ItemManager.instance.GetItem(ItemID.Transpond).Count == 1, "Xiaobai's distance");
        Assert.Contains("获得小白", Log);
        Assert.True(GameRunUI.instance.missionAward.activeSelf);
        Do("run 1");
        // One frame later a random mission of type 2 to 5 follows.
        Assert.InRange((int)missions.curMissionType, 2, 5);
        int target = missions.targetDistance;
        Until(() => missions.targetDistance != target, "the random mission's distance", 1500);
        // A new target appears only once the distance has reached the old one, and no second
        // mission item is given.
        Assert.True(DynamicData.RunDistance >= target);
        Assert.Equal(1, ItemManager.instance.GetItem(ItemID.Transpond).Count);
        Assert.Empty(Errors);
    }

    // The shield prop's growth that ends during the pet's flight leaves the flying boat invincible.
    [Fact]
    public void GrowthEndingInFlightKeepsTheBoatInvincible()
    {
        Run(levels: 2, pet: 3);
        Until(() => Count("进入新路段：Road_1_1") == 2, "the first road again", 1500);
        Do("swipe right");
        Until(() => C.isGrowUp, "the shield prop");
        // The skill is used 120 frames into the growth so the flight starts while the boat is
        // still grown.
        Do("run 120", "click GameRunPanel(Clone) OnClickSkill");
        Until(() => C.isFly, "the pet's flight", 150);
        Until(() => !C.isGrowUp, "the growth's end", 300);
        // After the growth ends mid-flight the boat is still flying and invincible.
        Assert.True(C.isFly && C.isInvicinble);
        Assert.Empty(Errors);
    }

    // The rider prop taken as the pet's flight sets off ends the flight and brings the boat's board back.
    [Fact]
    public void TheRiderPropEndsThePetsFlightAndShowsTheBoard()
    {
        Run(levels: 2, pet: 3);
        Until(() => Count("进入新路段：Road_1_4") == 2, "the fourth road again", 1500);
        Do("swipe right");
        // The skill is used more than 82 units into the second pass over Road_1_4, just before the
        // rider prop in the right lane.
        Until(() => PlayerControl.Instance.trans.position.z - GroundManager.instance.curGround.StartPoint.position.z > 82, "the rider prop just ahead", 150);
        Do("click GameRunPanel(Clone) OnClickSkill");
        Until(() => C.isRide, "the rider prop", 90);
        // Taking the prop ends the flight and shows the skateboard on the player model.
        Assert.True(!C.isFly && ShipsControl.instance.playerModelCtrl.skateBoard.activeSelf);
        Assert.Empty(Errors);
    }
}
