// Small replacement of NGUI 2.x's TweenColor, written from the game's calls; not NGUI's code. It tweens the
// colour of the object's widget from 'from' to 'to'.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color color
    {
        get { UIWidget w = NGUITools.Existing<UIWidget>(gameObject); return w != null ? w.color : Color.black; }
        set { UIWidget w = NGUITools.Existing<UIWidget>(gameObject); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        color = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
