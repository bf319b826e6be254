// Small replacement of NGUI 2.x's TweenAlpha, written from the game's calls; not NGUI's code. It tweens the
// alpha of the object's widget (or else its panel) from 'from' to 'to'.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float alpha
    {
        get
        {
            UIWidget w = NGUITools.Existing<UIWidget>(gameObject);
            if (w != null) return w.alpha;
            UIPanel p = NGUITools.Existing<UIPanel>(gameObject);
            return p != null ? p.alpha : 0f;
        }
        set
        {
            UIWidget w = NGUITools.Existing<UIWidget>(gameObject);
            if (w != null) { w.alpha = value; return; }
            UIPanel p = NGUITools.Existing<UIPanel>(gameObject);
            if (p != null) p.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
