using UnityEngine;

/// <summary>
/// The pets: their configs (data/petConfig, petFoodConfig, petBuffConfig, petSkillConfig), feeding,
/// evolving and the pet on the boat. A pet is named by its pet id (0..4) or its item id (31..35);
/// its level is the Level of its item, its exp and evolve level are saved in PlayerPrefs.
/// </summary>
public class PetManager
{
    private const int PetItemId = 31;

    private static PetManager instance;

    public PetInf mPetInf = new DefaultPetInfImpl();
    public bool isForMi = false;
    public PetAttribute[] m_PetAttributeArr;

    private PetConfigs m_Configs = new PetConfigs();

    public static PetManager SharedPetManager()
    {
        if (instance == null)
        {
            instance = new PetManager();
        }
        return instance;
    }

    private PetManager()
    {
        FileUtil.loadConfig("petConfig", ref m_Configs.m_PetConfigArr, null, false);
        FileUtil.loadConfig("petFoodConfig", ref m_Configs.m_PetFoodArr, null, false);
        FileUtil.loadConfig("petBuffConfig", ref m_Configs.m_PetBuffArr, null, false);
        FileUtil.loadConfig("petSkillConfig", ref m_Configs.m_PetSkillArr, null, false);
        m_PetAttributeArr = new PetAttribute[m_Configs.m_TotalPetCount];
        foreach (PetConfig config in m_Configs.m_PetConfigArr)
        {
            config.m_ExpByLevel = System.Array.ConvertAll(config.m_StrExpByLevel.Split(','), s => int.Parse(s.Trim()));
            m_PetAttributeArr[config.m_PetId] = new PetAttribute(config,
                System.Array.Find(m_Configs.m_PetBuffArr, b => b.m_Id == config.m_BuffId),
                System.Array.Find(m_Configs.m_PetSkillArr, s => s.m_Id == config.m_SkillId));
        }
    }

    /// <summary>
    /// The pet on the boat (pet id), -1 when none; saved.
    /// </summary>
    public int m_OnBoatPetId
    {
        get { return PlayerPrefs.GetInt("Pet_OnBoat", -1); }
        set { PlayerPrefs.SetInt("Pet_OnBoat", value); }
    }

    /// <summary>
    /// The pet the pet screens show, as chosen in the pet list (G_DataType.selectedPetId).
    /// </summary>
    public int GetSelectedPetId()
    {
        return GameDataManager.getVali(G_DataType.selectedPetId);
    }

    /// <summary>
    /// Pet id of a pet item id, -1 for any other item.
    /// </summary>
    public int TryConvertToPetId(int itemId)
    {
        return itemId >= PetItemId && itemId < PetItemId + m_PetAttributeArr.Length ? itemId - PetItemId : -1;
    }

    private int ToPetId(int id)
    {
        return id >= 0 && id < m_PetAttributeArr.Length ? id : TryConvertToPetId(id);
    }

    /// <summary>
    /// The pet's attribute by pet id or pet item id; null for any other id.
    /// </summary>
    public PetAttribute GetPetAttribute(int id)
    {
        int petId = ToPetId(id);
        return petId < 0 ? null : m_PetAttributeArr[petId];
    }

    public Item GetPetItem(int id)
    {
        return ItemManager.instance.GetItem(PetItemId + ToPetId(id));
    }

    public Item GetItemById(int itemId)
    {
        return ItemManager.instance.GetItem(itemId);
    }

    public PetFood GetPetFoodByItemId(int itemId)
    {
        return System.Array.Find(m_Configs.m_PetFoodArr, f => f.m_ItemId == itemId);
    }

    /// <summary>
    /// The food and count one feed takes at the level ("itemId_count" per level).
    /// </summary>
    public FoodPack GetPetFoodPack(int id, int level)
    {
        string[] pack = GetPetAttribute(id).m_Config.m_FoodPackByLevel.Split(',')[level - 1].Trim().Split('_');
        return new FoodPack(int.Parse(pack[0]), int.Parse(pack[1]));
    }

