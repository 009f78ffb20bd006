/*
 * Lists the daily and merit tasks as rows in grid, rebuilt whenever the panel is enabled and after
 * every claim. Claimed task indexes are kept as one saved comma-separated string. A row shows a
 * Done mark once its index is there, or a Claim button when its target is met. Claiming appends
 * the index, grants the reward item and rebuilds the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel "RewardPanel", the role screen's task rewards: the daily (type 2) and merit (type 3) tasks of TaskAndReward
/// with their progress. A done task's reward is claimed once; its index then joins sCompleteTaskNumers.
/// </summary>
public class RewardUI : MonoBehaviour
{
    public Transform grid;
    public GameObject itemPrefab;

    void OnEnable()
    {
        Flush();
    }

    void Flush()
    {
        NormalTask.initTaskVOList();
        List<TaskVO> tasks = new List<TaskVO>(NormalTask.VecDailyTaskVO);
        tasks.AddRange(NormalTask.VecMeritTaskVO);
        // Wrapping the saved list in commas makes only whole indexes match: with "3,12" stored,
        // ",3,12," contains ",12," but not ",2,".
        string claimed = "," + MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers) + ",";
        grid.DeleteAllChild();
        foreach (TaskVO task in tasks)
        {
            // Each row's click handler captures its own copy, so it claims that row's task.
            TaskVO t = task;
            bool done = claimed.Contains("," + t.nIndex + ",");
            Transform item = NGUITools.AddChild(grid.gameObject, itemPrefab).transform;
            item.name = "Task" + t.nIndex;
            item.Find("Desc").GetComponent<UILabel>().text = t.getTargetDesc();
            item.Find("Ratio").GetComponent<UILabel>().text = t.getRationText();
            item.Find("Bar").gameObject.SetActive(t.nTaskType == 3);
            item.Find("Bar").GetComponent<UISlider>().value = t.getRationValue();
            item.Find("Reward").GetComponent<UILabel>().text = "x" + t.nRewardNum;
            item.Find("Done").gameObject.SetActive(done);
            GameObject claim = item.Find("Claim").gameObject;
            claim.name = "Claim" + t.nIndex;
            claim.SetActive(!done && t.IsTargetDone());
            UIEventListener.Get(claim).onClick = delegate { Claim(t); };
        }
        grid.RefreshUIGrid();
    }

    private void Claim(TaskVO task)
    {
        string claimed = MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers);
        // The first claim saves "7", and a later one saves "7,12".
        MsgSaveManager.save(MsgSaveTag.sCompleteTaskNumers, claimed + (claimed.Length != 0 ? "," : "") + task.nIndex);
        ItemManager.instance.AddItem(task.nRewardID, task.nRewardNum);
        // Rebuilding swaps this row's Claim button for the Done mark.
        Flush();
    }

    void OnClose()
    {
        UIManager.instance.HidePanel("RewardPanel");
    }
}
