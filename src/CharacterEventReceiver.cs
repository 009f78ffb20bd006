/*
 * Routes character events from GameEventDispatcher to the affected character: state switches,
 * acceleration, bounces, obstacle collisions, hurt, death and resurrection. Awake registers one
 * handler per event name and OnDestroy removes the same seven pairs, so the dispatcher is left
 * with no callbacks into a destroyed component. Each handler casts the GameEvent to its concrete
 * event type to find its target. Obstacle hits act on the character carried in the event, while
 * hurt, death and resurrection act on PlayerControl.Instance.
 */
using UnityEngine;

public class CharacterEventReceiver : MonoBehaviour
{
    public void Awake()
    {
        GameEventDispatcher.addListener("CHARACTER_STATE_CHANGE_EVT", OnCharacterStateChange);
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", OnCharacterAcc);
        GameEventDispatcher.addListener("CHARACTER_BOUNCE_EVT", OnCharacterBounce);
        GameEventDispatcher.addListener("CHARACTER_GET_OBSTACLE_EVT", OnCharacterGetObstacle);

        GameEventDispatcher.addListener("CHARACTER_DIE_EVT", OnCharacterDie);
        GameEventDispatcher.addListener("CHARACTER_RESURRECTION_EVT", OnResurrection);
        GameEventDispatcher.addListener("CHARACTER_GET_HURT_EVT", OnCharacterHurt);
	
	}

    public void OnDestroy()
    {
        GameEventDispatcher.removeListener("CHARACTER_STATE_CHANGE_EVT", OnCharacterStateChange);
        GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", OnCharacterAcc);
        GameEventDispatcher.removeListener("CHARACTER_BOUNCE_EVT", OnCharacterBounce);
        GameEventDispatcher.removeListener("CHARACTER_GET_OBSTACLE_EVT", OnCharacterGetObstacle);

        GameEventDispatcher.removeListener("CHARACTER_DIE_EVT", OnCharacterDie);
        GameEventDispatcher.removeListener("CHARACTER_RESURRECTION_EVT", OnResurrection);
        GameEventDispatcher.removeListener("CHARACTER_GET_HURT_EVT", OnCharacterHurt);

    }

    /// <summary>
    /// The sender is read as a GroundManager only for SplineRun, so a spline switch must be
    /// dispatched with the ground manager as sender.
    /// </summary>
    public void OnCharacterStateChange(object obj, GameEvent gameEvent)
    {
        CharacterControl playerControl = (gameEvent as CharacterStateChangeEvent).playerControl;

        switch ((gameEvent as CharacterStateChangeEvent).characterStateType)
        {
            case CharacterStateType.Running:
                // Running is skipped when it is already the current state, so a running state is
                // not Reset mid-run. SplineRun has no such guard and always resets onto the
                // current spline.
                if (playerControl.characterState != playerControl.running)
                {
                    playerControl.running.Reset();
                    playerControl.characterState = playerControl.running;
                    Debug.Log("playerControl.characterState:" + playerControl.characterState);
                    Master.gameMode = GameMode.NormalRun;
                }
                break;
            case CharacterStateType.SplineRun:
                playerControl.splineRun.Reset((obj as GroundManager).splineCtrl);
                playerControl.characterState = playerControl.splineRun;
                Debug.Log("playerControl.characterState:" + playerControl.characterState);
                Master.gameMode = GameMode.SplineRun;
                break;
        }

        // The flag is set even when nothing changed, for example a Running event while already
        // running, or a state type matching neither case.
        playerControl.changeCharacterState = true;
    }

    /// <summary>
    /// Collisions count only while the game is Running. The sender must be the ObstacleComponent
    /// that was hit, and it is destroyed in every branch except when the character has no health
    /// component.
    /// </summary>
    public void OnCharacterGetObstacle(object obj, GameEvent evt)
    {
        if (Master.GameState != GameState.Running) return;

        Debug.Log("OnCharacterGetObstacle : " + (obj as ObstacleComponent).name);

        CharacterControl playerControl = (evt as CharacterGetObstacleEvent).playerControl;
        Character character = playerControl.character;
        if (character.isInvicinble || character.isRide || Master.GameState == GameState.LevelComplete)
        {
            if (playerControl)
                playerControl.OnDestroyObstacle();

            (obj as ObstacleComponent).OnDestroy();

        }
        else if (character.isShield)
        {
            if (playerControl)
                playerControl.OnDestroyObstacle();
            playerControl.GetComponent<SkillControl>().DestroyShield();
            // After the shield breaks, the character is made invincible with an argument of 3, so
            // the next obstacle does not land straight away.
            character.healthy.SetInvincible(3);
            (obj as ObstacleComponent).OnDestroy();
        }
        else if (character.healthy != null)
        {
            // HasHit(2) decides whether the hit lands. If it does, the remaining HealthyValue
            // picks the outcome: 1 left runs OnHurt, while 0 runs OnDead.
            if (character.healthy.HasHit(2))
            {
                // Only the player-controlled character shakes the camera.
                if (playerControl.IsPlayer())
                    CameraFollow.Instance.ShakeCamera();

                if (character.healthy.HealthyValue > 0)
                    playerControl.OnHurt();
                else
                    playerControl.OnDead();
            }
            if (playerControl)
                playerControl.OnDestroyObstacle();
            (obj as ObstacleComponent).OnDestroy();
        }
    }

    public void OnCharacterAcc(object obj, GameEvent evt)
    {
        // Events with isAcc false are ignored. The call goes to the current state, whose base
        // StartAcc does nothing.
        if ((evt as CharacterAccEvent).isAcc)
        {
            (evt as CharacterAccEvent).characterCtrl.characterState.StartAcc((evt as CharacterAccEvent).accTime);
        }
    }

    public void OnCharacterBounce(object obj, GameEvent evt)
    {
        CharacterBounceEvent bounce = evt as CharacterBounceEvent;
        // The bounce is handed to the current state; states that do not override BounceToPosition
        // ignore it.
        bounce.playerControl.characterState.BounceToPosition(bounce.startPos, bounce.target, bounce.speedX, bounce.gravity);
    }

    public void OnCharacterDie(object obj, GameEvent gameEvent)
    {
        // Leaving the Running state also makes OnCharacterGetObstacle ignore any further
        // collisions.
        Master.GameState = GameState.Die;

        PlayerControl.Instance.IfDie = true;
        if (MusicManager.instance != null)
        {
            MusicManager.instance.PauseBGM();
            MusicManager.instance.PlayDie();
        }
    }

    public void OnResurrection(object obj, GameEvent gameEvent)
    {
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.OnResurrect();
    }

    public void OnCharacterHurt(object obj, GameEvent gameEvent)
    {
        // Unlike an obstacle hit, this targets the player regardless of the sender. Riding gives
        // no protection here, and a broken shield grants no invincibility and causes no camera
        // shake.
        Character character = PlayerControl.Instance.character;

        if (character.isInvicinble)
            return;

        if (character.isShield)
        {
            character.GetComponent<SkillControl>().DestroyShield();
        }
        else if (character.healthy.HasHit(2))
        {
            if (character.healthy.HealthyValue > 0)
                PlayerControl.Instance.OnHurt();
            else
                PlayerControl.Instance.OnDead();

        }
    }
}
