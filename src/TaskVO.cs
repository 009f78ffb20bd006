/*
 * Holds one task row from the TaskAndReward config, plus a copy constructor so callers can work on
 * a private copy of a shared row. Every getter reads the target fields in the same order (coin,
 * duck, distance, role, max-level role, pet, max-level pet) and uses the first one above zero, so
 * a row with several filled targets behaves as if only that one were set. Type 1 rows describe a
 * single run, while type 2 and 3 rows measure saved lifetime totals from MsgSaveManager or owned
 * counts from LTUIInterface. The answer from each getter depends on both nTaskType and which
 * target is filled.
 */
using System;

[Serializable]
public class TaskVO
{
	public TaskVO(){}
	/// <summary>
	/// Copies all eleven fields one by one, so edits to the copy never reach the source row; a null
	/// argument throws a NullReferenceException.
	/// </summary>
	public TaskVO(TaskVO task)
	{
		this.nIndex = task.nIndex; 
		this.nTaskType = task.nTaskType;
		this.nRewardID = task.nRewardID;
		this.nRewardNum = task.nRewardNum;
		this.nTargetCoinNum = task.nTargetCoinNum;
		this.nTargetDuckNum = task.nTargetDuckNum;
		this.nTargetKmNum = task.nTargetKmNum; 
		this.nTargetRoleNum = task.nTargetRoleNum;
		this.nTargetMaxRoleNum = task.nTargetMaxRoleNum;
		this.nTargetPetNum = task.nTargetPetNum;
		this.nTargetPetMaxNum = task.nTargetPetMaxNum;
	}
	
	/// <summary>
	/// Only type 1 tasks map to a per-run type; coin wins over duck, which wins over distance when
	/// several are filled.
	/// </summary>
	public ECommonTaskType getCommonType()
	{
		if(1 == nTaskType)
		{
			if(nTargetCoinNum > 0) return ECommonTaskType.Coin;                         //金币任务
			if(nTargetDuckNum > 0) return ECommonTaskType.Duck;                         //小黄鸭任务
			if(nTargetKmNum > 0) return ECommonTaskType.Distance;                       //跑动距离任务
		}
		// Type 2 and 3 rows, and type 1 rows whose only target is a role or pet count, all fall
		// through to None.
		return ECommonTaskType.None;
	}
	
	/// <summary>
	/// The target of a type 1 task: its first filled target field, coin first.
	/// </summary>
	public float getTargetValue()
	{
		if(1 == nTaskType)
		{
			if(nTargetCoinNum > 0) return nTargetCoinNum;                               //金币任务
			if(nTargetDuckNum > 0) return nTargetDuckNum;                               //小黄鸭任务
			if(nTargetKmNum > 0) return nTargetKmNum;                                   //跑动距离任务
			// Unlike getCommonType, the role and pet fields count here, so a type 1 row with only
			// a role target gets a nonzero value while its type is None.
			if(nTargetRoleNum > 0) return nTargetRoleNum;                                 //大头角色数量
			if(nTargetMaxRoleNum > 0) return nTargetMaxRoleNum;                              //满级大头角色数量
			if(nTargetPetNum > 0) return nTargetPetNum;                                  //宠物数量
			if(nTargetPetMaxNum > 0) return nTargetPetMaxNum;                               //满级宠物数量
		}
		// A zero here makes the per-run progress ratio divide by zero.
		return 0;
	}
	
