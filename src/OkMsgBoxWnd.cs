/*
 * Shows a one-button notice. OnOpen fills the message, title and OK label from the "TipsLocal"
 * localization table, hooks the OK click and, for a modal window, shows the shade stretched over
 * the screen. A click runs onOkClicked and then closes, and OnBeforeClose clears the callback and
 * ids. Callers therefore set textId, okTextId and onOkClicked before each open.
 */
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

        UILabel label = WndRootGameobject.transform.Find("Label").GetComponent<UILabel>();
		string messageText = GameApp.GetLocalization().GetText("TipsLocal", this.textId);
		// "no string" marks an id missing from the table, so the id itself is shown as the
		// message.
		if (messageText.Equals("no string"))
		{
			label.text = this.textId;
		}
		else
		{
			label.text = messageText;
		}

        label = WndRootGameobject.transform.Find("LabelTitle").GetComponent<UILabel>();
        // With no title given, table entry "87" is used as the title.
        if (string.IsNullOrEmpty(titleText))
        {
            label.text = GameApp.GetLocalization().GetText("TipsLocal", "87");
        }
        else
        {
            label.text = titleText;
        }

        Transform tOkBtn = WndRootGameobject.transform.Find("BtnOK");
        if (tOkBtn != null)
        {
            UIEventListener.Get(tOkBtn.gameObject).onClick = OnOkClicked;
        }

		string okText = GameApp.GetLocalization().GetText("TipsLocal", this.okTextId);
		// With no localized text the raw id becomes the button label.
		if (string.IsNullOrEmpty(okText))
		{
			tOkBtn.Find("Label").GetComponent<UILabel>().text = this.okTextId;
		}
		else
		{
			tOkBtn.Find("Label").GetComponent<UILabel>().text = okText;
		}

        // 全屏Shade
        if (m_bModal)
        {
            Transform shade = WndRootGameobject.transform.Find("Shade");
            if (null != shade)
            {
                NGUITools.SetActive(shade.gameObject, true);
                // Each modal open adds another stretch component, sized to fill both axes of the
                // UI camera.
                UIStretch uis = shade.gameObject.AddComponent<UIStretch>();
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
