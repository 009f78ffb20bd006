/*
 * Derives from UIInterface for the rowing mode, letting the UI pause and resume play, toggle the
 * boss and player animators, use props and pet skills, and read game values. Pause and resume go
 * through Master.GameState and MusicManager's BGM. SaveGameStateAndPause and ReverseGameState keep
 * the prior state in Master.PreGameState so that a pause can return to it. Many members return
 * fixed values or do nothing, such as getDistance returning 1111 and isDoubleCoin returning false.
 * Animation requests go out as AnimatorEvent objects through GameEventDispatcher or by
 * SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class RowingUIGameInterface: UIInterface
{
	/**暂停游戏*/
	public  bool PauseGame()
	{
        // Pauses only from Running; any other state returns false so the caller knows nothing
        // changed.
        if (Master.GameState == GameState.Running)
		{
			Master.GameState = GameState.Pause;

            MusicManager.instance.PauseBGM();

			return true;
		}
		return false;
	}
	
	public void ResumeGame()
	{
		// Sets Running and restarts BGM without checking the current state.
		Master.GameState = GameState.Running;

        MusicManager.instance.PlayBGM();
	}

    public void PauseBossAnimation()
    {
        // isAnimatorEnabled is kept in step with the animator, so repeated pause or resume calls
        // change nothing.
        if (RobotBossCtrl.instance != null && RobotBossCtrl.instance.isAnimatorEnabled)
        {
            RobotBossCtrl.instance.animator.enabled = false;
            RobotBossCtrl.instance.isAnimatorEnabled = false;
        }
    }

    public void ResumeBossAnimation()
    {
        if (RobotBossCtrl.instance != null && !RobotBossCtrl.instance.isAnimatorEnabled)
        {
            RobotBossCtrl.instance.animator.enabled = true;
            RobotBossCtrl.instance.isAnimatorEnabled = true;
        }
    }
	
	public void PausePlayerAnimation()
	{
		if(PlayerControl.Instance != null)
		{
			// The Animator is looked up under Ship/PlayerModelContainer on every call rather than
			// cached.
			Animator playerAnimator = PlayerControl.Instance.transform.Find("Ship").transform.Find("PlayerModelContainer").GetComponentInChildren<Animator>();
			playerAnimator.enabled = false;
		}
	}
	
	public void ResumePlayerAnimation()
	{
		if(PlayerControl.Instance != null)
        {
            Animator playerAnimator = PlayerControl.Instance.transform.Find("Ship").transform.Find("PlayerModelContainer").GetComponentInChildren<Animator>();
			playerAnimator.enabled = true;
		}
	}



	public void PlayTurnBackHeadAni()
	{
		if(PlayerControl.Instance != null)
        {
            Transform PlayerModelTransform = PlayerControl.Instance.trans.Find("Ship").transform.Find("PlayerModelContainer");
			if (PlayerModelTransform!=null)
			{
				GameObject PlayerModel = PlayerModelTransform.gameObject;
				// The message goes to the object holding AnimatorControl, not the container
				// itself; DontRequireReceiver keeps it silent when no ChangeAnimation handler
				// exists.
				AnimatorControl animControl = PlayerModel.GetComponentInChildren<AnimatorControl>();
				PlayerModel = animControl.gameObject;
				if (PlayerModel.activeInHierarchy)
				{
					PlayerModel.SendMessage("ChangeAnimation", 3, SendMessageOptions.DontRequireReceiver);
				}
			}
        }
	}
	    
    public int getPlayerItemDropAdd()
    {
        return 1;
    }

    public bool getIsRowing()
    {
        return true;
    }

    /*
     * 传小白配件距离
     */ 
    public void setXiaobaiDistance(int distance)
    { 
    
    }

    public string getStartTime()
    {
        return "0";
    }

	/**是否新手引导*/
	public bool isTutorial()
	{
		if(TutorialManager.instance!= null)
        {
            // Without a TutorialManager, play counts as not a tutorial.
            return TutorialManager.instance.IsTutorial;
        }
		return false;
	}

	public void addPet()
    {
       
    }

    public int getDistance()
    {
        return 1111;

    }


    public bool isDoubleCoin()
    {
        return false;
    }

    /**是否在使用鲨鱼*/
    public bool isPowerUpShark()
    {
        return false;
	}

    /**是否在使用海豚*/
    public bool isPowerUpDophin()
    {
        return false;
    }
    /**使用道具*/
    public bool UseProp(PropType propType, ref float duration)
    {
        // Props work only while the game runs outside the tutorial; duration is written from
        // SkillManager with 10f as the argument and is left untouched on false.
        if(Master.IsGameRun() && !isTutorial())
        {
            duration = SkillManager.Instance.UseProp(propType, 10f);
			return true;
        }
		return false;
    }

    /**算出有多少增加道具*/
    public int getPowerUpItemNum()
    {
       return 0;
    }

    public int getRideSharkPropNum()
    {
       return 0;
    }

    public int getRideDolphinPropNum()
    {
        return 0;
    }

	public void overCg ()
	{
		// Sends OverCG to components on the object named Control; DontRequireReceiver avoids an
		// error if none define it.
		GameObject.Find("Control").SendMessage("OverCG",SendMessageOptions.DontRequireReceiver);
	}

    /// <summary>
    /// 获取障碍物类型名称
    /// </summary>
    public string getObstacleName()
    {
        return "ObstacleName";
    }
  
    public string getPlayerRunTime()
    {
        return "";
    }
    public int getPlayerScore()
    {
        return 2000;
    }

    public void createRoadAndRole(bool bl)
    {
        ShipsControl.instance.UpgradeRoleInGame();
    }
    public void Resurrection()
    {
        PlayerControl.Instance.Resurrection();
    }
    public float getLoadAssetPercent()
    { 
        // Returns 0 when no AssetManager exists, logging the percent otherwise.
        if(AssetManager.instance  != null)
        {
             Debug.Log(AssetManager.instance.loadedAssetPercent);
            return AssetManager.instance.loadedAssetPercent;
        }
        return 0;
    }
    public bool isAssetLoading()
    { 
        return false;
    }
   
    public void PlayHumanAnima(GameObject player)
    {
       
    }
	//选人界面，播放选择人物
	public void playHumanHello(GameObject player)
	{
		
	}

    /// <summary>
    /// 单局游戏赛季游戏币
    /// </summary>
	public int getSingleRoundCoin ()
	{
        return 100;
	}
    /// <summary>
    /// 获取单局游戏未经编码的游戏币
    /// </summary>
    public int getPlayerSingleRoundCurrencyWithoutEncode()
    {
        return 100;
    }

    public void addCoin(int num)
    {
        

    }


    /// <summary>
    /// 双倍矿石消耗
    /// </summary>
    public void setDoubleCoin(bool bl)
    {
       

    }

	/*获得小白配件时的距离*/
	public int acquiredToyCardDistance
	{
		get { return 100; }
		set{  }
	}


	public Dictionary<int, Item> costItem()
	{
		return null;
	}

	public Item acquiredToyCard
	{
		get { return null; }
		set{  }
	}

	public int disCheck
	{
		get { return 1000; }
		set{  }
	}

    public bool isPre1000
    {
        get { return false; }
        set{  }
    }

    public void OnRide()
    {
       
    }

    ////////////////////////////////////途中暂停呈现///////////////////////////////////////
   
    /// <summary>
    /// 恢复游戏状态
    /// </summary>
    public void ReverseGameState()
    {
        // Pairs with SaveGameStateAndPause, restoring the state it stored.
        Master.GameState = Master.PreGameState;
    }

    /// <summary>
    /// 储存游戏状态并暂停 
    /// </summary>
    public void SaveGameStateAndPause()
    {
        Master.PreGameState = Master.GameState;
        Master.GameState = GameState.Pause;
    }
    /// <summary>
    /// 判断游戏是否处于运行状态
    /// </summary>
    public bool IsGameRunState()
    {
        return Master.GameState == GameState.Running;
    }

    
		
	/// <summary>
	/// 触发选择宠物动画
	/// </summary>
	public void PlayChoiceAnima(int petId)
	{
		Debug.Log("PlayChoiceAnima:"+petId);
		// The id is shifted by one before dispatch, e.g. petId 0 sends 1.
		GameEventDispatcher.dispatcherEvent(null,new AnimatorEvent(AnimatorEventType.Pet_Idle,petId+1));
	}
	
	/// <summary>
	/// 播放角色动画
	/// </summary>
	public void PlayRoleChoiceAnima(int aniId)
	{
		Debug.Log("PlayRoleChoiceAnima:"+aniId);
		GameEventDispatcher.dispatcherEvent(null,new AnimatorEvent(AnimatorEventType.Role_Idle,aniId));
	}

	/// <summary>
	/// 播放角色觉得游泳少了什么
	/// </summary>
	public void PlayNeedPetAni()
	{
		Debug.Log("PlayNeedPetAni:");
		GameEventDispatcher.dispatcherEvent(null,new AnimatorEvent(AnimatorEventType.Need_Pet,0));
	}
	
	/// <summary>
	/// 角色使用技能
	/// </summary>
	/// <param name="skillID">技能id，宠物技能id 1-4</param>
	/// <param name="skillLevel">技能等级</param>
	/// <param name="cdTime">技能cd时间</param>
	/// <returns>是否使用成功</returns>
	public bool UseSkill(int skillID, int skillLevel, ref float cdTime )
	{
		// Skills are refused when SkillManager disallows them, in the tutorial, or when not
		// Running; cdTime then stays unchanged.
		if(!SkillManager.Instance.canUseSkill || isTutorial() || Master.GameState !=  GameState.Running)
		{
			return false;
		}
		else
		{
			// skillID is 1-based: valid values run from 1 to Count and index skillID - 1, e.g.
			// skillID 4 with four skills reads skillList[3].
			if(skillID>0 &&skillID<=SkillManager.Instance.skillList.Count)
			{
				cdTime = SkillManager.Instance.skillList [skillID - 1].GetCDTime (skillLevel);
				SkillManager.Instance.UsePetSkill (skillID);
				return true;
			}
			return false;
		}
	}

	public int getSkillItemId(int skillID)
	{
		// Out-of-range ids give -1.
		if(skillID>0 &&skillID<=SkillManager.Instance.skillList.Count)
		{
			return SkillManager.Instance.skillList [skillID - 1].itemID;
		}
		return -1;
	}

	/// <summary>
	/// 获取技能CD时间（按技能等级）
	/// </summary>
	public float GetSkillCDTime( int skillID, int skillLevel )
	{
		if(skillID>0 &&skillID<=SkillManager.Instance.skillList.Count)
		{
			return SkillManager.Instance.skillList [skillID - 1].GetCDTime (skillLevel);
		}
		// Out-of-range ids give a cooldown of 0.
		return 0;
	}
	
	public void PlayRoleFailAnim()
	{
		Debug.Log ("PlayRoleFailAnim_");
		// The integer Random.Range excludes its maximum, so the event carries 1 or 2.
		if(PlayerControl.Instance != null)
			GameEventDispatcher.dispatcherEvent(PlayerControl.Instance,new AnimatorEvent(AnimatorEventType.Mission_Failed,UnityEngine.Random.Range(1,3)));
	}
}
