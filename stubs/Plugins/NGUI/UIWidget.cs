// Small replacement of NGUI 2.x's UIWidget (base of labels, sprites and textures), written from the game's
// calls; not NGUI's code. Nothing is drawn: a widget keeps its colour, alpha, pivot and texture.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] Texture mMainTexture;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public Texture mainTexture { get { return mMainTexture; } set { mMainTexture = value; } }

    public Transform cachedTransform { get { return transform; } }

    /// <summary>Size in units of the transform's scale (a label: its printed size).</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    /// <summary>Pixel snapping has no effect without rendering.</summary>
    public virtual void MakePixelPerfect() { }
}
