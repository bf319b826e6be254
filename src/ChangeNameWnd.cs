/*
 * Rename window. On open it binds the OK and Cancel buttons and shows the current player name. OK
 * checks the typed name locally; if the name passes, it shows a waiting window and sends the name
 * to the server. SetPlayerName applies the outcome later and reads sTips and bChangeNameFail, so
 * both fields must be set before it is called. A tip keyed "19" offers a recharge dialog that
 * reopens this window as the return target.
 */
using UnityEngine;
using ProtoBuf;


public class ChangeNameWnd : BaseWnd
{
    public GameObject goOK;
    public GameObject goCancel;
    public string sTips;
    public bool bChangeNameFail;

    protected override void OnOpen()
    {
        ChangeNameWndInit();
    }

    public void ChangeNameWndInit()
    {
        // Buttons assigned in the inspector are kept; otherwise they are found by child name under
        // the window root.
        if (goOK == null)
        {
            goOK = WndRootGameobject.transform.Find("OK").gameObject;
        }
        UIEventListener.Get(goOK).onClick = OnOK;
         // The press handler only plays a sound on press-down; the action itself runs in OnOK.
         UIEventListener.Get(goOK).onPress = OnOkBtnPressed;
         
        if(goCancel == null)
        {
            goCancel = WndRootGameobject.transform.Find("Cancel").gameObject;
        }
        UIEventListener.Get(goCancel).onClick = OnCancel;
        UIEventListener.Get(goCancel).onPress = OnCancelBtnPressed;

        UILabel originPlayerName = WndRootGameobject.transform.Find("T_NickName").transform.Find("Name").GetComponent<UILabel>();
        originPlayerName.text = GameApp.GetMainRole().PlayerName;

    }

    void OnOkBtnPressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            GameApp.GetAudioManager().PlayUIAudio("0");
        }       
    }
    void OnCancelBtnPressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            GameApp.GetAudioManager().PlayUIAudio("1");
        }      
    }


    public void OnOK(GameObject go)
    {
        UILabel modifyEdit = WndRootGameobject.transform.Find("T_NewNickName/Input").transform.Find("Label").GetComponent<UILabel>();
        if (modifyEdit == null)
        {
            return;
        }
        if (modifyEdit.text == string.Empty)
        {


            GameApp.GetUIManager().PopNotifyMessageWnd("67");
            return;
        }

        int iNameLength = CommonFunc.GetMixStringLength(modifyEdit.text);
        // The limit is the mixed-string length of localized text 10205 rather than a fixed number,
        // so changing that text changes the maximum; a name even one unit longer is rejected.
        int iNameMaxLength = CommonFunc.GetMixStringLength(GameApp.GetLocalization().GetText("UILocal", "10205"));
        if (iNameLength > iNameMaxLength)
        {
            string _tips = GameApp.GetLocalization().GetText("TipsLocal", "206");
            GameApp.GetUIManager().PopNotifyMessageWnd(_tips);
            return;

        }

        if (!CommonFunc.IsValidNameString(modifyEdit.text))
        {

            GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal", "10144"));
            return;

        }
        

        // The waiting window opens before the request so input is covered while the reply is
        // pending; nothing in this class closes it.
        GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        GameApp.GetNetManager().SendChangeName(modifyEdit.text);

    }

    public void OnCancel(GameObject go)
    {
        GameApp.GetUIManager().CloseWnd("ChangeNameWnd");
    }


    public void SetPlayerName()
    {
        // Each call pops exactly one message chosen by sTips before the name is applied.
        switch (sTips)
        {

            case "19":
                {
                    string _content = GameApp.GetLocalization().GetText("TipsLocal", sTips);
                    GameApp.GetUIManager().PopOkCancelMsgBoxWnd(OnRechargeCallback, null, _content);

                    break;
                }
            default:
                {
                    GameApp.GetUIManager().PopTouchTipsWnd(null, sTips);
                    break;
                }
        }

        // On success the new name is read back from the input label rather than from the sent
        // value, so the label must still hold the submitted text.
        if (!bChangeNameFail)
        {
            GameApp.GetMainRole().IsChangeName = true;
            GameApp.GetMainRole().PlayerName = WndRootGameobject.transform.Find("T_NewNickName/Input").transform.Find("Label").GetComponent<UILabel>().text;
            UICharInfo.Instance.SetPlayerName(GameApp.GetMainRole().PlayerName);
            CloseWnd();
        }

        sTips = string.Empty;
    }

    void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        Debuger.Log("_OpenRechargeWnd:");
        // An already open recharge window is only shown again; otherwise it is opened with this
        // window's name as the second argument and then given the recharge type.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        else
        {

            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "ChangeNameWnd", true, true, eUILayer.MaxLayer);

            IOSRechargeWnd wnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            wnd.SetType(type);
        }
    }
    public void OnRechargeCallback()
    {
        BaseWnd.sLastOpenWndName = "ChangeNameWnd";
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }
}
