/*
 * Serializable data classes hold pet settings: foods, buffs, skills, per-pet configuration and
 * egg-opening rewards, plus small holders for food packs and evolution requirements. Many values
 * are kept as strings with comma, underscore or dollar separators. Fields marked NonSerialized are
 * skipped by serialization, so the arrays among them stay null until code assigns them. PetSkill
 * is the only class here that stores state itself, writing its usable flag through PlayerUtils.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PetConfigs
{
	public string ServerURL;

	/// <summary>
	/// Skipped by serialization, so these arrays stay null until code assigns them; m_TotalPetCount
	/// reports 0 until m_PetConfigArr is set.
	/// </summary>
	[System.NonSerialized]
	public PetFood[] m_PetFoodArr;

	[System.NonSerialized]
	public PetConfig[] m_PetConfigArr;
	
	[System.NonSerialized] 
	public PetBuff[] m_PetBuffArr;
	
	[System.NonSerialized]
	public PetSkill[] m_PetSkillArr;
	
	public int m_TotalPetCount
	{
		get
		{
			if(m_PetConfigArr != null) return m_PetConfigArr.Length;
			return 0;
		}
	}
}


//开蛋数据类
public class OpenEggData
{
	public List<EggRewardPack> m_eggRewardPacks;
    public List<EggRewardPack> m_roleEggRewardPacks;
    public List<EggRewardPack> m_evolveEggRewardPacks;
	public OpenEggInfo mRole;
	public OpenEggInfo mPet;
	public OpenEggInfo mEvolveInfo;
}

[System.Serializable]
public class OpenEggInfo
{
	public int configNormalId;
	public int configSuperId;
	public Item[] EggItems;
	public int[] EggRate;
}

[System.Serializable]
public class PetFood
{
	public int m_FoodId
	{
		get
		{
			// Item ids are offset by 71, so the default item 71 gives food id 0 and item 72 gives
			// 1.
			return m_ItemId - 71;
		}
	}
	
	public int m_Exp = 100;
	
	public string m_priceLess = "10_12";
	
	public string m_priceMore = "50_13";

	public int m_ItemId = 71;
	
}

[System.Serializable]
public class PetBuff
{
	public int m_Id = 0;
	
	public string m_Description = "金币获取增加";
	
	public float m_InitBonus = 0.05f;
	
	public float m_BonusIncrement = 0.005f;
}

[System.Serializable]
public class PetSkill
{
	public int m_Id = 0;
	
	public string m_Description = "收集场景中的金币";
	
	public float m_InitCD = 20.0f;
	
	public float m_CDDecrement = 3.0f;
	
	public float m_Duration = 5.0f;
	
	public string skillSpriteName = "cw_fangda";
	
	/// <summary>
	/// NonSerialized, so the flag starts false and is loaded only by Init.
	/// </summary>
	[System.NonSerialized]
	private bool isUsable = false;
	
	public bool IsUsable
	{		
		get
		{
			return isUsable;
		}
		
		// Every assignment writes through to storage, including the one Init makes while loading.
		set
		{
			isUsable = value;
			Save();
		}
	}
	
	private void Save()
	{
		PlayerUtils.Save("skill_useable_" + m_Id, isUsable ? "u_1" : "u_0");
	}
	
	public void Init()
	{
		string u = "";
		// A missing key falls back to "u_0", so a skill that was never saved reads as not usable.
		u = PlayerUtils.GetString("skill_useable_" + m_Id, "u_0");
		IsUsable = u == "u_1";		
	}
	
	public int priceInDiamond = 20;
}

[System.Serializable]
public class PetConfig
{
	public string m_Name = "宠物名称";
	
	public int m_Sex = 1;

	public int m_PetId = 0;
	
	public int m_Version = 1;
	
	public int m_BuffId = 0;
	
	public int m_SkillId = 0;

	public int m_InitLevel = 1;

	public int m_MaxLevel
	{
		get
		{
			// Max level equals the number of entries in m_ExpByLevel, so it reads 0 until that
			// array is assigned.
			if(m_ExpByLevel != null)return m_ExpByLevel.Length;
			return 0;
		}
	}
	
	public int m_MaxEvoLevel
	{
		get{
			if(m_EvolutionByLevel != null){
				// Counts the comma-separated entries and adds one: the default string has five
				// entries, giving 6.
				return m_EvolutionByLevel.Split(',').Length + 1;
			}
			return 0;
		}
	}

	[System.NonSerialized]
	public int[] m_ExpByLevel;

	public string m_StrExpByLevel = "100, 200, 300, 400, 500, 600, 700, 800, 900, 1000,\r\n\t\t" 
									+ "1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000,\r\n\t\t" 
									+ "2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000";
									
	public string m_FoodPackByLevel = "72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5,\r\n        " 
										+ "72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5,\r\n        " 
										+ "72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5, 72_5";

	public string m_EvolutionByLevel = "5_1, 10_1, 15_2, 20_2, 25_2";

	/// <summary>
	/// 进化的钻石价格
	/// </summary>
	public string m_StrEvolutionLevelPrice = "5, 10, 15, 20, 25";
	
	public string m_StrEvolutionPrice = "5, 10, 15, 20, 25";

	public string m_DescriptionOnEvo = "进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化$ 进化后会发生变化";
	
	public int upgradeFragmentId;
	
	public int payConfigId;
}

public class FoodPack
{
	public FoodPack(int foodItemId, int count)
	{
		// The food is resolved once, at construction, through PetManager; the pack keeps whatever
		// that lookup returns for the item id.
		mFood = PetManager.SharedPetManager().GetPetFoodByItemId(foodItemId);
		mCount = count;
	}
	
	public PetFood mFood = null;
	public int mCount = 0;
}

public class PetEvolutionData
{
	public PetEvolutionData(int evoLevel, int requiredLevel, int requiredCount)
	{
		m_EvolutionLevel = evoLevel;
		m_RequiredLevel = requiredLevel;
		m_RequiredCount = requiredCount;
	}
	
	public int m_EvolutionLevel;
	public int m_RequiredLevel;
	public int m_RequiredCount;
}
