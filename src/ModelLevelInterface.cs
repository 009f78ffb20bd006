/// <summary>
/// What the level screens ask of the game.
/// </summary>
public interface ModelLevelInterface
{
    void EnterModelLevel();
    void GameOver();
    void PlayGameResultVoice();
    void SendGameOverLog(bool isWin);
}
