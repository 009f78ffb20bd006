using UnityEngine;
using System.Collections;

public class PetModelController : MonoBehaviour {
    public CharacterControl charactorCtrl;

    /// <summary>
    /// 普通运行时的粒子
    /// </summary>
    public GameObject normalParticle;
    /// <summary>
    /// 技能时的粒子
    /// </summary>
    public GameObject skillParticle;

    private AnimatorControl aniControl = null;

    public float changeRunAniTime = 3f;

    public int changeRunAniProb = 60;

    private Vector3 originalPos = Vector3.zero;

    private Vector3 flyOffsetPos = new Vector3(0, 0, 0);

    private string normalParticleName = "lizi_pettrail";
    private string skillParticleName = "trail_pet2";

    public void AutoFit()
    {
        Transform child = transform.GetChild(0);

#if !UNITY_WP8
        if (petDress == null || petDress.Length == 0 || petDress[0] == null)
        {
            petDress = new GameObject[PetModelCtrl.MaxPetLevel];
            for (int i = 0; i < PetModelCtrl.MaxPetLevel; i++)
            {
                petDress[i] = child.FindChild("level" + (i + 1)).gameObject;
            }
        }
#endif

        normalParticle = FindChildByName(child, normalParticleName).gameObject;
        skillParticle = FindChildByName(child, skillParticleName).gameObject;

        aniControl.Init();
    }

    public void playIdleAni()
    {
    }

    public GameObject[] petDress;


    public void onSkillStartAniStart()
    {
        Debug.Log("onSkillStartAniStart");
        if (petOriginalVec == Vector3.zero) petOriginalVec = this.gameObject.transform.parent.localScale;
        this.gameObject.transform.parent.localScale = petOriginalVec * 1.5f;
        playSkillParticle();
        charactorCtrl.character.skillCtrl.onSkillStartAniStart();
        if (skillAudio != null && MusicManager.instance != null)
        {
            MusicManager.instance.Play(skillAudio);
        }
    }

    public AudioClip skillAudio;

    public void onSkillStartAniOver()
    {
        Debug.Log("onSkillStartAniOver");
        playNormalParticle();
        charactorCtrl.character.skillCtrl.onSkillStartAniOver();
    }

    public void onSkillEnd()
    {
        aniControl.stopSkill();
        isSkilling = false;
        this.gameObject.transform.parent.localScale = petOriginalVec;
    }

    public void onSkillEndAniStart()
    {
        Debug.Log("onSkillEndAniStart");
    }

    public void onSkillEndAniOver()
    {
        Debug.Log("onSkillEndAniOver");
    }

    public void stopAllParticle()
    {
        Debug.Log("stopAllParticle");
        if (normalParticle) normalParticle.SetActive(false);
        if (skillParticle) skillParticle.SetActive(false);
    }

    public void playNormalParticle()
    {
        if (normalParticle) normalParticle.SetActive(true);
        if (skillParticle) skillParticle.SetActive(false);
    }

    public void playSkillParticle()
    {
        if (skillParticle) skillParticle.SetActive(true);
        if (normalParticle) normalParticle.SetActive(false);
    }

    private int id = -1;

    public void setPetId(int _id)
    {
        id = _id;
    }

    public void updatePetDress()
    {

        if (PetManager.SharedPetManager() != null)
        {
            if (id == -1)
                id = GameDataManager.getCurrentPetIndex();

            PetAttribute petAttribute = PetManager.SharedPetManager().GetPetAttribute(id);

            if (petAttribute == null)
                return;

            for (int i = 0; i < petDress.Length; i++)
            {
                petDress[i].SetActive(i == (petAttribute.m_EvoLevel-1));
            }
        }
    }

    void Awake()
    {
        if (aniControl == null)
        {
            aniControl = gameObject.AddComponent<AnimatorControl>();
        }

        originalPos = transform.localPosition;
        GameEventDispatcher.addListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", onAccEvent);
    }

