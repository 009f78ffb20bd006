using UnityEngine;

/// <summary>
/// The game's side of the level screens: the level scene, the way back to the level list, the
/// result voice and the play log.
/// </summary>
public class RowingModelLevelImpl : ModelLevelInterface
{
    public void EnterModelLevel()
    {
        UIManager.instance.ShowPanel("LoadGameScenePanel");
        Application.LoadLevel("LevelGame");
    }

    public void GameOver()
    {
        UIManager.instance.HidePanel("GameRunPanel");
        UIManager.instance.HidePanel("ModelLevelGamePanel");
        LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
    }

    void OnMenuLoaded()
    {
        UIManager.instance.ShowPanel(UI_ModelLevelListPanel.Name);
    }

    public void PlayGameResultVoice()
    {
        if (ModelLevelManager.instance.gameOverMessage.starNumber > 0)
        {
            MusicManager.instance.PlayCheer();
        }
        else
        {
            MusicManager.instance.PlayDie();
        }
    }

    public void SendGameOverLog(bool isWin)
    {
        AldeniaManager.instance.logSender.sendPlayLog(isWin);
    }
}
