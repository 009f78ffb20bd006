/*
 * Runs a robot boss's second phase as a per-frame state machine. Init copies tuning from a
 * BossCtrl and flattens the shared instruction table into parallel arrays. While the game is
 * running, Update advances a play clock, starts attacks from the animator's idle state and steps
 * the state machine. Each attack takes the instruction active at the current clock, sets the
 * animator's attack parameters and slows time; thrown child robots then become tap targets until
 * all are tapped or the window closes. Child robots sit in three slots that are refilled after
 * attacks, and AttackLeft, AttackRight and AttackMissle consume a combo state chosen per attack.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class RobotBossCtrl : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the most recently awakened boss is the one reached through it.
    /// </summary>
    public static RobotBossCtrl instance;
    /// <summary>
    /// Static, so every instance shares it; Init points it at BossCtrl.robotInstruction when that
    /// list exists, and its Count bounds the instruction timeline in UpdateAnimation.
    /// </summary>
    public static List<RobotInstruction> robotIns = new List<RobotInstruction>();

    public BossCtrl bossCtrl;
    public Animator animator;


    public enum RobotBossState
    {
        Show,
        MoveToPlayer,
        WaitTap,
        Attack,
        Recover,
        Die

    }
    /// <summary>
    /// Sequences a multi-throw attack across successive AttackLeft, AttackRight and AttackMissle
    /// calls; UpdateAnimation picks the starting member from attackID, and each call advances it
    /// until it returns to none.
    /// </summary>
    enum TripleCombo
    {
        none = 1,
        first,
        second,
        last,
        doubleOne,
        doubleTwo,
        missleFirst,
        missleSecond,
        missleLast,
    }
    /// <summary>
    /// Attack is the only state in which UpdateAnimation may start a new attack; the boss then goes
    /// to MoveToPlayer, then WaitTap, then back to Attack.
    /// </summary>
    public RobotBossState state;

    public int Health = 30;

    /// <summary>
    /// Accumulates seconds only while the animator's base layer is in the idle state; an attack
    /// starts once it exceeds attackCD, which resets it to zero.
    /// </summary>
    private float attackTime;

    private int attackNum;

    /// <summary>
    /// Length in real seconds of the tap window opened by EnterWaitTapState, also passed as each
    /// tap marker's lifetime.
    /// </summary>
    public float PlayerAttackTime = 3;
    public float attackCD = 2;
    public bool isAttack = false;
    public bool isReady = false;

    public int idleID;
    public int attackID;
    public int hurtID;
    public int instructionID;

    public int phase2AttackNum = 10;
    public bool isAnimatorEnabled = true;
    public GameObject Slip;

    /// <summary>
    /// Thrown robots still awaiting a tap: zeroed when an attack starts, raised by each successful
    /// ThrowChildRobot, lowered in UpdateInput; zero ends the tap window.
    /// </summary>
    public float enemyNum;

    //当前机器人身上的小菲菲

    ChildRobotCtrl leftChildThrow;
    ChildRobotCtrl rightChildThrow;
    /// <summary>
    /// Indexed like childRobots, with 0 on the left, 1 in the middle and 2 on the right; a slot
    /// keeps its thrown robot after the matching childRobots slot is emptied, and Init resets all
    /// three.
    /// </summary>
    ChildRobotCtrl[] childThrows;

    public Transform missleBornTr;

    public Transform[] childPoses;

    public GameObject[] ChildPrefabs;
    public GameObject[] ChildBombPrefabs;

    public GameObject MisslePrefab;

    /// <summary>
    /// Every use subtracts 2 before EnableMove, so the defaults 1, 2, 3 become -1, 0, 1.
    /// </summary>
    int[] trackIDs = new int[] { 1, 2, 3 };

    public AudioClip throwChildSound;

    /// <summary>
    /// timePos indexes the instruction in effect, and timeTotal sums the durations of the
    /// instructions already passed; both are compared against updateTime.
    /// </summary>
    int timePos = 0;
    float timeTotal = 0;
    public float MaxCD = 2;
    public float MinCD = 0.8f;
    public float RecoverSpeed = 0.05f;

    //boss第二形态持续时间
    public float Phase2Duration = 20;
    //boss第三形态血量
    public int Phase3Health = 6;

    /// <summary>
    /// Real-time stamp marking when the current timed state began, so waits are not stretched by
    /// the lowered timeScale.
    /// </summary>
    float upTime;

    #region 数据表配置
    //第二阶段持续时间
    float[] durationArr;
    int[] attackIDArr;
    float[] attackCDArr;
    int[] instructionIDArr;
    int[] track1Arr;
    int[] track2Arr;
    int[] track3Arr;

    /// <summary>
    /// Used once the last instruction's duration runs out; it starts at Count - 5, so attacks then
    /// cycle over the last five entries.
    /// </summary>
    int lastFiveIns;

    BossAction[] bossActions;

    int actionID;

    BossAction curAction;

    #endregion


    TripleCombo TComboState = TripleCombo.none;

    /// <summary>
    /// Seconds of running play since Init, taken from Time.deltaTime, so it grows more slowly while
    /// timeScale is lowered; it drives the instruction timeline and the bomb chance.
    /// </summary>
    public float updateTime;

    public GameObject throwChildParticle;
    public GameObject beHurtParticle;

    /// <summary>
    /// Both tap raycasts hit only colliders on the Item layer, including the boss's own collider in
    /// UpdateBeAttack.
    /// </summary>
    int layerMask;
    AnimationState animState;

    #region 射线判断  受击
    Vector3 tapPos;

    public Vector3 getHurtPos = new Vector3(0, 1.2f, 0);
    #endregion

    public void Awake()
    {
        instance = this;
    }
    void Start()
    {

        animator = GetComponent<Animator>();
        state = RobotBossState.Attack;
        layerMask = 1 << LayerMask.NameToLayer("Item");

    }
    /// <summary>
    /// Must run before the first running frame: it allocates the three childRobots and childThrows
    /// slots that later calls index into. The instruction arrays are filled only when
    /// BossCtrl.robotInstruction is not null.
    /// </summary>
    public void Init(BossCtrl bossCtrl)
    {
        state = RobotBossState.Attack;
        attackNum = 0;
        actionID = 0;
        this.bossCtrl = bossCtrl;

        MaxCD = bossCtrl.Phase2MaxCD;
        MinCD = bossCtrl.Phase2MinCD;
        Health = bossCtrl.Phase2health;
        Phase3Health = bossCtrl.Phase3Health;
        RecoverSpeed = bossCtrl.Phase2RecoverSpeed;
        Phase2Duration = bossCtrl.Phase2Duration;
        // Cooldown before the first attack; that attack's instruction then overwrites it.
        attackCD = MaxCD;
        updateTime = 0;

        #region 获取数据表
        if (BossCtrl.robotInstruction != null)
        {
            robotIns = BossCtrl.robotInstruction;
            durationArr = new float[robotIns.Count];
            attackCDArr = new float[robotIns.Count];
            attackIDArr = new int[robotIns.Count];
            instructionIDArr = new int[robotIns.Count];
            track1Arr = new int[robotIns.Count];
            track2Arr = new int[robotIns.Count];
            track3Arr = new int[robotIns.Count];
            for (int i = 0; i < robotIns.Count; i++)
            {
                instructionIDArr[i] = robotIns[i].id;
                durationArr[i] = robotIns[i].duration;
                attackIDArr[i] = robotIns[i].attackID;

                attackCDArr[i] = robotIns[i].attackCD;

                track1Arr[i] = robotIns[i].trackFirst;
                track2Arr[i] = robotIns[i].trackSecond;
                track3Arr[i] = robotIns[i].trackThird;

            }

            // Example: with eight instructions this is 3, so the later cycle runs over indices 3
            // to 7.
            lastFiveIns = robotIns.Count - 5;

        }
        #endregion

        childRobots = new GameObject[3];

        childThrows = new ChildRobotCtrl[3];

    }
    void Update()
    {


        // Neither the clock nor the state machine advances while the game is not running.
        if (Master.GameState == GameState.Running)
        {
            updateTime += Time.deltaTime;

            // Animation runs first because it may switch state to MoveToPlayer, which UpdateState
            // then handles in the same frame.
            UpdateAnimation();

            UpdateState();
        }
    }
    void UpdateAction()
    {
        // Needs curAction to be set; it replaces any cooldown taken from the instruction table.
        attackCD = curAction.attackCD;
    }
    void UpdateState()
    {

        switch (state)
        {
            case RobotBossState.Show:
                break;
            case RobotBossState.MoveToPlayer:
                // Eases the time scale 5% of the way toward 0.1 each frame: a scale of 1 becomes
                // 0.955, then about 0.912.
                if (Time.timeScale > 0)
                    Time.timeScale = Mathf.Lerp(Time.timeScale, .1f, 0.05f);

                // Measured in real seconds, so the 1.5-second approach is not stretched by the
                // slowdown; time then nearly freezes at 0.01 for the tap window.
                if (upTime + 1.5f < Time.realtimeSinceStartup)
                {
                    Time.timeScale = 0.01f;
                    EnterWaitTapState();
                }
                break;
            case RobotBossState.WaitTap:
                // If an attack threw nothing, enemyNum is still zero here, so the window ends on
                // the first WaitTap frame.
                if (upTime + PlayerAttackTime < Time.realtimeSinceStartup || enemyNum == 0)
                {
                    Time.timeScale = 1;
                    state = RobotBossState.Attack;

                }
                UpdateInput();
                break;

            case RobotBossState.Attack:
                break;
            case RobotBossState.Recover:
                // Until the current action's recoverTime passes, taps on the boss itself count as
                // hits.
                if (upTime + curAction.recoverTime < Time.realtimeSinceStartup)
                {
                    state = RobotBossState.Attack;
                    actionID++;
                    // Wraps back to the first action: with three actions the ids run 0, 1, 2, 0.
                    actionID %= bossActions.Length;
                    curAction = bossActions[actionID];
                    attackNum = 0;
                    CreateChildRobots();

                }
                else
                {
                    UpdateBeAttack();
                }
                break;
            case RobotBossState.Die:
                // Gives the death animation 2.5 real seconds before BossCtrl takes over; disabling
                // the component then stops Update.
                if (upTime + 2.5f < Time.realtimeSinceStartup)
                {
                    bossCtrl.Die();
                    enabled = false;
                }

                break;

        }
    }

    /// <summary>
    /// Stores the cooldown that gates the next attack, the animator's attack id and the three track
    /// values read by the throw and missile calls.
    /// </summary>
    void SetAttackCDAndAttackID(float cd, int id, int track1, int track2, int track3)
    {
        attackCD = cd;
        attackID = id;
        trackIDs[0] = track1;
        trackIDs[1] = track2;
        trackIDs[2] = track3;
    }
    void UpdateAnimation()
    {
        // Everything here runs only while the base layer plays its idle state, so no attack begins
        // mid-animation.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {

            attackTime += Time.deltaTime;
            // Refills empty slots on the first idle frame after each attack, before the cooldown
            // check, so the next attack has robots to throw.
            if (!isReady)
            {
                CreateChildRobots();
                isReady = true;
            }

            // Example: with attackCD 2, the attack starts on the first idle frame after two
            // accumulated seconds, provided the last tap window has already returned state to
            // Attack.
            if (isReady && attackTime > attackCD && state == RobotBossState.Attack)
            {

                attackNum++;

                attackTime = 0;
                isReady = false;


                upTime = Time.realtimeSinceStartup;
                // Each attack opens a tap window on the robots it throws.
                state = RobotBossState.MoveToPlayer;
                enemyNum = 0;

                #region 数据表获取时间
                // The current entry is applied first; when its duration has run out, the clock
                // moves on, but this attack still uses the entry just applied.
                instructionID = instructionIDArr[timePos];
                SetAttackCDAndAttackID(attackCDArr[timePos], attackIDArr[timePos], track1Arr[timePos], track2Arr[timePos], track3Arr[timePos]);
                // Example: with durations 10 and 15, entry 0 is in force while updateTime is below
                // 10 and entry 1 while it is below 25.
                if (updateTime < timeTotal + durationArr[timePos])
                {

                    Debug.Log("------------------------Instruction  " + instructionID + "        commited-----------------");
                    SetAttackCDAndAttackID(attackCDArr[timePos], attackIDArr[timePos], track1Arr[timePos], track2Arr[timePos], track3Arr[timePos]);
                }
                else
                {
                    if (timePos < (robotIns.Count - 1))
                    {
                        timeTotal += durationArr[timePos];
                        timePos++;
                    }
                    else
                    {
                        // After the last entry expires, each attack takes the next of the last
                        // five entries and steps back by five at the end; with eight entries the
                        // order is 3, 4, 5, 6, 7, 3.
                        if (lastFiveIns < robotIns.Count)
                        {
                            instructionID = instructionIDArr[lastFiveIns];
                            SetAttackCDAndAttackID(attackCDArr[lastFiveIns], attackIDArr[lastFiveIns], track1Arr[lastFiveIns], track2Arr[lastFiveIns], track3Arr[lastFiveIns]);
                            lastFiveIns++;
                        }
                        else
                        {
                            lastFiveIns -= 5;
                            instructionID = instructionIDArr[lastFiveIns];
                            SetAttackCDAndAttackID(attackCDArr[lastFiveIns], attackIDArr[lastFiveIns], track1Arr[lastFiveIns], track2Arr[lastFiveIns], track3Arr[lastFiveIns]);
                            lastFiveIns++;
                        }




                    }
                }
                // With AttackLeft, AttackRight and AttackLeft called in turn, id 6 throws left,
                // right, then middle. Ids 3 and 4 throw two robots, 5 fires three missiles, and
                // any other id throws one robot per call.
                if (attackID == 6)
                {
                    TComboState = TripleCombo.first;

                }
                else if (attackID == 3 || attackID == 4)
                {
                    TComboState = TripleCombo.doubleOne;
                }
                else if (attackID == 5)
                {
                    TComboState = TripleCombo.missleFirst;
                }
                else
                {
                    TComboState = TripleCombo.none;
                }
                #endregion


                #region 攻击动画
                animator.SetInteger("attackID", attackID);

                animator.SetTrigger("attackTrigger");
                #endregion


            }
        }
    }

    /// <summary>
    /// Restarts the real-time clock for the window and puts a tap marker above each side robot
    /// still in flight, with id 1 for the right and 2 for the left; the middle robot gets none.
    /// </summary>
    void EnterWaitTapState()
    {
        state = RobotBossState.WaitTap;
        upTime = Time.realtimeSinceStartup;

        if (rightChildThrow != null)
        {
            Debug.Log("EnterWaitTapState  rightChild:" + rightChildThrow.transform.position);
            LTUIInterface.instance.CreateClickItem(rightChildThrow.transform.position + rightChildThrow.transform.up, 1, PlayerAttackTime);
        }
        if (leftChildThrow != null)
        {
            Debug.Log("EnterWaitTapState leftChild:" + leftChildThrow.transform.position);
            LTUIInterface.instance.CreateClickItem(leftChildThrow.transform.position + leftChildThrow.transform.up, 2, PlayerAttackTime);
        }
    }

    void UpdateInput()
    {
        // touchCount stays above zero on every frame a finger is held, so a held touch raycasts
        // each frame; the isDie check keeps one robot from being counted twice.
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            tapPos = Input.mousePosition;
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(tapPos);
            if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
                ChildRobotCtrl childCtrl = hit.collider.GetComponent<ChildRobotCtrl>();
                if (childCtrl != null && !childCtrl.isDie)
                {
                    childCtrl.Die();
                    // Only throws add to enemyNum (reset when an attack starts), so only a thrown
                    // robot's first tap counts down; held robots and missiles do not.
                    if (Array.IndexOf(childThrows, childCtrl) >= 0)
                        enemyNum--;

                    if (childCtrl == rightChildThrow)
                    {
                        rightChildThrow = null;
                        LTUIInterface.instance.TapClickItem(1);
                    }
                    else if (childCtrl == leftChildThrow)
                    {
                        leftChildThrow = null;
                        LTUIInterface.instance.TapClickItem(2);
                    }
                }
            }

            // Restores normal speed at once on the last tap; state returns to Attack at the next
            // WaitTap check in UpdateState.
            if (enemyNum == 0)
                Time.timeScale = 1;

        }

    }

    /// <summary>
    /// Called only from Recover; a tap is a hit only if the ray reaches the boss's own collider on
    /// the Item layer.
    /// </summary>
    void UpdateBeAttack()
    {
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            tapPos = Input.mousePosition;
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(tapPos);
            if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    GetHurt();

                }
            }


        }
    }
    public void GetHurt()
    {
        Health--;

        if (Health <= 0)
        {

            // Guards the death sequence, so hits after zero restart neither the timer nor the
            // sound.
            if (state != RobotBossState.Die)
            {
                animator.SetInteger("health", Health);
                upTime = Time.realtimeSinceStartup;
                state = RobotBossState.Die;
                MusicManager.instance.PlayBossDie();
            }

        }
        else
        {
            Instantiate(beHurtParticle, transform.position + getHurtPos, transform.rotation);
            // Integer Random.Range excludes its upper bound, so hurtID is 1, 2 or 3.
            animator.SetInteger("hurtID", UnityEngine.Random.Range(1, 4));
            animator.SetTrigger("hurtTrigger");
            MusicManager.instance.PlayBossHungry();
        }
    }

    /// <summary>
    /// Fills only empty slots, one per childPoses entry, which must not outnumber the three slots
    /// Init allocates.
    /// </summary>
    public void CreateChildRobots()
    {
        for (int i = 0; i < childPoses.Length; i++)
        {
            if (childRobots[i] == null)
            {
                Debug.LogWarning("CreateChildRobot : " + i);

                // After Phase2Duration seconds of play, each new robot has a one-in-three chance
                // of being a bomb, since Random.Range(0, 3) returns 0, 1 or 2.
                if (updateTime > Phase2Duration && UnityEngine.Random.Range(0, 3) == 1)
                {

                    childRobots[i] = Instantiate(ChildBombPrefabs[UnityEngine.Random.Range(0, ChildBombPrefabs.Length)]) as GameObject;
                }
                else
                {
                    childRobots[i] = Instantiate(ChildPrefabs[UnityEngine.Random.Range(0, ChildPrefabs.Length)]) as GameObject;
                }

                // Parented to the boss's parent rather than to the boss, and placed at the slot's
                // pose.
                childRobots[i].transform.parent = transform.parent;
                childRobots[i].transform.position = childPoses[i].position;
                childRobots[i].transform.rotation = childPoses[i].rotation;
                childRobots[i].GetComponent<ChildRobotCtrl>().robotBossCtrl = this;
            }
        }
    }

    /// <summary>
    /// Does nothing for an empty slot, so enemyNum grows only for robots actually thrown. Dirs 0
    /// and 2 also become the left and right throws that get tap markers; dir 1 only enters
    /// childThrows.
    /// </summary>
    public void ThrowChildRobot(int dir, int trackID = 0)
    {
        if (childRobots[dir] != null)
        {
            enemyNum++;
            Instantiate(throwChildParticle, childRobots[dir].transform.position + Vector3.up * 1.8f, childRobots[dir].transform.rotation);
            childRobots[dir].transform.parent = null;
            childThrows[dir] = childRobots[dir].GetComponent<ChildRobotCtrl>();
            if (dir == 0) leftChildThrow = childThrows[dir];
            else if (dir == 2) rightChildThrow = childThrows[dir];
            childThrows[dir].EnableMove(trackID, instructionID);

            // While the tutorial shows, instructions 1 and 2 attach a Slip object above the robot,
            // parented so it follows the robot.
            if (!GameRunUI.instance.isHideTutorial)
            {
                if (instructionID == 2 || instructionID == 1)
                {

                    GameObject slip = Instantiate(Slip, childRobots[dir].transform.position + Vector3.up * 2.5f, childRobots[dir].transform.rotation) as GameObject;
                    slip.transform.parent = childRobots[dir].transform;
                }
            }
            // Emptying the slot lets CreateChildRobots refill it on a later idle frame.
            childRobots[dir] = null;
            if (throwChildSound != null && MusicManager.instance != null)
            {
                MusicManager.instance.Play(throwChildSound);
            }
        }
    }

    /// <summary>
    /// Each call throws at most one robot and advances TComboState. With none or a double step, a
    /// one-in-three roll throws the middle robot instead, if it is present and has not been thrown.
    /// </summary>
    public void AttackLeft()
    {
        switch (TComboState)
        {
            case TripleCombo.none:
                // Random.Range(1, 4) returns 1, 2 or 3, so this holds one time in three.
                if (UnityEngine.Random.Range(1, 4) == 1)
                {
                    if (childThrows[1] == null && childRobots[1] != null)
                    {

                        ThrowChildRobot(1, trackIDs[0] - 2);
                        break;
                    }
                }
                ThrowChildRobot(0, trackIDs[0] - 2);

                break;
            case TripleCombo.first:
                ThrowChildRobot(0, trackIDs[0] - 2);
                TComboState = TripleCombo.second;
                break;
            case TripleCombo.second:
                break;
            case TripleCombo.last:
                ThrowChildRobot(1, trackIDs[2] - 2);
                TComboState = TripleCombo.none;
                break;
            case TripleCombo.doubleOne:

                if (UnityEngine.Random.Range(1, 4) == 1)
                {
                    if (childThrows[1] == null && childRobots[1] != null)
                    {
                        ThrowChildRobot(1, trackIDs[0] - 2);
                        TComboState = TripleCombo.doubleTwo;
                        break;
                    }
                }
                ThrowChildRobot(0, trackIDs[0] - 2);
                TComboState = TripleCombo.doubleTwo;
                break;
            case TripleCombo.doubleTwo:

                if (UnityEngine.Random.Range(1, 4) == 1)
                {
                    if (childThrows[1] == null && childRobots[1] != null)
                    {
                        ThrowChildRobot(1, trackIDs[1] - 2);
                        TComboState = TripleCombo.none;
                        break;
                    }
                }
                ThrowChildRobot(0, trackIDs[1] - 2);
                TComboState = TripleCombo.none;
                break;
        }

    }

    /// <summary>
    /// Mirrors AttackLeft with the right slot; in the triple combo it throws only at the second
    /// step, on trackIDs[1], and leaves the last step to AttackLeft.
    /// </summary>
    public void AttackRight()
    {
        switch (TComboState)
        {
            case TripleCombo.none:
                if (UnityEngine.Random.Range(1, 4) == 1)
                {
                    if (childThrows[1] == null && childRobots[1] != null)
                    {

                        ThrowChildRobot(1, trackIDs[0] - 2);
                        break;
                    }
                }
                ThrowChildRobot(2, trackIDs[0] - 2);
                break;
            case TripleCombo.first:
                break;
            case TripleCombo.second:
                ThrowChildRobot(2, trackIDs[1] - 2);
                TComboState = TripleCombo.last;
                break;
            case TripleCombo.last:
                break;
            case TripleCombo.doubleOne:
                if (UnityEngine.Random.Range(1, 4) == 1)
                {
                    if (childThrows[1] == null && childRobots[1] != null)
                    {
                        ThrowChildRobot(1, trackIDs[0] - 2);
                        TComboState = TripleCombo.doubleTwo;
                        break;
                    }
                }
                ThrowChildRobot(2, trackIDs[0] - 2);
                TComboState = TripleCombo.doubleTwo;
                break;
            case TripleCombo.doubleTwo:
                if (UnityEngine.Random.Range(1, 4) == 1)
                {
                    if (childThrows[1] == null && childRobots[1] != null)
                    {
                        ThrowChildRobot(1, trackIDs[1] - 2);
                        TComboState = TripleCombo.none;
                        break;
                    }
                }
                ThrowChildRobot(2, trackIDs[1] - 2);
                TComboState = TripleCombo.none;
                break;
        }
    }

    /// <summary>
    /// Fires one missile per call through the three missile steps, on trackIDs[0], [1] and [2] in
    /// turn; in any other combo state it does nothing.
    /// </summary>
    public void AttackMissle()
    {
        switch (TComboState)
        {
            case TripleCombo.missleFirst:
                AttackMissleExcute(trackIDs[0] - 2);
                TComboState = TripleCombo.missleSecond;
                break;
            case TripleCombo.missleSecond:
                AttackMissleExcute(trackIDs[1] - 2);
                TComboState = TripleCombo.missleLast;
                break;
            case TripleCombo.missleLast:
                AttackMissleExcute(trackIDs[2] - 2);
                TComboState = TripleCombo.none;
                break;
        }
    }

    /// <summary>
    /// Passes 0 rather than instructionID, and the missile never enters a slot or childThrows.
    /// </summary>
    public void AttackMissleExcute(int trackID)
    {
        GameObject missle = Instantiate(MisslePrefab, missleBornTr.position, missleBornTr.transform.rotation) as GameObject;
        ChildRobotCtrl childRobotCtrl = missle.GetComponent<ChildRobotCtrl>();
        childRobotCtrl.robotBossCtrl = this;
        childRobotCtrl.EnableMove(trackID, 0);
    }

    void CreateMissle()
    {
    }


    #region 子物体菲菲

    public GameObject leftChild;
    public GameObject rightChild;
    /// <summary>
    /// Slots filled by CreateChildRobots and emptied by ThrowChildRobot; Init replaces this array
    /// with three empty slots.
    /// </summary>
    public GameObject[] childRobots;
    #endregion
}