    Vector3 petOriginalVec = Vector3.zero;
    public void init(CharacterControl _charactorCtrl = null)
    {

        charactorCtrl = _charactorCtrl;

        if (charactorCtrl == null) charactorCtrl = PlayerControl.Instance;

        playNormalParticle();

        if (petOriginalVec == Vector3.zero) petOriginalVec = this.gameObject.transform.parent.localScale;

        updatePetDress();
    }


    void OnDestroy()
    {
        GameEventDispatcher.removeListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", onAccEvent);
    }


    public void onAccEvent(System.Object obj, GameEvent evt)
    {


        if (isSkilling)
            return;

        if ((evt as CharacterAccEvent).characterCtrl != charactorCtrl)
            return;

        if ((evt as CharacterAccEvent).isAcc)
        {
            aniControl.playAcc();
        }
    }

    bool isSkilling = false;

    public void onAnimatorEvent(System.Object obj, GameEvent evt)
    {

        if (obj == null)
        {
            if ((evt as AnimatorEvent).eventType == AnimatorEventType.Pet_Idle)
            {
                stopAllParticle();
                aniControl.playIdle((evt as AnimatorEvent).param);
                return;
            }
        }

        // 如果不是控制本角色发出的动画则直接返回
        if (obj != charactorCtrl)
            return;

        AnimatorEvent animatorEvent = evt as AnimatorEvent;

        if (animatorEvent == null)
            return;

        if (aniControl == null)
            return;

        switch (animatorEvent.eventType)
        {
            // high jump
            case AnimatorEventType.HighJump:
                if (isSkilling)
                    return;
                aniControl.playHighJump();
                break;

            // fall to ground
            case AnimatorEventType.Fall_To_Ground:
                if (isSkilling)
                    return;
                aniControl.playFallToGround();
                transform.localPosition = originalPos;
                break;

            // rise to air
            case AnimatorEventType.Rise_To_Air:
                if (isSkilling)
                    return;
                aniControl.playRiseToAir();
                break;

            // jump
            case AnimatorEventType.Jump:
                if (isSkilling)
                    return;
                aniControl.playJump();
                
                break;

            // roll
            case AnimatorEventType.Roll:
                if (isSkilling)
                    return;
                aniControl.playRoll();
                break;

            // turn left
            case AnimatorEventType.Turn_Left:
                if (isSkilling)
                    return;
                aniControl.playTurnLeft(0);
                break;

            // turn right
            case AnimatorEventType.Turn_Right:
                if (isSkilling)
                    return;
                aniControl.playTurnRight(0);
                break;

            // hurt
			case AnimatorEventType.Hurt:
                break;

            // resurrection
            case AnimatorEventType.Resurrection:

                aniControl.playResurrection(animatorEvent.param);
                break;

            // use skill
            case AnimatorEventType.Use_Skill:
                isSkilling = true;
                aniControl.playSkillAni(animatorEvent.param);
                break;

            case AnimatorEventType.Pet_Idle:
                aniControl.playIdle(animatorEvent.param);
                break;
        }

    }

    public void playPetRollAroundPlayer()
    {
        Debug.Log("playPetRollAroundPlayer");
        StartCoroutine("doPlayPetAroundPlayerAni");
    }

    IEnumerator doPlayPetAroundPlayerAni()
    {
        yield return new WaitForSeconds(0.3f);
        aniControl.changeRunAni(1);
    }

    private float runAniTimer = 0;

	void  Update () 
    {
        if (charactorCtrl == null) return;
        aniControl.onSpeedChange(Mathf.FloorToInt(charactorCtrl.currentSpeed));
        
        runAniTimer += Time.deltaTime;

        if(runAniTimer >= changeRunAniTime)
        {
            runAniTimer = 0f;

            int roll = UnityEngine.Random.Range(0, 100);

            if (roll <= changeRunAniProb)
            {
                int index = UnityEngine.Random.Range(1, 3);
                aniControl.changeRunAni(index);
            }
            
        }
	}

    Transform FindChildByName(Transform tr, string childName)
    {
        if (tr.name == childName) return tr;

        Transform ret = null;

        for (int i = 0; i < tr.childCount; i++)
        {
            ret = FindChildByName(tr.GetChild(i), childName);
            if (ret != null) return ret;
        }
        return null;
    }

}
