using System.Collections;
using UnityEngine;

/// <summary>
/// Panel "DialogBoxPanel": one line of a speaker's dialog, which comes in from the lower left or lower right after a
/// delay, stays for a while and then calls back (the next line is chained that way).
/// </summary>
public class DialogBox : MonoBehaviour
{
    public const string Name = "DialogBoxPanel";
    public static DialogBox instance;

    public GameObject box;
    public UILabel textLabel;
    public UISprite speakerSprite;
    public Vector3 leftPosition;
    public Vector3 rightPosition;
    public string[] speakerSprites;

    void Awake()
    {
        instance = this;
    }

    public void ShowDialogBoxPanel(string text, EnterDirection dir, float delay, float duration, Speakers speaker, CallBack_Void onEnd)
    {
        StopAllCoroutines();
        StartCoroutine(Play(text, dir, delay, duration, speaker, onEnd));
    }

    private IEnumerator Play(string text, EnterDirection dir, float delay, float duration, Speakers speaker, CallBack_Void onEnd)
    {
        box.SetActive(false);
        yield return new WaitForSeconds(delay);
        box.transform.localPosition = dir == EnterDirection.downleft ? leftPosition : rightPosition;
        textLabel.text = text;
        speakerSprite.spriteName = speakerSprites[(int)speaker];
        box.SetActive(true);
        yield return new WaitForSeconds(duration);
        box.SetActive(false);
        UIManager.instance.HidePanel(Name);
        if (onEnd != null)
        {
            onEnd();
        }
    }
}
