// Small replacement of NGUI 2.x's UIDraggablePanel, written from the game's calls; not NGUI's code. No
// dragging is simulated: it keeps its settings, its momentum and callbacks, and stops its spring.
using UnityEngine;

public class UIDraggablePanel : IgnoreTimeScale
{
    public delegate void OnDragFinished();

    public bool restrictWithinPanel = true;
    public Vector3 scale = Vector3.one;
    public float momentumAmount = 35f;
    [HideInInspector] public UIScrollBar horizontalScrollBar;
    [HideInInspector] public UIScrollBar verticalScrollBar;

    public OnDragFinished onDragFinished;

    [System.NonSerialized] public Vector3 currentMomentum = Vector3.zero;

    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    /// <summary>Content bounds are not known without rendering, so the panel is left where it is.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        return false;
    }

    /// <summary>Stops a running spring movement of the panel.</summary>
    public void DisableSpring()
    {
        SpringPanel sp = NGUITools.Existing<SpringPanel>(gameObject);
        if (sp != null) sp.enabled = false;
    }

    /// <summary>Content bounds are not known without rendering; only the motion is stopped.</summary>
    public void ResetPosition()
    {
        currentMomentum = Vector3.zero;
        DisableSpring();
    }
}
