/*
 * Drives the role selection panel, a singleton MonoBehaviour. The player cycles through roles with
 * the keyboard, a horizontal swipe or buttons, and sees each role's level, attributes, lock state
 * and unlock price before launching the game mode held in LTUIInterface. Show opens the panel,
 * picks the role page, advances the saved tutorial step and starts the gift-pack countdown.
 * ShowPage and SetChoiceRole store the current role with its Item and attributes, and
 * UpdateRoleModel refreshes the scene model and every dependent widget from them. Role ids run
 * from 100 upward, so widget indices and scene calls subtract 100. Item, upgrade and mail
 * listeners registered in Start keep the page in sync until OnDestroy removes them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RolesUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake; the static Show, and handlers that call instance.setBtnBreathe, reach the
	/// panel through it.
	/// </summary>
	public static RolesUI instance  = null;
	public const string Name        = "RolesPanel";
	private bool isTutorial         = false;
	/// <summary>
	/// Counts Show calls and stops at 5; TryToOpenGifUI compares it with 1.
	/// </summary>
	private int enterUITime			= 0;
	public float fGifUIDelay;
	/// <summary>
	/// Static, so it outlives this component. SetChoiceRole writes every role shown, locked or not,
	/// and Show reopens it when the pet manager's isForMi flag is set. -1 means no role has been
	/// shown yet.
	/// </summary>
	private static int __nLastUsableRoleID = -1;

	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// Screen position where the current swipe started; Vector2.zero means no start point is
	/// recorded.
	/// </summary>
	Vector2 mouse = Vector2.zero;
	/// <summary>
	/// Reference axis for the swipe test: its dot product with the normalized swipe direction is
	/// the cosine of the angle from vertical.
	/// </summary>
	Vector2 mouseUp = Vector2.up;
	/// <summary>
	/// Limit on that cosine. A swipe counts only when the cosine lies strictly between -0.6 and
	/// 0.6, which keeps it within about 37 degrees of horizontal.
	/// </summary>
	float angleValue = 0.6f;
	/// <summary>
	/// Minimum horizontal travel, in screen pixels, before a swipe changes role.
	/// </summary>
	float length = 20.0f;
	/// <summary>
	/// Cleared after a swipe fires, so one touch changes role only once; it is set again when every
	/// finger lifts.
	/// </summary>
	bool active = true;
	/// <summary>
	/// Becomes true only when the tracked touch is seen in its Began phase, so a touch that was
	/// already moving when the panel came on top is ignored.
	/// </summary>
	private bool startTouch = false;

	/// <summary>
	/// True while the boss dialog chain started by StartBossGame runs; ShowDialogBigHeadFinish
	/// clears it and isPKBossGuiding reports it.
	/// </summary>
	bool isPKBossGuideStatus = false;
	/// <summary>
	/// Runs only while this panel is on top. A and D step through roles, and a single-finger
	/// horizontal swipe steps once per touch: a swipe to the left selects the next role, a swipe to
	/// the right the previous one.
	/// </summary>
	void Update()
	{
		//如果不是主界面，不继续执行
		if (UIManager.instance.GetTopPanel() != this.gameObject)
		{
			// Dropping the start point means a swipe cannot carry over from time spent under
			// another panel.
			mouse = Vector2.zero;
			return;
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			OnClickPrevRole();
		}
		else if (Input.GetKeyDown(KeyCode.D))
		{
			OnClickNextRole();
		}
		int count = Input.touchCount;
		if(count == 0)
		{
			// No fingers down: re-arm swipe detection for the next touch.
			mouse = Vector2.zero;
			active = true;
			startTouch =false;;
		}
		else if(count == 1 && active)
		{  
			Touch touch = Input.GetTouch(0);
			if(!startTouch)
			{
				if(touch.phase == TouchPhase.Began)
					startTouch = true;
				else
				{
					startTouch = false;
					return;
				}
			}

			// Distance is always measured from the first recorded position, not from the previous
			// frame. Example: a start at x=300 and a finger at x=275 with little vertical movement
			// give 25 ≥ 20, so the next role is selected.
			if(mouse != Vector2.zero)
			{
				Vector2 rpos = touch.position;
				var angle = Vector2.Dot(mouseUp, (rpos - mouse).normalized);
				if(angle > -angleValue && angle < angleValue)
				{
					if(mouse.x - rpos.x >= length)
					{
						Debug.Log("left!!!!!" + (mouse.x - rpos.x));
						OnClickNextRole();
					// Blocks further swipes until all fingers lift.
					active = false;
						return;
					}
					else if(rpos.x - mouse.x >= length)
					{
						Debug.Log("right!!!!!" + (rpos.x - mouse.x));
						OnClickPrevRole();
					active = false;
					}
					else
					{

					}
				}
				else
				{

				}
			}
			else
			{
				// The first frame with an accepted touch records the start point.
				mouse = touch.position;
			}
		}
	}
	/**this is for tutorial part,temporarily;
	*/
	public static void Show(int roleId = -1, int depth = 0, int srcUIType = 0 /* not from a gif ui */)
	{
		// ShowPanel runs before instance is read. When the static last role is set and isForMi is
		// true, that role is shown and roleId is ignored. Otherwise roleId goes to ShowPage, where
		// -1 means the role selected in LTUIInterface. srcUIType is not read here.
		UIManager.instance.ShowPanel(Name, depth);
		if (instance.enterUITime < 5)
			instance.enterUITime++;

		if (-1 != __nLastUsableRoleID && PetManager.SharedPetManager().isForMi) {
			instance.ShowPage(__nLastUsableRoleID);
		} else {
			instance.ShowPage(roleId);
		}

		// Advances the saved tutorial step on even values: 0→1, 2→3, 4→5. Together with
		// OnClickStartGame (1→2), OnClickUpgrade (3→4), OnClickChoosePet (5→6) and
		// OnClickAdventure (6→7) this walks the guide. setBtnBreathe shows a hand for steps 1, 3,
		// 5 and 6.
		int guideStep = MsgSaveManager.getInt (MsgSaveTag.nRoleUIGuideStep);
		if (0 == guideStep)
		{
			MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 1);
		}
		else if (2 == guideStep)
		{
			MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 3);
		}
		else if (4 == guideStep)
		{
			MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 5);
		}
		instance.setBtnBreathe(true);

		Debug.Log("----------------RoleUI_Pet Bool-Mark = " + (ServerData.GetBoolParam(GameSrvCtl.strRoleUI_Pet, false) ? "true" : "false"));

        //--------------------------------------
		//初始化大礼包展现及倒计时数字
		instance.bShowLibao = false;
		// bShowLibao is cleared first, so a running countdown loop stops updating until
		// ShowGifBoxBtnAndCDTime decides again.
		instance.ShowGifBoxBtnAndCDTime();
	}

	//--------------------------------------------------------
	//判断是否要展现界面
	//
	private void TryToOpenGifUI(int srcUIType)
	{
		float delayTime_Seconds = 0f;
		if (1 == enterUITime) {
			delayTime_Seconds = 0f;
		}
		// && binds tighter than ||, so srcUIType 1 always passes and 2 passes only when the saved
		// enter-game count is above 1. Any other value opens nothing.
		if (
		    1 == srcUIType
		    ||
		    2 == srcUIType
		    &&
		    MsgSaveManager.getInt(MsgSaveTag.nEnterGameTime) > 1)
		{
			int GifUIType = 0;
			int RandomValue = 0;
			// bPet means fewer than 5 pets are owned, bDad means the bHasRole3 flag is 0, and bM
			// means the mum pack is not bought. Each true flag makes its pack a candidate.
			bool bPet = MsgSaveManager.getInt(MsgSaveTag.nPetOwnNum) < 5;
			bool bDad = MsgSaveManager.getInt(MsgSaveTag.bHasRole3) == 0;
			bool bM = MsgSaveManager.getInt(MsgSaveTag.bHasBoughtMumLibao) == 0;
			
			// Mum pack already bought: choose between the pet and dad packs, at random when both
			// apply. When neither applies, no panel opens.
			if (!bM)
			{
				LibaoType[] eArr = {LibaoType.petLibao, LibaoType.dadLibao};
				if (bPet && bDad)
				{
					// Random.Range with ints excludes the upper bound, so the value is 500–999. %
					// 2 then gives index 0 or 1, each for 250 of the 500 values.
					RandomValue = UnityEngine.Random.Range(500, 1000) % 2;
					UIManager.instance.ShowPanel("GifPanel");
					GifUI.instance.showByType(eArr[RandomValue], null, 0, 0, 0, delayTime_Seconds);
				}
				else if (bPet)
				{
					UIManager.instance.ShowPanel("GifPanel");
					GifUI.instance.showByType(eArr[0], null, 0, 0, 0, delayTime_Seconds);
				}
				else if (bDad)
				{
					UIManager.instance.ShowPanel("GifPanel");
					GifUI.instance.showByType(eArr[1], null, 0, 0, 0, delayTime_Seconds);
				}
			}
			else
			{
				if (bPet && bDad)
				{
					// The 500 values % 3 give 0 for 167, 1 for 166 and 2 for 167. Example: 731 % 3
					// = 2 picks the dad pack.
					RandomValue = UnityEngine.Random.Range(500, 1000) % 3;
					LibaoType[] eArr = {LibaoType.mumLibao, LibaoType.petLibao, LibaoType.dadLibao};
					UIManager.instance.ShowPanel("GifPanel");
					GifUI.instance.showByType(eArr[RandomValue], null, 0, 0, 0, delayTime_Seconds);
				}
				else if (bPet)
				{
					RandomValue = UnityEngine.Random.Range(500, 1000) % 2;
					LibaoType[] eArr = {LibaoType.mumLibao, LibaoType.petLibao};
					UIManager.instance.ShowPanel("GifPanel");
					GifUI.instance.showByType(eArr[RandomValue], null, 0, 0, 0, delayTime_Seconds);
				}
				else if (bDad)
				{
					RandomValue = UnityEngine.Random.Range(500, 1000) % 2;
					LibaoType[] eArr = {LibaoType.mumLibao, LibaoType.dadLibao};
					UIManager.instance.ShowPanel("GifPanel");
					GifUI.instance.showByType(eArr[RandomValue], null, 0, 0, 0, delayTime_Seconds);
				}
				else
				{
					// Mum pack not bought and no other candidate: the mum pack is the only choice.
					UIManager.instance.ShowPanel("GifPanel");
					GifUI.instance.showByType(LibaoType.mumLibao, null, 0, 0, 0, delayTime_Seconds);
				}
			}
		}
	}

	/// <summary>
	/// Gates the countdown loop. aimSeconds is the deadline and curSeconds the latest reading, both
	/// in whole seconds.
	/// </summary>
	private bool bShowLibao;
	private long aimSeconds;
	private long curSeconds;

	//展现礼包方面的按钮信息
	private void ShowGifBoxBtnAndCDTime()
	{
		// The saved string holds the deadline itself, in seconds, not the first visit time.
		string dateFirst = MsgSaveManager.getString(MsgSaveTag.sDateOfEnterGameFirst);
		// Ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole seconds since
		// DateTime.MinValue, in local time.
		curSeconds = System.DateTime.Now.Ticks/10000000;
		if ("" == dateFirst)
		{
			//这种情况认为第一次进入
			aimSeconds = curSeconds + 172800;
			MsgSaveManager.save(MsgSaveTag.sDateOfEnterGameFirst, "" + aimSeconds);
		}
		else
		{
			//这种情况认为不是第一次进入
			aimSeconds = long.Parse(dateFirst);
		}
		// The button shows until the reward pack is bought; the countdown also needs the deadline
		// still ahead.
		bShowLibao = (0 == MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao));
		BtnRwdLibao.gameObject.SetActive(bShowLibao);
		if (
		    bShowLibao
		    &&
		    curSeconds < aimSeconds
		    )
		{
			LabelTimeCount.gameObject.SetActive(true);
			// Started by name. The loop never exits on its own; it only stops updating once
			// bShowLibao is false.
			StartCoroutine("ShowCountdown");
		}
		else
		{
			LabelTimeCount.gameObject.SetActive(false);	
		}
	}
	//隐藏礼包方面的按钮信息
	public void ClearGifBtnAndCDTime()
	{
		// Clearing the flag also stops ShowCountdown from touching the label.
		bShowLibao = false;
		BtnRwdLibao.gameObject.SetActive(false);	
	}

	//展现倒计时数字
	private IEnumerator ShowCountdown()
	{
		// Ticks every half second while the component is active.
		while (true)
		{
			if (this.bShowLibao)
			{
				curSeconds = System.DateTime.Now.Ticks/10000000;
				if (curSeconds < aimSeconds)
				{
					string temp = "";
					// Formats the remaining seconds as HH:MM:SS with zero padding; hours do not
					// wrap at 24. Example: 3725 gives seconds 05, then 62 minutes leave 02, then
					// hour 01, so "01:02:05". A fresh 172800 gives "48:00:00".
					long longTemp = aimSeconds - curSeconds;
					temp = (longTemp%60 < 10) ? ("0"+ longTemp%60) : ("" + longTemp%60);
					longTemp = longTemp/60;
					temp = ((longTemp%60 < 10) ? ("0" + longTemp%60) : ("" + longTemp%60)) + ":" + temp;
					longTemp = longTemp/60;
					temp = ((longTemp < 10) ? ("0" + longTemp) : ("" + longTemp)) + ":" + temp;
					LabelTimeCount.text = temp;
				}
				else
				{
					// Deadline passed: the label is hidden and updates stop, but the button stays.
					LabelTimeCount.gameObject.SetActive(false);
					this.bShowLibao = false;
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	/**
	this is for tutorial part,temporarily;
	*/
	public void setBtnBreathe(bool state = true)
	{
		// Each hand hint shows only when state is true and the saved step matches its button:
		// start 1, upgrade 3, pet 5, adventure 6. Passing false hides every hand and stops the
		// start button's scale tween. The null checks allow hands that are not assigned.
		int guideStep = MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep);
		if (null != handBtnStart) {
			handBtnStart.SetActive(state && ((1 == guideStep) ? true : false));
		}
		if (null != handBtnUpGrade) {
			handBtnUpGrade.SetActive(state && ((3 == guideStep) ? true : false));
		}
		if (null != handBtnPet) {
			handBtnPet.SetActive(state && ((5 == guideStep) ? true : false));
		}
		if (null != handBtnMaoXian) {
			handBtnMaoXian.SetActive(state && ((6 == guideStep) ? true : false));
		}
		if (null != btnStartGame) {
			btnStartGame.GetComponent<TweenScale>().enabled = state;
		}
	}
	
	public static void Hide(bool destroy = false)
	{
		UIManager.instance.HidePanel(Name, destroy);
	}

	public void RefreshPage(Dictionary<string, string> param)
	{
		// Falls back to role 100 when there is no "roleId" key. If the value does not parse,
		// TryParse sets roleId to 0, and ShowPage turns 0 into 100 as well.
		Debug.Log("ssssssss  " + param.Count);
		int roleId = 100;
		if (param.ContainsKey("roleId"))
		{
			int.TryParse(param["roleId"], out roleId);
		}
		ShowPage(roleId);
	}

	private void ShowPage(int roleId)
	{
		// Negative ids mean the role selected in LTUIInterface. Ids below 100 are shifted into the
		// 100-based range, so 2 becomes 102.
		curRoleId = (roleId < 0) ? LTUIInterface.instance.GetSelectedRoleId() : roleId;
		Debug.Log("RolesUI--ShowPage:" + roleId);
		if (curRoleId < 100)
		{
			curRoleId += 100;
		}
		// SetChoiceRole must run last, because it loads the mRole and roleAttr that the update
		// methods read.
		PageButtonController.SetSpriteImage(spBuyBtn, PageButtonController.UNLOCK_IMAGE_NAME, PageButtonController.BUY_IMAGE_NAME, false);
		RefreshMessage();
		RefreshCurrency();
		SetChoiceRole(curRoleId);
	}
	
	/// <summary>
	/// Role count from LTUIInterface; valid role ids run from 100 to 100 + RolesNum - 1.
	/// </summary>
	int RolesNum;
	public GameObject[] roles;
	public UISprite spBuyBtn;
	public UILabel CommCoinNum_Label;
	public UILabel commDiamondNum_Label;
	
	public UIButton btnStart;
	public UIButton btnBuyRole;
	public UIButton btnAlterRide;
	public UIButton btnChoosePet;
	public UIButton btnUpgrade;
	public UIButton btnUpgradeMax;
	public UILabel upgradeMaxPrice;
	public GameObject upgradeNumObj;
	public UILabel upgradeNumLabel;
	
	public UILabel attrSkill_Label;
	public UISprite attrRoleName1;
	public UISprite attrRoleName2;
	public UILabel attrRoleDesc;
	public UILabel attrRoleLevel;
	public UISprite[] attrRoleIndex;
	public GameObject roleBuyArea;
	public GameObject roleBuyUseMoney;
	public GameObject roleBuyUseFragment;
	public UILabel roleBuyPriceUseMoney;
	public UILabel roleBuyPriceUseFragment;
	public UISprite roleBuyIconUseMoney;
	public UISprite roleBuyIconUseFragment;
	public UILabel roleBuyFramgentOr;
	
	public StartSceneCtrl sceneCtrl;
	
	public UILabel propLabel;
	public UILabel jinbiLabel;
	
	

	private StartSceneCtrl GetSceneCtrl()
	{
		// Lazily finds the object named "Start" and caches its StartSceneCtrl. It returns null
		// while no such object exists, so the callers here check the result.
		if(null == sceneCtrl)
		{
			GameObject obj = GameObject.Find("Start");
			if(obj != null)
			{
				sceneCtrl = obj.GetComponent<StartSceneCtrl>();	
			}
		}
		return sceneCtrl;
	}
	
	/// <summary>
	/// Last shown role that the player owns; starts at 100.
	/// </summary>
	public int curFreeRoleId;
	public int curRoleId;
	/// <summary>
	/// Item and attributes of the shown role, loaded together in SetChoiceRole. The update methods
	/// read them without null checks.
	/// </summary>
	private Item mRole;
	private RoleAttr roleAttr;
	void Start()
	{
		enterUITime = 0;

		curFreeRoleId = 100;
		
		RolesNum = LTUIInterface.instance.GetRolesNum ();
		// With the PlayerPrefs default of 1, the flag counts as on until 0 is saved.
		isTutorial = (PlayerPrefs.GetInt("IsTutorial", 1) == 1);

		// The three listeners match those removed in OnDestroy; the same method groups must be
		// passed for removal to match.
		GameEventDispatcher.addListener ("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.addListener ("ItemCountChangeEvent", OnRoleUnlockEvent);
		GameEventDispatcher.addListener("OnMailCountChangeEvent", OnMessageCountChange);
		// Updates only the scene model, without the widgets that read mRole.
		UpdateRoleModelOnly();
	}
	
	void OnDestroy()
	{
		GameEventDispatcher.removeListener ("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.removeListener ("ItemCountChangeEvent", OnRoleUnlockEvent);
		GameEventDispatcher.removeListener("OnMailCountChangeEvent", OnMessageCountChange);
	}

	void OnEnable()
	{
		ShowGiftsBoxManager.Instance.TryShow(GiftPushPageId.选人界面);
	}

	void UpdateBtnStatus()
	{
		// A role is owned when Count > 0. Buy shows for unowned roles and upgrade for owned ones.
		// Max upgrade and the remaining-level counter show only below level 5, so level 2 shows
		// "3".
		bool unlock = mRole.Count > 0;
		int level = mRole.Level;
		
		btnBuyRole.gameObject.SetActive(!unlock);
		btnUpgrade.gameObject.SetActive(unlock);
		btnUpgradeMax.gameObject.SetActive(unlock && level < 5);

        // One of the two max-upgrade layouts shows, chosen by the SDK's IsCU check. The price
        // label also needs the server switch.
        layMaxLTYes.SetActive(btnUpgradeMax.active && AldeniaManager.instance.aldeniaSDK.IsCU());
        layMaxLTNot.SetActive(btnUpgradeMax.active && !AldeniaManager.instance.aldeniaSDK.IsCU());
        upgradeMaxPrice.gameObject.SetActive(GameSrvCtl.is_1_5_open() && btnUpgradeMax.active);

		upgradeNumLabel.gameObject.SetActive(unlock && level < 5);
		upgradeNumObj.SetActive(level < 5);
		upgradeNumLabel.text = (5 - level).ToString();
	}
	
	void Flush()
	{
		RefreshMessage();
	}
	
	void RefreshMessage()
    {
        Debug.Log("RefreshMessage - Cur-Mail-Count:" + curMessageCount);
    }
	public void PlayRoleMusic()
	{		
		MusicManager.instance.PlayerRoleSound(curRoleId);
	}

	//设置当前角色
	private void SetChoiceRole(int roleId)
	{
		// Loads the role's Item and attributes. The role becomes the last free role only when
		// owned, but goes into the static last-role field even when locked; UpdateRoleModel then
		// refreshes everything.
		this.curRoleId = roleId;
		mRole = ItemManager.instance.GetItem(roleId);

		roleAttr = RoleManager.instance.getRoleAttr(roleId);
		if (null != mRole && mRole.Count > 0)
		{
			curFreeRoleId = roleId;
		}
		__nLastUsableRoleID = roleId;
		UpdateRoleModel();
	}

	//刷新角色和金币钻石
	private void RefreshCurrency()
	{
		this.CommCoinNum_Label.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
		this.commDiamondNum_Label.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
	}
	
	//刷新角色购买相关信息
	void UpdateRoleBuyInfo()
	{
		// Only locked roles show the buy area. The price comes from the pay config named by the
		// role's unlockPayConfigId.
		roleBuyArea.SetActive(mRole != null && !(mRole.Count > 0));
		if (mRole != null && !(mRole.Count > 0))
		{
			RoleAttr now_roleAttr = RoleManager.instance.getRoleAttr(mRole.itemId);
			PayConfigItem cfgItem = PayConfigManager.getPayConfig(now_roleAttr.unlockPayConfigId);
			if (null != cfgItem)
			{
				roleBuyUseMoney.SetActive(true);
				roleBuyFramgentOr.gameObject.SetActive(true);
				roleBuyUseFragment.SetActive(cfgItem.buyInFragmentId > 0);
				if (cfgItem.buyInFragmentId > 0)
				{
					
					Item a = ItemManager.instance.GetItem(cfgItem.buyInFragmentId);
					roleBuyIconUseFragment.spriteName = a.spriteName;
					// Shows owned fragments against fragments required, e.g. "3/10".
					roleBuyPriceUseFragment.text = a.Count + "/" + cfgItem.priceInFragment;//本身拥有的碎片数量/换取角色所需要的碎片数量
				}
				
				// The price uses the first positive currency: coin, then diamond, then money (no
				// icon, yuan suffix). Example: coin 0 and diamond 30 show the diamond icon and
				// "30".
				if (cfgItem.priceInCoin > 0)
				{
					roleBuyIconUseMoney.gameObject.SetActive(true);
					roleBuyIconUseMoney.spriteName = "xr_jinbi";
					roleBuyPriceUseMoney.text = cfgItem.priceInCoin.ToString ();
				}
				else if (cfgItem.priceInDiamond > 0)
				{
					roleBuyIconUseMoney.gameObject.SetActive(true);
					roleBuyIconUseMoney.spriteName = "xr_zuanshi";
					roleBuyPriceUseMoney.text = cfgItem.priceInDiamond.ToString();
				}
				else if (cfgItem.priceInMoney > 0)
				{
					roleBuyIconUseMoney.gameObject.SetActive(false);
					roleBuyPriceUseMoney.text = cfgItem.priceInMoney + " 元";
				}
				else
				{
					// No price in any currency: with a fragment id, only the fragment option
					// remains, so the money part and its "or" label are hidden. Without one, the
					// role is shown as free.
					if (cfgItem.buyInFragmentId > 0)
					{
						roleBuyFramgentOr.gameObject.SetActive(false);
						roleBuyUseMoney.SetActive(false);
					}
					else
					{
						roleBuyIconUseMoney.gameObject.SetActive(false);
						roleBuyPriceUseMoney.text = "免费购买";
					}
				}
			}
			else
			{
				Debug.Log("获取等级价格配置出错");
			}
		}
	}
	
	void UpdateRoleInfo()
	{
		jinbiLabel.gameObject.SetActive(true);
		propLabel.gameObject.SetActive(true);
		// Ids 100 and 101 use the first name sprite and 102–104 the second, clearing the other.
		// Any other id leaves both sprites as they were.
		switch(curRoleId)
		{
			case 100:attrRoleName1.spriteName = "xr_wenzi_erzi";attrRoleName2.spriteName = "";break;
			case 101:attrRoleName1.spriteName = "xr_wenzi_dongzhuang";attrRoleName2.spriteName = "";break;
			case 102:attrRoleName1.spriteName = "";attrRoleName2.spriteName = "xr_wenzi_xinnianzhuang";break;
			case 103:attrRoleName1.spriteName = "";attrRoleName2.spriteName = "xr_wenzi_feixingyuan";break;
			case 104:attrRoleName1.spriteName = "";attrRoleName2.spriteName = "xr_wenzi_yuhangyuan";break;
		}
		attrSkill_Label.text = roleAttr.skill;
		attrRoleLevel.text = "LV." + mRole.Level;
		//显示文字说明或者属性加成
		if (mRole.Count > 0 && mRole.Level > 1)
		{
			attrRoleDesc.gameObject.SetActive(false);
		}
		else
		{
			attrRoleDesc.gameObject.SetActive(true);
			attrRoleDesc.text = mRole.description;
		}
		
		string attrStr = "";
		// Picks the attribute string for levels 1–5; other levels leave it empty. A non-empty
		// string is split on commas and needs at least two parts. An empty second part shows the
		// first part as the description; otherwise the two parts fill the coin and prop labels.
		// Example: "abc," shows "abc" as the description.
		switch (mRole.Level)
		{
			case 1:attrStr = roleAttr.attr1;break;
			case 2:attrStr = roleAttr.attr2;break;
			case 3:attrStr = roleAttr.attr3;break;
			case 4:attrStr = roleAttr.attr4;break;
			case 5:attrStr = roleAttr.attr5;break;
		}
		
		if (!attrStr.Equals(""))
		{
			string[] sArray = attrStr.Split(',');
			if (sArray[1].Length == 0)
			{
				attrRoleDesc.gameObject.SetActive(true);
				jinbiLabel.gameObject.SetActive(false);
				propLabel.gameObject.SetActive(false);
				attrRoleDesc.text = sArray[0];
			}
			else
			{
				attrRoleDesc.gameObject.SetActive(false);
				jinbiLabel.gameObject.SetActive(true);
				propLabel.gameObject.SetActive(true);
				jinbiLabel.text = sArray[0] + "";
				propLabel.text = "" + sArray[1];
			}
		}
		else
		{
			// No attribute text for this level: the description label shows and both value labels
			// are blanked.
			attrRoleDesc.gameObject.SetActive(true);
			jinbiLabel.gameObject.SetActive(false);
			propLabel.gameObject.SetActive(false);
			jinbiLabel.text = "";
			propLabel.text = "";
		}
	}
	
	
	private void UpdateRoleModelOnly()
	{
		if (null != GetSceneCtrl())
		{
			// Scene indices are 0-based, so id 100 maps to 0.
			GetSceneCtrl().UpdateBoatAndRoles(curRoleId-100);
		}
	}

	public void SetPetValid(bool state)
	{
		if(null != GetSceneCtrl())
		{
			GetSceneCtrl().SetPetValid(state);
		}
	}
	

	//更新角色模型，以及相关信息
	private void UpdateRoleModel()
	{
		// Refreshes the scene model, then each widget group. All of them expect SetChoiceRole to
		// have loaded a non-null mRole.
		if (null != GetSceneCtrl())
		{
			GetSceneCtrl().UpdateBoatAndRoles(curRoleId-100);
		}
		UpdateBtnStatus();
		UpdateLifeNum();
		UpdateRoleInfo();
		UpdateRoleIndex();
		UpdateRoleBuyInfo();
	}
	
	public UISprite[] commLifeSprite;
	//更新角色生命值
	private void UpdateLifeNum()
	{
		// One heart per level. Level 3 with five sprites gives three full and two empty.
		int lifeNum = mRole.Level;
		for (int i = 0; i < commLifeSprite.Length; i++)
		{
			commLifeSprite[i].spriteName = ((i < lifeNum) ? "xr_manxin" : "xr_kongxin");
			commLifeSprite[i].MakePixelPerfect();
		}
	}
	
	private void UpdateRoleIndex()
	{
		// Dot i stands for role id i + 100: green for the shown role, yellow for other owned
		// roles, grey for locked ones.
		for (int i = 0; i < attrRoleIndex.Length; i++)
		{
			if (i == mRole.itemId-100)
			{
				attrRoleIndex[i].spriteName = "xr_lvdian";
			}
			else if (ItemManager.instance.GetItem(i + 100).Count > 0)
			{
				attrRoleIndex[i].spriteName = "xr_huangdian";
			}
			else
			{
				attrRoleIndex[i].spriteName = "xr_huidian";
			}
		}
	}

    //关闭主界面
    private void OnClose()
    {
        OnClickReturn();
    }

	private void showDialogBoss()
	{
		// First line of the boss dialog chain. Its callback opens the reply, whose own callback
		// clears isPKBossGuideStatus.
		UIManager.instance.ShowPanel ("DialogBoxPanel");
		DialogBox.instance.ShowDialogBoxPanel ("哈哈哈，我是不会被打败的！",
		                                       EnterDirection.downleft,
		                                       4.5f, 2f, Speakers.Boss,
		                                       ShowDialogBigHead);
	}

	private void ShowDialogBigHead()
	{
		UIManager.instance.ShowPanel ("DialogBoxPanel");
		DialogBox.instance.ShowDialogBoxPanel ("别得意太早啦！",
		                                       EnterDirection.downRight,
		                                       0.2f, 2f, Speakers.BigHead,
		                                       ShowDialogBigHeadFinish);
	}

	private void ShowDialogBigHeadFinish()
	{
		isPKBossGuideStatus = false;
	}

    public void StartChaseGame()
    {
        // The mode must be set before OnClickStartGame, which dispatches on
        // LTUIInterface.gameModel. The mode in use before is kept in gamePrevModel.
        LTUIInterface.instance.gamePrevModel = LTUIInterface.instance.gameModel;
        LTUIInterface.instance.gameModel = GameModel.ChaseModel;

        GameDataManager.setVal(G_DataType.GameType, (int)LTUIInterface.instance.gameModel);
        Debug.Log("Prev GameModel = " + LTUIInterface.instance.gamePrevModel);
        Debug.Log("Curr GameModel = " + LTUIInterface.instance.gameModel);
        //TO CHASE GAME SCENE
        OnClickStartGame();
        //对今日有奖追逐次数做扣除处理
        int iRemain = MsgSaveManager.getInt(MsgSaveTag.nChaseRunRemain);
        // The saved daily count drops by one per call. The tip shows only while more than zero
        // remain; a saved 3 becomes 2 and shows 2.
        iRemain--;
        MsgSaveManager.save(MsgSaveTag.nChaseRunRemain, iRemain);
        if (iRemain > 0)
        {
            string message = "今日有奖追逐次数还剩\n"+iRemain+"次";
            TipTextUI.Show(message, 1.5f, 1f, 0.5f);
        }
    }

	public bool isPKBossGuiding()
	{
		return isPKBossGuideStatus;
	}

	public void StartBossGame()
	{
		// Same ordering as StartChaseGame: store the previous mode, set boss mode, save it, then
		// start.
		LTUIInterface.instance.gamePrevModel = LTUIInterface.instance.gameModel;
		LTUIInterface.instance.gameModel = GameModel.BossModel;
		
		GameDataManager.setVal(G_DataType.GameType, (int)LTUIInterface.instance.gameModel);
		Debug.Log("Prev GameModel = " + LTUIInterface.instance.gamePrevModel);
		Debug.Log("Curr GameModel = " + LTUIInterface.instance.gameModel);
		//TO BOSS GAME SCENE
		OnClickStartGame();

		//对今日有奖挑战次数做扣除处理
		int iRemain = MsgSaveManager.getInt(MsgSaveTag.nPKBossJackRemain);
		iRemain--;
		MsgSaveManager.save(MsgSaveTag.nPKBossJackRemain, iRemain);
		// With runs left, tutorial mode only shows the tip. Otherwise the guide flag is set and
		// the tip's callback starts the boss dialog. With none left outside tutorial mode, the
		// dialog opens at once, with 8 instead of 4.5 as its first timing argument.
		if (iRemain > 0)
		{
			string message = "今日有奖挑战次数还剩\n"+iRemain+"次";
			if (isTutorial)
			{
				TipTextUI.Show(message, 1.5f, 1f, 0.5f);
			}
			else
			{
				isPKBossGuideStatus = true;
				TipTextUI.Show(message, 1.5f, 1f, 0.5f, showDialogBoss);
			}
		}
		else if(!isTutorial)
		{
			isPKBossGuideStatus = true;
			UIManager.instance.ShowPanel ("DialogBoxPanel");
			DialogBox.instance.ShowDialogBoxPanel ("哈哈哈，我是不会被打败的！",
			                                       EnterDirection.downleft,
			                                       8f, 2f, Speakers.Boss,
			                                       ShowDialogBigHead);
		}
	}
	
	public void ActionBeforeJmpToPKBossUI()
	{
		// Steps backward until an owned role is shown, so at least one role must have Count > 0
		// for the loop to end.
		while (mRole.Count <= 0)
		{
			OnClickPrevRole();
		}
		
		if (mRole.Count > 0)
		{
			// Writes the same session data as OnClickStartGame except the ride id, and does not
			// change scene.
			MusicManager.instance.PauseBGM();
			LTUIInterface.instance.IsTestPet = false;
			LTUIInterface.instance.DisCheck = 1;
			LTUIInterface.instance.IsPre1000 = true;
			int onBoatPet = PetManager.SharedPetManager ().m_OnBoatPetId;
			Debug.Log ("onBoatPet" + onBoatPet);
			// Pet ids above 100 are shifted to model slots, so 103 uses slot 3 and 3 stays 3. A
			// missing model drops the pet from the run and asks the player to summon again.
			if (onBoatPet != -1 && PetModelManager.SharedPetModelManager ().m_PetModels [onBoatPet > 100?onBoatPet - 100:onBoatPet] == null) {
				PetManager.SharedPetManager ().m_OnBoatPetId = -1;
				UIManager.instance.showAlertTip("宠物未下载，请重新召唤");
			}
			GameDataManager.setVal (G_DataType.GameRoleID, mRole.itemId);
			GameDataManager.setVal(G_DataType.GamePetID, PetManager.SharedPetManager ().m_OnBoatPetId);
			GameDataManager.setVal (G_DataType.GameBeginLevel, mRole.Level);
			GameDataManager.setVal (G_DataType.GameRunNum, mRole.Level);
			Debug.Log ("setpetid  " + GameDataManager.getVali (G_DataType.GamePetID));
			LTUIInterface.instance.SelectRole(mRole.itemId);
			LTUIInterface.instance.IsTestPet = false;
		}
	}

	public void BackFromeRide()
	{
        // Sends LookXiaoxinFromRide to the Start object, then swaps the ride chooser for this
        // panel.
        GameObject.Find("Start").SendMessage("LookXiaoxinFromRide");
        UIManager.instance.HidePanel("RideChoosePanel");
        UIManager.instance.ShowPanel(Name);
    }
	
	public void BackFromPet()
	{
		Debug.Log ("BackFromPet");
		GameObject.Find("Start").SendMessage("LookXiaoxinFromPet");
	}

	//opon 金币商店
	public void OnClickGoldStore()
	{
		instance.setBtnBreathe(false);
		UIManager.instance.ShowPanel("StorePanel");
	}
	//返回按钮
	void OnClickReturn()
	{
        // Saves the shown role as selected before hiding. It switches to the menu music and sends
        // ZoomOut to the scene controller.
        LTUIInterface.instance.SelectRole(mRole.itemId);
		MusicManager.instance.PauseBGM ();
		MusicManager.instance.PlayMenuBGM ();
        UIManager.instance.HidePanel(Name);
        GetSceneCtrl().SendMessage("ZoomOut");
	}
	//升级
	void OnClickUpgrade()
	{
		GameSrvCtl.DoSuperViseBtn(SuperVisor.UpgradeBtnId);
		if (null != instance)
		{
			// Step 3 becomes 4 before setBtnBreathe runs, so no hand matches afterwards.
			if (3 == MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
			{
				//如果现在有引导，则先引导角色升级
				MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 4);
			}
			instance.handBtnUpGrade.SetActive(false);
			instance.setBtnBreathe(false);
		}

        UpgradeUI.Show(mRole.itemId, EnterUpgradeUIReason.Normal, 500);
    }

    //角色满级升级处理
    public GameObject layMaxLTYes;
    public GameObject layMaxLTNot;
    public void OnClickUpgradeMax()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.UpgradeMaxBtnId);

        // Logs the pay intent with the role and its current level before the max-upgrade payment
        // starts.
        LogSender.SaveIntentPayInfo(PayReason.PR_Upgrade_Upperlimit, mRole.itemId, mRole.Level, 3);
        LTUIInterface.instance.PayMaxLevelUpgradeRold(curRoleId);
    }

    //VIP
    public void OnClickVIP()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.VIPBtnId);
        UIManager.instance.ShowPanel("VIPShowPanel");
        // The message is assigned before Flush, so the panel draws it for the same VIP level.
        UI_VIPShowPanel.instance.message = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel());
        UI_VIPShowPanel.instance.Flush(VipManager.instance.getVipLevel());
    }

	public GameObject BtnRwdLibao;
	public UILabel LabelTimeCount;
    //获取奖励礼包
    public void OnClickRwdLibao()
    {
		GameSrvCtl.DoSuperViseBtn (SuperVisor.RwdLibaoBtnId);
		UIManager.instance.ShowPanel("GifPanel");
		GifUI.instance.showByType(LibaoType.rwdLibao, null, 0, 10, 1, 0f, 0);
    }

    //切换坐骑
    public void OnClickChangeRide()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.ChangeRideBtnId);
        // Hides the pet before leaving for the ride chooser; BackFromeRide brings this panel back.
        SetPetValid(false);
        UIManager.instance.HidePanel(Name);
        RideChooseUI.Show(curRoleId);
    }

    //切换宠物
    public void OnClickChoosePet()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.ChoosePetBtnId);
        GameObject.Find("Start").SendMessage("LookOnPet");
        // Saves the shown role as selected before the pet chooser opens. Guide step 5 then becomes
        // 6.
        LTUIInterface.instance.SelectRole(curRoleId);
        Hide();
        PetChooseUI.Show();
        UIManager.instance.HidePanel(Name);
        if (5 == MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
        {
            MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 6);
	
        }
        handBtnPet.SetActive(false);
    }
	
	public void OnClickNextRole()
	{
		// Wraps from the last id back to 100; with RolesNum 5, 104 goes to 100. OnClickPrevRole
		// wraps the other way, from 100 to 104.
		if (curRoleId < RolesNum-1+100)
		{
			SetChoiceRole(curRoleId + 1);
		}
		else
		{
			SetChoiceRole(100);
		}
	}
	
	public void OnClickPrevRole()
	{
		if (curRoleId > 100)
		{
			SetChoiceRole(curRoleId - 1);
		}
		else
		{
			SetChoiceRole(RolesNum-1+100);
		}
	}

	//购买角色
	public void OnClickBuyRole()
	{
		// Clears startTouch so a touch in progress cannot drive a swipe. If the purchase raises an
		// ItemCountChangeEvent for this role, OnRoleUnlockEvent refreshes the page.
		startTouch =false;;
		LogSender.SaveIntentPayInfo(PayReason.PR_RoleOpen, mRole.itemId, 1, 1);
		LTUIInterface.instance.PayUnlockRole(mRole.itemId);
	}

	public void OnClickRewards()
	{
		GameSrvCtl.DoSuperViseBtn(SuperVisor.RewardsBtnId);
		
		UIManager.instance.ShowPanel ("RewardPanel");
	}

	public void OnClickMessage()
	{
		AldeniaManager.instance.aldeniaSDK.showMailDialogT("normal");
		Debug.Log("message has clicked");
	}
	
	//进入大冒险关卡
	public void OnClickAdventure()
	{
		GameSrvCtl.DoSuperViseBtn(SuperVisor.AdventureBtnId);

		// Reloads mRole so a role unlocked elsewhere counts. A locked role opens the lock view for
		// boss mode; otherwise step 6 becomes 7 and the boss panel opens.
		mRole = ItemManager.instance.GetItem(curRoleId);
		if (mRole.Count <= 0)
		{
			LockRoleViewUI.Show(mRole.itemId, 0, GameModel.BossModel);
		}
		else
		{
			if (6 == MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
			{
				//如果拥有历练关卡引导，则引导后开始关卡
				MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 7);
			}
			instance.setBtnBreathe(false);
			UIManager.instance.ShowPanel("PKBossPanel");
			PKBossUI.instance.Show(AdventurePageType.Challege);
		}
	}
	
	public void OnClickStartGame()
	{
		// Step 1 becomes 2 even when the role turns out to be locked.
		if (1 == MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
		{
			//如果现在铺着启动游戏按钮的引导，则引导后进入游戏
			MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 2);
		}

		// For an owned role, writes role, pet, level and ride into GameDataManager for the next
		// scene, then routes by mode. Every routed mode destroys this panel. Normal mode also
		// destroys any pet panels, and boss and chase destroy any boss panel. Other modes only
		// write the data.
		if (mRole.Count > 0)
		{
			MusicManager.instance.PauseBGM();
			LTUIInterface.instance.IsTestPet = false;
			LTUIInterface.instance.DisCheck = 1;
			LTUIInterface.instance.IsPre1000 = true;
			int onBoatPet = PetManager.SharedPetManager ().m_OnBoatPetId;
			Debug.Log ("onBoatPet" + onBoatPet);
			if (onBoatPet != -1 && PetModelManager.SharedPetModelManager ().m_PetModels [onBoatPet > 100?onBoatPet - 100:onBoatPet] == null) {
				PetManager.SharedPetManager ().m_OnBoatPetId = -1;
				UIManager.instance.showAlertTip("宠物未下载，请重新召唤");
			}
			GameDataManager.setVal (G_DataType.GameRoleID, mRole.itemId);
			GameDataManager.setVal(G_DataType.GamePetID, PetManager.SharedPetManager ().m_OnBoatPetId);
			GameDataManager.setVal (G_DataType.GameBeginLevel, mRole.Level);
			GameDataManager.setVal (G_DataType.GameRunNum, mRole.Level);
			GameDataManager.setVal(G_DataType.GameToolID, RiderManager.getInstance().getUsedRiderID());
            Debug.Log("setpetid  " + GameDataManager.getVali(G_DataType.GamePetID));
			LTUIInterface.instance.SelectRole(mRole.itemId);
			LTUIInterface.instance.IsTestPet = false;
			
			if (LTUIInterface.instance.gameModel == GameModel.NormalType)
			{
				GameSrvCtl.DoSuperViseBtn(SuperVisor.StartGameBtnId);
				Debug.Log ("---------NormalType Start Game");
				UIManager.instance.HidePanel(Name, true);
				if (null != UIManager.instance.GetPanel(PetAtlasUI.Name))
				{
					UIManager.instance.HidePanel(PetAtlasUI.Name, true);
				}
                if (null != UIManager.instance.GetPanel("PetChoosePanel"))
                {
                    UIManager.instance.HidePanel("PetChoosePanel", true);
                }
				LTUIInterface.instance.GotoGameScene();
			}
			else if (LTUIInterface.instance.gameModel == GameModel.LevelModel)
			{
				Debug.Log ("---------LevelModel Start Game");
				UIManager.instance.HidePanel(Name, true);
				UIManager.instance.ShowPanel ("ModelLevelListPanel");
			}
			else if (LTUIInterface.instance.gameModel == GameModel.BossModel)
			{
				Debug.Log ("---------BossModel Start Game");
				UIManager.instance.HidePanel(Name, true);
                if (null != UIManager.instance.GetPanel("PKBossPanel"))
                {
                     UIManager.instance.HidePanel("PKBossPanel", true);
                }
				LTUIInterface.instance.GotoBossOnlySceneScene();
				
			}
            else if (LTUIInterface.instance.gameModel == GameModel.ChaseModel)
            {
                Debug.Log("---------ChaseModel Start Game");
                UIManager.instance.HidePanel(Name, true);
                if (null != UIManager.instance.GetPanel("PKBossPanel"))
                {
                    UIManager.instance.HidePanel("PKBossPanel", true);
                }
                LTUIInterface.instance.GotoChaseOnlySceneScene();
            }
			
		}
		else
		{
			// Locked role: the lock view opens for level mode whatever the current mode.
			LockRoleViewUI.Show(mRole.itemId, 0, GameModel.LevelModel);
		}
	}

	public void OnRoleUpgradeEvent(object sender, GameEvent evt)
	{
		// Refreshes only when the upgraded item is the shown role.
		ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
		int itemId = (int)e.itemId;
		if (null != mRole)
		{
			if (itemId == mRole.itemId)
			{
				UpdateRoleModel ();
			}
		}   
	}
	
	public void OnRoleUnlockEvent(object sender, GameEvent evt)
	{
		// A count change of the shown role redoes the whole page and hides the lock alert. Coin or
		// diamond changes redraw the currency, and any item tagged "fragment" redraws the buy
		// info, whose fragment count may have changed.
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		ItemID itemId = e.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
		if (null != mRole)
		{
            if ((int)itemId == mRole.itemId)
		    {
			    UpdateRoleModel ();
                UIManager.instance.HidePanel("LockRoleAlertView");
		    }else{
				if ((ItemID.Coin == itemId) || (ItemID.Diamond == itemId))
				{
					RefreshCurrency();
				}
				else if (item.tag == "fragment")
				{
					UpdateRoleBuyInfo();
			    }
            }
		}
	}
	
	public int curMessageCount;
	public UILabel messageNum;

	//刷新当前界面
	private OnMailCountChangeEvent maiEvent;
	public void OnMessageCountChange(object sender, GameEvent evt)
	{
			maiEvent = (OnMailCountChangeEvent)evt;
			// The count is read from the SDK, not from the event; zero hides the badge.
			curMessageCount = AldeniaManager.instance.aldeniaSDK.getUnReadMailNum();

			if(curMessageCount == 0)
				messageNum.gameObject.SetActive(false);
			else{
				messageNum.gameObject.SetActive(true);
				messageNum.text = curMessageCount + "";
			}
			Debug.Log("message change  now is  " + curMessageCount);
	}
	/**
	input the tutorial steps
	*/
	public GameObject btnUpGrade;
	public GameObject btnStartGame;
	/// <summary>
	/// Hand hints and the start button driven by setBtnBreathe; each may be left unassigned.
	/// </summary>
	public GameObject handBtnStart;
	public GameObject handBtnPet;
	public GameObject handBtnUpGrade;
	public GameObject handBtnMaoXian;
}
