using System;
using UnityEngine;




/// <summary>
/// Single-button notice; every callback and id is cleared on close, so each caller sets them anew.
/// </summary>
public class OkMsgBoxWnd : BaseWnd
{
    public delegate void VoidDelegate();

    public VoidDelegate onOkClicked = null;

    public string textId ;
    public string okTextId ;
    public string titleText;

    protected override void OnOpen()
    {

        UILabel numLabel = WndRootGameobject.transform.Find("Label").GetComponent<UILabel>();
		string temString = GameApp.GetLocalization().GetText("TipsLocal", this.textId);
		if (temString.Equals("no string"))
		{
			numLabel.text = this.textId;
		}
		else
		{
			numLabel.text = temString;
		}

        numLabel = WndRootGameobject.transform.Find("LabelTitle").GetComponent<UILabel>();
        if (string.IsNullOrEmpty(titleText))
        {
            numLabel.text = GameApp.GetLocalization().GetText("TipsLocal", "87");
        }
        else
        {
            numLabel.text = titleText;
        }

        Transform tOkBtn = WndRootGameobject.transform.Find("BtnOK");
        if (tOkBtn != null)
        {
            UIEventListener.Get(tOkBtn.gameObject).onClick = OnOkClicked;
        }

		string temString2 = GameApp.GetLocalization().GetText("TipsLocal", this.okTextId);
		// With no localized text the raw id becomes the button label.
		if (string.IsNullOrEmpty(temString2))
		{
			tOkBtn.Find("Label").GetComponent<UILabel>().text = this.okTextId;
		}
		else
		{
			tOkBtn.Find("Label").GetComponent<UILabel>().text = temString2;
		}

        // 全屏Shade
        if (m_bModal)
        {
            Transform t = WndRootGameobject.transform.Find("Shade");
            if (null != t)
            {
                NGUITools.SetActive(t.gameObject, true);
                UIStretch uis = t.gameObject.AddComponent<UIStretch>();
                uis.uiCamera = GameApp.GetUIManager().GetUICamera();
                uis.style = UIStretch.Style.Both;
            }
        }
    }

    protected override void OnBeforeClose()
    {
        onOkClicked = null;
        textId = null;
        okTextId = null;
    }
    private void OnOkClicked(GameObject go)
    {
        // The callback runs before the window closes.
        if (onOkClicked != null)
        {
            onOkClicked();
        }
        CloseWnd();
    }
}
