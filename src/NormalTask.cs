/*
 * Runs one randomly chosen common task during a run and animates its progress and reward.
 * initTaskVOList splits the loaded TaskAndReward config into three static lists by nTaskType, and
 * InitData picks a random type-1 entry at Start, resets the counters and fills the labels and
 * sprites. Until the task is finished, Flush runs every frame: it reads distance, coins or ducks,
 * caps the shown score at the target and eases the slider toward the progress ratio. FinishTask
 * grants the reward once, and the other public methods restart the tweens and particle effects of
 * the finish sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NormalTask : MonoBehaviour {

	public static  NormalTask instance;
	
	public Transform taskUI;
	private float speed = 5f;
	/// <summary>
	/// Type-1 tasks, and the only list InitData draws from.
	/// </summary>
	public static List<TaskVO> VecCommnTaskVO = new List<TaskVO>();
	public static List<TaskVO> VecDailyTaskVO = new List<TaskVO>();	//每日任务改成行会任务
	public static List<TaskVO> VecMeritTaskVO = new List<TaskVO>();	//功勋任务改成勇者任务
	
	public static void initTaskVOList()
	{
		// Loads only while the common list is empty, so once it has entries, later calls do
		// nothing.
		if(VecCommnTaskVO.Count == 0)
		{
			List<TaskVO> vecTaskVO = new List<TaskVO>();
			FileUtil.loadConfig("TaskAndReward",ref vecTaskVO,null,false);
			for(int i = 0; i < vecTaskVO.Count; i++)
			{
				// Entries whose type is not 1, 2 or 3 are dropped.
				if(vecTaskVO[i].nTaskType == 1)
					VecCommnTaskVO.Add(vecTaskVO[i]);
				else if(vecTaskVO[i].nTaskType == 2)
					VecDailyTaskVO.Add(vecTaskVO[i]);
				else if(vecTaskVO[i].nTaskType == 3)
					VecMeritTaskVO.Add(vecTaskVO[i]);
			}
		}
	}

	//0-里程 1-金币 2-小鸭子
	public UISlider slider;
	public UISprite typeSprite;
	public UILabel scoreLabel;

	public Transform targetPanel;
	public UISprite targetTypeSprite;
	public UILabel targetLabel;

	public Transform finishTarget;

	public GameObject reward;
	public UILabel rewardNum;

	public TweenPosition coinTweenPostion;
	public Transform coinDestPosition;
	
	public GameObject effect1;
	public Color effectColor1;
	public float effectLifeTime1;
	public float effectSize1;
	public Color effectColor2;
	public float effectLifeTime2;
	public float effectSize2;
	public Color effectColor3;
	public float effectLifeTime3;
	public float effectSize3;
	public TweenScale coinTweenScale;
	public GameObject coinGO;

	public UILabel taskContent;
	
	public float fTime;
	public TweenScale frameScale;

	string[] typeSpriteNames=new string[]{"gq_lichengicon","gq_jinbiicon","gq_xiaohuangyaicon"};

	/// <summary>
	/// Set by InitData; chooses the Flush branch and the getTaskLeftDesc text.
	/// </summary>
	private ECommonTaskType mType;
	private ParticleSystem mEffectPartical;
	
	/// <summary>
	/// 本轮的时候初始化值为0
	/// </summary>
	private float curDistance;
	private int curCoinCount;
	public int curDuckCount;

	/// <summary>
	/// Target amount, and the divisor of every progress ratio in Flush.
	/// </summary>
	private float mTaskValue;
	
	/// <summary>
	/// Progress ratio, not clamped: it can pass 1, which FinishTask checks and getTaskDoneRate
	/// reports.
	/// </summary>
	private float targetSliderValue;
	
	/// <summary>
	/// Stops Flush and guards FinishTask, so the reward is added only once per task.
	/// </summary>
	private bool isFinished = false;
	
	private TaskVO curTask;

	public void Awake()
	{
		instance = this;
	}
	
	public void Start () 
	{
		//初始化数据
		InitData();
	}
	
	public void Update () 
	{
		if(!isFinished)
			Flush();
	}

	void Flush()
	{
		switch(mType)
		{
		case ECommonTaskType.Distance:
			//获取run距离
			curDistance = DynamicData.RunDistance;
			// The label never shows more than the target. With a target of 500 and a distance of
			// 612.4, it shows 500 while the ratio becomes about 1.22.
			if(curDistance <= mTaskValue) {
				scoreLabel.text = ((int)curDistance).ToString();
			} else {
				scoreLabel.text = ((int)mTaskValue).ToString();
			}
			targetSliderValue = curDistance / mTaskValue;
			break;
		case ECommonTaskType.Coin:
			//获取run的金币数量	
			curCoinCount = GameDataManager.getVali(G_DataType.DT_coin,false);
			if(curCoinCount <= mTaskValue) {
				scoreLabel.text = curCoinCount.ToString();
			} else {
				scoreLabel.text = ((int)mTaskValue).ToString();
			}
			// mTaskValue is a float, so this is float division: 30 coins of 50 gives 0.6, not 0.
			targetSliderValue = curCoinCount / mTaskValue;
			break;
		case ECommonTaskType.Duck:
			// curDuckCount is read from no source here. It is written only through the public
			// field and reset in InitData.
			if(curDuckCount <= mTaskValue) {
				scoreLabel.text = curDuckCount.ToString();
			} else {
				scoreLabel.text = ((int)mTaskValue).ToString();
			}
			targetSliderValue = curDuckCount / mTaskValue;
			break;
		default:
			break;
		}
		// t = deltaTime*5, so at 60 fps the slider closes about 8% of the remaining gap each frame
		// and lags behind the true ratio.
		slider.value = Mathf.Lerp(slider.value,targetSliderValue,Time.deltaTime*speed);
	}
		
	void InitData()
	{
		List<TaskVO> taskVOList = VecCommnTaskVO;
		// With an empty list nothing is set up, and mType and mTaskValue keep their defaults.
		if(taskVOList != null && taskVOList.Count > 0)
		{
			int ran = UnityEngine.Random.Range(0,taskVOList.Count);
			curTask = new TaskVO(taskVOList[ran]);
			mType = curTask.getCommonType();
			mTaskValue = curTask.getTargetValue();
			targetLabel.text = curTask.getTargetDesc();
			taskContent.text = curTask.getTargetDesc();
			typeSprite.spriteName = curTask.getTargetSpriteName();
			targetTypeSprite.spriteName = curTask.getTargetSpriteName();
			curDistance = 0;
			curCoinCount = 0;
			curDuckCount = 0;
			targetSliderValue = 0;
			isFinished = false;
			rewardNum.text = curTask.nRewardNum+"";
			targetPanel.gameObject.SetActive(true);
			// The panel is shown only in normal mode with the IsTutorial pref at 0. A missing key
			// reads as 1 and hides it.
			if(LTUIInterface.instance.gameModel == GameModel.NormalType && PlayerPrefs.GetInt("IsTutorial",1) == 0)
				//如果是大神模式勇者任务不能显示
				taskUI.gameObject.SetActive(true);
			else
				taskUI.gameObject.SetActive(false);
		}

	}
	
	public void FinishTask()
	{
		// Needs Flush's ratio to have reached 1. The slider is snapped to 1 because the Lerp may
		// still be behind.
		if(targetSliderValue >= 1.0f && !isFinished)
		{
			slider.value = 1;
			isFinished = true;
			ItemManager.instance.AddItem(curTask.nRewardID, curTask.nRewardNum);
			GameObject effect = Instantiate(effect1) as GameObject;
			mEffectPartical = effect.GetComponent<ParticleSystem>();
			mEffectPartical.startSize = effectSize2;
			mEffectPartical.startColor = effectColor2;
			mEffectPartical.startLifetime = effectLifeTime2;
			effect.transform.parent = reward.transform;
			effect.transform.localPosition = new Vector3(0,0,0);
			scoreLabel.text = ((int)mTaskValue).ToString();
			finishTarget.gameObject.SetActive(true);
			// Needs at least two TweenPosition components on finishTarget: index 0 plays here and
			// index 1 plays in FinishTargetTweenPos.
			TweenPosition[] tweenPositions = finishTarget.GetComponents<TweenPosition>();
			tweenPositions[0].ResetToBeginning();
			tweenPositions[0].PlayForward();
			// Called at once here, so the coin object is hidden and its scale tween starts right
			// after the reward.
			AfterCoinTweenPostion();
			LTUIInterface.instance.PlayTurnBackHeadAni();
		}

	}
	
	public void AfterCoinTweenScale()
	{
		// Removes the component. From then on, AfterCoinTweenPostion's null check is true, because
		// Unity's equality treats destroyed objects as null, and the scale tween is skipped.
		Destroy(coinTweenScale);
	}
	
	public void FinishTargetTweenPos()
	{
		var completeNumbers = MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers);
		
		Debug.Log("---completeNumbers is:"+completeNumbers);
		var curNumber = curTask.nIndex.ToString();
		
		// A comma goes in only when saved text already exists. "" plus index 12 gives "12", and
		// "3,7" gives "3,7,12". A repeated index is appended again.
		if (completeNumbers.Length!=0) curNumber = "," + curNumber;
		completeNumbers += curNumber;
		
		MsgSaveManager.save(MsgSaveTag.sCompleteTaskNumers, completeNumbers);
		
		Debug.Log("---completeNumbers is:"+completeNumbers);
		
		TweenPosition[] tweenPositions = finishTarget.GetComponents<TweenPosition>();
		tweenPositions[1].ResetToBeginning();
		tweenPositions[1].PlayForward();
	}
	
	public void AfterTargetTweenPos()
	{
		finishTarget.gameObject.SetActive(false);
	}

	public void PlayCoinTweenPos()
	{
		coinTweenPostion.gameObject.SetActive(true);
		GameObject effect = Instantiate(effect1) as GameObject;
		mEffectPartical = effect.GetComponent<ParticleSystem>();
		mEffectPartical.startSize = effectSize3;
		mEffectPartical.startColor = effectColor3;
		mEffectPartical.startLifetime = effectLifeTime3;
		effect.transform.parent = coinTweenPostion.transform;
		effect.transform.localPosition = new Vector3(0,0,0);
		// Copies the destination's local position as the tween's end point.
		coinTweenPostion.to = new Vector3(coinDestPosition.localPosition.x,coinDestPosition.localPosition.y,coinDestPosition.localPosition.z);
		coinTweenPostion.ResetToBeginning();
		coinTweenPostion.PlayForward();
	}
	public void AfterCoinTweenPostion()
	{
		coinTweenPostion.gameObject.SetActive(false);
		if(coinTweenScale != null)
		{
			coinTweenScale.ResetToBeginning();
			coinTweenScale.PlayForward();
		}
	}

	public void TargetTweenPos()
	{
		// Started by name, so StopCoroutine("PlayScaleNarrow") can cancel it before the frame
		// tween plays.
		StartCoroutine("PlayScaleNarrow", fTime);
	}
	
	IEnumerator PlayScaleNarrow(float nTime)
	{
		yield return new WaitForSeconds(nTime);
		frameScale.ResetToBeginning();
		frameScale.PlayForward();
	}
	
	public void PlayPositionMove()
	{
		targetPanel.gameObject.SetActive(false);
		typeSprite.gameObject.SetActive(true);
		
		TweenPosition tpos = typeSprite.GetComponent<TweenPosition>();
		tpos.ResetToBeginning();
		tpos.PlayForward();
	}
	
	/// <summary>
	/// Does the same as PlayPositionMove, but waits one second first.
	/// </summary>
	IEnumerator ClosePanel()
	{
		yield return new WaitForSeconds(1);
		targetPanel.gameObject.SetActive(false);
		typeSprite.gameObject.SetActive(true);
		TweenPosition tpos = typeSprite.GetComponent<TweenPosition>();
		tpos.ResetToBeginning();
		tpos.PlayForward();
	}


	public void PauseGame()
	{
		// The SDK is told and the player animation paused only when the pause succeeds.
		if(LTUIInterface.instance.PauseGame())
		{
			SDKManager.instance.sdkInstance.OnGamePause();
			LTUIInterface.instance.PausePlayerAnimation();
		}
	}
	
	public void ContinueGame()
	{
	}
	
	/// <summary>
	/// Each effect instance takes one settings group: group 1 here on the type sprite, group 2 on
	/// the reward in FinishTask, group 3 on the coin in PlayCoinTweenPos.
	/// </summary>
	public void AfterTypeSpriteTPos()
	{
		TweenScale tweenScale = typeSprite.GetComponent<TweenScale>();
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		GameObject effect = Instantiate(effect1) as GameObject;
		mEffectPartical = effect.GetComponent<ParticleSystem>();
		mEffectPartical.startSize = effectSize1;
		mEffectPartical.startColor = effectColor1;
		mEffectPartical.startLifetime = effectLifeTime1;
		effect.transform.parent = typeSprite.transform;
		effect.transform.localPosition = new Vector3(0,0,0);
	}
	
	public int getTaskDoneRate()
	{
		// Truncates, so 0.876 gives 87. The result goes above 100 once the target is passed.
		return (int)(targetSliderValue * 100);
	}
	
	public string getTaskLeftDesc()
	{
		// Remaining = target minus current. Past the target it turns negative: a target of 500 and
		// a distance of 612 gives -112.
		if(ECommonTaskType.Distance == mType)
			return "滑行" + ((int)(mTaskValue-curDistance)) + "M";
		else if(ECommonTaskType.Coin == mType)
			return "拾取" + ((int)(mTaskValue-curCoinCount)) + "个金币";
		else if(ECommonTaskType.Duck == mType)
			return "撞击" + ((int)(mTaskValue-curDuckCount)) + "个小黄鸭";
		return "";
	}
}
