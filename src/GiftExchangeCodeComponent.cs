/*
 * Gift code panel. OK checks that the input is non-empty and passes CommonFunc.IsNumAndChars,
 * showing a localized notice if either check fails, then sends the code to the server with the
 * platform value as a byte. Cancel forwards to the CancelBtnOnClick delegate when it is set. Init
 * must run before either button works.
 */
using System;
using UnityEngine;

public class GiftExchangeCodeComponent : MonoBehaviour
{
    private UIInput    _input          = null;
    private GameObject _okBtn          = null;
    private GameObject _cancelBtn      = null;
    public  ObjDelegate CancelBtnOnClick = null;

    public void Init()
    {
        _input      = transform.Find("Input").GetComponent<UIInput>();
        _okBtn      = transform.Find("OKButton").gameObject;
        _cancelBtn  = transform.Find("CancelButton").gameObject;

        UIEventListener.Get(_okBtn).onClick     = _OkBtOnClick;
        UIEventListener.Get(_cancelBtn).onClick = _CancelBtnOnClick;
    }

    private void _OkBtOnClick(GameObject go)
    {
        if (String.IsNullOrEmpty(_input.text))
        {
            string content = GameApp.GetLocalization().GetText("UILocal", "50266");
            GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            return;
        }

        if (!CommonFunc.IsNumAndChars(_input.text))
        {
            string content = GameApp.GetLocalization().GetText("UILocal", "50267");
            GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
            return;
        }
        SendMessage();
    }
    /// <summary>
    /// Sends the raw input text and does not repeat the checks made in _OkBtOnClick.
    /// </summary>
    public void SendMessage()
    {
        GameApp.GetNetManager().ReqGiftCode((byte)GameApp.Instance().YouMengPlatForm, _input.text);
    }

    private void _CancelBtnOnClick(GameObject go)
    {
        if (CancelBtnOnClick != null)
        {
            CancelBtnOnClick(go);
        }

    }
    public delegate void ObjDelegate(GameObject go);
}
