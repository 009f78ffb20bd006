using UnityEngine;

/// <summary>
/// The game's facade, kept across scene loads: the chosen game mode and the calls passed on to the
/// UIInterface that ProjectControl sets.
/// </summary>
public class LTUIInterface : MonoBehaviour
{
    public static LTUIInterface instance;

    public UIInterface mInf;
    public GameModel gameModel = GameModel.NormalType;
    public GameModel gamePrevModel = GameModel.NormalType;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SetUIInterface(UIInterface inf)
    {
        mInf = inf;
    }

    public int DisCheck
    {
        get { return mInf.disCheck; }
        set { mInf.disCheck = value; }
    }

    public bool IsPre1000
    {
        get { return mInf.isPre1000; }
        set { mInf.isPre1000 = value; }
    }

    public bool PauseGame() { return mInf.PauseGame(); }
    public void PausePlayerAnimation() { mInf.PausePlayerAnimation(); }
    public void PauseBossAnimation() { mInf.PauseBossAnimation(); }
    public void ResumeBossAnimation() { mInf.ResumeBossAnimation(); }
    public void PlayTurnBackHeadAni() { mInf.PlayTurnBackHeadAni(); }
    public bool IsGameRunState() { return mInf.IsGameRunState(); }
    public void SaveGameStateAndPause() { mInf.SaveGameStateAndPause(); }
    public void ReverseGameState() { mInf.ReverseGameState(); }
}
