// Small replacement of NGUI 2.x's UICamera, written from the game's calls; not NGUI's code. Nothing is
// raycast: the host (the player) says which object is clicked through UICamera.Click, and the event is
// delivered as NGUI delivers a mouse click.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification { None, Always, BasedOnDelta }

    /// <summary>The touch (or mouse button) being processed.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject current;
        public GameObject pressed;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    /// <summary>The touch whose event is being sent; null between events.</summary>
    public static MouseOrTouch currentTouch = null;

    /// <summary>Id of that touch: -1 is the left mouse button.</summary>
    public static int currentTouchID = -1;

    /// <summary>Result of the last raycast; no colliders are simulated, so it stays empty.</summary>
    public static RaycastHit lastHit;

    public static GameObject hoveredObject;

    static GameObject mSel;

    /// <summary>The selected object; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return mSel; }
        set
        {
            if (mSel == value) return;
            if (mSel != null) Notify(mSel, "OnSelect", false);
            mSel = value;
            if (mSel != null) Notify(mSel, "OnSelect", true);
        }
    }

    static void Notify(GameObject go, string funcName, object obj)
    {
        if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // ---- the host's part (the player) ----

    /// <summary>
    /// The host's click on go, with the left mouse button, as NGUI delivers it: only an object that is
    /// active in the hierarchy, whose collider (if it has one) is enabled, gets OnPress(true), is
    /// selected, gets OnPress(false) and then OnClick (unless an event handler cancelled the click).
    /// Returns false when the object could not be clicked.
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (!NGUITools.GetActive(go)) return false;
        Collider col = NGUITools.Existing<Collider>(go);
        if (col != null && !col.enabled) return false;

        currentTouchID = -1;
        currentTouch = new MouseOrTouch();
        currentTouch.current = go;
        currentTouch.pressed = go;
        hoveredObject = go;

        Notify(go, "OnPress", true);
        selectedObject = go;
        Notify(go, "OnPress", false);
        if (currentTouch.clickNotification != ClickNotification.None) Notify(go, "OnClick", null);

        currentTouch = null;
        return true;
    }
}
