/*
 * Scene-level controller that sets up a run and chains its loading steps. Start gathers manager
 * singletons, prepares the level in level mode or as a random chase setup, then loads assets. The
 * callbacks then run in turn: OnRoadLoaded starts spawn init, OnSpawnLoaded initializes the ground
 * and creates the ship, and OnPlayerCreated calls StartCG, which plays the intro CG or calls
 * StartGame directly. In chase mode, Update runs NPC logic each frame until the fight result reads
 * 1. It then saves the record, restores the previous mode and plays the timed finish sequence in
 * ShowGameFinishDelay.
 */
using UnityEngine;
using System.Collections;

public class GameControl : MonoBehaviour
{
    //singleton
    public static GameControl instance;

    // scence
    public int scenceType;

    // manager
    public RowingBoatControl rowingBoatControl;

    public GroundManager groundManger;
	public PlayerFlags playerFlags;
    public BossManager bossManager;
    public AssetManager assetManager;
    public PowerupManager powerUpManager;
	public TutorialManager tutorialManager;
	public SpawnManager spawnManager;
    public SkillManager skillManager;
    public StartCGCtrl startCGCtrl;
    // player
    public PlayerControl playerControl;
    // ship
    public ShipsControl shipsControl;

    public CGAnimation cgAnimation;
	public bool isLevelMode;
    private void Awake()
    {
        // Each GameControl that wakes replaces the static reference.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        GameDataManager.Initialize();
        GameDataManager.ResetInGame();
		tutorialManager =	TutorialManager.instance;
		tutorialManager.Init();
		groundManger = 		GroundManager.instance;
		bossManager = 		BossManager.instance;
		powerUpManager =	PowerupManager.instance;
		spawnManager =		SpawnManager.Instance;
		assetManager =		AssetManager.instance;
        skillManager = SkillManager.Instance;

        if (isLevelMode)
        {
            LevelModelManager.Instance.Initialize();
            // The level ID comes from LevelModelManager when a ModelLevelManager exists, otherwise
            // from the ground manager's own levelID.
            if(ModelLevelManager.instance!=null){
                groundManger.InitLevelModel(LevelModelManager.Instance.levelID);
            }else{
                groundManger.InitLevelModel(groundManger.levelID);
            }
        }
        else if (GameModel.ChaseModel == LTUIInterface.instance.gameModel)
        {
            // The int overload returns 100 to 499. For example, 237 is odd, so roadLv is 2, and
            // 237 % 6 is 3, so modelLv is 4, giving Parameter4.
            int lvIndex = Random.RandomRange(100, 500);
            int roadLv = (lvIndex%2 == 0)?1:2;
            int modelLv = (lvIndex%6)+1;

            groundManger.InitLevelModel(roadLv);

            GameObject levelInfoObj = GroundManager.instance.transform.FindChild("Parameter"+modelLv).gameObject;
            if (levelInfoObj != null)
            {
                ChaseModelCtrl.getInstance().levelInfo = levelInfoObj.GetComponent<LevelInfo>();
            }
            // Reset so the win branch in Update can run once for this chase.
            bChaseOver = false;
            GameDataManager.setVal(G_DataType.NPC_FIGHT_RESULT,0);
            
            // The NPCManager must sit on the same GameObject as this controller.
            ChaseModelCtrl.getInstance().npcManager = this.GetComponent<NPCManager>();
            ChaseModelCtrl.getInstance().npcManager.Init(ChaseModelCtrl.getInstance().levelInfo);
        }

		assetManager.LoadAsset(OnRoadLoaded);
		GameEventDispatcher.addListener("MODEL_LEVEL_COMPLETE_EVT", OnModelLevelComplete);

        playerControl = PlayerControl.Instance;

        // Stays at Start until StartGame switches to Running.
        Master.GameState = GameState.Start;
    }


    private bool bChaseOver;
    // Update is called once per frame
    void Update()
    {
        if (GameModel.ChaseModel == LTUIInterface.instance.gameModel)
        {
            // bChaseOver makes the win handling run once and also stops further NPC logic.
            if (1 == GameDataManager.getVali(G_DataType.NPC_FIGHT_RESULT, false) && !bChaseOver)
            {
                bChaseOver = true;
                // The chase is won: its time is the record when none is saved or it is faster.
                int record = MsgSaveManager.getInt(MsgSaveTag.RECORD_FASTEST_TIME);
                if (record == 0 || (int)DynamicData.RunTime < record)
                    MsgSaveManager.save(MsgSaveTag.RECORD_FASTEST_TIME, (int)DynamicData.RunTime);
                LTUIInterface.instance.gameModel = LTUIInterface.instance.gamePrevModel;
                GameDataManager.setVal(G_DataType.GAMEMODEL, (int)LTUIInterface.instance.gameModel);
                MusicManager.instance.PlayCheer();
                // Started by name, so the string must match the coroutine method.
                StartCoroutine("ShowGameFinishDelay");
            }
            else if(!bChaseOver)
            {
                ChaseModelCtrl.getInstance().npcManager.Logic();
            }
        }
    }


