/*
 * Drives the pet inspection panel: each time it is enabled it reads the selected pet from
 * PetManager, spawns three UI copies of its model (the main interactive one, plus current-stage
 * and next-stage previews), and fills the level, experience, food, buff and evolution widgets.
 * Feeding goes through PetManager, and PlayPetExpChange then animates the experience bar frame by
 * frame in the updateExpAnim coroutine. That animation handles level-ups, the max-level reward and
 * a final full refresh. Evolution spends diamonds or falls back to a purchase whose callback
 * retries it. UpdateData must run before the other refresh methods, because it loads petAttribute
 * and curPetItemVO, which all of them read.
 */
using UnityEngine;
using System.Collections;
using System.IO; 
using System.Xml; 
using System.Xml.Serialization;
using LTAnima;

public class CheckPetUI : MonoBehaviour
{
	const string KEY_NOTE = "K_n_";
    /// <summary>
    /// Panel key passed to UIManager.HidePanel when the panel closes.
    /// </summary>
    public static string Name = "CheckPetPanel";
	/// <summary>
	/// Overwritten in OnEnable, so it refers to the most recently enabled panel.
	/// </summary>
	public static CheckPetUI instance;
	
	public UISprite titleFishSprite;
	public UILabel titleFishNum;

    public UISprite petFragmentSprite;
    public UILabel petFtagmentNum;

	public UILabel petName;
	public UILabel petLevel;
	public UILabel petExp;
	public UISprite expSprite;
			
	public GameObject BtnFeedPet;
	public GameObject BtnEvolve;

	public UISprite feedFishSprite;
	public UILabel feedFishNum;

	public GameObject handToShop;

    public UISprite CallPetSprite;

    public GameObject petTalk;
    public UILabel petTalkLabel;
    /// <summary>
    /// Deserialized from XML on the first enable only and reused on later enables.
    /// </summary>
    private PetTalkText m_PetTalkText;

	public Transform PetContainer;
	public GameObject petModel;
	public GameObject curModel;
	public GameObject newModel;
	public PetAnimsCtrl petAnims;
	public PetModelCtrl petModelCtrl;
	
	public GameObject levelUpParticle;
	public UILabel buffAddLabel;
	public UILabel evolveInfor;

	public GameObject AreaMaxt;
	public GameObject AreaMaxTmp;
	public GameObject AreaNext;

	public UISprite currNameBkg;
	public UISprite nextNameBkg;

	public UILabel currNameLabel;
	public UILabel nextNameLabel;
	public UILabel currDescLabel;
	public UILabel nextDescLabel;

	public Transform currPosition;
	public Transform nextPosition;
	
	public UISprite[] currQuality;
	public UISprite[] nextQuality;

	private PetEvolutionData petEvolutionData;
    public PetAttribute   petAttribute;
	private PetFood petFood;
    
	public Item curPetItemVO;
	/// <summary>
	/// Indexed by evolution level: UpdateEvolveInfo uses m_EvoLevel-1 for the current background
	/// and m_EvoLevel%5 for the next one, so evolution level 5 maps to index 4 and its next wraps
	/// to index 0.
	/// </summary>
	private string[] petSpriteName = { "cw_jinhuabaidi", "cw_jinhualandi", "cw_jinhualvdi", "cw_jinhuazidi", "cw_jinhuachengdi" };

    private bool startOnBoat = false;
	//该字段用于当前离开界面时，更新界面上的宠物年龄图标
	private int startPetAge = 0;
    private bool hasFeeded = false;

    /// <summary>
    /// bMarkable is set true whenever the panel is closed through OnClickReturn and stays true
    /// until resetMarkable is called.
    /// </summary>
    public static bool isMarkable()
    {
        return bMarkable;
    }
    public static void resetMarkable()
    {
        bMarkable = false;
    }
    static bool bMarkable = false;
    /// <summary>
    /// Fill amount added per frame in updateExpAnim, so a full level of bar takes 100 frames.
    /// </summary>
    float fStep = 0.01f;
	/// <summary>
	/// curLevel and curExp are the level and experience last shown; PlayPetExpChange compares fresh
	/// manager values with them to detect gains.
	/// </summary>
	int curLevel;
	int curExp;

	/// <summary>
	/// Level currently displayed during the bar animation, which can lag behind the pet's real
	/// level.
	/// </summary>
	float showLevel;

