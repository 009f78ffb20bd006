/*
 * Runs a single inspector-chosen action the first time a collider tagged "Player" enters this
 * trigger, for example a right swipe, fog, turning skills off or on, or a pet panel.
 */
using UnityEngine;

public enum PlayerAction
{
	SwipeRight,
	ShowFog,
	ForbidSkill,
	CanUseSkill,
	TestPet,
}

public class PlayerActionInput : MonoBehaviour
{
	public PlayerAction action = PlayerAction.SwipeRight;

	private bool isTriggered;

	void OnEnable()
	{
		// Clearing the flag here lets a disabled and re-enabled trigger fire again; otherwise it
		// stays spent after its first hit.
		this.isTriggered = false;
	}

	void OnTriggerEnter(Collider col)
	{
		// Any later entries, by the player or anything else, are ignored until the next OnEnable.
		if (isTriggered)
			return;

		Debug.LogWarning("OnTriggerEnter:"+col.name);

        if (col.CompareTag("Player"))
		{
			isTriggered = true;
			switch (action)
			{
				case PlayerAction.SwipeRight:
					PlayerControl.Instance.characterState.HandleSwipe(SwipeDir.Right);
					break;
				case PlayerAction.ShowFog:
					CameraFollow.Instance.ShowFog(0f);

					break;
				case PlayerAction.ForbidSkill:
					//ForbidSkill
					SkillManager.Instance.skillControl.EndFly();
					SkillManager.Instance.skillControl.EndGrowUp();
					SkillManager.Instance.canUseSkill = false;
					break;
				case PlayerAction.CanUseSkill:
					SkillManager.Instance.canUseSkill = true;
					break;
				case PlayerAction.TestPet:
					int testPet = GameDataManager.getVali(G_DataType.BOSS_TEST_TRAINING_2, false);
                    // The panel appears only when the character is not grown up and the stored
                    // value is zero or less.
                    if (!PlayerControl.Instance.character.isGrowUp && GameDataManager.getVali(G_DataType.BOSS_TEST_TRAINING_2, false) <= 0)
					{
                        LTUIInterface.instance.ShowTestPetPanl();
					}
					break;
					
			}
		}
	}
}
