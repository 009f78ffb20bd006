/*
 * Drives the chasing NPC character. Init wires up its state, running, model controller, skill
 * control and the required road checker. Each frame Update moves the character only while it is
 * within 100 units ahead of the player on z, and lets the road checker react to obstacles, which
 * feeds swipes back through HandleControl. UpdateLate raises a one-time catch value, starts the
 * ride skill once, and pushes the NPC's position and z gap to the UI. The action overrides turn
 * movement events into AnimatorEvents on the shared dispatcher.
 */
using UnityEngine;

/// <summary>
/// Guarantees the NPCRoadChecker that Init fetches and configures is present.
/// </summary>
[RequireComponent(typeof(NPCRoadChecker))]
public class NPCControl : CharacterControl
{
    private NPCRoadChecker roadChecker = null;

    private PlayerModelController npcModelCtrl;
    private SkillControl skillControl;

    [HideInInspector] public int npcModelId = 0;
    public GameObject npcModel;

    /// <summary>
    /// A z offset from the player, set by NPCManager when it spawns the NPC; see UpdateLate.
    /// </summary>
    public float rideDistance = 0;

    /// <summary>
    /// One-shot flags for the catch value and the ride skill; Init clears both.
    /// </summary>
    private bool isCatch = false;
    private bool isRided = false;

    #region 初始化
    public override void Init()
    {
        trans = transform;

        isCatch = false;
        isRided = false;

        characterState.Init();
        running.Init();
        Debug.Log("NpcControl is Init.");

        if (npcModel != null)
            npcModelCtrl = npcModel.GetComponent<PlayerModelController>();

        if (npcModelCtrl != null)
            npcModelCtrl.init(this,true);

        skillControl = GetComponent<SkillControl>();

        // npcCtrl is assigned so checkRoadObstacle can read this character's lane, road width and
        // speed.
        roadChecker = GetComponent<NPCRoadChecker>();
		roadChecker.npcCtrl = this;
        roadChecker.Init();
        Debug.Log("NpcControl is Init.");
    }

    void createNpcModel()
    {
        // Prefab names are one-based: npcModelId 0 loads "Npc/Npc_1".
        npcModel = Instantiate(Resources.Load("Npc/Npc_" + (npcModelId + 1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;

        // Parenting at local origin with no rotation keeps the model aligned with this character.
        npcModel.transform.parent = transform;
        npcModel.transform.localPosition = Vector3.zero;
        npcModel.transform.localRotation = Quaternion.identity;

        npcModelCtrl = npcModel.GetComponent<PlayerModelController>();
        if (npcModelCtrl != null)
            npcModelCtrl.init(this, false);
    }
    #endregion

    public override void UpdateLate()
    {
        if (Master.GameState == GameState.Running)
        {
            if (characterState != null)
            {
                characterState.UpdateLate();
            }
            // Fires once, the first frame the NPC's z falls below the player's z.
            if (!isCatch && trans.position.z < PlayerControl.Instance.trans.position.z)
            {
                isCatch = true;
                GameDataManager.setVal(G_DataType.ENEMY_CATCH, 1);
            }

            // With rideDistance 0 this matches the catch test; with 5 it starts the ride skill
            // while the NPC is still up to 5 units ahead.
            if (!isRided && trans.position.z < PlayerControl.Instance.trans.position.z + rideDistance)
            {
                skillControl.StartRideDriver(10);
                isRided = true;
            }

            // The gap is truncated toward zero by the cast, e.g. 12.7 gives 12 and -3.4 gives -3.
            LTUIInterface.instance.SetEnemyPosition(trans.position, (int)(trans.position.z - PlayerControl.Instance.trans.position.z));
        }
    }

    public void Update()
    {
        if (Master.IsGameRun())
		{
            if (characterState != null)
            {
				// With the player at z 50 the NPC moves at z 149 and stands still at z 150 until
				// the player closes in.
				if(trans.position.z < PlayerControl.Instance.trans.position.z + 100)
				{
                	characterState.Move();
				}
            }

            // Obstacle checks run even on frames when the NPC holds still.
            roadChecker.checkRoadObstacle();
        }
    }

    /// <summary>
    /// Entry point for swipes coming from NPCRoadChecker and NPCTrigger; it does nothing without a
    /// characterState.
    /// </summary>
    public void HandleControl(SwipeDir swipeDir)
    {
        if (characterState != null)
        {
            characterState.HandleSwipe(swipeDir);
        }
    }

    #region 执行动作
    public override void OnJump()
    {
        Debug.LogWarning("OnJump," + name);
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Jump, 0));
    }
    public override void OnRoll()
    {
        Debug.LogWarning("OnRoll," + name);
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Roll, 0));
    }

    public override void OnTurnLeft(bool isTurnBack)
    {
        Debug.LogWarning("OnTurnLeft:" + isTurnBack);
        // isTurnBack travels as the event's value, 1 for true and 0 for false.
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Left, isTurnBack ? 1 : 0));
    }

    public override void OnTurnRight(bool isTurnBack)
    {
        Debug.LogWarning("OnTurnRight:" + isTurnBack);
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Right, isTurnBack ? 1 : 0));
    }

    public override void OnBounceJump()
    {
        Debug.LogWarning("OnBounceJump," + name);
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.HighJump, 0));
    }

    public override void OnGround()
    {
        Debug.LogWarning("OnGround," + name);
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall_To_Ground, 0));
    }

    public override void OnHurt()
    {
        Debug.LogWarning("OnHurt," + name);
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Hurt, 0));
    }

    public override void OnDead()
    {
        Debug.LogWarning("OnDead," + name);
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Dead, 0));
    }

    #endregion

}
