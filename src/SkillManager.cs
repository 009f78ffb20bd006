/*
 * Holds skill definitions loaded from configuration and turns skill and prop use into effects on
 * the player. Each Skill resolves its item lazily and scales duration and cooldown through a
 * per-level comma list. SkillManager is a singleton set in Awake; UsePetSkill looks up a skill by
 * 1-based ID, stores it, and invokes the item's command by name. The parameterless methods at the
 * end then broadcast a UsePetSkillEvent carrying the stored skill's Duration, while props go
 * straight to the SkillControl fetched in Initialize.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Skill
{
	public int skillID = 1;
	public int itemID = 1;
	public int durationType = 1;//效果类型 1 固定时间，2 直线距离或者 到达终点或者 
	public float duration = 10f;// 持续时间
	public float cdTime = 10f;
	/// <summary>
	/// Each entry belongs to one level and is picked at index level-1. An entry containing % after
	/// its first character scales the base value; any other entry is added to it.
	/// </summary>
	public string durationLvlAdd = "2,3,5,6";
	public string cdTimeLvlAdd = "-2,-3,-5,-6";
	
	private Item skillItem;
	public Item SkillItem
	{
		get
		{
			// The item is fetched on first access and cached, so a later change to itemID does not
			// change SkillItem.
			if(skillItem == null)
				skillItem = ItemManager.instance.GetItem(itemID);
			return skillItem;
		}
	}
	
	public string name
	{
		get
		{
			return SkillItem.name;
		}
	}
	
	public float Duration
	{
		get{
			int curLvl = SkillItem.Level;
			// With duration 10 and the default list, level 2 picks "3" and returns 13. An entry
			// "50%" would instead return 10 * 1.5 = 15.
			string add = durationLvlAdd.Split(',')[curLvl - 1];
			if(add.IndexOf("%") > 0)
				return duration * (1 + float.Parse(add.Substring(0,add.IndexOf("%"))) * 0.01f);
			else
				return duration + float.Parse(add);
		}
	}
	
	/// <summary>
	/// Gets the C.D time.
	/// </summary>
	/// <returns>The C.D time.</returns>
	/// <param name="level">Level.</param>
	public float GetCDTime(int level)
	{
		try
		{
			// With the default list, level 1 picks "-2", giving 10 - 2 = 8. An out-of-range level
			// or unparsable entry is logged and returns 0 instead of throwing.
			string add = cdTimeLvlAdd.Split(',')[level-1];
			if(add.IndexOf("%") > 0)
				return cdTime * (1 + float.Parse(add.Substring(0,add.IndexOf("%"))) * 0.01f);
			return cdTime + float.Parse(add);
		}
		catch(System.Exception e)
		{
			Debug.LogWarning(e.Message);
			return 0;
		}
	}
}

public class SkillManager : MonoBehaviour
{
    private static SkillManager instance;

    public static SkillManager Instance
    {
        get { return instance; }
    }
	
	public SkillControl skillControl;
	public List<Skill> skillList;
	public int skillID;
	private Skill skill;
	public bool canUseSkill = false;
	
	/// <summary>
    /// 当前技能信息
    /// </summary>
    public SkillInfo curSkill = new SkillInfo();

    void Awake()
    {
        instance = this;

        // UsePetSkill does nothing until something else sets this to true.
        canUseSkill = false;//技能是否可以使用
        InitData();
    }

    void InitData()
    {
        FileUtil.loadConfig<List<Skill>>("skillConfig", ref skillList, null, false);//技能配置
    }
	
	public void Update()
	{
		// Pressing K triggers a 10-second ride prop directly.
		if(Input.GetKeyDown(KeyCode.K))
		{
			
			UseProp(PropType.RIDE_DRIVER,10);
			
		}
	}

    public void Initialize()
    {
    	Debug.Log("SKILL MANAGER!");
        // Must run before UseProp, EndProp or IsRiding, since all of them use skillControl.
        skillControl = PlayerControl.Instance.GetComponent<SkillControl>();
    }

    /// <summary>
    /// 使用宠物技能
    /// </summary>
    /// <param name="_skillID">This skill I.</param>
    public void UsePetSkill(int _skillID = 1)
    {
		if(!canUseSkill)
			return;
		skillID = _skillID;
		// Skill IDs are 1-based positions in skillList.
		skill = skillList[skillID - 1];
		Debug.Log("skill duration:" + skill.Duration+" CD :" + skill.cdTime + "->" + skill.GetCDTime(1));
        string skillCommond = skill.SkillItem.commond; 
		// SendMessage calls the method named by the command on this GameObject's components, which
		// is how a command such as SpeedUp reaches the methods below.
		SendMessage(skillCommond);
    }
	
	public int getUsedSkillID()
	{
		return skillID;
	}

    /// <summary>
    /// 使用道具技能
    /// </summary>
    public void UseItemSkill()
    {
		
    }
	
	/// <summary>
	/// Uses the prop.
	/// </summary>
	/// <returns> skill duration</returns>
	/// <param name="type">Type.</param>
	/// <param name="duration">Duration.</param>
	public float UseProp(PropType type,float duration = 10f)
	{
		// FIRE maps to the magnet effect launched by the player. The duration passed in is
		// returned unchanged for every type.
		switch(type)
		{
			case PropType.FIRE:
				skillControl.UseMagnet(duration, SkillLauncher.PLAYER);
				break;
			case PropType.PROTECT:
				skillControl.EquipShield(duration);
				break;
			case PropType.RIDE_DRIVER :
				 skillControl.StartRideDriver(duration);
				break;
			default:
				break;
		}
		return duration;
	}

	public void EndProp(PropType type)
	{
		// Only PROTECT falls through to DestroyShield; every other type returns without doing
		// anything.
		switch(type)
		{
			case PropType.FIRE:
				return;
			case PropType.PROTECT:
				break;
			default:
				return;
		}
		skillControl.DestroyShield();
	}
	public bool IsRiding()
	{
		return skillControl.character.isRide;
	}
    /// <summary>
    /// 加速
    /// </summary>
    public void SpeedUp()
    {
        // These broadcast methods read `skill`, which is set only in UsePetSkill, so they depend
        // on an earlier call there.
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.SPEEDUP, skill.Duration));
    }
    /// <summary>
    /// 骑乘
    /// </summary>
    public void RideDriver()
    { 
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.RIDE_DRIVER, skill.Duration));
    }
	
	
    /// <summary>
    /// 飞
    /// </summary>
    public void FlyByPet()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.FLY_BY_PET, skill.Duration));
    }
    /// <summary>
    /// 长大
    /// </summary>
    public void GrowUp()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.GrowUp, skill.Duration));
    }
    /// <summary>
    /// 磁能
    /// </summary>
    public void UseMagnet()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.MAGNET, skill.Duration));
    }
    /// <summary>
    /// 清除障碍
    /// </summary>
    public void ClearObstacle()
    {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.CLEANOBSTACLE, skill.Duration));
    }
}
/// <summary>
/// 技能信息
/// </summary>
public class SkillInfo
{
    // 技能类型
    private SkillType skillType = SkillType.NONE;

    // 施法者
    private SkillLauncher skillLauncher = SkillLauncher.NONE;
}
