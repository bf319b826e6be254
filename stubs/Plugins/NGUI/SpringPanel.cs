// Small replacement of NGUI 2.x's SpringPanel, written from the game's calls; not NGUI's code. It moves a
// panel's local position toward target over simulated time (faster with a larger strength), shifting the
// panel's clip range the other way so the clipped area stays in place, then calls onFinished.
using UnityEngine;

public class SpringPanel : IgnoreTimeScale
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;
    UIDraggablePanel mDrag;

    void Start()
    {
        mPanel = NGUITools.Existing<UIPanel>(gameObject);
        mDrag = NGUITools.Existing<UIDraggablePanel>(gameObject);
    }

    void Update()
    {
        float delta = UpdateRealTimeDelta();
        Transform trans = transform;
        Vector3 before = trans.localPosition;
        Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * delta));
        if ((after - target).magnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        trans.localPosition = after;

        Vector3 offset = after - before;
        if (mPanel != null)
        {
            Vector4 cr = mPanel.clipRange;
            cr.x -= offset.x;
            cr.y -= offset.y;
            mPanel.clipRange = cr;
        }
        if (mDrag != null) mDrag.currentMomentum = Vector3.zero;
        if (!enabled && onFinished != null) onFinished();
    }

    /// <summary>The SpringPanel of go (added when missing), set moving to pos.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
