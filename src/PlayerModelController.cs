using UnityEngine;

/// <summary>
/// Plays the role model's animations from the animator events of its character, as DriverModelController and
/// PetModelController do for the driver and the pet, and shows the model's skateboard and water trail.
/// </summary>
public class PlayerModelController : MonoBehaviour
{
    private AnimatorControl aniControl = null;

    public GameObject skateBoard;
    public GameObject waterParticle;
    /// <summary>
    /// The bone a flyer prop is hung on.
    /// </summary>
    public Transform flyerBoneTrans;

    private CharacterControl charactorCtrl;
    /// <summary>
    /// An NPC's model follows only its own character; the role events sent with no sender (the menu's role screen) are
    /// for the player's model.
    /// </summary>
    private bool isNpc;

    void Awake()
    {
        aniControl = gameObject.AddComponent<AnimatorControl>();
        GameEventDispatcher.addListener(AnimatorEvent.Name, onAnimatorEvent);
        GameEventDispatcher.addListener(CharacterAccEvent.Name, onAccEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener(AnimatorEvent.Name, onAnimatorEvent);
        GameEventDispatcher.removeListener(CharacterAccEvent.Name, onAccEvent);
    }

    public void init(CharacterControl _charactorCtrl, bool _isNpc)
    {
        charactorCtrl = _charactorCtrl;
        isNpc = _isNpc;
    }

    /// <summary>
    /// Puts the board of the given rider under the model in place of the current one.
    /// </summary>
    public void createSkateBoard(int riderId)
    {
        Transform mount = skateBoard.transform.parent;
        Destroy(skateBoard);
        skateBoard = Instantiate(Resources.Load("Players/SkateBoard_" + riderId, typeof(GameObject))) as GameObject;
        skateBoard.transform.parent = mount;
        skateBoard.transform.localPosition = Vector3.zero;
        skateBoard.transform.localRotation = Quaternion.identity;
    }

    public void hideSkateBoard()
    {
        skateBoard.SetActive(false);
    }

    /// <summary>
    /// Back on the water after a flight: the board and its trail show again.
    /// </summary>
    public void showSkateBoard()
    {
        skateBoard.SetActive(true);
        waterParticle.SetActive(true);
        aniControl.playShowSkateboard();
    }

    public void hideWaterParticle()
    {
        waterParticle.SetActive(false);
    }

    /// <summary>
    /// The pet lifts the boat off the water, so the trail stops.
    /// </summary>
    public void startFlyByPet()
    {
        hideWaterParticle();
    }

    public void startDriver()
    {
        aniControl.playRide();
    }

    public void endDriver()
    {
        aniControl.stopPlayRide();
    }

    public void onAccEvent(System.Object obj, GameEvent evt)
    {
        CharacterAccEvent accEvent = evt as CharacterAccEvent;
        if (accEvent.characterCtrl == charactorCtrl && accEvent.isAcc && gameObject.activeInHierarchy)
            aniControl.playAcc();
    }

    public void onAnimatorEvent(System.Object obj, GameEvent evt)
    {
        AnimatorEvent animatorEvent = evt as AnimatorEvent;
        // A hidden model (the boat is put away during a shark ride) has nothing to play.
        if (!gameObject.activeInHierarchy)
            return;

        if (obj == null)
        {
            if (isNpc)
                return;
            if (animatorEvent.eventType == AnimatorEventType.Role_Idle)
                aniControl.playSelectRoleAni(animatorEvent.param);
            else if (animatorEvent.eventType == AnimatorEventType.Need_Pet)
                aniControl.playNeedPet();
            return;
        }

        if (obj != charactorCtrl)
            return;

        switch (animatorEvent.eventType)
        {
            case AnimatorEventType.HighJump:
                aniControl.playHighJump();
                break;
            case AnimatorEventType.Fall_To_Ground:
                aniControl.playFallToGround();
                break;
            case AnimatorEventType.Rise_To_Air:
                aniControl.playRiseToAir();
                break;
            case AnimatorEventType.Jump:
                aniControl.playJump();
                break;
            case AnimatorEventType.Roll:
                aniControl.playRoll();
                break;
            case AnimatorEventType.Turn_Left:
                aniControl.playTurnLeft(animatorEvent.param);
                break;
            case AnimatorEventType.Turn_Right:
                aniControl.playTurnRight(animatorEvent.param);
                break;
            case AnimatorEventType.Hurt:
                aniControl.playHurt();
                break;
            case AnimatorEventType.Dead:
                aniControl.playDead(animatorEvent.param);
                break;
            case AnimatorEventType.Resurrection:
                aniControl.playResurrection(animatorEvent.param);
                break;
            case AnimatorEventType.Use_Skill:
                aniControl.playSkillAni(animatorEvent.param);
                break;
            case AnimatorEventType.Mission_Success:
                aniControl.playMissionSuccess(animatorEvent.param);
                break;
            case AnimatorEventType.Mission_Failed:
                aniControl.playMissionFailed(animatorEvent.param);
                break;
        }
    }

    void Update()
    {
        if (charactorCtrl != null)
            aniControl.onSpeedChange(Mathf.FloorToInt(charactorCtrl.currentSpeed));
    }
}