    IEnumerator ShowGameFinishDelay()
    {
        // Invincibility and LevelComplete together stop obstacle damage during the outro.
        PlayerControl.Instance.character.isInvicinble = true;

        Master.GameState = GameState.LevelComplete;

        SkillManager.Instance.skillControl.CleanObstacle();

        UIManager.instance.HidePanel("GameRunPanel",false);
        yield return new WaitForSeconds(1f);

        // Runs once, halving whatever speed the current state has.
        PlayerControl.Instance.characterState.speed *= 0.5f;
        CameraFollow.Instance.OnMissionComplete();
        yield return new WaitForSeconds(2f);

        if (PlayerControl.Instance != null)
        {
            // The int Random.Range excludes its upper bound, so the animation variant is 1 or 2.
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Success, Random.Range(1,3)));
        }
        UIManager.instance.HidePanel("ModelLevelGamePanel",false);
        yield return new WaitForSeconds(2.2f);

        ShipsControl.instance.playerModelCtrl.hideWaterParticle();
        Master.GameState = GameState.Pause;

        PlayerControl.Instance.AddPlayCount();

        ItemManager.instance.AddItem((int)ItemID.Item_jewel, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.Item_jewel));
        AldeniaManager.instance.logSender.sendPlayLog(true);
        // When the saved value is 0 or more, the turn-card panel is shown and given fucBackToMenu
        // as its callback; otherwise the menu loads at once.
        if (MsgSaveManager.getInt(MsgSaveTag.SHOW_EVERY_DAY_REWARD) >= 0)
        {
            UIManager.instance.ShowPanel("TurnCardPanel", 0);
            TurnCard.instance.ShowTurnCardPanel(ShowTurnCardType.Failure, fucBackToMenu, 1);
        }
        else
            fucBackToMenu();
    }

    void fucBackToMenu()
    {
        UIManager.instance.HidePanel("GameRunPanel", false);
        LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
        RolesUI.Show(-1, 0, 0);
    }

    void OnMenuLoaded()
    {
        Debug.Log("GameOverUI : OnMenuLoaded");
        UIManager.instance.HidePanel("GameOverPanel",false);
        // Needs an object named Start in the menu scene with a BackZoomIn receiver.
        GameObject.Find("Start").SendMessage("BackZoomIn");
    }

	public void OnModelLevelComplete(object obj, GameEvent evt)
	{
	}

    void OnRoadLoaded()
    {
        spawnManager.Init(OnSpawnLoaded);
    }
    void OnSpawnLoaded()
    {
        Debug.Log("OnSpawnLoaded");
        // Ground setup receives the tutorial flag before the player is created.
        groundManger.Initialize(tutorialManager.IsTutorial);
        ShipsControl.instance.Init(OnPlayerCreated);
    }

    void OnPlayerCreated()
    {
            StartCG();
    }

    void onShipInit()
    {
        Debug.Log("onShipInit");
    }

    void StartCG()
    {
        // Without a StartCGCtrl the game starts at once; otherwise StartGame is not called here.
        if (startCGCtrl != null) startCGCtrl.StartCG();
        else StartGame();

        if (MusicManager.instance != null)
        {
            MusicManager.instance.PlayBGM1();
        }
        if (UIManager.instance != null)
        {
            UIManager.instance.HidePanel("LoadGameScenePanel", false);
        }

        DevieceLogManager.instance.SendStartGameStep();
    }

    public void StartGame()
    {
        Master.GameState = GameState.Running;

        playerFlags.Init();
		// The play counter and random missions are updated only outside the tutorial.
		if (tutorialManager != null && !tutorialManager.isTutorial)
		{
			playerFlags.PlayGameNum += 1;
            if(RandomMissionManager.instance!=null)RandomMissionManager.instance.Initialize();
		}
        bossManager.Init();
        skillManager.Initialize();
        ItemDropMgr.LevelInit();
    }

    public void ShowGameUI()
    {
        if (UIManager.instance != null)
        {
            UIManager.instance.HidePanel("SkipCGPanel",false);
			// The tutorial panel is shown alongside the run panel, not instead of it.
			if (tutorialManager.isTutorial)
			{
				UIManager.instance.ShowPanel("TutorialPanel", 0);
			}
            UIManager.instance.ShowPanel("GameRunPanel", 0);
			// The level-mode panel is shown only outside the tutorial; chase mode instead reveals
			// the enemy display when GameRunUI exists.
			if (isLevelMode && !tutorialManager.isTutorial)
            {
                if (LevelModelManager.Instance != null)
                {
                    LevelModelManager.Instance.InitLevelModelUI();
                }
                UIManager.instance.ShowPanel("ModelLevelGamePanel", 0);
            }
            else if (GameModel.ChaseModel == LTUIInterface.instance.gameModel
                && null != GameRunUI.instance)
            {
                GameRunUI.instance.SetEnemyShow(true);
            }

        }


    }
}
