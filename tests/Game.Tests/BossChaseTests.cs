// The adventure screen's two challenges: the boss fight (scene BossGame) and the chase (scene ChaseGame), each to its
// win (the turn card, then the menu) and to its loss (the PK fail panel).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossChaseTests : GameTest
{
    static RobotBossCtrl Boss => RobotBossCtrl.instance;
    static PlayerControl Boat => PlayerControl.Instance;
    static string Text(string panel, string path) => UIManager.instance.GetPanel(panel).transform.Find(path).GetComponent<UILabel>().text;

    // From the role screen through the adventure panel into a running challenge.
    void StartChallenge(string button, string scene)
    {
        StartMenu();
        Do("click RolesPanel(Clone) OnClickAdventure", "click PKBossPanel(Clone) " + button);
        RunUntil(() => Master.GameState == GameState.Running && Panel("GameRunPanel"), 900, "the " + scene + " run");
        Assert.Equal(scene, Application.loadedLevelName);
    }

    // A careful rower: swipes out of the lane of what would hurt it ahead, and into the lane of a bomb robot (or away).
    void Steer(bool toBombs = true)
    {
        int lane = Boat.character.trackId;
        float reach = Boat.GetCurrentSpeed() * 0.6f + 4;
        var danger = new List<(int lane, ObstacleComponent ob)>();
        int bomb = 9;
        Func<Transform, int> laneOf = t => lane + Mathf.RoundToInt(Boat.trans.InverseTransformPoint(t.position).x / Boat.roadWidth);
        Func<Transform, bool> ahead = t => { Vector3 r = Boat.trans.InverseTransformPoint(t.position); return r.z > -1 && r.z < reach && Mathf.Abs(r.y) < 4; };
        foreach (var ob in UnityEngine.Object.FindObjectsOfType<ObstacleComponent>())
        {
            Collider col = ob.GetComponentInChildren<Collider>();
            if (col != null && col.gameObject.layer == LayerMask.NameToLayer("Obstacle") && ahead(col.transform)) danger.Add((laneOf(col.transform), ob));
        }
        foreach (var c in UnityEngine.Object.FindObjectsOfType<ChildRobotCtrl>().Where(c => c.isMove && !c.fly2Boss && ahead(c.transform)))
        {
            if (c.isBomb && toBombs) bomb = laneOf(c.transform);
            else danger.Add((laneOf(c.transform), null));
        }
        string swipe = null;
        if (bomb != 9 && bomb != lane) swipe = bomb < lane ? "left" : "right";
        else if (danger.Any(d => d.lane == lane))
        {
            ObstacleComponent ob = danger.First(d => d.lane == lane).ob;
            if (ob != null && (ob.up || ob.down) && !(ob.left || ob.right)) swipe = ob.up ? "up" : "down";
            else foreach (int to in new[] { lane - 1, lane + 1 }.OrderBy(Math.Abs))
                if (swipe == null && to >= -1 && to <= 1 && danger.All(d => d.lane != to)) swipe = to < lane ? "left" : "right";
        }
        Do(swipe == null ? "run 1" : "swipe " + swipe);
    }

    void SteerUntil(Func<bool> done, int maxFrames, string what, Action everyFrame = null, bool toBombs = true)
    {
        int end = Time.frameCount + maxFrames;
        while (!done() && Time.frameCount < end && Master.GameState == GameState.Running)
        {
            Steer(toBombs);
            everyFrame?.Invoke();
        }
        Assert.True(done(), what + " was not reached; state " + Master.GameState + " at frame " + Time.frameCount + "\n" + string.Join("\n", Errors) + string.Join("\n", Log.Skip(Log.Count - 20)));
    }

    // The finish after a won challenge: the turn card gives one pick, then the menu's role screen comes back.
    void TurnACardBackToTheMenu()
    {
        RunUntil(() => Panel("TurnCardPanel"), 300, "the turn card");
        Assert.Equal(GameState.Pause, Master.GameState);
        Do("click TurnCardPanel(Clone) OnClickCard2");
        Assert.Equal("0", Text("TurnCardPanel", "Times"));
        Assert.StartsWith("x", Text("TurnCardPanel", "Card2/Num"));
        RunUntil(() => Application.loadedLevelName == "Menu" && Panel("RolesPanel") && Log.Contains("GameOverUI : OnMenuLoaded"), 200, "the menu after the turn card");
        Assert.False(Panel("TurnCardPanel"));
        Assert.False(Panel("GameRunPanel"));
        Assert.Equal(GameModel.NormalType, LTUIInterface.instance.gameModel);
        Assert.Equal((int)GameModel.NormalType, GameDataManager.getVali(G_DataType.GAMEMODEL));
        Assert.Contains(Log, l => l.StartsWith("LogSender playLog {\"win\":\"1\""));
    }

    [Fact]
    public void TheBossOnlyRunCyclesItsAttacksAndFallsToThreeBombRobotsSentBack()
    {
        UnityEngine.Random.InitState(3);
        StartChallenge("OnClickPKJack", "BossGame");
        Assert.Equal(GameModel.BossModel, LTUIInterface.instance.gameModel);
        // The scene's road list starts with its boss entry: from the first piece on, the road is the boss road.
        Assert.Equal(GroundType.Boss, GroundManager.instance.groundType);
        RunUntil(() => Boss != null, 120, "the boss from the boss road's spawner");
        Assert.StartsWith("Road_1_6", GroundManager.instance.curGround.name);
        Assert.False(GameRunUI.instance.isHideTutorial);

        var healths = new List<int>();
        var seen = new HashSet<string>();
        int cycles = 0;
        bool attacking = false;
        SteerUntil(() => Boss == null, 3000, "the boss's death", () =>
        {
            if (Boss == null) return;
            if (!healths.Contains(Boss.Health)) healths.Add(Boss.Health);
            bool attack = Boss.animator.GetCurrentAnimatorStateInfo(0).IsName("attack" + Boss.attackID);
            if (attacking && Boss.animator.GetCurrentAnimatorStateInfo(0).IsName("idle")) cycles++;
            attacking = attack;
            foreach (var c in UnityEngine.Object.FindObjectsOfType<ChildRobotCtrl>().Where(c => c.isMove)) seen.Add(c.name + (c.fly2Boss ? " back" : ""));
        });
        Assert.Equal(new[] { 3, 2, 1, 0 }, healths.Take(4));
        Assert.True(cycles >= 5, "attack cycles " + cycles);
        Assert.Contains("ChildRobot(Clone)", seen);
        Assert.Contains("BombRobot(Clone) back", seen);
        Assert.Equal(1, Healthy.instance.HealthyValue);
        // The robots of the first two (tutorial) rows passed the boat: the boss tutorial is marked seen.
        Assert.True(GameRunUI.instance.isHideTutorial);
        // BossCtrl.Die: the road is normal again and the boss-only run ends with the finish.
        Assert.Equal(GroundType.Normal, GroundManager.instance.groundType);
        Assert.Equal(GameState.LevelComplete, Master.GameState);
        TurnACardBackToTheMenu();
        Assert.Empty(Errors);
    }

    [Fact]
    public void ARobotKillsTheBoatTheBossWaitsThroughTheFreeReviveAndAMissileEndsTheRunOnTheFailPanel()
    {
        // The astronaut role (unlocked with a paid answer) revives once for free.
        StartMenu();
        AndroidSdk.SdkAPI.Pays = true;
        Do("key A", "click RolesPanel(Clone) OnClickAdventure", "click LockRoleAlertView(Clone) OnClickUnlock", "click UIChargeDitail(Clone) OnConfirm", "run 3");
        Assert.Equal(1, ItemManager.instance.GetItem(104).Count);
        Do("click RolesPanel(Clone) OnClickAdventure", "click PKBossPanel(Clone) OnClickPKJack");
        RunUntil(() => Master.GameState == GameState.Running && Boss != null, 900, "the boss");

        // Rowing on in the middle lane: the first robot is thrown into it.
        RunUntil(() => Master.GameState == GameState.Die, 600, "the robot's hit");
        Assert.Contains("OnTriggerEnter:Player", Log);
        Assert.Equal(0, Healthy.instance.HealthyValue);
        Do("run 2");
        Assert.False(Boss.animator.enabled);
        RunUntil(() => Master.GameState == GameState.Running, 90, "the free revive");
        Assert.Contains("大头宇航员免费复活一次！", Log);
        Assert.True(Boss.animator.enabled);

        // Out of harm's way until the missiles fly, then straight on into the one aimed at the boat's lane.
        SteerUntil(() => UnityEngine.Object.FindObjectsOfType<BossBomb>().Any(), 1500, "the missiles", null, false);
        RunUntil(() => Panel("PKBossFailedPanel"), 300, "the fail panel after the second death");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ExplosionSound>(), e => Vector3.Distance(e.transform.position, Boat.trans.position) < 3);
        Assert.False(Boss.animator.enabled);
        Assert.Equal("0m", Text("PKBossFailedPanel", "Record"));
        Assert.Equal((int)DynamicData.RunDistance + "m", Text("PKBossFailedPanel", "Run"));
        Assert.Equal((int)DynamicData.RunDistance, MsgSaveManager.getInt(MsgSaveTag.RECORD_INTDSTANCE));

        Do("click PKBossFailedPanel(Clone) OnClickBack");
        RunUntil(() => Application.loadedLevelName == "Menu" && Panel("RolesPanel"), 60, "the menu");
        Assert.Equal(GameModel.NormalType, LTUIInterface.instance.gameModel);
        Assert.Empty(Errors);
    }

    [Fact]
    public void EachAttackSlowsTimeUntilItsThrownRobotIsTapped()
    {
        StartChallenge("OnClickPKJack", "BossGame");
        RunUntil(() => Boss.state == RobotBossCtrl.RobotBossState.WaitTap, 900, "the tap window");
        Assert.Equal(0.01f, Time.timeScale);
        Assert.NotNull(UIManager.instance.transform.Find("ClickItem2"));
        ChildRobotCtrl thrown = UnityEngine.Object.FindObjectsOfType<ChildRobotCtrl>().Single(c => c.isMove);
        Do("tap " + thrown.name);
        Assert.True(thrown.isDie);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(RobotBossCtrl.RobotBossState.Attack, Boss.state);
        Assert.Null(UIManager.instance.transform.Find("ClickItem2"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheTapWindowCountsEachThrownRobotOnceAndNoHeldOne()
    {
        // Only the thrown robot ends the slow motion; one the boss still holds is not counted.
        StartChallenge("OnClickPKJack", "BossGame");
        RunUntil(() => Boss.state == RobotBossCtrl.RobotBossState.WaitTap, 900, "the tap window");
        ChildRobotCtrl held = Boss.childRobots.First(r => r != null).GetComponent<ChildRobotCtrl>();
        held.name = "Held";
        Do("tap Held");
        Assert.True(held.isDie);
        Assert.Equal(0.01f, Time.timeScale);
        Assert.Equal(RobotBossCtrl.RobotBossState.WaitTap, Boss.state);

        // Of two thrown robots, one tap (a finger down and up over two frames) counts one.
        SteerUntil(() => Boss.state == RobotBossCtrl.RobotBossState.WaitTap && Boss.enemyNum == 2, 3000, "a window on two thrown robots", null, false);
        Do("tap ChildRobot(Clone)");
        Assert.Equal(1, Boss.enemyNum);
        Assert.Equal(RobotBossCtrl.RobotBossState.WaitTap, Boss.state);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheChaseCountsDownToTheRivalWhoDodgesAndIsWonByPassingIt()
    {
        UnityEngine.Random.InitState(5);
        StartChallenge("OnClickChaseRun", "ChaseGame");
        MsgSaveManager.save(MsgSaveTag.RECORD_FASTEST_TIME, 9999);
        Assert.Equal(GameModel.ChaseModel, LTUIInterface.instance.gameModel);
        ChaseModelCtrl chase = ChaseModelCtrl.getInstance();
        Assert.StartsWith("Parameter", chase.levelInfo.name);
        Assert.Equal(chase.levelInfo.npcShowDistance, chase.npcManager.NPCshowDistance);
        Assert.True(GameRunUI.instance.enemy.activeSelf);

        // The HUD counts the distance down to where the rival shows, and on from the rival itself, without a jump.
        int last = LTUIInterface.instance.enemyDistance, jump = 0;
        SteerUntil(() => chase.npcManager.npcControl != null && LTUIInterface.instance.enemyPosition == chase.npcManager.npcControl.trans.position, 1500, "the rival", () =>
        {
            jump = Math.Max(jump, Math.Abs(LTUIInterface.instance.enemyDistance - last));
            last = LTUIInterface.instance.enemyDistance;
        });
        Assert.True(jump < 5, "the HUD distance jumped by " + jump);
        Assert.InRange(chase.npcManager.npcControl.trans.position.z - Boat.trans.position.z, 70, 90);

        SteerUntil(() => Master.GameState == GameState.LevelComplete, 3000, "the chase's win");
        Assert.Equal(1, GameDataManager.getVali(G_DataType.NPC_FIGHT_RESULT, false));
        Assert.Equal((int)DynamicData.RunTime, MsgSaveManager.getInt(MsgSaveTag.RECORD_FASTEST_TIME));
        Assert.True(LTUIInterface.instance.enemyDistance < 0);
        Assert.Contains(Log, l => l.StartsWith("npcCtrl.HandleControl:"));
        TurnACardBackToTheMenu();
        // A ride item picked up while the finish has hidden the HUD: PowerupManager messages the hidden panel.
        Assert.Empty(Errors.Where(e => !e.StartsWith("SendMessage UpdateSharkPanel has no receiver!")));
    }

    [Fact]
    public void TheRivalDodgesARockInItsNewLaneWhileTheRockItDodgedIsStillAhead()
    {
        // The rock it swerved from stays in view in the lane beside; the rival still checks the lane it is in.
        StartChallenge("OnClickChaseRun", "ChaseGame");
        Healthy.instance.SetInvincible(1000);
        NPCManager npcs = ChaseModelCtrl.getInstance().npcManager;
        RunUntil(() => npcs.npcControl != null, 3000, "the rival");
        NPCControl npc = npcs.npcControl;
        npc.GetComponent<NPCRoadChecker>().AIHideObsProbably = 100;
        Do("run 10");
        Func<int, ObstacleComponent> rock = lane => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Spawn/Rock"), npc.trans.position + npc.trans.forward * 9 + npc.trans.right * npc.roadWidth * (lane - npc.character.trackId), Quaternion.identity).GetComponent<ObstacleComponent>();
        rock(0).right = true;
        Do("run 5");
        Assert.Equal(1, npc.character.trackId);
        rock(1).left = true;
        Do("run 2");
        Assert.Contains("npcCtrl.HandleControl:Left", Log);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DeathInTheChaseShowsTheFailPanelWithTheRunsTimeAndLeadsBackToTheMenu()
    {
        UnityEngine.Random.InitState(1);
        StartChallenge("OnClickChaseRun", "ChaseGame");
        RunUntil(() => Panel("PKBossFailedPanel"), 1800, "the fail panel");
        Assert.Equal(0, GameDataManager.getVali(G_DataType.NPC_FIGHT_RESULT, false));
        Assert.Equal("0s", Text("PKBossFailedPanel", "Record"));
        Assert.Equal((int)DynamicData.RunTime + "s", Text("PKBossFailedPanel", "Run"));
        Do("click PKBossFailedPanel(Clone) OnClickBack");
        RunUntil(() => Application.loadedLevelName == "Menu" && Panel("RolesPanel"), 60, "the menu");
        Assert.Equal(GameModel.NormalType, LTUIInterface.instance.gameModel);
        Assert.Empty(Errors);
    }
}
