/*
 * Forwards NGUI press and click messages from a list item to the FocusOnTarget on its direct
 * parent. Presses pause auto focus, and a click focuses the item, raising OnFocusedItemClicked
 * only if the item was already focused.
 */
using UnityEngine;

public class FocusableContents : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    private FocusOnTarget focusControl;
    public VoidDelegate OnFocusedItemClicked;
    public bool EnableDClick = true;
    private float mLastClickTime;
    private float mDClickInterval = 0.5f;

    void Start()
    {
        if (null == focusControl)
        {
            focusControl = transform.parent.GetComponent<FocusOnTarget>();
        }
    }

    void OnPress(bool pressed)
    {
        focusControl.IsPressed = pressed;
    }

    void OnClick()
    {
        if (OnFocusedItemClicked != null &&
            focusControl.focusedObject == gameObject)
        {
            // With EnableDClick false, a click counts only if more than 0.5 s of real time passed
            // since the previous one; clicks at 1.0 s and 1.3 s fire once.
            if (EnableDClick)
            {
                GameApp.GetAudioManager().PlayUIAudio("0");
                OnFocusedItemClicked(gameObject);
            }
            else if (Time.realtimeSinceStartup - mLastClickTime > mDClickInterval)
            {
                GameApp.GetAudioManager().PlayUIAudio("0");
                OnFocusedItemClicked(gameObject);
            }
        }
        focusControl.Focus(gameObject);
        // Recorded on every click, so a suppressed click restarts the wait.
        mLastClickTime = Time.realtimeSinceStartup;
    }

    public void  SetDClickState(bool bEnable)
    {
        EnableDClick = bEnable;
    }
}
