/*
 * Drives a Unity Animator by writing named parameters, mostly as short pulses: a coroutine sets a
 * bool or integer, waits, then resets it so the state machine sees the change briefly. The
 * animator reference is taken in Awake from this object, or in Init from this object or its
 * children, and every method then uses it. Several methods share Run_Ani_Id, Idle_Ani_Id, IsHurt
 * and IsFallToGround, so the order of calls decides what the state machine reads.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnimatorControl : MonoBehaviour
{
	private void Awake()
	{
		this.animator = base.GetComponent<Animator>();
	}

	public void ChangeAnimation(int aniID)
	{
		base.StartCoroutine(this.DoChangeAni(aniID));
	}

	/// <summary>
	/// Holds Run_Ani_Id for half a second of scaled time before resetting it to 0, longer than the
	/// one-frame pulse in doChangeRunAni.
	/// </summary>
	private IEnumerator DoChangeAni(int aniID)
	{
		this.animator.SetInteger("Run_Ani_Id", aniID);
		yield return new WaitForSeconds(0.5f);
		this.animator.SetInteger("Run_Ani_Id", 0);
		yield break;
	}

	public void Init()
	{
		// Replaces the reference Awake found; use Init when the Animator sits on a child object.
		this.animator = base.GetComponentInChildren<Animator>();
	}

	public void playOpenningShow()
	{
		// Started by name, so it can also be stopped by name with StopCoroutine.
		base.StartCoroutine("doOpennningShowAni");
	}

	private IEnumerator doOpennningShowAni()
	{
		this.animator.SetBool("IsOpenningShow", true);
		// Yielding a plain int waits one frame and the value is ignored, so the bool is true for
		// exactly one frame.
		yield return 1;
		this.animator.SetBool("IsOpenningShow", false);
		yield break;
	}

	public void onSpeedChange(int speed)
	{
		this.animator.SetInteger("Player_Speed", speed);
	}

	public void stopSkill()
	{
		base.StartCoroutine("doStopSkill");
	}

	private IEnumerator doStopSkill()
	{
		this.animator.SetBool("IsSkillOver", true);
		yield return 1;
		this.animator.SetBool("IsSkillOver", false);
		yield break;
	}

	public void playRide()
	{
		// Pulses Run_Ani_Id to 1, while IsRide stays true until stopPlayRide clears it.
		this.changeRunAni(1);
		this.animator.SetBool("IsRide", true);
	}

	public void stopPlayRide()
	{
		this.animator.SetBool("IsRide", false);
	}

	public void changeRunAni(int aniId)
	{
		base.StartCoroutine("doChangeRunAni", aniId);
		UnityEngine.Debug.Log("-----------------------------------aniID        -----------   " + aniId);
	}

	private IEnumerator doChangeRunAni(int aniId)
	{
		this.animator.SetInteger("Run_Ani_Id", aniId);
		yield return 1;
		this.animator.SetInteger("Run_Ani_Id", 0);
		yield break;
	}

	public void playMissionSuccess(int aniId)
	{
		// Run_Ani_Id is set here without the reset to 0 that changeRunAni performs, so the value
		// stays until another call changes it.
		this.animator.SetInteger("Run_Ani_Id", aniId);
		this.animator.SetTrigger("IsMissionSuccess");
	}

	public void playMissionFailed(int aniId)
	{
		this.animator.SetInteger("Run_Ani_Id", aniId);
		this.animator.SetTrigger("IsMissionFailed");
	}

	public void playNeedPet()
	{
		this.animator.SetTrigger("IsNeedPetAni");
	}

	public void playSelectRoleAni(int roleId)
	{
		// Shares Idle_Ani_Id with playIdle; the trigger fired decides which transition reads it.
		this.animator.SetInteger("Idle_Ani_Id", roleId);
		this.animator.SetTrigger("IsPlaySelectRole");
	}

	public void playIdle(int idleId)
	{
		this.animator.SetInteger("Idle_Ani_Id", idleId);
		this.animator.SetTrigger("IsPlayIdle");
	}

	public void playShowSkateboard()
	{
		this.animator.SetTrigger("ShowSkateBoard");
	}

	public void playSkillAni(int aniId)
	{
		UnityEngine.Debug.Log(base.gameObject.name + "__playSkillAni:" + aniId);
		base.StartCoroutine("doSkillAni", aniId);
	}

	private IEnumerator doSkillAni(int aniId)
	{
		// Clears IsFallToGround before the skill starts; IsUseSkill stays set after this coroutine
		// ends.
		this.animator.SetBool("IsFallToGround", false);
		this.animator.SetBool("IsUseSkill", true);
		this.animator.SetInteger("Skill_Ani_Id", aniId);
		this.animator.SetTrigger("UsePetSkillTrigger");
		yield return new WaitForSeconds(0.1f);
		yield break;
	}

	public void playAcc()
	{
		// Acceleration is skipped while SkillManager reports riding.
		if (!SkillManager.Instance.IsRiding())
		{
			base.StartCoroutine("doAccAni");
		}
	}

	private IEnumerator doAccAni()
	{
		this.animator.SetBool("IsAcc", true);
		yield return 1;
		this.animator.SetBool("IsAcc", false);
		yield break;
	}

	public void playHurt()
	{
		base.StartCoroutine("doHurtAni");
	}

	private IEnumerator doHurtAni()
	{
		// Hurt and death both pulse IsHurt; Player_Life of 1 here versus 0 in doDeadAni is what
		// tells them apart.
		this.animator.SetInteger("Player_Life", 1);
		this.animator.SetBool("IsHurt", true);
		yield return 1;
		this.animator.SetBool("IsHurt", false);
		yield break;
	}

	public void playDead(int deadAniId)
	{
		base.StartCoroutine("doDeadAni", deadAniId);
	}

	private IEnumerator doDeadAni(int deadAniId)
	{
		this.animator.SetInteger("Player_Life", 0);
		this.animator.SetInteger("Dead_Ani_Id", deadAniId);
		this.animator.SetBool("IsHurt", true);
		yield return 1;
		this.animator.SetBool("IsHurt", false);
		yield break;
	}

	public void playResurrection(int playerLife)
	{
		this.animator.SetInteger("Player_Life", playerLife);
		// The integer Range excludes its upper bound, so the result is 0 or 1.
		this.animator.SetInteger("SpeedUp_Ani_Id", UnityEngine.Random.Range(0, 2));
	}

	public void playTurnLeft(int isTurnBack = 0)
	{
		base.StartCoroutine("doTurnLeftAni", isTurnBack);
	}

	private IEnumerator doTurnLeftAni(int isTurnBack = 0)
	{
		this.animator.SetInteger("Turn_Track_Id", -1);
		// Only the value 1 counts as a turn back; Turn_Track_Id is -1 for left and 1 for right,
		// and both reset to 0 after one frame.
		this.animator.SetBool("IsTurnBack", isTurnBack == 1);
		yield return 1;
		this.animator.SetInteger("Turn_Track_Id", 0);
		this.animator.SetBool("IsTurnBack", false);
		yield break;
	}

	public void playTurnRight(int isTurnBack = 0)
	{
		base.StartCoroutine("doTurnRightAni", isTurnBack);
	}

	private IEnumerator doTurnRightAni(int isTurnBack = 0)
	{
		this.animator.SetInteger("Turn_Track_Id", 1);
		this.animator.SetBool("IsTurnBack", isTurnBack == 1);
		yield return 1;
		this.animator.SetInteger("Turn_Track_Id", 0);
		this.animator.SetBool("IsTurnBack", false);
		yield break;
	}

	public void playRiseToAir()
	{
		base.StartCoroutine("doRiseToAirAni");
	}

	private IEnumerator doRiseToAirAni()
	{
		this.animator.SetBool("IsRiseToAir", true);
		this.animator.SetBool("IsFallToGround", false);
		yield return 1;
		this.animator.SetBool("IsRiseToAir", false);
		yield break;
	}

	public void playFallToGround()
	{
		base.StartCoroutine("doFallToGroundAni");
	}

	private IEnumerator doFallToGroundAni()
	{
		this.animator.SetBool("IsRiseToAir", false);
		this.animator.SetBool("IsFallToGround", true);
		// Waits one frame like the other pulses, but IsFallToGround is left true until a rise,
		// jump or skill clears it.
		yield return 10;
		yield break;
	}

	public void playHighJump()
	{
		base.StartCoroutine("doHighJumpAni");
	}

	private IEnumerator doHighJumpAni()
	{
		// Range(1, 3) yields 1 or 2, so a high jump never picks id 0, unlike doJumpAni's 0 to 2.
		this.animator.SetInteger("Jump_Ani_Id", UnityEngine.Random.Range(1, 3));
		this.animator.SetBool("IsFallToGround", false);
		this.animator.SetBool("IsHighJump", true);
		yield return 1;
		this.animator.SetBool("IsHighJump", false);
		yield break;
	}

	public void playJump()
	{
		base.StartCoroutine("doJumpAni");
	}

	private IEnumerator doJumpAni()
	{
		this.animator.SetInteger("Jump_Ani_Id", UnityEngine.Random.Range(0, 3));
		this.animator.SetBool("IsJump", true);
		this.animator.SetBool("IsFallToGround", false);
		yield return 1;
		this.animator.SetBool("IsJump", false);
		yield break;
	}

	public void playRoll()
	{
		base.StartCoroutine("doRollAni");
	}

	private IEnumerator doRollAni()
	{
		// Picks roll id 0 or 1.
		this.animator.SetInteger("Roll_Ani_Id", UnityEngine.Random.Range(0, 2));
		this.animator.SetBool("IsRoll", true);
		yield return 1;
		this.animator.SetBool("IsRoll", false);
		yield break;
	}

	/// <summary>
	/// Public, so Unity serializes it and it can be set in the inspector, though Awake overwrites
	/// it.
	/// </summary>
	public Animator animator;
}
