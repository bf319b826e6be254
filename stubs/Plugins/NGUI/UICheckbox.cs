// Small replacement of NGUI 2.x's UICheckbox, written from the game's calls; not NGUI's code. A click
// toggles it; checking one of a radio group (the checkboxes under radioButtonRoot) unchecks the others,
// and onStateChange hears every change.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public bool startsChecked = true;
    [HideInInspector] public Transform radioButtonRoot;
    public OnStateChange onStateChange;

    bool mChecked = true;
    bool mStarted = false;

    /// <summary>A radio button cannot be unchecked by itself.</summary>
    public bool isChecked
    {
        get { return mStarted ? mChecked : startsChecked; }
        set { if (radioButtonRoot == null || value || !mStarted) Set(value); }
    }

    void Start()
    {
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick()
    {
        if (enabled) isChecked = !isChecked;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            return;
        }
        if (mChecked == state) return;
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
        }
        mChecked = state;
        if (onStateChange != null) onStateChange(mChecked);
    }
}
