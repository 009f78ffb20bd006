using UnityEngine;

/// <summary>
/// The level HUD (panel "ModelLevelGamePanel"): progress toward the level's goal and, for timed
/// levels, the seconds left. ModelLevelManager.UpdateGameUI sends it UpdateGameUI each frame.
/// </summary>
public class ModelLevelGameUI : MonoBehaviour
{
    public UILabel progressLabel;
    public UILabel timeLabel;

    public void UpdateGameUI(float num)
    {
        ModelLevelMessage message = ModelLevelManager.instance.getModelLevelMessage();
        progressLabel.text = (int)num + "/" + (int)message.getFinishGameNumber();
        float limit = message.getLimitTime();
        timeLabel.text = limit > 0 ? Mathf.CeilToInt(Mathf.Max(0, limit - DynamicData.RunTime)) + "s" : "";
    }
}
