using System.Collections;
using UnityEngine;

/// <summary>
/// The tutorial prompts (panel "TutorialPanel"): the gesture hint beside its target, kept until
/// TutorialManager sees the gesture, and short tips.
/// </summary>
public class TutorialUI : MonoBehaviour
{
    public GameObject gesture;
    public UISprite gestureSprite;
    public GameObject tip;
    public UILabel tipLabel;

    /// <summary>
    /// Shows the hint of the gesture ("gesture_Left", ...), over the target to tap when there is
    /// one; the hint's tween runs over duration seconds.
    /// </summary>
    public void ShowWithDuration(Gesture g, GameObject target, float duration)
    {
        gestureSprite.spriteName = "gesture_" + g;
        if (target != null)
        {
            gesture.transform.localPosition = Camera.main.WorldToScreenPoint(target.transform.position);
        }
        gesture.SetActive(true);
        UITweener tween = gesture.GetComponent<UITweener>();
        if (tween != null)
        {
            tween.duration = duration;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    public void ShowTip(string text, float time)
    {
        tipLabel.text = text;
        StopCoroutine("HideTip");
        tip.SetActive(true);
        StartCoroutine("HideTip", time);
    }

    IEnumerator HideTip(float time)
    {
        yield return new WaitForSeconds(time);
        tip.SetActive(false);
    }

    public void Hide()
    {
        gesture.SetActive(false);
    }
}
