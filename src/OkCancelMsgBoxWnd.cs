/*
 * Shows a two-button confirmation with a message and title whose texts come from TipsLocal,
 * falling back to the raw ids. Callers fill in textId, okTextId, cancelTextId, titleText and the
 * two callbacks before opening, since OnOpen reads them only then. OK closes the window and then
 * calls onOkClicked, while Cancel calls onCancelClicked and then closes. A modal window also
 * stretches its Shade child over the UI camera view.
 */
using System;
using UnityEngine;

public class OkCancelMsgBoxWnd : BaseWnd
{
    public delegate void VoidDelegate();

    public VoidDelegate onOkClicked = null;
    public VoidDelegate onCancelClicked = null;

    public string textId;
    public string okTextId;
    public string cancelTextId;
    public string titleText;

    protected override void OnOpen()
    {
        UILabel label = WndRootGameobject.transform.Find("Label").GetComponent<UILabel>();
        string messageText = GameApp.GetLocalization().GetText("TipsLocal", this.textId);
        // A result of "no string" marks a missing key, and textId is then shown as literal text.
        if (messageText.Equals("no string"))
        {
            label.text = this.textId;
        }
        else
        {
            label.text = messageText;
        }

        label = WndRootGameobject.transform.Find("LabelTitle").GetComponent<UILabel>();
        if (string.IsNullOrEmpty(titleText))
        {
            // Without titleText, the default title is TipsLocal key "87".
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
        // For button labels, the raw id is used only when the lookup returns null or empty.
        if (string.IsNullOrEmpty(okText))
        {
            tOkBtn.Find("Label").GetComponent<UILabel>().text = this.okTextId;
        }
        else
        {
            tOkBtn.Find("Label").GetComponent<UILabel>().text = okText;
        }

        Transform tCancelBtn = WndRootGameobject.transform.Find("BtnCancel");
        if (tCancelBtn != null)
        {
            UIEventListener.Get(tCancelBtn.gameObject).onClick = OnCancelClicked;
        }
        string cancelText = GameApp.GetLocalization().GetText("TipsLocal", this.cancelTextId);
        if (string.IsNullOrEmpty(cancelText))
        {
            tCancelBtn.Find("Label").GetComponent<UILabel>().text = this.cancelTextId;
        }
        else
        {
            tCancelBtn.Find("Label").GetComponent<UILabel>().text = cancelText;
        }

        // 全屏Shade
        if (m_bModal)
        {
            Transform shade = WndRootGameobject.transform.Find("Shade");
            if (null != shade)
            {
                NGUITools.SetActive(shade.gameObject, true);
                UIStretch uis = shade.gameObject.AddComponent<UIStretch>();
                uis.uiCamera = GameApp.GetUIManager().GetUICamera();
                uis.style = UIStretch.Style.Both;
            }
        }
    }

    /// <summary>
    /// Sets the ids and onCancelClicked to null; onOkClicked and titleText keep their values.
    /// </summary>
    protected override void OnBeforeClose()
    {
        onCancelClicked = null;
        textId = null;
        okTextId = null;
        cancelTextId = null;
    }

    /// <summary>
    /// onOkClicked is read after CloseWnd; it is not among the fields OnBeforeClose resets.
    /// </summary>
    private void OnOkClicked(GameObject go)
    {
        CloseWnd();
        if (onOkClicked != null)
        {
            onOkClicked();
        }
    }

    private void OnCancelClicked(GameObject go)
    {
        if (onCancelClicked != null)
        {
            onCancelClicked();
        }

        CloseWnd();
    }
}
