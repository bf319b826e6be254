// Small replacement of NGUI 2.x's UIInput, written from the game's calls; not NGUI's code. It keeps its
// text and shows it on its label (the default text while empty). The host types into it with UIInput.Type.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate char Validator(string currentText, char nextChar);

    public UILabel label;
    public int maxChars = 0;
    public Validator validator;

    [SerializeField] string mText = "";
    [SerializeField] string mDefaultText = "";

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            UpdateLabel();
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value;
            UpdateLabel();
        }
    }

    void UpdateLabel()
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null) label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
    }

    // ---- the host's part (the player) ----

    /// <summary>
    /// The host types text into go's input: the input is selected (as a click on it would), its text is
    /// cleared, and each character is added as typed, through the validator and up to maxChars.
    /// Returns false when go has no active input.
    /// </summary>
    public static bool Type(GameObject go, string chars)
    {
        UIInput input = go != null ? go.GetComponent<UIInput>() : null;
        if (input == null || !input.enabled || !NGUITools.GetActive(go)) return false;
        UICamera.selectedObject = go;
        string s = "";
        foreach (char c in chars ?? "")
        {
            char ch = input.validator != null ? input.validator(s, c) : c;
            if (ch == 0) continue;
            if (input.maxChars > 0 && s.Length >= input.maxChars) break;
            s += ch;
        }
        input.text = s;
        return true;
    }
}
