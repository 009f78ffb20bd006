/*
 * Shows one floating tip at a time: the static Show opens the panel, cancels any tip still
 * running, and starts Play. Play hides the label for delay seconds, shows it for stay seconds,
 * fades it out over fade seconds, then hides the panel and calls onEnd.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Panel "TipText": a floating tip that appears after a delay, stays, fades out and then calls back.
/// </summary>
public class TipTextUI : MonoBehaviour
{
    public const string Name = "TipText";

    public UILabel tipLabel;

    public static void Show(string text, float stay, float fade, float delay, CallBack_Void onEnd = null)
    {
        UIManager.instance.ShowPanel(Name);
        TipTextUI tip = UIManager.instance.GetPanel(Name).GetComponent<TipTextUI>();
        // A new tip replaces one in progress; the stopped coroutine never reaches its onEnd.
        tip.StopAllCoroutines();
        tip.StartCoroutine(tip.Play(text, stay, fade, delay, onEnd));
    }

    private IEnumerator Play(string text, float stay, float fade, float delay, CallBack_Void onEnd)
    {
        tipLabel.text = text;
        tipLabel.alpha = 0f;
        yield return new WaitForSeconds(delay);
        tipLabel.alpha = 1f;
        yield return new WaitForSeconds(stay);
        // With fade at zero or below, the loop is skipped and the panel hides right after stay.
        for (float t = 0f; t < fade; t += Time.deltaTime)
        {
            tipLabel.alpha = 1f - t / fade;
            yield return null;
        }
        UIManager.instance.HidePanel(Name);
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
