using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level list: each level's name, best stars and lock. Picking one ("LevelItem<id>") makes it
/// the chosen level and opens its preview.
/// </summary>
public class UI_ModelLevelListPanel : MonoBehaviour
{
    public const string Name = "ModelLevelListPanel";

    public Transform grid;
    public GameObject levelItemPrefab;
    public UILabel starLabel;

    void OnEnable()
    {
        Flush();
    }

    public void Flush()
    {
        ModelLevelManager manager = ModelLevelManager.instance;
        grid.DeleteAllChild();
        for (int i = 0; i < manager.levels.Count; i++)
        {
            ModelLevelMessage level = manager.levels[i];
            GameObject item = NGUITools.AddChild(grid.gameObject, levelItemPrefab);
            item.name = "LevelItem" + level.levelID;
            item.transform.Find("Name").GetComponent<UILabel>().text = level.levelName;
            item.transform.Find("Star").GetComponent<UILabel>().text = manager.getBestStar(level.levelID) + "/3";
            item.transform.Find("Lock").gameObject.SetActive(!manager.isLastLevelComplete(i));
            UIEventListener.Get(item).onClick = OnClickLevel;
        }
        grid.RefreshUIGrid();
        starLabel.text = manager.getTotalStar().ToString();
    }

    void OnClickLevel(GameObject item)
    {
        ModelLevelManager.instance.setModelLevel(int.Parse(item.name.Substring("LevelItem".Length)));
        UIManager.instance.ShowPanel(UI_ModelLevelShowPanel.Name, 0);
        UI_ModelLevelShowPanel.instance.message = ModelLevelManager.instance.getModelLevelShowMessage();
        UI_ModelLevelShowPanel.instance.Flush();
    }

    /// <summary>
    /// Back to the role screen, which the list replaced, and out of level mode.
    /// </summary>
    void OnClose()
    {
        LTUIInterface.instance.gameModel = LTUIInterface.instance.gamePrevModel;
        UIManager.instance.HidePanel(Name, true);
        RolesUI.Show();
    }
}
