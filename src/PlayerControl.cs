/*
 * Player controller built on CharacterControl that reaches other code through a static Instance.
 * While the game is Running or LevelComplete it handles input, moves the character and adds to run
 * distance and score each frame. In any other state it times a death and then either revives the
 * player for free or pauses and opens a result panel that depends on the game mode. Movement
 * callbacks become sounds and AnimatorEvent dispatches. Init, or ResetPosition, has to seed
 * prePosition before distance is counted.
 */
using UnityEngine;

public class PlayerControl : CharacterControl
{
    /// <summary>
    /// Set in Awake; the Instance getter falls back to finding the GameObject named "Player" if it
    /// is still null.
    /// </summary>
    static PlayerControl instance;

	public GameObject DestyorObsEffectPrefab;
	public GameObject BigWaterParticle;

	[HideInInspector]
	public bool EnableInput = true;

	/// <summary>
	/// The last frame's position, used by UpdateRunTime to tell whether the player actually moved.
	/// </summary>
	private Vector3 prePosition;
	private float runDis = 0;

	/// <summary>
	/// Read only while the game is not running; Resurrection clears it.
	/// </summary>
	public bool IfDie = false;
	private float DieTime = 0;

	public void Awake()
	{
		instance = this;
	}

    public override void Init()
    {
        base.Init();
        
        prePosition = trans.position;
    }
    
