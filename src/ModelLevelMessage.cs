using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One challenge level, a row of data/modelLevel. Rewards are written "itemId_count,itemId_count".
/// </summary>
public class ModelLevelMessage
{
    public int levelID;
    public string levelName;
    public int levelType;
    // For the pickup, obstacle, dodge and prop goals: the spawn or obstacle id that counts.
    public int levelTargetID;
    // The goal; reaching it completes the level.
    public float finishGameNumber;
    // Seconds; zero means no limit.
    public float limitTime;
    public string target;
    // Coins of the run that earn the second and the third star when the goal is reached.
    public int[] starCoins;
    public string[] starTargets;
    public string[] starRewards;
    // Extra reward for each VIP tier, from tier 1.
    public string[] vipRewards;
    // Stars of all levels needed to open this one.
    public int needStar;
    public int physicalPoint;

    public float getFinishGameNumber()
    {
        return finishGameNumber;
    }

    public float getLimitTime()
    {
        return limitTime;
    }

    /// <summary>
    /// Tier 0 gets nothing; tiers above the data get the top row.
    /// </summary>
    public List<Item> getVIPRewardByVIPLevel(int vipLevel)
    {
        return vipLevel < 1 ? new List<Item>() : ParseItems(vipRewards[Mathf.Min(vipLevel, vipRewards.Length) - 1]);
    }

    public List<Item>[] getStarRewards()
    {
        List<Item>[] rewards = new List<Item>[starRewards.Length];
        for (int i = 0; i < rewards.Length; i++)
        {
            rewards[i] = ParseItems(starRewards[i]);
        }
        return rewards;
    }

    /// <summary>
    /// Stars of a run that reached the goal: one for the goal, one more for each star coin count
    /// reached.
    /// </summary>
    public int getStarNumber(int coins)
    {
        int stars = 1;
        foreach (int need in starCoins)
        {
            if (coins >= need) stars++;
        }
        return stars;
    }

    static List<Item> ParseItems(string rewards)
    {
        List<Item> items = new List<Item>();
        foreach (string reward in rewards.Split(','))
        {
            string[] pair = reward.Split('_');
            items.Add(ItemManager.instance.CloneItem(int.Parse(pair[0]), int.Parse(pair[1])));
        }
        return items;
    }
}
