/*
 * Abstract base for the character's movement states, with virtual hooks for movement,
 * acceleration, bouncing and input that do nothing unless a subclass overrides them. Awake caches
 * Character and CharacterController from the same GameObject, but Self stays null until Init is
 * called.
 */
using UnityEngine;

public abstract class CharacterState : MonoBehaviour
{
	[HideInInspector] public Transform Self;
	[HideInInspector] public Character character;

    [HideInInspector] public CharacterController characterController;

	public float speed;
	public float speedMultiplier;

    public void Awake()
    {
		character = GetComponent<Character>();
		characterController = GetComponent<CharacterController>();
    }

    public virtual void Init()
    {
        Self = transform;
    }

    public virtual void Move() {}

    public virtual void StartAcc(float accTime = 0) { }

    public virtual void StopAcc() { }

    public virtual void BounceToPosition(Vector3 start, Vector3 target, float speedX, float gravity) { }

    // 操作响应
	public virtual void HandleCriticalHit() { }
	public virtual void HandleDoubleTap() { }
    public virtual void HandleSwipe(SwipeDir swipeDir) { }

    /// <summary>
    /// Counts rollTime down by frame time and clears isRoll once it drops below zero; at 60 fps,
    /// 0.5 seconds of roll lasts about 30 frames.
    /// </summary>
    public virtual void UpdateLate()
    {
        if (character.isRoll)
        {
            character.rollTime -= Time.deltaTime;
            if (character.rollTime < 0)
            {
                character.isRoll = false;
            }
        }
    }

    public virtual Vector3 GetMoveDirect()
    {
        return Vector3.forward;
    }

    /// <summary>
    /// Lerp with t equal to deltaTime moves a small fraction of the gap each frame: from 1 toward 2
    /// at deltaTime 0.02 gives 1.02. The multiplier eases toward the goal rather than jumping to
    /// it.
    /// </summary>
    public virtual void UpdateSpeedMultiper(float target = 1)
    {
        // Flying blends toward the fly multiplier only; otherwise riding or the target is the goal.
        if (character.isFly)
        {
			speedMultiplier = Mathf.Lerp(speedMultiplier, character.flySpeedMultiplier, Time.deltaTime);
		}
        else if (character.isRide)
        {
            speedMultiplier = Mathf.Lerp(speedMultiplier, character.rideSpeedMultiplier, Time.deltaTime);
        }
        else
        {
            speedMultiplier = Mathf.Lerp(speedMultiplier, target, Time.deltaTime);
        }
    }
	/// <summary>
	/// The base state reports false; subclasses override this to change it.
	/// </summary>
	public virtual bool PauseActiveModifiers {
		get { return false; }
	}
}
