/*
 * Drives the player from input and collisions. Touch swipes, or keys in debug, become swipe
 * directions. These pass a tutorial filter and then go to the current CharacterState, which is
 * Running after Init or switched by a state-change event. Trigger contacts with obstacles, props
 * and bombs call into those objects and update level or task progress. GetMoveDirect reads the
 * active state's direction, and the follow camera depends on it.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour {
    private static CharacterControl instance;
    public Transform trans;
    
    public Swipe currentSwipe;

	[HideInInspector]
	public bool changeCharacterState = false;

    public CharacterState characterState;
    public Character character;
    public Running running;
    public SplineRun splineRun;
    public float currentSpeed;
    public float verticalSpeed;
    public float gravity;

    [System.Serializable]
    public class SwipeInfo
    {
        public float distanceMin = 0.1f;
        public float doubleTapDuration = 0.3f;
    }
    public SwipeInfo swipe;
    public PlayerFlags flags;
    public CameraFollowPlayer cameraFollow;

    # region Obstacle editable code!
    public float roadWidth = 3f;    // does not affect game play. use by obstacles
    public bool changeCurGround = false;	// do not remove this bool. it is used by Character.GetMoveDirection
    # endregion

    private TutorialManager tutorialManager;

	private Vector3 characterStateMoveDirect;

	public void Awake () {
    }

    public void Start () {
        Init();
	}

    /// <summary>
    /// Also runs from Start. It must finish before input or movement queries, because it sets
    /// trans, flags and the initial Running state.
    /// </summary>
    public virtual void Init() {
        trans = transform;
        flags = PlayerFlags.instance;
        running.Init();
        splineRun.Init();
        SetCharacterState(running);
        tutorialManager = GameControl.instance.tutorialManager;
    }

    public void LateUpdate() {
        UpdateLate();
    }

    public virtual void UpdateLate() {
        
    }

    public void FixedUpdate() {
       
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Obstacle") || col.CompareTag("Obstacle_Interective"))
        {
            // The obstacle component may sit on the collider itself or on its parent.
            ObstacleComponent obstacle = col.GetComponent<ObstacleComponent>();
            if (obstacle == null)
            {
                obstacle = col.transform.parent.GetComponent<ObstacleComponent>();
            }
            if (obstacle != null)
            {
                // A 下滑 obstacle is skipped while rolling and an 上跳 obstacle while jumping. A 普通
                // obstacle always hits.
                if ((obstacle.triggerType == TriggerType.下滑 && !character.isRoll)
                   || (obstacle.triggerType == TriggerType.上跳 && !character.isJump)
                   || obstacle.triggerType == TriggerType.普通)
                {
                    obstacle.GetObstacle(this);

                    //通关模式
                    if (GameControl.instance.isLevelMode && LevelModelManager.Instance.CompareTarget(LevelType.躲避, obstacle.obstacleID))
                    {
				        LevelModelManager.Instance.AddLevelTargetProgress(1.0f);
                    }
                    //普通模式
                    else if (LTUIInterface.instance.gameModel == GameModel.NORMAL && obstacle.obstacleID == 12)
                    {
                        NormalTask.instance.curDuckCount += 1;
                    } 
 
                }
            }
        }
        else if (col.CompareTag("Prop"))
        {
            PropSpawn prop = col.GetComponent<PropSpawn>();
            if (prop != null)
            {
                prop.GetProp(this);

                //通关模式
                if (GameControl.instance.isLevelMode)
                {
                    if (LevelModelManager.Instance.CompareTarget(LevelType.道具, prop.spawnID))
                    {
                        LevelModelManager.Instance.AddLevelTargetProgress(1);
                    }
                }
            }
        }
        else if (col.CompareTag("Bomb") && IsPlayer())
        {
            // A bomb hurts only the object named "Player" (see IsPlayer).
            GameEventDispatcher.dispatcherEvent(this,new CharacterGetHurtEvent(1));
        }
    }

    void OnTriggerExit(Collider col)
    {
        Debug.Log("OnTriggerExit:" + col.name);
        if (col.CompareTag("Obstacle"))
		{
			ObstacleComponent obstacle = col.GetComponent<ObstacleComponent>();
			if (obstacle == null)
			{
				obstacle = col.transform.parent.GetComponent<ObstacleComponent>();
			}
            if(obstacle!=null)
                obstacle.ExitObstacle(this);
		}
    }

    public void SetCharacterState(CharacterState characterState) {
        this.characterState = characterState;
    }

    /// <summary>
    /// Event types other than Running and SplineRun leave the current state unchanged.
    /// </summary>
    public void SetCharacterState(CharacterStateChangeEvent gameEvent)
    {
        switch (gameEvent.characterStateType)
        {
            case CharacterStateType.Running:
                characterState = running;
                break;
            case CharacterStateType.SplineRun:
                characterState = splineRun;
                break;
        }
    }

    public Vector3 GetMoveDirect() {
        // While a state change is flagged, the last cached direction is returned once and the flag
        // is cleared. This holds the direction steady for one query across the switch.
        if (!changeCharacterState)
        {
            return characterStateMoveDirect = characterState.GetMoveDirect();
        }
        else
        {
            changeCharacterState = false;
            return characterStateMoveDirect;
        }
    }

    public void HandleControls() {
        if (Input.touchCount > 0) {
            // Only the first touch is read.
            Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Began) {
                currentSwipe = new Swipe();
                currentSwipe.start = touch.position;
                currentSwipe.startTime = Time.time;
            }

            // A swipe is recognized during the drag, as soon as it is long enough. Nulling
            // currentSwipe stops one touch from firing twice.
            if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Canceled) && currentSwipe != null)
            {
                currentSwipe.endTime = Time.time;
                currentSwipe.end = touch.position;
                SwipeDir swipeDir = AnalyzeSwipe(currentSwipe);

                if (swipeDir != SwipeDir.None)
                {
                    HandleSwipe(swipeDir);
                    currentSwipe = null;
                }
            }

            // A touch that ends with no recognized swipe counts as a tap.
            if (touch.phase == TouchPhase.Ended && currentSwipe != null) {
                currentSwipe.endTime = Time.time;
                currentSwipe.end = touch.position;
                if (AnalyzeSwipe(currentSwipe) == SwipeDir.None && characterState != null) {
                    HandleTap();
                }
            }
        }
    }

    public void HandleSwipe(SwipeDir dir) {
        // tutorial
        if (tutorialManager.isTutorial) {
            if (tutorialManager.isEnableInput) {
                if (tutorialManager.curGesture == Gesture.Tol && dir == SwipeDir.Left)
                    tutorialManager.inputGesture = Gesture.Tol;
                else if (tutorialManager.curGesture == Gesture.Tor && dir == SwipeDir.Right)
                    tutorialManager.inputGesture = Gesture.Tor;
                else if (tutorialManager.curGesture == Gesture.Tou && dir == SwipeDir.Up)
                    tutorialManager.inputGesture = Gesture.Tou;
                else if (tutorialManager.curGesture == Gesture.Tod && dir == SwipeDir.Down)
                    tutorialManager.inputGesture = Gesture.Tod;
                else
                    dir = SwipeDir.None;
            } else {
                dir = SwipeDir.None;
            }
        }

        if (characterState != null) {
            characterState.HandleSwipe(dir);
        }
    }

    public void HandleDebugControls() {
        if (characterState != null)
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                HandleSwipe(SwipeDir.Up);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                HandleSwipe(SwipeDir.Down);
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                HandleSwipe(SwipeDir.Left);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                HandleSwipe(SwipeDir.Right);
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                // The pet id cast to SkillType plus one selects the skill, with 10 as the second
                // argument.
                GameEventDispatcher.dispatcherEvent(this,new UsePetSkillEvent((SkillType)ShipsControl.instance.petId+1,10));
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Need_Pet, 0));
            }
        }
    }

    public float GetCurrentSpeed() {
        // The effective speed is the state's base speed times its multiplier.
        return characterState.speed * characterState.speedMultiplier;
    }

    public virtual void OnFlyOver() {

    }

    public virtual void OnJump() {

    }

    public virtual void OnRoll() {

    }

	public virtual void OnTurnLeft(bool isTurnBack) {
		
	}

	public virtual void OnTurnRight(bool isTurnBack) {
		
	}

    public virtual void OnStartAcc() {

    }

    public virtual void OnBounceJump() {

    }

    public virtual void OnGround() {

    }

    public virtual void OnHurt() {

    }

    public virtual void OnDead() {

    }

    public virtual void OnResurrect() {

    }

    public virtual void OnDestroyObstacle() {

    }

    private SwipeDir AnalyzeSwipe(Swipe swipe) {
        // The swipe length is measured in world units at depth 2 in front of the main camera,
        // while the direction below uses the raw pixel delta.
        var startPoint = Camera.main.ScreenToWorldPoint(new Vector3(swipe.start.x, swipe.start.y, 2.0f));
        var endPoint = Camera.main.ScreenToWorldPoint(new Vector3(swipe.end.x, swipe.end.y, 2.0f));

        var distance = Vector3.Distance(endPoint, startPoint);
        if (distance < this.swipe.distanceMin) {
            return SwipeDir.None;
        }

        // Direction uses the raw screen delta. Because bestDot starts at 0 and later checks need a
        // strictly larger dot, a perfectly diagonal swipe keeps Up or Down over Left or Right.
        Vector3 diff = swipe.end - swipe.start;
        SwipeDir dir = SwipeDir.None;
        float bestDot = 0;
        float dot = Vector3.Dot(diff, Vector3.up);

        if (dot > bestDot) {
            bestDot = dot;
            dir = SwipeDir.Up;
        }

        // Example: a delta of (30, −80) gives Down with a dot of 80, and Right's 30 does not beat
        // it.
        dot = Vector3.Dot(diff, Vector3.down);
        if (dot > bestDot) {
            bestDot = dot;
            dir = SwipeDir.Down;
        }

        dot = Vector3.Dot(diff, Vector3.left);
        if (dot > bestDot) {
            bestDot = dot;
            dir = SwipeDir.Left;
        }

        dot = Vector3.Dot(diff, Vector3.right);
        if (dot > bestDot) {
            bestDot = dot;
            dir = SwipeDir.Right;
        }

        return dir;
    }

    private void HandleTap() {

    }

    public bool IsPlayer() {
        return gameObject.name == "Player";
    }
}
