using UnityEngine;

/// <summary>
/// One pet: its config, buff and skill, and its saved exp and evolve level (1 = first form).
/// </summary>
public class PetAttribute
{
    public PetConfig m_Config;
    public bool m_IsOnBoat;

    private PetBuff m_Buff;
    private PetSkill m_Skill;

    public PetAttribute(PetConfig config, PetBuff buff, PetSkill skill)
    {
        m_Config = config;
        m_Buff = buff;
        m_Skill = skill;
    }

    public int m_Exp
    {
        get { return PlayerPrefs.GetInt("Pet_Exp_" + m_Config.m_PetId, 0); }
        set { PlayerPrefs.SetInt("Pet_Exp_" + m_Config.m_PetId, value); }
    }

    public int m_EvoLevel
    {
        get { return PlayerPrefs.GetInt("Pet_Evo_" + m_Config.m_PetId, 1); }
        set { PlayerPrefs.SetInt("Pet_Evo_" + m_Config.m_PetId, value); }
    }

    /// <summary>
    /// The pet's growth stage, which its look follows: its evolve level.
    /// </summary>
    public int m_Age
    {
        get { return m_EvoLevel; }
    }

    /// <summary>
    /// The pet's level: the Level of its item.
    /// </summary>
    public int Level
    {
        get { return PetManager.SharedPetManager().GetPetItem(m_Config.m_PetId).Level; }
    }

    public string GetBuffDescription()
    {
        return m_Buff.m_Description;
    }

    public float GetBuffBonus(int evoLevel)
    {
        return m_Buff.m_InitBonus + m_Buff.m_BonusIncrement * (evoLevel - 1);
    }

    public string GetSkillDescription()
    {
        return m_Skill.m_Description;
    }

    public float GetSkillCD(int evoLevel)
    {
        return m_Skill.m_InitCD - m_Skill.m_CDDecrement * (evoLevel - 1);
    }

    /// <summary>
    /// Pay config id of evolving at once from the evolve level when fragments are short.
    /// </summary>
    public int GetEvoPrice(int evoLevel)
    {
        return PriceAt(m_Config.m_StrEvolutionPrice, evoLevel);
    }

    /// <summary>
    /// Pay config id of raising the pet to the evolve gate level from the evolve level.
    /// </summary>
    public int GetEvoLevelPrice(int evoLevel)
    {
        return PriceAt(m_Config.m_StrEvolutionLevelPrice, evoLevel);
    }

    private static int PriceAt(string prices, int evoLevel)
    {
        return int.Parse(prices.Split(',')[evoLevel - 1].Trim());
    }
}
