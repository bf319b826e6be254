// Small replacement of NGUI 2.x's UIPanel, written from the game's calls; not NGUI's code. A panel keeps
// its clipping mode, clip range (x, y centre; z, w size) and alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] float mAlpha = 1f;

    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public Transform cachedTransform { get { return transform; } }
}
