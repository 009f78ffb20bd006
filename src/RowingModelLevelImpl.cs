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

    // The menu camera goes to the role view without opening the role screen (as after a run), so
    // the level list stays on top.
    void OnMenuLoaded()
    {
        GameObject.Find("Start").SendMessage("BackZoomIn");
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
