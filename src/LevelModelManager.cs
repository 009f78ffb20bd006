/*
 * Runs the goal-based challenge levels. Initialize copies the level type, target id, target amount
 * and time limit from ModelLevelManager's message, or disables this component when that manager is
 * absent. In each Running frame, Update advances the NPC logic, reads the progress for the level
 * type, pushes it to the game UI, and then tests for completion before failure. Completion sets
 * isComplete and starts a timed coroutine that slows the player, hides panels and finally reports
 * the finish. Failure pauses the game and reports a time-over. NPC levels also set up an
 * NPCManager from a "Level" child of the ground and record the gap to the rival when the player
 * dies.
 */
using UnityEngine;
using System.Collections;
using System;

public class LevelModelManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to whichever component ran Awake last.
    /// StartLevelAfterTutorial goes through it rather than through this.
    /// </summary>
    public static LevelModelManager Instance;
    public LevelType type;
    public int levelID;

    private int targetID;

    /// <summary>
    /// curNum is compared with targetNum, while showNum goes to the UI and the report calls. For
    /// the NPC types they differ: curNum comes from NPCCOLLETION and showNum is the run time.
    /// </summary>
    private float curNum;
    private float showNum;
    private float targetNum;
    /// <summary>
    /// Zero or less means no time limit, because IsFailed only fails when timeLimit is positive.
    /// </summary>
    private float timeLimit;

    public bool isComplete;

    //Npc
    private NPCManager npcManager;
    private LevelInfo levelInfo;

    public void Awake()
    {
        Instance = this;
    }

    public void Initialize()
    {
        if (ModelLevelManager.instance != null)
        {
            ModelLevelMessage modelLevelMessage = ModelLevelManager.instance.getModelLevelMessage();

            type = (LevelType)modelLevelMessage.levelType;
            targetID = modelLevelMessage.levelTargetID;
            targetNum = modelLevelMessage.getFinishGameNumber();
            timeLimit = modelLevelMessage.getLimitTime();
            isComplete = false;
            levelID = modelLevelMessage.levelID;
            Debug.Log("LevelModelManager Initialize:"+type+"  num:"+targetNum+"  timeLimit:"+timeLimit +"   levelID:"+levelID);
            // Must run after type and levelID are set, because it looks up the level object by
            // levelID.
            InitLevelType();
        }
        else
        {
            // A disabled component gets no Update calls, so no progress or failure checks run, but
            // its public methods can still be called.
            this.enabled = false;
        }
    }
    public void StartLevelAfterTutorial()
    {
        // Clears the counters that GetCurNum reads, so progress starts from zero once the tutorial
        // ends.
        GameDataManager.setVal(G_DataType.CRYSTAL_NUM, 0);
        DynamicData.UsePropTime = 0;
        DynamicData.RunDistance = 0;
        DynamicData.RunTime = 0;
        
        Instance.InitLevelModelUI();
        
        UIManager.instance.ShowPanel("ModelLevelGamePanel", 0);
    }

    void Update()
    {
        if (Master.GameState == GameState.Running)
        {
            // Runs on every Running frame, even after completion and during the tutorial.
            UpdateLevelTypeLogic();

            // Once isComplete is set, no more checks run; none run while the tutorial does (the level
            // starts after it). Completion is tested before failure, so reaching the goal in the
            // frame the time runs out still counts as a win.
            if (!isComplete && !TutorialManager.instance.isTutorial)
            {
                //获取目标进度
                showNum = GetCurNum();
                ModelLevelManager.instance.UpdateGameUI(showNum);
                // For the three NPC types, the goal is the NPCCOLLETION count while the panel
                // still shows the run time.
                if (type == LevelType.NPC || type == LevelType.NPCTime || type == LevelType.NpcCollection)
                {
                    curNum = GameDataManager.getVali(G_DataType.NPCCOLLETION, false);
                }
                else
                {
                    curNum = showNum;
                }
                //判断是否已经达到目标
                if (IsComplete(curNum))
                {
                    //到达目标
                    OnLevelComplete();
                }
                else if (IsFailed())
                {
                    //挑战失败
                    Master.GameState = GameState.Pause;
                    ModelLevelManager.instance.GameTimeOver(showNum);
                }
            }
        }
    }

    /// <summary>
    /// 获取当前分数
    /// </summary>
    /// <returns></returns>
    public float GetCurNum()
    {
        // Returns the progress shown for the current level type. Types not listed read CRYSTAL_NUM.
        switch (type)
        {
            case LevelType.Crystal:
            case LevelType.CrystalLimitTime:
                return GameDataManager.getVali(G_DataType.CRYSTAL_NUM, false);
            case LevelType.Stone:
                return DynamicData.UsePropTime;
            case LevelType.Distance:
                return DynamicData.RunDistance;
            case LevelType.Time:
            case LevelType.NPCTime:
            case LevelType.NPC:
            case LevelType.NpcCollection: 
                return DynamicData.RunTime;
            default:
                return GameDataManager.getVali(G_DataType.CRYSTAL_NUM, false);
        }
    }

    /// <summary>
    /// 判断当前分数是否已经达到目标
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private bool IsComplete(float num)
    {
        // The test is inclusive: with a target of 100, a value of exactly 100 completes the level.
        if (num >= targetNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断是否挑战失败
    /// </summary>
    /// <returns></returns>
    private bool IsFailed()
    {
        // With timeLimit 60, a RunTime of 60.5 fails but 60 does not. A timeLimit of 0 never
        // fails.
        if ((timeLimit > 0) && timeLimit < DynamicData.RunTime)
        {
            return true;
        }
        return false;
    }


    //Npc
    private void InitLevelType()
    {
        // Only LevelType.NPC gets an NPCManager, and every later use of npcManager sits behind the
        // same NPC check, so NPCTime and NpcCollection never touch it.
        if (type == LevelType.NPC)
        {
            // The layout is found by name under the ground object: levelID 5 looks for the child
            // "Level5".
            GameObject levelInfoObj = GroundManager.instance.transform.FindChild("Level" + levelID).gameObject;
            if (levelInfoObj != null)
            {
                levelInfo = levelInfoObj.GetComponent<LevelInfo>();
            }
            // NPCManager must sit on the same GameObject as this component.
            npcManager = GetComponent<NPCManager>();
            npcManager.Init(levelInfo);
        }
    }

    public void InitLevelModelUI()
    {
        if (type == LevelType.NPC)
        {
            LTUIInterface.instance.SetIsShowEnemy(true);
        }
    }

    void UpdateLevelTypeLogic()
    {
        if (type == LevelType.NPC)
        {
            npcManager.Logic();
        }
    }

    public void OnPlayerDie()
    {
        if (type == LevelType.NPC)
        {
            if (npcManager.npcControl == null)
            {
                // Before the rival object exists, the gap is estimated as NPCshowDistance minus the
                // distance run. For example, 300 - 250 gives 50.
                GameDataManager.setVal(G_DataType.NPC_DISTANCE, (int)(npcManager.NPCshowDistance - DynamicData.RunDistance));
            }
            else
            {
                // The gap is rival z minus player z, which is positive when the rival is ahead,
                // and is truncated to int: 120.7 - 100.2 = 20.5 is stored as 20.
                GameDataManager.setVal(G_DataType.NPC_DISTANCE, (int)(npcManager.npcControl.trans.position.z - PlayerControl.Instance.trans.position.z));
            }
        }
        // showNum is the value computed in the most recent Running frame of Update.
        ModelLevelManager.instance.GameDead(showNum);
    }


    /// <summary>
    /// Npc到达位置，增加完成次数
    /// </summary>
    public void AddLevelTargetProgress(float num = 1)
    {
        // Each call adds 1 to CRYSTAL_NUM, the counter GetCurNum reads for the Crystal types and
        // the default case.
        GameDataManager.addVal(G_DataType.CRYSTAL_NUM, 1);
    }

    public bool CompareTarget(LevelType levelType, int id)
    {
        // Returns true only when both the level type and the target id match.
        return type == levelType && targetID == id;
    }

    void OnLevelComplete()
    {
        // Set before the coroutine starts so that Update stops checking on the following frames.
        isComplete = true;

        //播放欢呼声音
        MusicManager.instance.PlayCheer();
        StartCoroutine("ShowGameFinishDelay");
    }

    IEnumerator ShowGameFinishDelay()
    {
        // Setting the state to LevelComplete also stops Update's Running branch, including the NPC
        // logic.
        PlayerControl.Instance.character.isInvicinble = true;
        //Ready for ChangeScene
        Master.GameState = GameState.LevelComplete;
        SkillManager.Instance.skillControl.CleanObstacle();
        //Hide Gamepanel
        UIManager.instance.HidePanel("GameRunPanel", false);

        // The three waits add up to about 5.2 seconds (1 + 2 + 2.2) before GameFinish is called.
        yield return new WaitForSeconds(1f);
        PlayerControl.Instance.characterState.speed *= 0.5f;
        CameraFollow.Instance.OnMissionComplete();


        yield return new WaitForSeconds(2f);

        // The integer Random.Range excludes its upper bound, so the success animation variant is 1
        // or 2.
        if (PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Success, UnityEngine.Random.Range(1, 3)));


        UIManager.instance.HidePanel("ModelLevelGamePanel", false);

        yield return new WaitForSeconds(2.2f);

        ShipsControl.instance.playerModelCtrl.hideWaterParticle();
        
        // The game is paused before GameFinish receives the final progress value.
        Master.GameState = GameState.Pause;
        ModelLevelManager.instance.GameFinish(showNum);
    }
}
