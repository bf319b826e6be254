// Small replacement of NGUI 2.x's UIDraggableCamera, written from the game's calls; not NGUI's code. It
// moves its camera by the drag delta while pressed; bounds are not known, so nothing is restricted.
using UnityEngine;

public class UIDraggableCamera : IgnoreTimeScale
{
    [HideInInspector] public Transform rootForBounds;
    public Vector2 scale = Vector2.one;

    bool mPressed = false;

    public void Press(bool isPressed)
    {
        mPressed = isPressed;
    }

    public void Drag(Vector2 delta)
    {
        if (!mPressed) return;
        Vector2 offset = Vector2.Scale(delta, -scale);
        transform.localPosition += new Vector3(offset.x, offset.y, 0f);
    }

    /// <summary>The scroll wheel does not move this camera.</summary>
    public void Scroll(float delta) { }
}
