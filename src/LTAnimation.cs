using UnityEngine;

/// <summary>
/// A UI intro animation: startIntro shows the object, waits timeToShow, plays Sample(0..1) over duration
/// (unscaled time, like NGUI tweens) and then calls callback(this, true, true); stop() cuts a running
/// intro short with callback(this, true, false).
/// </summary>
public abstract class LTAnimation : MonoBehaviour
{
    public delegate void AnimaCallback(LTAnimation target, bool intro, bool finish);

    public float timeToShow;
    public float duration = 0.3f;
    public AnimaCallback callback;

    private bool playing;
    private float elapsed;

    /// <summary>
    /// immediately: jump to the end at once.
    /// </summary>
    public void startIntro(bool immediately)
    {
        gameObject.SetActive(true);
        elapsed = 0f;
        playing = !immediately;
        Sample(immediately ? 1f : 0f);
        if (immediately && callback != null)
        {
            callback(this, true, true);
        }
    }

    public void stop()
    {
        if (!playing)
        {
            return;
        }
        playing = false;
        if (callback != null)
        {
            callback(this, true, false);
        }
    }

    public void reset()
    {
        elapsed = 0f;
        Sample(0f);
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        elapsed += Time.unscaledDeltaTime;
        float t = Mathf.Clamp01((elapsed - timeToShow) / duration);
        Sample(t);
        if (t >= 1f)
        {
            playing = false;
            if (callback != null)
            {
                callback(this, true, true);
            }
        }
    }

    protected abstract void Sample(float t);
}
