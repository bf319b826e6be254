// Small replacement of NGUI 2.x's UILabel, written from the game's calls; not NGUI's code. It keeps its
// text, font and effect settings; its printed size comes from the font (one unit per character).
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    [SerializeField] int mLineWidth;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;

    public string text { get { return mText; } set { mText = value; } }

    public UIFont font { get { return mFont; } set { mFont = value; } }

    public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

    public override Vector2 relativeSize
    {
        get
        {
            Vector2 size = UIFont.PrintedSize(mText);
            return new Vector2(Mathf.Max(size.x, 1f), Mathf.Max(size.y, 1f));
        }
    }
}