	public static PlayerControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("Player").GetComponent<PlayerControl>();
            }
            return instance;
        }
    }

	public override void UpdateLate()
	{
		if (Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete)
		{
			if (characterState != null)
			{
				characterState.UpdateLate();
			}

		}

	}


	/// <summary>
	/// isPushCam records that the ship's player container was moved in front of the camera, and
	/// boatPos keeps its earlier local position so it can be put back.
	/// </summary>
	private bool isPushCam = false;
	private Transform boatParent = null;
	private Vector3 boatPos = Vector3.zero;
	// Update is called once per frame
	public void Update()
	{
		if (Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete)
		{
			if (EnableInput) HandleControls();
			if (EnableInput) HandleDebugControls();
			if (characterState != null)
			{
				characterState.Move();
			}
			UpdateRunTime();
		}
		else
		{
			// IfDeath does nothing unless IfDie is set.
			IfDeath(IfDie);
		}
	}

  	private void IfDeath(bool isDead)
	{
		if (isDead)
		{
            LTUIInterface.instance.PauseBossAnimation();
			// After 1.5 s of death time GameOver runs. GameOver sets the state to Pause or
			// revives, so once the time is up it is not called again on later frames.
			DieTime += Time.deltaTime;
			if (DieTime > 1.5f && Master.GameState != GameState.Pause)
			{
                GameOver();
            }

			//复活方法
			if (UIManager.instance == null && Input.GetKey(KeyCode.Escape))
			{
				Resurrection();
				Debug.Log("复活!!");
			}
		}
	}

	[ContextMenu("Resurrection")]
	public void Resurrection()
	{
        // This count is the value GameOver passes to PlayerResurrectAdd and compares against 30 in
        // Endless mode.
        GameDataManager.addVal(G_DataType.BOSS_FREE_RESURRECTION, 1);
		
		character.healthy.gameObject.SetActiveRecursively(true);
		character.healthy.Resurrection();

		GameEventDispatcher.dispatcherEvent(this, new CharacterResurrectionEvent());

		// Resetting both means the next death starts a fresh 1.5 s timer.
		IfDie = false;
		DieTime = 0;

        Master.GameState = GameState.Running;
        if (MusicManager.instance != null) MusicManager.instance.PlayResurrect();
	}

    public void AddPlayCount()
    {
        int todayTimes = MsgSaveManager.getInt(MsgSaveTag.TODAY_TIMES);
        // Capped at 10: a count of 9 becomes 10, and 10 stays 10.
        if (todayTimes < 10)
        {
            MsgSaveManager.save(MsgSaveTag.TODAY_TIMES, todayTimes+1);
        }
    }

	private void GameOver()
	{
	  
		Debug.Log("GameOver");

        // A true result revives the player without pausing and resumes the boss animation paused
        // in IfDeath.
        if (RoleManager.instance.PlayerResurrectAdd(GameDataManager.getVali(G_DataType.BOSS_FREE_RESURRECTION, false)))
        {
            UIManager.instance.showAlertTip("大头宇航员免费复活一次！");
            Resurrection();
            LTUIInterface.instance.ResumeBossAnimation();
        }
        else
        {
            if (MsgSaveManager.getInt(MsgSaveTag.TODAY_CONTINUE_PLAY_COUNT) < 100)
            {
                MsgSaveManager.save(MsgSaveTag.TODAY_CONTINUE_PLAY_COUNT, MsgSaveManager.getInt(MsgSaveTag.TODAY_CONTINUE_PLAY_COUNT) + 1);
            }
            // With no UIManager the game simply stays paused here.
            Master.GameState = GameState.Pause;

			if (UIManager.instance != null)
			{
				// Both PK modes reuse one failure panel; the second argument is 0 for a distance
				// record and 1 for a fastest time.
				if (LTUIInterface.instance.gameModel == GameModel.PKBoss)
				{
					AddPlayCount();
					UIManager.instance.ShowPanel("PKBossFailedPanel");
					PKBossFailUI.instance.Show(MsgSaveManager.getInt(MsgSaveTag.RECORD_INTDSTANCE),0);
				}
				else if (LTUIInterface.instance.gameModel == GameModel.PKRun)
				{
					AddPlayCount();
					UIManager.instance.ShowPanel("PKBossFailedPanel");
					PKBossFailUI.instance.Show(MsgSaveManager.getInt(MsgSaveTag.RECORD_FASTEST_TIME), 1);
				}
				else if (LTUIInterface.instance.gameModel == GameModel.Endless)
				{
					AddPlayCount();
					// Endless mode offers the resurrect panel until the count reaches 30, and then
					// shows game over instead.
					if (GameDataManager.getVali(G_DataType.BOSS_FREE_RESURRECTION) >= 30)
					{
						UIManager.instance.HidePanel("GameRunPanel");
						UIManager.instance.ShowPanel("GameOverPanel");
					}
					else
					{
						UIManager.instance.ShowPanel("ResurrectPanel");
					}
				}
				else
				{
					LevelModelManager.Instance.OnPlayerDie();
				}
			}
        }
	}

	private void UpdateRunTime()
	{
		DynamicData.RunTime += Time.deltaTime;

		// A squared threshold of 0.001 means about 0.03 units of movement. Standing still adds
		// nothing.
		if ((trans.position - prePosition).sqrMagnitude > 0.001f)
		{
			// Truncated to two decimals: at deltaTime 0.0167 and speed 10, the product is
			// 16.7×0.01, truncated to 16, giving 0.16.
			runDis = (int)(Time.deltaTime * characterState.speed * 100) / 100.0f;
		}
		else
			runDis = 0;

		DynamicData.RunDistance += runDis;
		DynamicData.RunScore += runDis;

		prePosition = trans.position;
	}

	public void CreateBigWater()
	{
		if (BigWaterParticle != null)
			Object.Instantiate(BigWaterParticle, trans.position, trans.rotation);
	}

	public void ResetPosition(Vector3 pos)
	{
		// Assigning both means the teleport is not counted as distance on the next frame.
		prePosition = trans.position = pos;
	}

	public void OnOpenningShow()
	{
		Debug.LogWarning("OnOpenningShow");
	}

	public override void OnJump()
	{
		if(MusicManager.instance != null)MusicManager.instance.PlayJump();
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Jump));
	}

	public override void OnRoll()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Roll));
	}

	public override void OnTurnLeft(bool isTurnBack)
	{
		if (MusicManager.instance != null) MusicManager.instance.PlaySlide();
		// The turn-back flag travels as 1 or 0 in the event parameter.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Left, isTurnBack?1:0));
	}

	public override void OnTurnRight(bool isTurnBack)
	{
		if (MusicManager.instance != null) MusicManager.instance.PlaySlide();
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Right, isTurnBack?1:0));
	}

	public override void OnBounceJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.HighJump));
	}

	public override void OnGround()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall_To_Ground));
	}

	public override void OnHurt()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Hurt));
	}

	bool isDeadInAir()
	{
		// The player counts as dying in the air while jumping or flying.
		return this.character.isJump || this.character.isFly;
	}

	void characterMoveToCamera()
	{
		Debug.Log("characterMoveToCamera");
		isPushCam = true;
		// The container's position is saved before it is moved, so characterMoveOutCamera can
		// restore it.
		boatPos = character.skillCtrl.shipContrl.PlayerContainer.transform.localPosition;
		character.skillCtrl.shipContrl.PlayerContainer.transform.localPosition = new Vector3(-0.2515755f,3.108061f,-5.742645f);
	}

	void characterMoveOutCamera()
	{
		Debug.Log("characterMoveOutCamera");
		isPushCam = false;
		character.skillCtrl.shipContrl.PlayerContainer.transform.localPosition = boatPos;
	}

	public override void OnDead()
	{
		
		int params_int = 0;
		//空中死亡
		if (isDeadInAir())
		{
			// Parameter 1 marks a death in the air, and 0 a death on the ground.
			params_int = 1;
			characterMoveToCamera();
		}
		
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Dead, params_int));
	}

	public override void OnResurrect()
	{
		Debug.LogWarning("OnResurrect");
		// The position is restored only if OnDead moved the container.
		if (isPushCam)
		{
			characterMoveOutCamera();
		}

		// The current health value is sent as the event parameter.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Resurrection, Healthy.instance.HealthyValue));
	}

	public override void OnDestroyObstacle()
    {
        Debug.Log("OnDestroyObstacle");
        if (DestyorObsEffectPrefab != null)
        {
            GameObject effect = Instantiate(DestyorObsEffectPrefab) as GameObject;
            // The effect is parented to the main camera at a fixed local offset and destroyed
            // after 0.7 s.
            effect.transform.parent = Camera.mainCamera.transform;
            effect.transform.localPosition = new Vector3(0.02371121f, -0.2133656f, 2.079678f);
            Destroy(effect, 0.7f);
        }
    }
}