    /// <summary>
    /// What the step from evoLevel to the next form needs ("level_count" per step); null at the last form.
    /// </summary>
    public PetEvolutionData GetNextPetEvoData(int id, int evoLevel)
    {
        string[] steps = GetPetAttribute(id).m_Config.m_EvolutionByLevel.Split(',');
        if (evoLevel < 1 || evoLevel > steps.Length)
        {
            return null;
        }
        string[] step = steps[evoLevel - 1].Trim().Split('_');
        return new PetEvolutionData(evoLevel + 1, int.Parse(step[0]), int.Parse(step[1]));
    }

    /// <summary>
    /// The text about evolving to evoLevel ('$'-separated, from evolve level 2 on).
    /// </summary>
    public string GetPetEvoDescription(int id, int evoLevel)
    {
        return GetPetAttribute(id).m_Config.m_DescriptionOnEvo.Split('$')[evoLevel - 2].Trim();
    }

    /// <summary>
    /// Feeds the selected pet one food pack of its level: exp grows and raises the level up to the next
    /// evolve gate or the max level.
    /// </summary>
    public FeedResult FeedCurrentPet()
    {
        int petId = GetSelectedPetId();
        PetAttribute attr = GetPetAttribute(petId);
        Item pet = GetPetItem(petId);
        int[] expByLevel = attr.m_Config.m_ExpByLevel;
        int level = pet.Level;
        if (level >= attr.m_Config.m_MaxLevel)
        {
            return FeedResult.ReachToMaxLevel;
        }
        PetEvolutionData next = GetNextPetEvoData(petId, attr.m_EvoLevel);
        int topLevel = next == null ? attr.m_Config.m_MaxLevel : Mathf.Min(next.m_RequiredLevel, attr.m_Config.m_MaxLevel);
        if (level >= topLevel)
        {
            return FeedResult.EvoLimited;
        }
        FoodPack pack = GetPetFoodPack(petId, level);
        if (!ItemManager.instance.UseItem(pack.mFood.m_ItemId, pack.mCount))
        {
            return FeedResult.InsufficientFood;
        }
        int exp = attr.m_Exp + pack.mFood.m_Exp * pack.mCount;
        int newLevel = level;
        while (newLevel < topLevel && exp >= expByLevel[newLevel - 1])
        {
            exp -= expByLevel[newLevel - 1];
            newLevel++;
        }
        attr.m_Exp = Mathf.Min(exp, expByLevel[newLevel - 1]);
        if (newLevel > level)
        {
            ItemManager.instance.UpgradeItem(pet.itemId, newLevel - level);
        }
        return FeedResult.Success;
    }

    /// <summary>
    /// Normal: needs the step's level and fragments, which it spends. Advanced: already paid for, no checks.
    /// </summary>
    public EvoResult PetEvolve(int id, EvoMode mode)
    {
        PetAttribute attr = GetPetAttribute(id);
        PetEvolutionData next = GetNextPetEvoData(id, attr.m_EvoLevel);
        if (next == null || mode == EvoMode.Normal && attr.Level < next.m_RequiredLevel)
        {
            return EvoResult.NonQualified;
        }
        if (mode == EvoMode.Normal && !ItemManager.instance.UseItem(attr.m_Config.upgradeFragmentId, next.m_RequiredCount))
        {
            return EvoResult.InsufficientPet;
        }
        attr.m_EvoLevel = next.m_EvolutionLevel;
        return EvoResult.Success;
    }

    public EvoResult PetEvolveToMax(int id)
    {
        PetAttribute attr = GetPetAttribute(id);
        attr.m_EvoLevel = attr.m_Config.m_MaxEvoLevel;
        return EvoResult.Success;
    }

    /// <summary>
    /// Raises the selected pet to the level, starting it with no exp.
    /// </summary>
    public void CurPetLevelUpTo(int level)
    {
        Item pet = GetPetItem(GetSelectedPetId());
        if (level > pet.Level)
        {
            ItemManager.instance.UpgradeItem(pet.itemId, level - pet.Level);
            GetPetAttribute(pet.itemId).m_Exp = 0;
        }
    }
}
