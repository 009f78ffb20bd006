// Stand-in for NGUI's widgets, button, slider, grid and panel: they hold their data (text, sprite, colour, size) and render nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;
    [SerializeField] int mDepth;

    public override float alpha { get { return color.a; } set { color.a = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        Vector3 s = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

// No atlas here: MakePixelPerfect keeps the authored size.
public class UISprite : UIWidget
{
    public string spriteName = "";
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture != null) SetDimensions(mainTexture.width, mainTexture.height);
    }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public int depth;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}

public class UIRoot : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        // Here an object with no Collider counts as enabled whenever the component is. NGUI's
        // UIButton reports false unless an enabled Collider or Collider2D is present.
        get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
        set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1f;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar { }

// Lays the active children out in rows (Horizontal) or columns (Vertical) of maxPerLine cells; 0 = one line.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool sorted;
    public bool hideInactive = true;

    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        // Ordinal comparison sorts by character code, so "B" comes before "a". NGUI's UIGrid sorts
        // names with the culture-aware string.Compare, which can give a different order.
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
