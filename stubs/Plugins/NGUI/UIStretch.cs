// Small replacement of NGUI 2.x's UIStretch, written from the game's calls; not NGUI's code. It keeps its
// settings (the screen is not drawn, so nothing is stretched).
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    public enum Style { None, Horizontal, Vertical, Both, BasedOnHeight }

    [HideInInspector] public Camera uiCamera;
    public Style style = Style.None;
    public Vector2 relativeSize = Vector2.one;
    public Vector2 initialSize = Vector2.one;
}
