// Small replacement of NGUI 2.x's UITexture, written from the game's calls; not NGUI's code. It keeps its
// texture (UIWidget.mainTexture), shader and uv rectangle.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] Shader mShader;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Shader shader { get { return mShader; } set { mShader = value; } }

    public Rect uvRect { get { return mRect; } set { mRect = value; } }
}
