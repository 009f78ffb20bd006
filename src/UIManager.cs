using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The UI root that survives scene loads. Panels are made on first use from Resources "UI/<name>",
/// kept under it by name and stacked in the order they were shown.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
    List<GameObject> shown = new List<GameObject>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Makes the panel if needed, shows it on top; depth goes into localPosition.z as -depth.
    /// </summary>
    public void ShowPanel(string name, int depth = 0)
    {
        GameObject panel = GetPanel(name);
        if (panel == null)
        {
            panel = (GameObject)Instantiate(Resources.Load<GameObject>("UI/" + name), transform);
            panels[name] = panel;
        }
        Vector3 p = panel.transform.localPosition;
        panel.transform.localPosition = new Vector3(p.x, p.y, -depth);
        panel.SetActive(true);
        shown.Remove(panel);
        shown.Add(panel);
    }

    /// <summary>
    /// Hides or destroys the panel and takes it off the stack; the panel's OnClose is not called.
    /// </summary>
    public void HidePanel(string name, bool destroy = false)
    {
        GameObject panel = GetPanel(name);
        if (panel == null) return;
        shown.Remove(panel);
        if (destroy)
        {
            panels.Remove(name);
            Destroy(panel);
        }
        else
        {
            panel.SetActive(false);
        }
    }

    public GameObject GetPanel(string name)
    {
        GameObject panel;
        if (panels.TryGetValue(name, out panel) && panel != null) return panel;
        panels.Remove(name);
        return null;
    }

    /// <summary>
    /// The last-shown panel that is still visible.
    /// </summary>
    public GameObject GetTopPanel()
    {
        shown.RemoveAll(p => p == null);
        for (int i = shown.Count - 1; i >= 0; i--)
        {
            if (shown[i].activeSelf) return shown[i];
        }
        return null;
    }

    public void CallPanelFunction(string panel, string method, object arg = null)
    {
        GameObject go = GetPanel(panel);
        if (go == null) return;
        if (arg == null) go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// A toast: the tip goes to the log and shows as the floating tip, which stays a moment and fades.
    /// </summary>
    public void showAlertTip(string tip)
    {
        Debug.Log(tip);
        TipTextUI.Show(tip, 1.5f, 1f, 0f);
    }
}