	// 勇者任务
	public string getRationText()
	{
		// Builds "current/target" text for type 3 only. For example, 120 saved coins against a 500
		// target gives "120/500". This text is not clamped, so it can read "600/500".
		if(3 == nTaskType)
		{
			if(nTargetCoinNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) + "/" + nTargetCoinNum;     //金币任务
			if(nTargetDuckNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDucks) + "/" + nTargetDuckNum;           //小黄鸭任务
			if(nTargetKmNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDistance) + "/" + nTargetKmNum;          //跑动距离任务
			if(nTargetRoleNum > 0) 
				return LTUIInterface.instance.GetOwnRoleNum(false) + "/" + nTargetRoleNum;             //大头角色数量
			if(nTargetMaxRoleNum > 0) 
				return LTUIInterface.instance.GetOwnRoleNum(true) + "/" + nTargetMaxRoleNum;            //满级大头角色数量
			if(nTargetPetNum > 0) 
				return LTUIInterface.instance.GetOwnPetNum(false) + "/" + nTargetPetNum;                //宠物数量
			if(nTargetPetMaxNum > 0) 
				return LTUIInterface.instance.GetOwnPetNum(true) + "/" + nTargetPetMaxNum;              //满级宠物数量
		}
		return "";
	}
	// 勇者任务
	public float getRationValue()
	{
		// Starts at 0 so that non-type-3 rows, or rows with no filled target, report no progress.
		float rationValue = 0;
		if(3 == nTaskType)
		{
			// Both sides are cast to float, so 120 of 500 gives 0.24 rather than an integer 0.
			if(nTargetCoinNum > 0) 
				rationValue = (float)MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins)/(float)nTargetCoinNum;     //金币任务
			else if(nTargetDuckNum > 0) 
				rationValue = (float)MsgSaveManager.getInt(MsgSaveTag.nTotalDucks)/(float)nTargetDuckNum;           //小黄鸭任务
			else if(nTargetKmNum > 0) 
				rationValue = (float)MsgSaveManager.getInt(MsgSaveTag.nTotalDistance)/(float)nTargetKmNum;          //跑动距离任务
			else if(nTargetRoleNum > 0) 
				rationValue = (float)LTUIInterface.instance.GetOwnRoleNum(false)/(float)nTargetRoleNum;             //大头角色数量
			else if(nTargetMaxRoleNum > 0) 
				rationValue = (float)LTUIInterface.instance.GetOwnRoleNum(true)/(float)nTargetMaxRoleNum;            //满级大头角色数量
			else if(nTargetPetNum > 0) 
				rationValue = (float)LTUIInterface.instance.GetOwnPetNum(false)/(float)nTargetPetNum;                //宠物数量
			else if(nTargetPetMaxNum > 0) 
				rationValue = (float)LTUIInterface.instance.GetOwnPetNum(true)/(float)nTargetPetMaxNum;              //满级宠物数量
		}
		// Caps overshoot for display, e.g. 600/500 = 1.2 becomes 1. Values below 0 are left as
		// they are.
		if (rationValue>1) rationValue = 1;
		return rationValue;
	}
	// 通用任务
	public string getTargetDesc()
	{
		// Type 1 and type 2 rows only describe coin, duck and distance targets. Type 3 rows
		// describe all seven kinds, using the same precedence as the other getters.
		if(1 == nTaskType)
		{
			if(nTargetCoinNum > 0) return "拾取 " + nTargetCoinNum + "个金币。";
			else if(nTargetDuckNum > 0) return "撞击 " + nTargetDuckNum + "只小黄鸭。";
			else if(nTargetKmNum > 0) return "滑行达到 " + nTargetKmNum + "米。";
		}else if(2 == nTaskType){
			if(nTargetCoinNum > 0) return "累计拾取 " + nTargetCoinNum + "个金币。";
			else if(nTargetDuckNum > 0) return "累计撞击 " + nTargetDuckNum + "只小黄鸭。";
			else if(nTargetKmNum > 0) return "累计滑行达到 " + nTargetKmNum + "米。";
		}else if(3 == nTaskType){
			if(nTargetCoinNum > 0) return "累计拾取 " + nTargetCoinNum + "个金币。";
			else if(nTargetDuckNum > 0) return "累计撞击 " + nTargetDuckNum + "只小黄鸭。";
			else if(nTargetKmNum > 0) return "累计滑行达到 " + nTargetKmNum + "米。";
			else if(nTargetRoleNum > 0) return "拥有 " + nTargetRoleNum + "个大头角色。";
			else if(nTargetMaxRoleNum > 0) return "拥有 " + nTargetMaxRoleNum + "个满级大头角色。";
			else if(nTargetPetNum > 0) return "拥有 " + nTargetPetNum + "只宠物。";
			else if(nTargetPetMaxNum > 0) return "拥有 " + nTargetPetMaxNum + "只满级宠物。";
		}
		// An unknown type, or a row with no matching filled target, gives an empty description.
		return "";
	}
	
	/// <summary>
	/// Checks no task type, so any task with one of these three targets gets an icon; others get an
	/// empty name.
	/// </summary>
	public string getTargetSpriteName()
	{
		if(nTargetCoinNum > 0) return "gq_jinbiicon";     //金币任务
		else if(nTargetDuckNum > 0) return "gq_xiaohuangyaicon";           //小黄鸭任务
		else if(nTargetKmNum > 0) return "gq_lichengicon";          //跑动距离任务
		else return "";
	}
	
	/// <summary>
	/// Type 1 always counts as done; type 2 and 3 compare saved lifetime totals or owned counts
	/// against the target.
	/// </summary>
	public bool IsTargetDone()
	{
		if(1 == nTaskType)
		{
			return true;
		}else if(2 == nTaskType){
			if(nTargetCoinNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) >= nTargetCoinNum;     //金币任务
			else if(nTargetDuckNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDucks) >= nTargetDuckNum;           //小黄鸭任务
			else if(nTargetKmNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDistance) >= nTargetKmNum;          //跑动距离任务
		}else if(3 == nTaskType){
			if(nTargetCoinNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) >= nTargetCoinNum;     //金币任务
			else if(nTargetDuckNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDucks) >= nTargetDuckNum;           //小黄鸭任务
			else if(nTargetKmNum > 0) 
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDistance) >= nTargetKmNum;          //跑动距离任务
			else if(nTargetRoleNum > 0) 
				return LTUIInterface.instance.GetOwnRoleNum(false) >= nTargetRoleNum;             //大头角色数量
			else if(nTargetMaxRoleNum > 0) 
				return LTUIInterface.instance.GetOwnRoleNum(true) >= nTargetMaxRoleNum;            //满级大头角色数量
			else if(nTargetPetNum > 0) 
				return LTUIInterface.instance.GetOwnPetNum(false) >= nTargetPetNum;                //宠物数量
			else if(nTargetPetMaxNum > 0) 
				return LTUIInterface.instance.GetOwnPetNum(true) >= nTargetPetMaxNum;              //满级宠物数量
		}
		// Unknown types end here. So do type 2 rows whose only target is a role or pet count,
		// which never count as done.
		return false;
	}
	
	/// <summary>
	/// NormalTask.FinishTargetTweenPos appends this value to the saved comma-separated list of
	/// completed tasks.
	/// </summary>
	public int nIndex;				//表示任务索引，唯一标识一个任务。
	/// <summary>
	/// NormalTask.initTaskVOList sorts rows into three lists by this value and drops any other
	/// value.
	/// </summary>
	public int nTaskType;			//任务类型。取值范围1,2,3。 1表示通用任务，每次随机起一个通用任务执行（新手任务要用到），2为勇者任务， 3为功勋任务
	public int nRewardID;			//领取的奖励物品ID。 目前来看，领取的奖励物品ID都是3，对应的是金币。
	public int nRewardNum;			//领取的奖励物品数量，即一次领取多少个金币
	/// <summary>
	/// A field counts as set only when it is above zero, because every getter tests "&gt; 0". Zero
	/// or negative values are skipped.
	/// </summary>
	public int nTargetCoinNum;		//如果非空，表示没有完成任务，且要求没拾取金币数量，注意一次任务只会填写(nTargetCoinNum,nTargetDuckNum,nTargetKmNum)中的其中1项
	public int nTargetDuckNum;		//如果非空，表示没有完成任务，且要求没撞击小黄鸭数量，注意一次任务只会填写(nTargetCoinNum,nTargetDuckNum,nTargetKmNum)中的其中1项
	public int nTargetKmNum;		//如果非空，表示没有完成任务，且要求没跑动km数，注意一次任务只会填写(nTargetCoinNum,nTargetDuckNum,nTargetKmNum)中的其中1项
	public int nTargetRoleNum;		//如果非空，表示没有完成任务，且要求没大头角色数量
	public int nTargetMaxRoleNum;	//如果非空，表示没有完成任务，且要求满级没大头角色数量
	public int nTargetPetNum;		//如果非空，表示没有完成任务，且要求没宠物数量
	public int nTargetPetMaxNum;	//如果非空，表示没有完成任务，且要求满级没宠物数量
}
