using System.Collections.Generic;

/// <summary>
/// What the level preview (ModelLevelShowPanel) shows of the chosen level.
/// </summary>
public class ModelLevelShowMessage
{
    public string[] starTargets;
    // Best stars won so far on this level.
    public int starNumber;
    public List<Item>[] Star_Reward;
    public string target;
    public string showVIPLevel;
    public List<string> probablyRewardSpriteName;
    public List<Item> vipReward;
    public int physicalPoint;
}
