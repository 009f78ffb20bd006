// Stand-in for NGUI's tweens and EventDelegate: tweens really run each frame (real time by default, as NGUI) and fire onFinished.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

// JSON shape: {"target": "#path/to/object", "methodName": "Method"}; the method takes no argument, private allowed.
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    [NonSerialized] Callback mCall;

    public EventDelegate() { }
    public EventDelegate(Callback call)
    {
        mCall = call;
        target = call.Target as MonoBehaviour;
        methodName = call.Method.Name;
    }
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (mCall != null)
        {
            if (mCall.Target is Object o && o == null) return false;
            mCall();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        // Like Unity's serialized event: the named method on the target, else on a sibling component of its object.
        foreach (MonoBehaviour mb in new[] { target }.Concat(target.GetComponents<MonoBehaviour>()))
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Only a parameterless method is found. NGUI's EventDelegate can also bind a
                // method with parameters through its stored parameter list.
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(mb, null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return true;
            }
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d?.Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }
}

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI also has BounceIn and BounceOut and applies an AnimationCurve to the factor. This stub
    /// has neither, so Sample uses only these four shapes.
    /// </summary>
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [NonSerialized] bool mStarted;
    [NonSerialized] float mWait;
    [NonSerialized] bool mForward = true;
    [NonSerialized] float mFactor;

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

    protected virtual void Start()
    {
        Update();
    }

    public void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= dt;
            return;
        }
        mFactor += (duration > 0f ? dt / duration : 1000f) * (mForward ? 1f : -1f);
        if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mForward = !mForward;
        }
        if (style == Style.Once && (duration == 0f || (mForward ? mFactor >= 0.99999f : mFactor <= 0.00001f)))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        float v = Mathf.Clamp01(factor);
        if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
        else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
        else if (method == Method.EaseInOut) v -= Mathf.Sin(v * 2f * Mathf.PI) / (2f * Mathf.PI);
        OnUpdate(v, isFinished);
    }

    public void Play(bool forward)
    {
        mForward = forward;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.style = Style.Once;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mForward = true;
        comp.mStarted = false;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    protected static T Finish<T>(T comp) where T : UITweener
    {
        if (comp.duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float f, bool isFinished)
    {
        value = from * (1f - f) + to * f;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        return Finish(comp);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float f, bool isFinished)
    {
        value = from * (1f - f) + to * f;
    }
}

// from/to are Euler angles, interpolated per axis.
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float f, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        return Finish(comp);
    }
}

// Fades the UIWidget/UIPanel on its object (else the first one below it).
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    [NonSerialized] UIRect mRect;
    [NonSerialized] float mAlpha = 1f;

    UIRect rect { get { if (mRect == null) mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(true); return mRect; } }

    public float value
    {
        get { return rect != null ? rect.alpha : mAlpha; }
        set { if (rect != null) rect.alpha = value; else mAlpha = value; }
    }

    protected override void OnUpdate(float f, bool isFinished)
    {
        value = Mathf.Lerp(from, to, f);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return Finish(comp);
    }
}
