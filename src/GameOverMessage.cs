using System.Collections.Generic;

/// <summary>
/// The result of a level run for ModelLevelResultPanel.
/// </summary>
public class GameOverMessage
{
    public int starNumber;
    // Best stars before this run.
    public int bestStarNum;
    public string[] starTarget;
    public List<Item>[] Star_Reward;
    // The star rewards this run won for the first time.
    public List<Item> rewardItems;
    // The tier shown to a player without VIP: its reward and name.
    public List<Item> VIP_Reward;
    public string showLevelName;
}
