/*
 * A help title button: a click shows its entry's text in the help window and swaps its highlight
 * sprites so exactly one is enabled.
 */
using UnityEngine;

public class HelpBtn : MonoBehaviour {
    public int m_nIndex;
    public UISprite HighLightSprite;
    public UISprite LowLightSprite;

    void OnClick()
    {
        HelpWnd wnd = GameApp.GetUIManager().GetWnd("HelpWnd") as HelpWnd;
        wnd.SetHelpInfo2(m_nIndex);
        SetSelected(true);
    }

    public void SetSelected(bool isactive)
    {
        HighLightSprite.enabled = isactive;
        LowLightSprite.enabled = !isactive;
    }
}
