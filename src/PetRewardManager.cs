using UnityEngine;

/// <summary>
/// Egg draws from data/openEggConfig. A normal egg draws one of its source's EggItems by EggRate weight;
/// super eggs take reward packs in turn by the saved draw counters. The pet packs come in rounds of one
/// pack per pet (pet order), so GetNowIndex gives each pet its own pack of the current round.
/// </summary>
public class PetRewardManager
{
    private static PetRewardManager instance;

    private OpenEggData m_OpenEggData;
    private Item m_MostRecentReward;

    public static PetRewardManager SharedPetRewardManager()
    {
        if (instance == null)
        {
            instance = new PetRewardManager();
        }
        return instance;
    }

    public static int CurrentEggRewardPackIndex
    {
        get { return PlayerPrefs.GetInt("EggPack_Pet", 0); }
    }

    public static int CurrentRoleEggRewardPackIndex
    {
        get { return PlayerPrefs.GetInt("EggPack_Role", 0); }
    }

    public static int CurrentEvolveEggRewardPackIndex
    {
        get { return PlayerPrefs.GetInt("EggPack_Evolve", 0); }
    }

    /// <summary>
    /// Index of the current pet pack for the pet item.
    /// </summary>
    public static int GetNowIndex(int petItemId)
    {
        return PetManager.SharedPetManager().TryConvertToPetId(petItemId)
            + CurrentEggRewardPackIndex * PetManager.SharedPetManager().m_PetAttributeArr.Length;
    }

    public OpenEggData GetOpenEggData()
    {
        if (m_OpenEggData == null)
        {
            FileUtil.loadConfig("openEggConfig", ref m_OpenEggData, null, false);
            foreach (EggRewardPack pack in m_OpenEggData.m_eggRewardPacks) pack.Parse();
            foreach (EggRewardPack pack in m_OpenEggData.m_roleEggRewardPacks) pack.Parse();
            foreach (EggRewardPack pack in m_OpenEggData.m_evolveEggRewardPacks) pack.Parse();
        }
        return m_OpenEggData;
    }

    /// <summary>
    /// Draws one reward of the source's egg and counts the draw.
    /// </summary>
    public Item GetEggReward(OpenEggFrom from)
    {
        OpenEggData data = GetOpenEggData();
        OpenEggInfo info;
        string counter;
        if (from == OpenEggFrom.Exchange_Pet)
        {
            info = data.mPet;
            counter = "EggPack_Pet";
        }
        else if (from == OpenEggFrom.Evolue_Pet)
        {
            info = data.mEvolveInfo;
            counter = "EggPack_Evolve";
        }
        else
        {
            info = data.mRole;
            counter = "EggPack_Role";
        }
        int total = 0;
        foreach (int rate in info.EggRate) total += rate;
        int roll = Random.Range(0, total);
        int k = 0;
        while (roll >= info.EggRate[k])
        {
            roll -= info.EggRate[k];
            k++;
        }
        m_MostRecentReward = ItemManager.instance.CloneItem(info.EggItems[k].itemId, info.EggItems[k].Count);
        PlayerPrefs.SetInt(counter, PlayerPrefs.GetInt(counter, 0) + 1);
        return m_MostRecentReward;
    }

    public Item GetMostRecentRewardItem()
    {
        return m_MostRecentReward;
    }
}
