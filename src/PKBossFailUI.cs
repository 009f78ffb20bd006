using UnityEngine;

/// <summary>
/// A lost boss or chase challenge (panel "PKBossFailedPanel"): the record to beat beside this
/// run's distance (kind 0, boss) or time (kind 1, chase); the run is saved and the mode the player
/// came from comes back on the way to the menu.
/// </summary>
public class PKBossFailUI : MonoBehaviour
{
    public static PKBossFailUI instance;

    public UILabel recordLabel;
    public UILabel runLabel;

    void Awake()
    {
        instance = this;
    }

    public void Show(int value, int kind)
    {
        string unit = kind == 0 ? "m" : "s";
        recordLabel.text = value + unit;
        runLabel.text = (int)(kind == 0 ? DynamicData.RunDistance : DynamicData.RunTime) + unit;
        GameOverUI.SaveRunResult();
    }

    void OnClickBack()
    {
        LTUIInterface.instance.gameModel = LTUIInterface.instance.gamePrevModel;
        GameDataManager.setVal(G_DataType.GAMEMODEL, (int)LTUIInterface.instance.gameModel);
        GameOverUI.BackToMenu("PKBossFailedPanel");
    }
}
