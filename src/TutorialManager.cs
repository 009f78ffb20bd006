/*
 * Runs the gesture tutorial through a singleton that Awake assigns. Init reads a saved flag that
 * defaults to on, opens the tutorial panel and copies the flag into game data. ShowTutorial plays
 * a sound for the wanted gesture, shows the hint and starts a slowdown. Update then lowers
 * Time.timeScale each frame until the public inputGesture equals curGesture; at that point it
 * hides the hint, turns input off and restores normal time. EndTutorial clears the flag in memory,
 * in PlayerPrefs and in game data, then starts missions and the level.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
    /// <summary>
    /// Each Awake assigns this, so it points to the most recently awakened instance.
    /// </summary>
    public static TutorialManager instance;
    

    public bool isEnableInput = false;

    public bool isTutorial = false;

    private bool isShowUI = false;

    private TutorialUI tutorialUI;

    public Gesture curGesture = Gesture.Left;
    [HideInInspector]
    public Gesture inputGesture;

    public float slowTime = 1f;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        // Without a UIManager, isTutorial keeps its Inspector value instead of the saved flag.
        if (UIManager.instance != null)
        {
            isTutorial = IsTutorial;
        }
        if (isTutorial)
        {
            UIManager.instance.ShowPanel("TutorialPanel");
        }
        GameDataManager.setVal(G_DataType.Guide, isTutorial?1:0);
    }
    public bool IsTutorial
    {
        get
        {
            // A missing key counts as 1, so a fresh install starts in tutorial mode.
            return PlayerPrefs.GetInt("IsTutorial", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsTutorial", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
	
	void Update () 
    {
        if(isShowUI)
        {
            // Time.deltaTime is itself scaled by timeScale, so the slowdown shrinks as time slows:
            // at 60 fps with slowTime 1, the scale goes 1 to about 0.983 and then keeps falling by
            // smaller steps, roughly 0.37 after one real second.
            Time.timeScale -= (Time.deltaTime * this.slowTime);

            // Keeps the scale within 0 to 1, so it never goes negative.
            Time.timeScale = Mathf.Clamp01(Time.timeScale);

            if(inputGesture == curGesture)
            {
                // Cleared so the same input is not matched again by a later hint.
                inputGesture = Gesture.None;

                isShowUI = false;

                 tutorialUI.Hide() ;
                 isEnableInput = false;

                 Time.timeScale = 1;
            }
        }

       
	}

    public void ShowTutorial(Gesture gesture, GameObject target)
    {
        if (UIManager.instance == null) return;

        // Looked up on first use and cached; ShowTutorialTip uses the same cache.
        if(tutorialUI == null) this.tutorialUI = UIManager.instance.GetPanel("TutorialPanel").GetComponent<TutorialUI>(); 

        // Gestures other than these four play no sound but still show the hint.
        if(gesture == Gesture.Left) MusicManager.instance.PlayerScrollLeft();
        else if(gesture == Gesture.Right) MusicManager.instance.PlayerScrollRight();
        else if(gesture == Gesture.Up) MusicManager.instance.PlayerScrollUp();
        else if(gesture == Gesture.Down) MusicManager.instance.PlayerScrollDown();

        curGesture = gesture;
        inputGesture = Gesture.None;
        Debug.Log(" curGesture:" + curGesture);

        tutorialUI.ShowWithDuration(curGesture, target, 2f);
        isShowUI = true;

        // Full speed again, so each hint's slowdown starts from 1 even if an earlier hint left
        // time slowed.
        Time.timeScale = 1;

        isEnableInput = true;
    }

    public void ShowTutorialTip(string tipString, float time = 2f)
    {
        if (UIManager.instance == null) return;

        if (tutorialUI == null) this.tutorialUI = UIManager.instance.GetPanel("TutorialPanel").GetComponent<TutorialUI>(); 

        tutorialUI.ShowTip(tipString, time);
    }

    public void EndTutorial()
    {
        isTutorial = false;
        isEnableInput = true;
        // The setter saves false, so the next Init leaves tutorial mode off.
        IsTutorial = false;
        GameDataManager.setVal(G_DataType.Guide, 0);
        MusicManager.instance.PlayEndTutorial();

        if (RandomMissionManager.instance != null)
        {
            RandomMissionManager.instance.Initialize();
        }
        // SendMessage calls UpdateTargetPet by name on the panel's components.
        if (UIManager.instance != null && UIManager.instance.GetPanel("GameRunPanel") != null) UIManager.instance.GetPanel("GameRunPanel").SendMessage("UpdateTargetPet");
        if (GameControl.instance.isLevelMode && LevelModelManager.Instance != null) LevelModelManager.Instance.StartLevelAfterTutorial();
        Debug.Log("EndTutorial");
    }
}
