/*
 * Applies a localization entry, looked up by file name and integer key, to this object's widget:
 * labels receive text and sprites receive a sprite name. The Refresh overloads apply and store a
 * new key (and file) at once. OnLocalize reapplies the stored key only when the language differs
 * from the last one it applied; Start applies it once and marks the component started, and
 * OnEnable reapplies it after that.
 */
using UnityEngine;
/// <summary>
/// 本地化组件 - 挂在在NGUI组件上， 例如UILabel、UISprite
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class UILocalize : MonoBehaviour
{
    /// <summary>
    /// 本地化KEY
    /// </summary>
    public int key;

    public string filename = "UILocal";

    /// <summary>
    /// The language last applied by OnLocalize. Refresh does not set it.
    /// </summary>
    private string mLanguage;

    private bool mStarted = false;

    public void Refresh(int index)
    {
        UIWidget wiget = GetComponent<UIWidget>();
        UILabel lbl = wiget as UILabel;
        string localizedText= GameApp.GetLocalization().GetText(filename, index);
        if (lbl != null)
        {
            // The first bracketed span in the current text is kept in front of the new text, so
            // "[x]Old" becomes "[x]" plus the new text. Text with no "]" after a "[" is replaced
            // whole.
            int n = lbl.text.IndexOf('[');
            int m = lbl.text.IndexOf(']');
            string strcolor = null;
            if (n > -1 && m > n)
            {
                strcolor = lbl.text.Substring(n, m - n + 1);
            }
            if (string.IsNullOrEmpty(strcolor))
            {
                lbl.text = localizedText;
            }
            else
            {
                lbl.text = strcolor + localizedText;
            }
        }
        key = index;
    }
    public void Refresh(string localFileName, int index)
    {
        UIWidget wiget = GetComponent<UIWidget>();
        UILabel lbl = wiget as UILabel;
        string localizedText = GameApp.GetLocalization().GetText(localFileName, index);
        if (lbl != null)
        {
            int n = lbl.text.IndexOf('[');
            int m = lbl.text.IndexOf(']');
            string strcolor = null;
            if (n > -1 && m > n)
            {
                strcolor = lbl.text.Substring(n, m - n + 1);
            }
            if (string.IsNullOrEmpty(strcolor))
            {
                lbl.text = localizedText;
            }
            else
            {
                lbl.text = strcolor + localizedText;
            }
        }
        // Stores the file and key so later language changes reapply this entry.
        filename = localFileName;
        key = index;
    }
    void OnLocalize(Localization loc)
    {
        if (loc == null)
        {
            return;
        }
        // 保证切换语言的时候重新设置语言
        if (mLanguage != loc.currentLanguage)
        {
            UIWidget wiget = GetComponent<UIWidget>();
            UILabel lbl = wiget as UILabel;
            UISprite sp = wiget as UISprite;
            string localizedText = loc.GetText(filename, key);
            if (lbl != null)
            {
                int n = lbl.text.IndexOf('[');
                int m = lbl.text.IndexOf(']');
                string strcolor = null;
                if (n > -1 && m > n)
                {
                    strcolor = lbl.text.Substring(n, m - n + 1);
                }
                if (string.IsNullOrEmpty(strcolor))
                {
                    lbl.text = localizedText;
                }
                else
                {
                    lbl.text = strcolor + localizedText;
                }
            }
            else if (sp != null)
            {
                // For sprites, the localized string is used as the sprite name, and the sprite is
                // resized to its pixel size.
                sp.spriteName = localizedText;
                sp.MakePixelPerfect();
            }
			
			mLanguage = loc.currentLanguage;
        }
    }
	/// <summary>
	/// Skipped before Start, so the first application happens once, in Start.
	/// </summary>
	void OnEnable () { if (mStarted) OnLocalize(GameApp.GetLocalization()); }
    protected void Start()
    {
        mStarted = true;
        OnLocalize(GameApp.GetLocalization());
    }
}
