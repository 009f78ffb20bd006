/*
 * Plays a driver character's animations from game events and from the character's speed. Awake
 * adds an AnimatorControl and records the model's starting local position. init should run after
 * Awake: it gives that control the child Animator and picks the character to follow. Start
 * subscribes to the animator and acceleration events and OnDestroy removes them, and each handler
 * ignores events meant for another character. Update passes the floored speed on every frame and,
 * every changeRunAniTime seconds, may switch to a random run variant.
 */
using UnityEngine;

public class DriverModelController : MonoBehaviour {

    /// <summary>
    /// Created in Awake rather than set in the Inspector; every handler and Update call goes
    /// through it.
    /// </summary>
    private AnimatorControl aniControl = null;

	public Transform playerDriverBoneTrans	= null;

    public float changeRunAniTime = 3f;

    /// <summary>
    /// Random.Range(0, 100) gives 0 to 99 and passes when it is at most this value, so 80 lets 81
    /// of 100 rolls through.
    /// </summary>
    public int changeRunAniProb = 80;

    /// <summary>
    /// Captured in Awake and put back on Fall_To_Ground, so any offset picked up in the air is
    /// dropped on landing.
    /// </summary>
    private Vector3 originalPos = Vector3.zero;

    private Vector3 flyOffsetPos = new Vector3(0, 0, 0);

    private float runAniTimer = 0;


    void Awake()
    {
        if (aniControl == null)
        {
            aniControl = gameObject.AddComponent<AnimatorControl>();
        }

        originalPos = this.transform.localPosition;
    }

    private CharacterControl charactorCtrl;

    public void init(CharacterControl _charactorCtrl)
    {

		// An Inspector value wins; the hierarchy is searched only when none is assigned.
		if (playerDriverBoneTrans == null)
			playerDriverBoneTrans = GameHelper.FindChildByName (transform, "driverBone");

        // Needs Awake to have run first, since aniControl is created there.
        aniControl.animator = GetComponentInChildren<Animator>();

        charactorCtrl = _charactorCtrl;

        // A null argument makes the model follow the local player.
        if (charactorCtrl == null) charactorCtrl = PlayerControl.Instance;
       
    }

	void Start () {
        // Matched by the removals in OnDestroy, so the dispatcher holds no handler for a destroyed
        // object.
        GameEventDispatcher.addListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", onAccEvent);
	}


    void OnDestroy()
    {
        GameEventDispatcher.removeListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", onAccEvent);
    }


    public void onAccEvent(System.Object obj, GameEvent evt)
    {

        // Acceleration events reach every listener, so only those whose characterCtrl matches this
        // model are acted on.
        if ((evt as CharacterAccEvent).characterCtrl != charactorCtrl)
            return;

        // Only the start of acceleration plays an animation; isAcc false does nothing.
        if ((evt as CharacterAccEvent).isAcc)
        {
            aniControl.playAcc();
        }
    }


    public void onAnimatorEvent(System.Object obj, GameEvent evt)
    {
        // 如果不是控制本角色发出的动画则直接返回
        if (obj != charactorCtrl)
            return;

        // Any other event type becomes null here and is rejected below.
        AnimatorEvent animatorEvent = evt as AnimatorEvent;

        if (animatorEvent == null)
            return;

        if (aniControl == null)
            return;

        switch (animatorEvent.eventType)
        {
            // high jump
            case AnimatorEventType.HighJump:
                aniControl.playHighJump();
                break;

            // fall to ground
            case AnimatorEventType.Fall_To_Ground:
                aniControl.playFallToGround();
                transform.localPosition = originalPos;
                break;

            // rise to air
            case AnimatorEventType.Rise_To_Air:
                aniControl.playRiseToAir();
                break;

            // jump
            case AnimatorEventType.Jump:
                aniControl.playJump();
                break;

            // roll
            case AnimatorEventType.Roll:
                aniControl.playRoll();
                break;

            // turn left
            case AnimatorEventType.Turn_Left:
                aniControl.playTurnLeft(0);
                break;

            // turn right
            case AnimatorEventType.Turn_Right:
                aniControl.playTurnRight(0);
                break;

            // hurt
			case AnimatorEventType.Hurt:
                break;

            // resurrection
            case AnimatorEventType.Resurrection:

                // The event's param goes unchanged to AnimatorControl, as it does for Use_Skill.
                aniControl.playResurrection(animatorEvent.param);
                break;

            // use skill
            case AnimatorEventType.Use_Skill:
                aniControl.playSkillAni(animatorEvent.param);
                break;
        }

    }


    void Update () 
    {

        // Speed is floored before it is passed, so 7.9 becomes 7.
        if(charactorCtrl != null)
            aniControl.onSpeedChange(Mathf.FloorToInt(charactorCtrl.currentSpeed));

        runAniTimer += Time.deltaTime;

        if (runAniTimer >= changeRunAniTime)
        {
            // Set to zero instead of subtracting, so time past the threshold is lost: 3.02 seconds
            // restarts at 0, not at 0.02.
            runAniTimer = 0f;

            int roll = UnityEngine.Random.Range(0, 100);

            if (roll <= changeRunAniProb)
            {
                // An integer Range excludes its upper bound, so index is 1 or 2.
                int index = UnityEngine.Random.Range(1, 3);
                aniControl.changeRunAni(index);
            }

        }

	}
}
