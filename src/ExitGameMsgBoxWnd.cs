/*
 * Shows a confirmation box with a message, a title, OK and Cancel buttons and an optional Close
 * button. The texts come from the TipsLocal table, or from the raw ids when a lookup finds
 * nothing. Callers must set textId, okTextId, cancelTextId, titleText and the callbacks before the
 * window opens, because OnOpen reads them only then. Each button runs its callback and closes the
 * window, and OnBeforeClose then sets the ids and the cancel and close callbacks back to null.
 * When the window is modal, a Shade child is stretched over the whole UI camera view.
 */
using System;
using UnityEngine;

public class ExitGameMsgBoxWnd : BaseWnd
{
    public delegate void VoidDelegate();

    public VoidDelegate onOkClicked = null;
    public VoidDelegate onCancelClicked = null;
    public VoidDelegate onCloseClicked = null;

    public string textId;
    public string okTextId;
    public string cancelTextId;
    public string titleText;

    protected override void OnOpen()
    {
        UILabel numLabel = WndRootGameobject.transform.Find("Label").GetComponent<UILabel>();
        string temString = GameApp.GetLocalization().GetText("TipsLocal", this.textId);
        // The lookup reports a missing key with the text "no string", and textId itself is then
        // shown, so callers may pass either a key or ready-made text.
        if (temString.Equals("no string"))
        {
            numLabel.text = this.textId;
        }
        else
        {
            numLabel.text = temString;
        }

        numLabel = WndRootGameobject.transform.Find("LabelTitle").GetComponent<UILabel>();
        // A null or empty titleText selects the default title, TipsLocal key "87".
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
        string okText = GameApp.GetLocalization().GetText("TipsLocal", this.okTextId);
        // Button labels use a different fallback test than the message: the raw id is shown only
        // when the lookup returns null or empty, not when it returns "no string".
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

        Transform tCloseBtn = WndRootGameobject.transform.Find("BtnClose");
        // The Close button is wired only when onCloseClicked is set; otherwise it is hidden, so it
        // never appears without a callback.
        if (onCloseClicked != null)
        {
            if (tCloseBtn != null)
            {
                UIEventListener.Get(tCloseBtn.gameObject).onClick = OnCloseClicked;
            }
        }
        else
        {
            NGUITools.SetActive(tCloseBtn.gameObject, false);
        }

        // 全屏Shade
        if (m_bModal)
        {
            Transform t = WndRootGameobject.transform.Find("Shade");
            if (null != t)
            {
                NGUITools.SetActive(t.gameObject, true);
                // Style.Both makes the shade follow the UI camera size in both directions.
                UIStretch uis = t.gameObject.AddComponent<UIStretch>();
                uis.uiCamera = GameApp.GetUIManager().GetUICamera();
                uis.style = UIStretch.Style.Both;
            }
        }
    }

    protected override void OnBeforeClose()
    {
        onCancelClicked = null;
        onCloseClicked = null;
        textId = null;
        okTextId = null;
        cancelTextId = null;
    }

    /// <summary>
    /// OK closes first and runs onOkClicked afterwards; OnBeforeClose does not clear onOkClicked,
    /// so the callback is still set at this point.
    /// </summary>
    private void OnOkClicked(GameObject go)
    {
        CloseWnd();
        if (onOkClicked != null)
        {
            onOkClicked();
        }
    }

    /// <summary>
    /// Cancel and Close run their callback before CloseWnd, while the field that OnBeforeClose sets
    /// to null still holds it.
    /// </summary>
    private void OnCancelClicked(GameObject go)
    {
        if (onCancelClicked != null)
        {
            onCancelClicked();
        }

        CloseWnd();
    }

    private void OnCloseClicked(GameObject go)
    {
        if (onCloseClicked != null)
        {
            onCloseClicked();
        }

        CloseWnd();
    }
}