	/// <summary>
	/// True while updateExpAnim is running; used to restart rather than stack the animation.
	/// </summary>
	bool isUpdateExp;

    Item mPet = null;

    void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so the listener stays active while the
        // panel is merely disabled.
        GameEventDispatcher.addListener("evt_pet_ui_anim_change", OnPetUIAnimChange);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("evt_pet_ui_anim_change", OnPetUIAnimChange);
    }

    private void OnPetUIAnimChange(object sender, GameEvent evt)
    {
        PetUIAnimChangeEvent petAnimEvt = (PetUIAnimChangeEvent)evt;
        // Events whose sender is anything other than this panel's main model are ignored.
        if (sender != petModel) return;

        // Animation states not listed here leave the speech bubble unchanged.
        switch (petAnimEvt.animState)
        {
            case PetAnimState.UIIdle:
            case PetAnimState.UIIdle1:
            case PetAnimState.UIIdle2:
                ShowPetTalk(m_PetTalkText.idle2);
                break;

            case PetAnimState.Hungry:
                ShowPetTalk(m_PetTalkText.hungry2);
                break;

            case PetAnimState.BeTap1:
            case PetAnimState.BeTap2:
                ShowPetTalk(m_PetTalkText.tap2);
                break;

            case PetAnimState.Feed1:
            case PetAnimState.Feed2:
                ShowPetTalk(m_PetTalkText.feed2);
                break;

            case PetAnimState.OnBoat:
                ShowPetTalk(m_PetTalkText.getOnBoat);
                break;

            case PetAnimState.OutBoat:
                ShowPetTalk(m_PetTalkText.getOutBoat);
                break;

            case PetAnimState.LevelUp:
                ShowPetTalk(m_PetTalkText.levelup);
                break;
        }
    }

    public void ShowPetTalk(string[] talks)
    {
        // Stopping by name first means only one bubble timer exists, so a new line always gets its
        // full 2.5 seconds and is not hidden early by an older timer.
        StopCoroutine("PetTalk");
        StartCoroutine("PetTalk", talks);
    }

    IEnumerator PetTalk(string[] talks)
    {
        petTalk.SetActive(true);
        // The scale is shrunk before the tween is rewound so the bubble visibly pops in each time.
        petTalk.transform.localScale = Vector3.one * 0.1f;
        petTalk.GetComponent<TweenScale>().ResetToBeginning();
        petTalk.GetComponent<TweenScale>().PlayForward();
        // Random.Range with int arguments excludes the upper bound, so any line in the array can
        // be picked.
        petTalkLabel.text = talks[Random.Range(0, talks.Length)];
        yield return new WaitForSeconds(2.5f);
        petTalk.SetActive(false);
    }

	void OnEnable()
	{
		instance = this;
        // Cleared first so the bar shows empty if updatePetAtrribute finds no pet item to fill it
        // from.
        expSprite.fillAmount = 0;
        InitPetTalkText();
		// UpdateData has to come first, because it fetches petAttribute and curPetItemVO, which
		// every later call reads.
		UpdateData();
		updatePetAtrribute();
		UpdateFeedBtn();
		UpdateBuffAddLabel();
		updateEvolveTip();
		UpdateEvolveInfo();
	}
	
	public void setPetAnimValid(bool state)
	{
        // Hides the main model and both preview anchors, for example while the store panel is
        // shown over this one.
        PetContainer.gameObject.SetActive(state);
		currPosition.gameObject.SetActive(state);
		nextPosition.gameObject.SetActive(state);
	}

    void InitPetTalkText()
    {
        if (null == m_PetTalkText)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PetTalkText));
            TextAsset textAsset = Resources.Load("data/petTalk", typeof(TextAsset)) as TextAsset;
            MemoryStream stream = new MemoryStream(textAsset.bytes);
            XmlReader reader = new XmlTextReader(stream);
            m_PetTalkText = (PetTalkText)serializer.Deserialize(reader);
        }
    }

	void updatePetAtrribute()
	{
		if( curPetItemVO != null && petAttribute != null )
		{
			petName.text = curPetItemVO.name;
			currNameLabel.text = curPetItemVO.name;
			nextNameLabel.text = curPetItemVO.name;
			petLevel.text = "Lv." + curPetItemVO.Level;
			// m_ExpByLevel is indexed by Level-1 and gives the experience needed in that level, so
			// a level 3 pet reads index 2.
			petExp.text = petAttribute.m_Exp + "/" + petAttribute.m_Config.m_ExpByLevel[curPetItemVO.Level-1];
			curLevel = curPetItemVO.Level;
			curExp = petAttribute.m_Exp;

			// At max level the label shows need/need and the bar is forced full instead of using
			// the stored experience.
			if(curLevel == petAttribute.m_Config.m_MaxLevel)
			{
				petExp.text = petAttribute.m_Config.m_ExpByLevel[curPetItemVO.Level-1] + "/" + petAttribute.m_Config.m_ExpByLevel[curPetItemVO.Level-1];
				expSprite.fillAmount = 1;
			}else
			{
				// Fraction of the current level reached, e.g. 30 of 120 needed gives 0.25.
				expSprite.fillAmount = (float)petAttribute.m_Exp/(float)petAttribute.m_Config.m_ExpByLevel[curPetItemVO.Level-1];
			}

			startOnBoat = petAttribute.m_IsOnBoat;
			startPetAge = petAttribute.m_Age;
			// The call-pet button shows one of two sprites, depending on whether the pet is
			// currently on the boat.
			CallPetSprite.spriteName = petAttribute.m_IsOnBoat ? "cw_jinhua_xiuxi" : "cw_jinhua_zhaohuan";
		}
	}
	
	void updateEvolveTip()
	{
		// Describes the next evolution level; it is hidden once the pet is at evolution level 5 or
		// above.
		evolveInfor.text = PetManager.SharedPetManager().GetPetEvoDescription(petAttribute.m_Config.m_PetId, petAttribute.m_EvoLevel + 1);
		evolveInfor.gameObject.SetActive(petAttribute.m_EvoLevel < 5);
	}

	void UpdateBuffAddLabel()
	{
		// Each text combines the buff description, the bonus fraction scaled to a percentage, the
		// skill description and the cooldown in seconds, for the current level and for the level
		// after it.
		currDescLabel.text = petAttribute.GetBuffDescription()+petAttribute.GetBuffBonus(petAttribute.m_EvoLevel)*100f+"%\n"+petAttribute.GetSkillDescription()+"\n冷却时间"+petAttribute.GetSkillCD(petAttribute.m_EvoLevel)+"秒";
		nextDescLabel.text = petAttribute.GetBuffDescription()+petAttribute.GetBuffBonus(petAttribute.m_EvoLevel+1)*100f+"%\n"+petAttribute.GetSkillDescription()+"\n冷却时间"+petAttribute.GetSkillCD(petAttribute.m_EvoLevel+1)+"秒";
	}
	
	void UpdateFeedBtn()
	{
        int nLevel = curPetItemVO.Level;

        bool bCanEvo = false;
        // Evolution is offered only at levels 5, 10, 15 and 20 when the evolution level equals
        // level/5. For example, level 10 with evolution level 2 shows the evolve button, while
        // level 10 with evolution level 3 shows the feed button.
        if( 5 == nLevel && 1 == petAttribute.m_EvoLevel ||
            10 == nLevel && 2 == petAttribute.m_EvoLevel ||
            15 == nLevel && 3 == petAttribute.m_EvoLevel ||
            20 == nLevel && 4 == petAttribute.m_EvoLevel )
        {
            bCanEvo = true;
        }
        bool isMaxExp = petAttribute.m_Exp == petAttribute.m_Config.m_ExpByLevel[curPetItemVO.Level-1];
        // Above max level is never reached here; at max level both buttons and the experience
        // label are hidden.
        BtnEvolve.SetActive(bCanEvo && nLevel < petAttribute.m_Config.m_MaxLevel);
        BtnFeedPet.SetActive(!bCanEvo && nLevel < petAttribute.m_Config.m_MaxLevel);
		petExp.gameObject.SetActive(nLevel < petAttribute.m_Config.m_MaxLevel);
        // The shop hint appears until the first feed stores the bCheckPetUIMark flag, and only if
        // the server parameter enables it.
        hasFeeded = (1 == PlayerUtils.GetInt("bCheckPetUIMark", 0));
        handToShop.SetActive(!hasFeeded && ServerData.GetBoolParam("PetCheckUI_Shop", false));

        // The food pack depends on the pet and its level; its item supplies the owned count and
        // the icon, and mCount is the amount shown on the feed button.
        FoodPack foodPack = PetManager.SharedPetManager().GetPetFoodPack(petAttribute.m_Config.m_PetId, nLevel);
		petFood = foodPack.mFood;
        titleFishNum.text = " " + PetManager.SharedPetManager().GetItemById(petFood.m_ItemId).Count;
		titleFishSprite.spriteName = PetManager.SharedPetManager().GetItemById(petFood.m_ItemId).spriteName;

        feedFishNum.text = "喂养 " + foodPack.mCount;
		feedFishSprite.spriteName = PetManager.SharedPetManager().GetItemById(petFood.m_ItemId).spriteName;
	}

	void UpdateData()
	{
		// The previous models are destroyed before fresh copies are requested, so refreshes do not
		// pile up models in the containers.
		Destroy(petModel);
        Destroy(curModel);
        Destroy(newModel);

		int curPetId = PetManager.SharedPetManager().GetSelectedPetId();
        petAttribute = PetManager.SharedPetManager().GetPetAttribute(curPetId);
		petEvolutionData = PetManager.SharedPetManager().GetNextPetEvoData(curPetId ,petAttribute.m_EvoLevel);
        // Three separate instances are requested: one interactive model and two static previews
        // for the evolution comparison.
        petModel = PetModelManager.SharedPetModelManager().GetUIPetModel(curPetId);
		curModel = PetModelManager.SharedPetModelManager().GetUIPetModel(curPetId);
        newModel = PetModelManager.SharedPetModelManager().GetUIPetModel(curPetId);
		curPetItemVO = PetManager.SharedPetManager().GetPetItem(curPetId);
		
		if(petModel != null)
		{
			petAnims = petModel.GetComponent<PetAnimsCtrl>();
			petModelCtrl = petModel.GetComponent<PetModelCtrl>();

			// On-boat state is recomputed from the manager's m_OnBoatPetId, overriding whatever
			// the attribute held.
			petAttribute.m_IsOnBoat = PetManager.SharedPetManager().m_OnBoatPetId == PetManager.SharedPetManager().GetSelectedPetId() ? true : false;
			
			petModel.transform.parent = PetContainer;
			petModel.transform.localPosition = Vector3.zero;
			petModel.transform.localRotation = Quaternion.identity;
			petModel.transform.localScale = Vector3.one;
			petModel.SendMessage("UpdatePetModel");
			// Pet item id 34 keeps unit container scale; every other pet is enlarged by 1.5.
			if (curPetItemVO.itemId==34)
            {
                PetContainer.transform.localScale = new Vector3(1, 1, 1);
            }
            else 
            {
                PetContainer.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
		}
		
		if(curModel != null && newModel != null)
		{
			curModel.transform.parent = currPosition;
			curModel.transform.localPosition = Vector3.zero;
			curModel.transform.localRotation = Quaternion.identity;
			curModel.transform.localScale = new Vector3(1,1,1);
			// The right-hand copy is switched to the next evolution stage before it is placed
			// under nextPosition.
			newModel.GetComponent<PetModelCtrl>().ShowNextModel();
			
			newModel.transform.parent = nextPosition;
			newModel.transform.localPosition = Vector3.zero;
			newModel.transform.localRotation = Quaternion.identity;
			newModel.transform.localScale = new Vector3(1,1,1);
		}
	}
	
	void UpdateEvolveInfo()
	{
		// Stars are filled per evolution level. With evolution level 2 and five slots, slots 0 and
		// 1 are filled on both sides, slot 2 is empty now but filled in the next preview, and
		// slots 3 and 4 are empty on both. nextQuality is indexed with currQuality's length.
		for(int i = 0 ; i < currQuality.Length ; i++)
		{
			if( i < petAttribute.m_EvoLevel )
			{
				currQuality[i].spriteName = "sj_shixing";
				nextQuality[i].spriteName = "sj_shixing";
			}else if( i < ( petAttribute.m_EvoLevel + 1 ) && i <= petAttribute.m_Config.m_MaxLevel )
			{
				currQuality[i].spriteName = "sj_kongxing";
				nextQuality[i].spriteName = "sj_shixing";
			}else
			{
				currQuality[i].spriteName = "sj_kongxing";
				nextQuality[i].spriteName = "sj_kongxing";
			}
		}
		
		currNameBkg.spriteName = petSpriteName[petAttribute.m_EvoLevel - 1];
		nextNameBkg.spriteName = petSpriteName[petAttribute.m_EvoLevel % 5];
		currDescLabel.text = petAttribute.GetBuffDescription()+petAttribute.GetBuffBonus(petAttribute.m_EvoLevel)*100f+"%\n"+petAttribute.GetSkillDescription()+"\n冷却时间"+petAttribute.GetSkillCD(petAttribute.m_EvoLevel)+"秒";
		nextDescLabel.text = petAttribute.GetBuffDescription()+petAttribute.GetBuffBonus(petAttribute.m_EvoLevel+1)*100f+"%\n"+petAttribute.GetSkillDescription()+"\n冷却时间"+petAttribute.GetSkillCD(petAttribute.m_EvoLevel+1)+"秒";
		// The full-max area needs evolution level 5 and level 25, the partial-max area needs
		// evolution level 5 below level 25, and the next-stage area needs an evolution level below
		// 5.
		AreaMaxt.gameObject.SetActive(petAttribute.m_EvoLevel == 5 && petAttribute.Level == 25);
		AreaMaxTmp.gameObject.SetActive(petAttribute.m_EvoLevel == 5 && petAttribute.Level < 25);
		AreaNext.gameObject.SetActive(petAttribute.m_EvoLevel < 5);
	}
	
	void PlayPetExpChange()
	{
		// These are the post-feed values; curLevel and curExp still hold what was shown before the
		// feed.
		int targetLevel = curPetItemVO.Level;
		int targetExp = petAttribute.m_Exp;
		
		// The animation target is measured relative to the displayed level: the fraction of the
		// new level plus the number of levels gained. For example, going from level 3 to level 4
		// with 60 of 200 gives 0.3 + 1 = 1.3, so the bar wraps once.
		if( targetLevel > curLevel || targetExp > curExp )
		{
			if( !isUpdateExp )
			{
				showLevel = curLevel;
				StartCoroutine("updateExpAnim" , (float)targetExp/(float)petAttribute.m_Config.m_ExpByLevel[targetLevel-1]+(targetLevel-curLevel));
			}else
			{
				StopCoroutine("updateExpAnim");
				StartCoroutine("updateExpAnim" , (float)targetExp/(float)petAttribute.m_Config.m_ExpByLevel[targetLevel-1]+(targetLevel-showLevel));
			}
		}
		
		// The snapshots are updated even when nothing was gained, so the next feed compares
		// against these values.
		curExp = targetExp;
		curLevel = targetLevel;
	}
	
	void StopPlayPetExpChange()
	{
		if( isUpdateExp )
		{
			// Clears the running flag, then rebuilds every widget from manager data.
			isUpdateExp = !isUpdateExp;
			UpdateData();
			updatePetAtrribute();
			UpdateFeedBtn();
			UpdateBuffAddLabel();
			UpdateEvolveInfo();
			updateEvolveTip();
		}
	}
	
	IEnumerator updateExpAnim(float target)
	{
        // The food count is refreshed first because the feed has just consumed items.
        titleFishNum.text = " " + PetManager.SharedPetManager().GetItemById(petFood.m_ItemId).Count;
        
		isUpdateExp = true;
		float value = expSprite.fillAmount;
		float animValue = value;
		// value climbs from the current fill toward the target in fStep increments, one per frame;
		// the bar shows value % 1, so each whole number crossed wraps it back to empty.
		while(value < target)
		{
			value += fStep;
			// On overshoot, animValue gains only the remainder. A target of exactly 1 forces
			// animValue to 1 so the level-up branch still fires.
			if(value > target)
			{
				if(target == 1)
				{
					animValue = 1f;
				}else
				{
					animValue += target - ( value - fStep );
				}
				value = target;
			}else
			{
				animValue += fStep;
			}
			expSprite.fillAmount = value % 1;
			
			// animValue tracks progress within the displayed level, and each time it reaches 1
			// counts as one level-up for sound, label and particle.
			if(animValue >= 1f)
			{
                GameObject.Find("PetChoosePanel(Clone)").SendMessage("PlayPetLevelupSound");
				animValue --;
				showLevel ++;
				
				// showLevel is clamped to the real level so the label never runs ahead of the pet.
				if(showLevel > curPetItemVO.Level)
				{
					showLevel = curPetItemVO.Level;
					expSprite.fillAmount = 1;
				}
				
				petLevel.text = "Lv." + showLevel;
				petExp.text = petAttribute.m_Exp + "/" + petAttribute.m_Config.m_ExpByLevel[(int)showLevel-1];
				OnPetLevelUp();
				// On reaching max level, the panel refreshes fully and grants 5 of each of the two
				// food items. Stopping by name from inside halts this coroutine at its next yield,
				// so the refresh after the loop does not run a second time.
				if(showLevel == petAttribute.m_Config.m_MaxLevel)
				{
                    petExp.text = petAttribute.m_Config.m_ExpByLevel[petAttribute.m_Config.m_MaxLevel - 1] + "/" + petAttribute.m_Config.m_ExpByLevel[petAttribute.m_Config.m_MaxLevel - 1];
					expSprite.fillAmount = 1;
					petModelCtrl.UpdatePetModel(false);
					petExp.text = petAttribute.m_Exp + "/" + petAttribute.m_Config.m_ExpByLevel[curPetItemVO.Level-1];
					UpdateData();
					updatePetAtrribute();
					UpdateFeedBtn();
					UpdateBuffAddLabel();
					UpdateEvolveInfo();
					updateEvolveTip();

                    ItemManager.instance.AddItem(ItemID.FOOD_YUWEI_COMMON, 5);
                    ItemManager.instance.AddItem(ItemID.FOOD_YUWEI_SPECIAL, 5);

                    GameObject.Find("PetChoosePanel(Clone)").SendMessage("ShowTipGetReward");

					isUpdateExp = false;
					StopCoroutine("updateExpAnim");
				}
			}
			
			// Waits one frame per step.
			yield return 1;
		}
		// Normal completion: the flag is cleared and every widget is rebuilt from manager data.
		isUpdateExp = false;
        
        UpdateData();
        updatePetAtrribute();
        UpdateFeedBtn();
        UpdateBuffAddLabel();
        UpdateEvolveInfo();
        updateEvolveTip();
	}

	void OnPetLevelUp()
	{
		CreateLevelupParticle();
		petAnims.PlayLevelUp();
	}
	
	void CreateLevelupParticle()
	{
		// An existing particle is found by its clone name and removed, so only one effect exists
		// at a time.
		GameObject particle = GameObject.Find("PetLevelup(Clone)");
		if(null!=particle)
		{
			Destroy(particle);
		}
        GameObject particleCreator = (GameObject)Instantiate(levelUpParticle);
		particleCreator.transform.position = this.transform.position + new Vector3(0f,-0.09f,-0.5f);
	}
    private void OnClose()
    {
        OnClickReturn();
    }
    public void OnClickReturn()
    {
        bMarkable = true;
        petTalk.SetActive(false);
		// Each event is dispatched only when the matching snapshot from opening differs from the
		// live value.
		if(startOnBoat != petAttribute.m_IsOnBoat)
		{
			GameEventDispatcher.dispatcherEvent(this, new ChangeShowPetEvent());
		}

		//校验，如果宠物年龄发生了变化，那么需要更新当前宠物外形
		if(startPetAge != petAttribute.m_Age)
		{
			GameEventDispatcher.dispatcherEvent(this, new PetAgeChangeEvent(PetManager.SharedPetManager().GetSelectedPetId()));
		}
        // The choose panel is refreshed only if it exists, and the message tolerates a missing
        // receiver.
        if (GameObject.Find("PetChoosePanel(Clone)") != null)
        {
            GameObject.Find("PetChoosePanel(Clone)").SendMessage("RefreshPet", SendMessageOptions.DontRequireReceiver);
        }
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnClickViewFood()
    {
        UIManager.instance.ShowPanel(PetFoodUI.Name, 3000);
    }

    public void OnClickBuyDiamond()
    {
        setPetAnimValid(false);
        UIManager.instance.ShowPanel("StorePanel", 0);
    }

    public void OnClickPetAction()
    {
        if (null != petAnims)
            petAnims.PlayTap();
    }

    public void OnClickCallPet()
    {
        // The pet is toggled directly when no pet is on the boat (negative id) or the selected pet
        // is the one on it; otherwise a confirmation panel is shown first.
        if (PetManager.SharedPetManager().m_OnBoatPetId < 0 || 
            PetManager.SharedPetManager().m_OnBoatPetId == PetManager.SharedPetManager().GetSelectedPetId())
        {
            ChangeShowPet();
        }
        else
        {
            UIManager.instance.ShowPanel(ConfirmChangeShowPetUI.Name, 3000);
        }
    }

    public void ChangeShowPet()
    {
        // Toggles the on-boat state and keeps the manager's m_OnBoatPetId in step, using -1 for no
        // pet.
        if (petAttribute.m_IsOnBoat)
        {
            CallPetSprite.spriteName = "cw_jinhua_zhaohuan";
            petAttribute.m_IsOnBoat = false;
            petAnims.PlayOutBoat();
            PetManager.SharedPetManager().m_OnBoatPetId = -1;
        }
        else
        {
            CallPetSprite.spriteName = "cw_jinhua_xiuxi";
            petAttribute.m_IsOnBoat = true;
            petAnims.PlayOnBoat();
            PetManager.SharedPetManager().m_OnBoatPetId = PetManager.SharedPetManager().GetSelectedPetId();
        }
    }

    public void OnClickEvolve()
    {
        // 宠物进化
        GameSrvCtl.DoSuperViseBtn(SuperVisor.PetChooseUI_Evolve);

        int nPetId = PetManager.SharedPetManager().GetSelectedPetId();
        mPet = PetManager.SharedPetManager().GetPetItem(nPetId);

        // The pay intent is logged before the diamond check, so it is recorded even when the
        // purchase path follows.
        LogSender.SaveIntentPayInfo(PayReason.PET_EVOLVE, mPet.itemId, mPet.Level, 1, PayPos.PET_UP_GRADE, "Evolve pet");

        // UseItem succeeds only if 20 diamonds can be spent.
        if (ItemManager.instance.UseItem(ItemID.NUMBER_DIAMOND, 20))
        {
            if (GameObject.Find("PetChoosePanel(Clone)") != null)
            {
                GameObject.Find("PetChoosePanel(Clone)").SendMessage("PlayPetEvolvedSound");
            }
            PetManager.SharedPetManager().PetEvolve(nPetId, EvoMode.Advanced);

            // UpdateEvolveInfo also rewrites both description labels, which covers the buff text
            // here.
            UpdateData();
		    updateEvolveTip();
		    UpdateFeedBtn();
		    UpdateEvolveInfo();

            // The component is fetched from the model just rebuilt by UpdateData.
            PetAnimsCtrl petAnims = petModel.GetComponent<PetAnimsCtrl>();
            petAnims.PlayLevelUp();
        }
        else
        {
            //不足宝石时直接到宝石购买界面
            PaymentManager.instance.StartBuyItem(-1, 1, 70, PayResult);
        }
    }

    void PayResult(bool isPayOk, int cid, int num)
    {
        // A successful purchase re-enters OnClickEvolve, which checks the diamond balance again.
        if (isPayOk)
        {
            OnClickEvolve();
        }
    }

	public void OnClickFeedPet()
	{
        GameSrvCtl.DoSuperViseBtn(SuperVisor.PetChooseUI_UpGrade);
		
        // The first feed persists the flag so the shop hint stays hidden on later opens.
        if (!hasFeeded)
        {
            hasFeeded = true;
            PlayerUtils.Save("bCheckPetUIMark", 1);
            handToShop.SetActive(false);
        }
		FeedResult feedResult = PetManager.SharedPetManager().FeedCurrentPet();

        if (FeedResult.Success == feedResult)
        {
            if (null != petAnims)
            {
                petAnims.PlayFeed();
            }
            int nPetId = PetManager.SharedPetManager().GetSelectedPetId();
            // The attribute is reloaded so PlayPetExpChange reads the post-feed experience.
            petAttribute = PetManager.SharedPetManager().GetPetAttribute(nPetId);
            PlayPetExpChange();
        }
        else if (FeedResult.ReachToMaxLevel == feedResult)
        {
            Debug.Log("[CheckPetUI.OnFeed] pet reached max level");
        }
        else if (FeedResult.InsufficientFood == feedResult)
        {
            UIManager.instance.ShowPanel(BuyPetFoodUI.Name, 3000);
            // The buy-food panel is initialised with a value derived from the current food item's
            // id.
            UIManager.instance.GetPanel(BuyPetFoodUI.Name).SendMessage("Init", PetManager.SharedPetManager().GetPetFoodPack(petAttribute.m_Config.m_PetId, curPetItemVO.Level).mFood.m_ItemId - 71);
        }
        else if (FeedResult.EvoLimited == feedResult)
        {
            // A pet stopped at an evolution threshold gets the evolve tip instead of food.
            EvolveTipUI.Show(EvoleType.Evolue_Normal, curPetItemVO.Level, petAttribute.m_Config.m_PetId, 3000);
        }
	}
 
}
