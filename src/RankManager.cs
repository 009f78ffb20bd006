using UnityEngine;

/// <summary>
/// The player's records for the rank pages: the best distance and score of any run, saved when a
/// run stops beyond them; and the beat rate the SDK answers for a score.
/// </summary>
public class RankManager : MonoBehaviour
{
    public static RankManager instance;

    private bool running;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public int highestDistance
    {
        get { return PlayerUtils.GetInt("highestDistance", 0); }
    }

    public int highestScore
    {
        get { return PlayerUtils.GetInt("highestScore", 0); }
    }

    void Update()
    {
        bool run = Master.IsGameRun();
        if (running && !run)
        {
            if ((int)DynamicData.RunDistance > highestDistance)
            {
                PlayerUtils.Save("highestDistance", (int)DynamicData.RunDistance);
            }
            if ((int)DynamicData.RunScore > highestScore)
            {
                PlayerUtils.Save("highestScore", (int)DynamicData.RunScore);
            }
        }
        running = run;
    }

    /// <summary>
    /// data is "percent_rank", e.g. "43%_124123"; the player is told the percent beaten.
    /// </summary>
    public void onGotBeatOver(string data)
    {
        AldeniaManager.instance.mUIInf.ShowAlertTip("你击败了" + data.Split('_')[0] + "的玩家！");
    }
}
