// Issue 5: steering, road streaming, camera, road and scene decorations, the tutorial.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunControlTests : GameTest
{
    /// <summary>
    /// Both properties are read again on every access, so they follow the new PlayerControl and
    /// GroundManager once a scene loads again.
    /// </summary>
    static PlayerControl Boat { get { return PlayerControl.Instance; } }
    static Ground Cur { get { return GroundManager.instance.curGround; } }

    void RunUntilOn(string road, int maxFrames = 900)
    {
        // The current piece's name is checked each frame for at most maxFrames frames, 900 by
        // default.
        RunUntil(() => Cur.name == road, maxFrames, "the road " + road);
    }

    [Fact]
    public void SwipesAndDebugKeysMoveTheBoatALaneJumpAndRollOnStraightAndSplinePieces()
    {
        StartRun();
        Character c = Boat.character;
        Do("swipe left", "run 15");
        Assert.Equal(-1, c.trackId);
        // Lane -1 sits about 3 units left of the middle lane, so x must land between -3.2 and -2.8
        // within 15 frames.
        Assert.InRange(Boat.trans.position.x, -3.2f, -2.8f);
        Assert.InRange(CameraFollowSc.self.Cam.transform.localPosition.x, 1.3f, 1.5f); // the camera slides with the lane
        // From lane -1, the swipe right and then key D end in lane 1, so each debug key steps one
        // lane just as a swipe does.
        Do("swipe right", "key D");
        Assert.Equal(1, c.trackId);
        Do("key A");
        Assert.Equal(0, c.trackId);

        Do("swipe up");
        Assert.True(c.isJump);
        // The jump must pass a height of 2 within 20 frames and then come back below 0.1.
        RunUntil(() => Boat.trans.position.y > 2f, 20, "the jump's height");
        RunUntil(() => !c.isJump && Boat.trans.position.y < 0.1f, 60, "the landing");
        Do("key W");
        Assert.True(c.isJump);
        RunUntil(() => !c.isJump, 60, "the landing");
        Do("swipe down");
        Assert.True(c.isRoll);
        RunUntil(() => !c.isRoll, 40, "the roll's end");
        Do("key S");
        Assert.True(c.isRoll);
        RunUntil(() => !c.isRoll, 40, "the roll's end");

        // A tap moves nothing: no lane change, no jump, no roll.
        Do("tap", "run 5");
        Assert.Equal(0, c.trackId);
        Assert.False(c.isJump || c.isRoll);

        // On a spline piece SplineRun steers along the SplineController's curve.
        RunUntil(() => Boat.characterState == Boat.splineRun, 900, "the spline piece");
        Do("swipe left", "run 20");
        Assert.Equal(-1, c.trackId);
        // The spline bends, so the lane offset is measured from the curve's point at the run's
        // current time rather than from world x.
        Vector3 onCurve = Boat.splineRun.splineCtrl.getPointAtTime(Boat.splineRun.updateTime);
        // On the curve a lane is about 3 units off the line, with a wider margin (2.5 to 3.3) than
        // on a straight piece.
        Assert.InRange(Boat.trans.position.x - onCurve.x, -3.3f, -2.5f);
        Do("swipe up", "run 5");
        Assert.True(c.isJump && Boat.trans.position.y > 1f);
        RunUntil(() => !c.isJump, 60, "the landing on the spline");
        Do("swipe down");
        Assert.True(c.isRoll);
        RunUntil(() => Boat.characterState == Boat.running, 300, "Running after the spline");
        // The lane chosen on the spline is kept after the switch back to Running.
        Assert.Equal(-1, c.trackId);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheRoadLaysTheMapListJoinedEndToStartSwitchesSplineAndThemeAndPoolsPassedPieces()
    {
        StartRun();
        Boat.character.healthy.SetInvincible(1000);
        Material sky = CameraFollow.Instance.skyBox.GetComponent<Renderer>().sharedMaterial;
        Assert.Equal("Sky_1", sky.mainTexture.name);
        var laid = new List<Ground>();
        var entered = new List<string>();
        var returned = new HashSet<string>();
        Ground cur = null;
        // Both bounds start at 1, so they only move if the time scale leaves 1 during the loop.
        float slowest = 1f, fastest = 1f;
        // The loop stops on the first Road_2_ piece or after 2000 frames. The asserts after it
        // then report what was laid.
        for (int i = 0; i < 2000 && !Cur.name.StartsWith("Road_2_"); i++)
        {
            Engine.Tick();
            slowest = Mathf.Min(slowest, Time.timeScale);
            fastest = Mathf.Max(fastest, Time.timeScale);
            GroundManager g = GroundManager.instance;
            // A piece is recorded only when nextMapGround changes. Each new piece must start
            // within 0.01 of the end of the piece before it.
            if (laid.Count == 0 || g.nextMapGround != laid.Last())
            {
                laid.Add(g.nextMapGround);
                Assert.True(Vector3.Distance(g.nextMapGround.StartPoint.position, g.curMapGround.EndPoint.position) < 0.01f, g.nextMapGround.name + " is not joined on");
            }
            if (Cur != cur)
            {
                cur = Cur;
                entered.Add(cur.name + " " + Boat.characterState.GetType().Name + " " + Boat.currentSpeed);
            }
            // A piece whose parent is "Map1" has gone back to the pool: it must hold no obstacles
            // and be listed under its own name in dicArrys[0].
            foreach (Ground passed in laid.Where(r => r != null && r.transform.parent != null && r.transform.parent.name == "Map1"))
            {
                Assert.Empty(passed.GetComponentsInChildren<ObstacleComponent>(true));
                Assert.Contains(passed.gameObject, AssetManager.instance.dicArrys[0][passed.name]);
                returned.Add(passed.name);
            }
        }
        Do("run 60");
        string[] names = laid.Select(r => r.name).ToArray();
        Assert.Equal(new[] { "Road_1_1", "Road_1_2", "Road_1_3", "Road_1_4", "Road_1_7", "Road_1_1" }, names.Take(6));
        // The seventh piece is either Road_1_2 or Road_1_4, so both are accepted. The list then
        // goes on with Road_1_3 and Road_2_1.
        Assert.Contains(names[6], new[] { "Road_1_2", "Road_1_4" });
        Assert.Equal(new[] { "Road_1_3", "Road_2_1" }, names.Skip(7).Take(2));
        // The speed rises by about one per piece from 20. Only Road_1_3 is run by SplineRun.
        Assert.Equal(new[] { "Crayon_mod_rivers_FirstPlace Running 20", "Road_1_1 Running 20", "Road_1_2 Running 21", "Road_1_3 SplineRun 22",
            "Road_1_4 Running 23", "Road_1_7 Running 24", "Road_1_1 Running 24" }, entered.Take(7));
        Assert.Equal(new[] { "Road_1_1", "Road_1_2", "Road_1_3", "Road_1_4", "Road_1_7" }, returned.OrderBy(n => n));
        // The running state's speed may trail the target speed by at most 0.5.
        Assert.InRange(Boat.running.speed, Boat.currentSpeed - 0.5f, Boat.currentSpeed + 0.01f);
        // Road_1_7's fall zone slows time and speeds it up past the fall; its end zone puts it back.
        Assert.True(slowest < 0.55f && fastest > 2.9f && Time.timeScale == 1f, "time scale " + slowest + ".." + fastest);
        Assert.Equal(2, AssetManager.instance.SceneId);
        Assert.True(RenderSettings.fog, "the second theme's fog");
        Assert.Equal("Sky_2", sky.mainTexture.name);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheCameraFollowsTheBoatAndAnswersBoostsLandingsAndRoadZones()
    {
        StartRun();
        Character c = Boat.character;
        Transform cam = Camera.main.transform, target = CameraFollow.Instance.target;
        for (int i = 0; i < 2; i++)
        {
            Do("run 30");
            // The camera follows 45 units behind the target and 2 units above it, each within 0.5.
            Assert.InRange(cam.position.z - (target.position.z - 45f), -0.5f, 0.5f);
            Assert.InRange(cam.position.y - (target.position.y + 2f), -0.5f, 0.5f);
        }

        // The speed strip: the boost's speed, particles and dolly zoom, all gone once the boost ends.
        RunUntil(() => c.acceleratorTime > 0f, 900, "a boost");
        GameObject particles = CameraFollowSc.self.AccParticle;
        Assert.True(particles.activeSelf);
        Do("run 10");
        // During the boost the running speed is more than 5 above the target speed, and the field
        // of view widens past 55.
        Assert.True(Boat.running.speed > Boat.currentSpeed + 5f, "boost speed " + Boat.running.speed);
        Assert.True(Camera.main.fieldOfView > 55f, "dolly zoom fov " + Camera.main.fieldOfView);

        // The bounce pad's landing shows the water drops on the camera for half a second.
        GameObject water = Object.FindObjectOfType<CameraEffectPlane>().WaterDroplet;
        RunUntil(() => c.isBounce, 300, "the bounce");
        Assert.False(water.activeSelf);
        RunUntil(() => !c.isBounce, 300, "the landing");
        Assert.True(water.activeSelf);
        // Once the boost ends, the field of view returns to exactly 50.
        RunUntil(() => !water.activeSelf && !particles.activeSelf && Camera.main.fieldOfView == 50f, 120, "the effects' end");

        // The spline piece's zones turn the camera and forbid skills, its end zones undo both.
        RunUntil(() => CameraFollow.Instance.shiftAngle == 20f, 600, "the camera zone");
        Assert.Equal(1f, CameraFollow.Instance.targetLookHeight);
        // The no-skill zone must follow the camera zone within 10 frames.
        RunUntil(() => !SkillManager.Instance.canUseSkill, 10, "the no-skill zone");
        RunUntil(() => CameraFollow.Instance.shiftAngle == 0f && SkillManager.Instance.canUseSkill, 300, "the end zones");
        Assert.Empty(Errors);
    }

    [Fact]
    public void AHitShakesTheCamera()
    {
        StartRun();
        Do("swipe left");
        // The offset is zero before the hit, so any non-zero offset afterwards comes from the hit.
        Assert.Equal(Vector3.zero, CameraFollow.Instance.shakeOffset);
        RunUntil(() => CameraFollow.Instance.shakeOffset != Vector3.zero, 150, "the shake of the rock's hit");
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheTutorialPromptsEachGestureSlowsTimeUntilItComesAndEndsForGood()
    {
        StartRun(true);
        TutorialUI ui = UIManager.instance.GetPanel("TutorialPanel").GetComponent<TutorialUI>();
        Character c = Boat.character;
        Assert.Equal(GroundType.Tutorial, GroundManager.instance.groundType);
        string[] dirs = { "Left", "Right", "Up", "Down" };
        // done[i] checks the move for dirs[i]. Right is checked as lane 0 because it starts from
        // the left lane.
        System.Func<bool>[] done = { () => c.trackId == -1, () => c.trackId == 0, () => c.isJump, () => c.isRoll };
        for (int i = 0; i < dirs.Length; i++)
        {
            RunUntil(() => ui.gesture.activeSelf, 900, "the " + dirs[i] + " prompt");
            Assert.StartsWith("Tutorial_", Cur.name);
            Assert.Equal("gesture_" + dirs[i], ui.gestureSprite.spriteName);
            int track = c.trackId;
            // After 120 frames the prompt has slowed time. Direction (i + 1) % 4 is always a wrong
            // one: Right for Left, Up for Right, Down for Up, Left for Down.
            Do("run 120", "swipe " + dirs[(i + 1) % 4].ToLower());
            Assert.True(Time.timeScale < 0.5f, "time scale " + Time.timeScale);
            Assert.True(ui.gesture.activeSelf && c.trackId == track && !c.isJump && !c.isRoll, "a wrong swipe is ignored");
            Do("swipe " + dirs[i].ToLower());
            Assert.True(Time.timeScale == 1f && !ui.gesture.activeSelf, dirs[i] + " swipe: time scale " + Time.timeScale + " dead " + Boat.IfDie);
            Assert.True(done[i](), dirs[i] + " was not done");
        }
        RunUntil(() => !TutorialManager.instance.isTutorial, 900, "the tutorial's end");
        Assert.StartsWith("Road_", Cur.name);
        // The finished tutorial is stored as 0, so later runs skip it.
        Assert.Equal(0, PlayerPrefs.GetInt("IsTutorial", 1));

        GroundManager first = GroundManager.instance;
        LTUIInterface.instance.GotoGameScene();
        // The old GroundManager lingers until the new scene loads, so the wait is on a different
        // instance in the Running state.
        RunUntil(() => GroundManager.instance != first && Master.GameState == GameState.Running, 900, "the next run");
        Assert.False(TutorialManager.instance.isTutorial);
        Assert.Equal(GroundType.Normal, GroundManager.instance.groundType);
        Assert.Empty(AssetManager.instance.TutorialRoads);
        Assert.Empty(Errors);
    }

    // Scroll as a script reading it each frame would use it.
    class ScrollReader : Scroll
    {
        public readonly List<int> results = new List<int>();
        void Update()
        {
            int r = GetScrollResult();
            // A result of 0 means no swipe this frame. Only non-zero results are kept, so each
            // swipe counts once.
            if (r != 0) results.Add(r);
        }
    }

    [Fact]
    public void ScrollReportsEachSwipeOnceAsItsCommentSays()
    {
        ScrollReader scroll = new GameObject("Scroll").AddComponent<ScrollReader>();
        Do("run 1", "swipe left", "swipe right", "swipe down", "swipe up", "tap");
        // Left gives 1, right -1, down -2 and up 2. The tap adds nothing.
        Assert.Equal(new[] { 1, -1, -2, 2 }, scroll.results);
    }

    [Fact]
    public void TheRoadAndSceneDecorationsDoTheirWorkAsTheBoatPasses()
    {
        StartRun();
        Boat.character.healthy.SetInvincible(1000);
        GoldRot coin = Object.FindObjectsOfType<GoldRot>().First(g => g.gameObject.activeInHierarchy);
        Quaternion coinTurn = coin.transform.rotation;
        Do("run 10");
        Assert.NotEqual(coinTurn, coin.transform.rotation);
        // The camera target sits at local (0, 11, 15) on the boat.
        Assert.True(Vector3.Distance(new Vector3(0, 11, 15), Boat.transform.Find("cameraTarget").localPosition) < 0.01f);
        Assert.True(Vector3.Distance(Boat.trans.position, Object.FindObjectOfType<SkyboxCtrl>().transform.position) < 0.01f);
        Assert.Equal("URS/River", Object.FindObjectOfType<QualityManager>().riverMat.shader.name);

        RunUntilOn("Road_1_1");
        FishCtrl fishes = Cur.GetComponentInChildren<FishCtrl>();
        RunUntil(() => fishes.fishes.Count(f => f.activeSelf && f.animation.IsPlaying("Take 001")) == 3, 60, "three jumping fishes");
        var picks = new HashSet<string>();
        // The jumping fishes are picked at random, so 200 draws are taken for the combination
        // 1_3_4 to show up.
        for (int i = 0; i < 200; i++)
        {
            fishes.SendMessage("SetJumpFishes");
            picks.Add(fishes.oneId + "_" + fishes.twoId + "_" + fishes.threeId);
        }
        Assert.Contains("1_3_4", picks);

        RunUntilOn("Road_1_2");
        FishNetCtrl net = Cur.GetComponentInChildren<FishNetCtrl>();
        Assert.False(net.ani.IsPlaying("Take 001"));
        RunUntil(() => net.ani.IsPlaying("Take 001"), 90, "the fishing net");

        RunUntilOn("Road_1_4");
        AduioWithAnimation wheel = Cur.GetComponentInChildren<AduioWithAnimation>();
        Transform propeller = Cur.GetComponentInChildren<ShipMotor>().transform;
        Quaternion propellerTurn = propeller.rotation;
        Do("run 5");
        Assert.NotEqual(propellerTurn, propeller.rotation);
        RunUntil(() => wheel.audio.isPlaying, 60, "the water wheel's sound");

        RunUntilOn("Road_1_7");
        Animation heron = Cur.GetComponentInChildren<RandomAnimation>().animation;
        HumanFace face = Cur.GetComponentInChildren<HumanFace>();
        var mouths = new HashSet<string>();
        string clip = null;
        float time = 0f;
        int plays = 0;
        for (int i = 0; i < 150; i++)
        {
            Engine.Tick();
            // While no clip plays, the last clip is kept so its time can still be read.
            string now = new[] { "stand", "peck", "look" }.FirstOrDefault(heron.IsPlaying) ?? clip;
            // A new play is counted when the clip changes or when the same clip's time goes back,
            // meaning it restarted.
            if (now != clip || heron[now].time < time) plays++;
            clip = now;
            time = heron[now].time;
            mouths.Add(face.Mat.GetTexture("_DecalTex2").name);
        }
        Assert.True(plays >= 3, "the heron played " + plays + " clips");
        // Over 150 frames the face shows exactly these two mouth textures.
        Assert.Equal(new[] { "mouth_a", "mouth_o" }, mouths.OrderBy(m => m));
        Assert.Equal(2, face.Anim.PlayAnimID);
        Assert.Empty(Errors);
    }
}
