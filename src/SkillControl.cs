/*
 * Runs the player's timed power-ups, which come from two events. Picked-up props apply at once.
 * Pet skills are stored, play an animation while the game is paused, and apply only when that
 * animation reports it is over. Each active effect is a flag on Character plus an elapsed/duration
 * pair here. Update advances these pairs only while the game is Running and calls endSkill once
 * elapsed exceeds duration. Effect objects are parented under ship, pet or player transforms and
 * destroyed when they are replaced or the skill ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillControl : MonoBehaviour {
	public Character character;
	private CharacterControl characterCtrl;
	private Transform trans;

	public AnimationCurve growAnim;
	public ShipsControl shipContrl;
	public GameObject ShieldPrefab;
	public GameObject CleanObstaclePrefab;
    public GameObject MagicEffectPrefab;
    public GameObject MagnetEffectPrefab;
    public GameObject BoomEffectPrefab;
	public GameObject SpeedUpEffectPrefab;

    private GameObject shieldParticle;
    public float scaleSize = 2.0f;

    /// <summary>
    /// Caches the sibling components. CharacterControl is later compared against incoming prop
    /// events, so that only this character reacts.
    /// </summary>
    public void Awake() {
        trans = transform;
        character = GetComponent<Character>();
        characterCtrl = GetComponent<CharacterControl>();
    }

    public void Start() {
        // Listeners are added in Start and removed in OnDestroy. The delegates passed to
        // removeListener wrap the same methods on this instance as the ones added.
        GameEventDispatcher.addListener("CHARACTER_GET_PROP_EVT", new OnGameEvent(OnCharacterGetProp));
        GameEventDispatcher.addListener("USE_PET_SKILL_EVT", new OnGameEvent(OnCharacterUsePetSkill));
    }

    private void OnDestroy() {
        GameEventDispatcher.removeListener("CHARACTER_GET_PROP_EVT", new OnGameEvent(OnCharacterGetProp));
        GameEventDispatcher.removeListener("USE_PET_SKILL_EVT", new OnGameEvent(OnCharacterUsePetSkill));
    }

    /// <summary>
    /// Seconds since grow-up began or was last refreshed. It is compared with growUpDuration in
    /// Update.
    /// </summary>
    float growUpTime = 0.0f;
    public float growUpDuration = 10.0f;
	public float growUpCameraShift = -13;
	public float growUpCameraHeightMulti = 1;
	public float growUpCameraDistanceMulti = 1;

	/// <summary>
	/// Last pet-skill event accepted by OnCharacterUsePetSkill. doSkillStartAniOverI and
	/// onSkillShowOver read it later, so it must be set before the start animation reports it is
	/// over.
	/// </summary>
	private UsePetSkillEvent gameEvent = null;
	private bool isSkilling = false;

	public GameObject skillShowCamera;
	public GameObject skillShowMaskCamera;
    private GameObject magicEffectObj = null;
    private GameObject magnetEffectObj = null;
    /// <summary>
    /// Records who triggered the magnet. Only a PET launch spawns the magnet effect object.
    /// </summary>
    public SkillLauncher skillLauncher = SkillLauncher.NONE;

    /// <summary>
    /// Clears the magic effect, the shared magnet/speed-up effect and the shield particle.
    /// Character flags are left untouched.
    /// </summary>
    private void destroyAllParticle() {
        if (magicEffectObj != null)
            Destroy(magicEffectObj);
        if (magnetEffectObj != null)
            Destroy(magnetEffectObj);
        if (shieldParticle != null)
            Destroy(shieldParticle);
    }

    /// <summary>
    /// First step of a pet skill. It shows the skill cameras, sets the game state to Pause, which
    /// stops the Update timers, and removes the active effect particles.
    /// </summary>
    public void startSkillShow() {
        shipContrl.playerModelCtrl.hideWaterParticle();
        skillShowCamera.SetActive(true);
        skillShowMaskCamera.SetActive(true);
        Master.GameState = GameState.Pause;
        destroyAllParticle();
    }

    public void onSkillStartAniStart() {

    }

    /// <summary>
    /// Stopping by name before starting keeps a repeated callback from running two overlapping
    /// coroutines.
    /// </summary>
    public void onSkillStartAniOver() {
        Debug.Log("onSkillStartAniOver");
        StopCoroutine("doSkillStartAniOverI");
        StartCoroutine("doSkillStartAniOverI");
    }

    /// <summary>
    /// For grow-up, the magic effect is attached to the ship. After 1.5 s the player container
    /// scales to scaleSize times this transform's scale, and after another 1.1 s the effect is
    /// removed. Other skill types fall straight through to onSkillShowOver.
    /// </summary>
    IEnumerator doSkillStartAniOverI() {
        if (gameEvent .skillType == SkillType.GrowUp) {
            if (magicEffectObj != null)
                Destroy(magicEffectObj);
            magicEffectObj = Instantiate(MagicEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            if (shipContrl.petModelCtrl != null)
                magicEffectObj.transform.parent = shipContrl.transform;
            else
                magicEffectObj.transform.parent = shipContrl.transform;
            magicEffectObj.transform.localEulerAngles = Vector3.zero;
            magicEffectObj.transform.localPosition = Vector3.zero;
            yield return new WaitForSeconds(1.5f);
            ModelScaler.instance.ScaleMode(shipContrl.PlayerContainer.gameObject, trans.localScale * scaleSize, growAnim);
            yield return new WaitForSeconds(1.1f);
            if (magicEffectObj != null)
                Destroy(magicEffectObj);
        } else if (gameEvent.skillType == SkillType.CLEANOBSTACLE) {

        }
        // Resumes play and applies the stored skill. It runs after any grow-up waits have
        // finished.
        onSkillShowOver();
    }

    /// <summary>
    /// Hides the skill cameras, sets the state back to Running so Update's timers advance again,
    /// then starts the effect matching the stored skill type with the event's duration. Pet flight
    /// passes type 1 and the magnet is marked as PET-launched.
    /// </summary>
    void onSkillShowOver() {
        Debug.Log("onSkillShowOver");
        skillShowCamera.SetActive(false);
        skillShowMaskCamera.SetActive(false);
        Master.GameState = GameState.Running;
        switch (gameEvent.skillType) {
            case SkillType.GrowUp:
                GrowUp(gameEvent.duration);
                break;

            case SkillType.FLY_BY_PET:
                StartFly(gameEvent.duration, 1);
                break;

            case SkillType.MAGNET:
                UseMagnet(gameEvent.duration, SkillLauncher.PET);
                break;

            case SkillType.CLEANOBSTACLE:
		  		CleanObstacle();
                break;
    
			case SkillType.RIDE_DRIVER:
                StartRideDriver(gameEvent.duration);
                break;

			case SkillType.SHIELD:
				EquipShield(gameEvent.duration);
                break;

			case SkillType.SPEEDUP:
				SpeedUp(gameEvent.duration);
				break;

			case SkillType.OBSTACLE_TO_GOLD:
				ObstacleToGold();
				break;
        }
    }

	/// <summary>
	/// Elapsed and limit for speed-up, checked in Update.
	/// </summary>
	float speedUpTime = 0.0f;
	float SpeedUpDuration = 10.0f;
	/// <summary>
	/// Sets the speed-up flag, restarts its timer, starts acceleration for the duration, and grants
	/// invincibility for 1.5 s longer than the boost. For example, 10 s of boost gives 11.5 s of
	/// invincibility.
	/// </summary>
	public void SpeedUp(float duration)
	{
		character.isSpeedUp = true;
		speedUpTime = 0.0f;
		SpeedUpDuration = duration;
		characterCtrl.characterState.StartAcc(duration);
        character.healthy.SetInvincible(duration+1.5f);
        if (magnetEffectObj != null)
            Destroy(magnetEffectObj);
        // The speed-up effect reuses magnetEffectObj. A running magnet effect is replaced, and
        // ending any skill through endSkill removes this effect too.
        magnetEffectObj = Instantiate(SpeedUpEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        if (shipContrl.petModelCtrl != null)
            magnetEffectObj.transform.parent = shipContrl.petModelCtrl.transform;
        magnetEffectObj.transform.localPosition = new Vector3(-0.4f, 0.0f, 1.0f);
        magnetEffectObj.transform.localEulerAngles = Vector3.zero;
	}

	public void EndSpeedUp()
	{
		character.isSpeedUp = false;
	}

    /// <summary>
    /// Handles props picked up by any character and ignores events for other characters. Each prop
    /// type starts its effect immediately, with no pause or skill show.
    /// </summary>
    public void OnCharacterGetProp(object obj, GameEvent gameEvent) {
        CharacterGetPropEvent e = gameEvent as CharacterGetPropEvent;
        if (e.characterCtrl != characterCtrl) return;
        // A zero duration means the default of 10 s. The default is written back into the event,
        // so it also affects the PetItem id derived below.
        if (e.duration == 0) {
            e.duration = 10;
        }
        Debug.Log("OnCharacterGetProp:" + e.propType);
        switch (e.propType) {
            case PropSpawnType.Magnet:
                UseMagnet(e.duration, SkillLauncher.PLAYER);
                break;

            case PropSpawnType.Flyer:
                if (MusicManager.instance != null)
                    MusicManager.instance.PlayRideRocket();
                StartFly(e.duration, 2);
                GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 8));
                break;

            // The Shield prop starts grow-up and scales the player container right away, without
            // the magic effect delay. It does not call EquipShield.
            case PropSpawnType.Shield:
                GrowUp(e.duration);
                ModelScaler.instance.ScaleMode(shipContrl.PlayerContainer.gameObject, trans.localScale* scaleSize, growAnim);
                break;

            case PropSpawnType.PetItem:
                // For pet items the duration carries the pet id plus one. For example, 3.0 selects
                // pet 2, and a zero duration, defaulted to 10, selects pet 9.
                onGotPetProp(Mathf.FloorToInt(e.duration) - 1);
                break;

            // Flight and grow-up are stopped without their grace effects before riding begins, so
            // the states do not overlap.
            case PropSpawnType.Rider:
                EndFlyAtOnce();
                EndGrowUpAtOnce();
                StartRideDriver(e.duration);
                break;
        }
    }

	/// <summary>
	/// Saves the picked pet as the selected pet, announces it, and rebuilds the ship's pet model
	/// with the new id.
	/// </summary>
	void onGotPetProp(int petId)
	{
		Debug.Log("onGotPetProp:" + petId);
		GameDataManager.setVal(G_DataType.selectedPetId, petId);
		GameEventDispatcher.dispatcherEvent(this, new PickUpPetEvent(petId));
		shipContrl.petId = petId;
		shipContrl.createPet();
	}

	/// <summary>
	/// Accepted only while SkillManager allows skills and only for the player character. Each known
	/// type fires its animator skill index, then enters the paused skill show.
	/// </summary>
	public void OnCharacterUsePetSkill(object obj, GameEvent _gameEvent)
	{
		if (!SkillManager.Instance.canUseSkill || !characterCtrl.IsPlayer())
			return;
		gameEvent = _gameEvent as UsePetSkillEvent;
		switch (gameEvent.skillType) {
		case SkillType.GrowUp:
			GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 1));
			break;
		case SkillType.FLY_BY_PET:
			GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 4));;
			break;
		case SkillType.MAGNET:
			GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 2));
			break;
		case SkillType.CLEANOBSTACLE:
			GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 5));
			break;
		// Riding skips the skill show. It starts immediately and returns before startSkillShow.
		case SkillType.RIDE_DRIVER:
			StartRideDriver(gameEvent.duration);
			GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 9));
			return;
		case SkillType.SHIELD:
			GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 6));
			break;
		case SkillType.SPEEDUP:
			GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 3));;
			break;
		case SkillType.OBSTACLE_TO_GOLD:
			GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Use_Skill, 7));
			break;
		// Unknown skill types return without pausing, although gameEvent has already been
		// overwritten.
		default:
			return;
		}
		startSkillShow();
	}

    public float rideTime = 0.0f;
    public float rideDuration = 10.0f;
    /// <summary>
    /// Riding doubles the character's ride speed and restarts the ride timer. The ship and the UI
    /// are told that the ride began.
    /// </summary>
    public void StartRideDriver(float duration) {
        character.isRide = true;
        character.rideSpeedMultiplier = 2.0f;
        rideTime = 0.0f;
        rideDuration = duration;
		shipContrl.startRide();
		GameRunUI.instance.UseRiderBeg();
    }

    public void EndRideDriver() {

		GameRunUI.instance.UseRiderEnd();
        character.isRide = false;
		shipContrl.endRide();
    }

    /// <summary>
    /// A repeated call while already grown only resets the timer and duration, which extends the
    /// effect. The invincibility set on first entry stays on. The camera change event is sent in
    /// both cases.
    /// </summary>
    public void GrowUp(float duration = 3.0f) {
        if (!character.isGrowUp) {
            character.isGrowUp = true;
            character.isInvicinble = true;
            growUpTime = 0.0f;
            growUpDuration = duration;
        } else {
            growUpTime = 0.0f;
            growUpDuration = duration;
        }
        GameEventDispatcher.dispatcherEvent(this, new ChangeCameraAttriEvent(growUpCameraShift, growUpCameraHeightMulti, growUpCameraDistanceMulti, 0.0f));
    }

    public float magnetTime = 0.0f;
    public float magnetDuration = 10.0f;
    /// <summary>
    /// The magnet flag and timer are set for any launcher. Only a pet launch creates the magnet
    /// effect, and it replaces whatever effect is held in magnetEffectObj.
    /// </summary>
    public void UseMagnet(float duration, SkillLauncher _skillLauncher = SkillLauncher.PLAYER) {
        this.skillLauncher = _skillLauncher;
        if (skillLauncher == SkillLauncher.PET) {
            if (magnetEffectObj != null)
                Destroy(magnetEffectObj);
            magnetEffectObj = Instantiate(MagnetEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            if (shipContrl.petModelCtrl != null)
                magnetEffectObj.transform.parent = shipContrl.PetContainer.transform;
            magnetEffectObj.transform.localPosition = new Vector3(0.6439494f, 0.1308687f, 0.09444891f);
            magnetEffectObj.transform.localEulerAngles = new Vector3(-90, 0.0f, 0.0f);
        }
        magnetDuration = duration;
        magnetTime = 0.0f;
        character.isMagnet = true;
    }

    public float shieldTime = 0.0f;
    public float shieldDuration = 10.0f;
    /// <summary>
    /// Restarts the shield timer. Any existing shield particle is replaced by a new one, placed
    /// slightly above this transform.
    /// </summary>
    public void EquipShield(float duration) {
        shieldDuration = duration;
        shieldTime = 0.0f;
        character.isShield = true;
        if (shieldParticle != null)
            Destroy(shieldParticle);
        shieldParticle = Instantiate(ShieldPrefab) as GameObject;
        shieldParticle.transform.parent = trans;
        shieldParticle.transform.localPosition = new Vector3(0.0f, 0.83f, 0.0f);
        shieldParticle.transform.localRotation = Quaternion.identity;
        shieldParticle.SetActiveRecursively(true);
    }

    /// <summary>
    /// Like EndShield, but it also tells PropManger to remove its shield.
    /// </summary>
    public void DestroyShield() {
        character.isShield = false;
        if (shieldParticle != null)
            Destroy(shieldParticle);
        PropManger.DestroyShield();
    }

    /// <summary>
    /// Spawns the clean effect at the character's pose, then calls endSkill at once. That call only
    /// runs the shared cleanup, because the switch there has no CLEANOBSTACLE case.
    /// </summary>
    public void CleanObstacle() {
        GameObject cleanEffect = Instantiate(CleanObstaclePrefab) as GameObject;
        cleanEffect.transform.position = trans.position;
        cleanEffect.transform.rotation = trans.rotation;
		endSkill (SkillType.CLEANOBSTACLE);
    }

    /// <summary>
    /// Only the shared endSkill cleanup runs for this type.
    /// </summary>
    public void ObstacleToGold() {
		endSkill (SkillType.OBSTACLE_TO_GOLD);

    }

    /// <summary>
    /// Vector3.up*100 is a marker meaning the pet's resting position has not been captured yet. The
    /// first capture is kept for all later flights.
    /// </summary>
    Vector3 petOriginalPos = Vector3.up*100;
    /// <summary>
    /// Records the pet's position once, then moves the pet to the fixed flying pose offset.
    /// </summary>
    void FlyByPetStart() {
        if (shipContrl.isHavePet) {
            shipContrl.playerModelCtrl.startFlyByPet();
            if (petOriginalPos == Vector3.up * 100)
                petOriginalPos = shipContrl.PetContainer.transform.localPosition;
            shipContrl.PetContainer.transform.localPosition = new Vector3(0.9559141f, 0.2676792f, -0.3746948f);
        }
    }

    void FlyByPetEnd() {
        if (shipContrl.isHavePet) {
            shipContrl.PetContainer.transform.localPosition = petOriginalPos;
        }
    }

    GameObject flyerItem = null;
    /// <summary>
    /// Attaches the flyer from AssetManager to the player's flyer bone at a fixed scale, offset and
    /// rotation.
    /// </summary>
    void FlyByItemStart() {
        flyerItem = AssetManager.instance.GetFlyer();
        flyerItem.transform.localScale = Vector3.one * 0.9f;
        flyerItem.transform.parent = shipContrl.playerModelCtrl.flyerBoneTrans;
        flyerItem.transform.localPosition = new Vector3(-0.03071657f, -0.4073646f, -0.001044924f);
        flyerItem.transform.localEulerAngles = new Vector3(-34.76273f, -78.54761f, 168.8689f);
    }

    void FlyByItemEnd() {
        Destroy(flyerItem);
        flyerItem = null;
    }

    /// <summary>
    /// 1 means flying on the pet and 2 means flying on an item. It decides which teardown EndFly
    /// and EndFlyAtOnce run.
    /// </summary>
    int flyType = 0;
    public float flySpeedMultiplier = 2;
    public float flySpeed = 60;
    public float flyHeight = 10.0f;
    public float flyDuration = 10.0f;
    float flyTime = 10.0f;
    /// <summary>
    /// Switches the game to Fly mode, makes the character invincible, copies the flight tuning onto
    /// Character and restarts the flight timer. The pet is moved back to its stored position and
    /// any old flyer is removed before the chosen start runs.
    /// </summary>
    void StartFly(float duration, int type) {
        flyType = type;
        // Without a pet, even a pet flight request flies on an item.
        if (!shipContrl.isHavePet)
            flyType = 2;
        Master.gameMode = GameMode.Fly;
        character.isInvicinble = true;
        character.isFly = true;
        character.flyHeight = flyHeight;
        character.flySpeedMultiplier = flySpeedMultiplier;
        character.flySpeed = flySpeed;
        flyTime = 0.0f;
        flyDuration = duration;
        CameraFollowSc.self.StartSpeedEffect(flyDuration);
        if (shipContrl.isHavePet) {
            if(petOriginalPos == Vector3.up*100)
                petOriginalPos = shipContrl.PetContainer.transform.localPosition;
            shipContrl.PetContainer.transform.localPosition = petOriginalPos;
        }
        if (flyerItem != null) {
            Destroy(flyerItem);
            flyerItem = null;
        }
        shipContrl.playerModelCtrl.hideSkateBoard();
        if(flyType == 1)
            FlyByPetStart();
        else if(flyType == 2)
            FlyByItemStart();
    }

    /// <summary>
    /// Immediate stop with no jump, no extra invincibility and no rainbow exit.
    /// </summary>
    public void EndFlyAtOnce() {
        if (character.isFly) {
            character.isFly = false;
            character.isInvicinble = false;
            Master.gameMode = GameMode.NormalRun;
            shipContrl.playerModelCtrl.showSkateBoard();
            if (flyType == 1) FlyByPetEnd(); else if (flyType == 2) FlyByItemEnd();
            if (shipContrl.petModelCtrl != null) shipContrl.petModelCtrl.onSkillEnd();
        }
    }

    /// <summary>
    /// Normal end of flight. The character jumps out of the air with 2 s of invincibility.
    /// Invincibility from flight is kept if grow-up is still active.
    /// </summary>
    public void EndFly() {
        if (character.isFly) {
            character.isFly = false;
            character.isJump = true;
            if (!character.isGrowUp)
                character.isInvicinble = false;
            character.healthy.SetInvincible(2);
            Master.gameMode = GameMode.NormalRun;
            shipContrl.playerModelCtrl.showSkateBoard();
            if (flyType == 1)
                FlyByPetEnd();
            else if (flyType == 2)
                FlyByItemEnd();
            GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent(AnimatorEventType.Rise_To_Air, 0));
            RainbowManger.instance.ExitRainbowRoad();
        }
    }

    /// <summary>
    /// Skips all timing when the game is not Running, so paused time does not count. Timers use
    /// strict greater-than: a 10 s effect ends on the first frame after more than 10 s have passed.
    /// </summary>
    public void Update() {
        if (Master.GameState != GameState.Running)
            return;
        if (character.isGrowUp) {
            growUpTime += Time.deltaTime;
            if (growUpTime > growUpDuration) {
                endSkill(SkillType.GrowUp);
            }
        }
        if (character.isFly) {
            if (GameControl.instance.isLevelMode) {
                DynamicData.UsePropTime += Time.deltaTime;
            }
            flyTime += Time.deltaTime;
            if (flyTime > flyDuration) {
                // FLY_BY_ITEM is passed for both flight types. endSkill maps both to EndFly, which
                // uses flyType for the teardown.
                endSkill(SkillType.FLY_BY_ITEM);
            }
        }

        if (character.isMagnet) {
            magnetTime += Time.deltaTime;
            if (magnetTime > magnetDuration) {
                endSkill(SkillType.MAGNET);
            }
        }

        if (character.isShield) {
            shieldTime += Time.deltaTime;
            if (shieldTime > shieldDuration) {
                endSkill(SkillType.SHIELD);
            }
        }

        if (character.isRide) {
            rideTime += Time.deltaTime;
            if (rideTime > rideDuration) {
                endSkill(SkillType.RIDE_DRIVER);
            }
        }

        if (character.isSpeedUp) {
            speedUpTime += Time.deltaTime;
            if (speedUpTime > SpeedUpDuration) {
                endSkill(SkillType.SPEEDUP);
            }
        }
    }

	/// <summary>
	/// Every call first tells the pet its skill ended and removes the shared magnet/speed-up
	/// effect, whatever the type. After that it dispatches to the matching end method.
	/// </summary>
	public void endSkill(SkillType skillType)
	{
        if (shipContrl.isHavePet && shipContrl.petModelCtrl != null)
            shipContrl.petModelCtrl.onSkillEnd();
        if (magnetEffectObj != null)
            Destroy(magnetEffectObj);
        Debug.Log("endSkill:" + skillType);
		switch (skillType) {
		case SkillType.GrowUp:
			EndGrowUp();
			break;
        case SkillType.MAGNET:
            EndMagnet();
            break;
		case SkillType.FLY_BY_PET:
		case SkillType.FLY_BY_ITEM:
			EndFly();
			break;
		case SkillType.RIDE_DRIVER:
			EndRideDriver();
			break;
		case SkillType.SHIELD:
			EndShield();
			break;
		case SkillType.SPEEDUP:
			EndSpeedUp();
			break;
        }
    }

    /// <summary>
    /// Snaps the container back to scale 1.1 with no animation, no grace period and no camera
    /// event. Invincibility stays on while flying.
    /// </summary>
    public void EndGrowUpAtOnce() {
        if (character.isGrowUp) {
            character.isGrowUp = false;
            if(!character.isFly)
                character.isInvicinble = false;
            shipContrl.PlayerContainer.gameObject.transform.localScale = Vector3.one * 1.1f;
        }
    }
    /// <summary>
    /// Animates the container back to scale 1.1, gives 1.5 s of grace invincibility, and restores
    /// default camera values.
    /// </summary>
    public void EndGrowUp() {
        if (character.isGrowUp) {
            character.isGrowUp = false;
            if (!character.isFly) character.isInvicinble = false;
            character.healthy.SetInvincible(1.5f);
            ModelScaler.instance.ScaleMode(shipContrl.PlayerContainer.gameObject, Vector3.one*1.1f, growAnim);
            GameEventDispatcher.dispatcherEvent(this, new ChangeCameraAttriEvent(0, 1.0f, 1.0f, 0.0f));
        }
    }

    private void EndMagnet() {
        character.isMagnet = false;
        if (magnetEffectObj != null)
            Destroy(magnetEffectObj);
    }

    /// <summary>
    /// Clears the shield flag and removes the particle, without PropManger cleanup.
    /// </summary>
    private void EndShield() {
        character.isShield = false;
        Destroy(shieldParticle);
    }
}
