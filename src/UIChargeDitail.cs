/*
 * Confirmation page for a charge: Show opens the panel at depth 4000 and fills in the description,
 * message and callback, and either button hides it and passes the answer on.
 */
using System;
using UnityEngine;

/// <summary>
/// The charge detail page: what a charge buys and its price; answers its callback once, true on confirm.
/// </summary>
public class UIChargeDitail : MonoBehaviour
{
    const string Name = "UIChargeDitail";

    static UIChargeDitail instance;

    public UILabel labDesc;
    public UILabel labMessage;

    private Action<bool> callback;

    public static void Show(string desc, string message, Action<bool> callback)
    {
        // ShowPanel comes first because it creates or activates the panel, and that runs Awake,
        // which sets instance.
        UIManager.instance.ShowPanel(Name, 4000);
        instance.ShowPage(desc, message, callback);
    }

    void Awake()
    {
        instance = this;
    }

    private void ShowPage(string desc, string message, Action<bool> callback)
    {
        labDesc.text = desc;
        labMessage.text = message;
        this.callback = callback;
    }

    public void OnConfirm()
    {
        Answer(true);
    }

    public void OnClose()
    {
        Answer(false);
    }

    private void Answer(bool ok)
    {
        // The callback is cleared before the panel hides and before it runs, so a second click
        // gives no second answer.
        Action<bool> answer = callback;
        callback = null;
        UIManager.instance.HidePanel(Name, false);
        if (answer != null)
        {
            answer(ok);
        }
    }
}
