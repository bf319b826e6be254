/*
 * Runs the VIP window. Opening resolves child references once and wires the return and recharge
 * buttons. It also builds the side button group, fills the welfare component, subscribes to the
 * gift-purchase result and switches the music to "Slots". Closing switches the music back and
 * unsubscribes, so each open and close pair stays balanced. Purchase results are turned into tips
 * or a recharge prompt. Leaving returns to the window that opened this one, else the last recorded
 * window, else MenuWnd. Recharge hands off to IOSRechargeWnd.
 */
using UnityEngine;

public class VIPWnd : BaseWnd
{
    private VIPWelfareComponent WelfareComponent;

    private GameObject VIPLevelWelfareObj;

    private ButtonGroup _buttonGroup = null;

    protected override void OnOpen()
    {
        AddReference();
        AddEventListener();
        InitRightBtns();
        WelfareComponent.SetVIPWelfareInfo(VIPLevelWelfareObj);

        _SetVIPExpProgress(GameApp.GetMainRole().RemainPaidDiamond,
            GameApp.GetMainRole().NeedDiamondForNextVIPLevel);
        WelfareComponent.SetCoinAndGold();
        VIPWelfareComponent.Instance.RecoverPos();
        RegDelegate();

        GameApp.GetAudioManager().PlayBackgroundMusic("Slots");
    }
    /// <summary>
    /// Hiding or showing without closing also swaps the background music, so a hidden VIP window
    /// does not keep playing "Slots".
    /// </summary>
    public override void SetActive( bool bActive )
    {
        base.SetActive(bActive);
        if(bActive)
        {
            GameApp.GetAudioManager().PlayBackgroundMusic("Slots");
        }
        else
        {
            GameApp.GetAudioManager().PlayBackgroundMusic("MainScence");
        }
    }

    public void RegDelegate()
    {
        // Registered on every open and removed in OnClose; removal with a new delegate instance
        // works because delegates compare equal by target and method.
        RoleVIPGifts.Instance().OnErrorDelegate += new RoleVIPGifts.UShortDelegate(_OnBuyStatus);
        WelfareComponent.RegDelegate();
    }

    public void RemoveDelegate()
    {
        RoleVIPGifts.Instance().OnErrorDelegate -= new RoleVIPGifts.UShortDelegate(_OnBuyStatus);
        WelfareComponent.RemoveDelegate();
    }

    #region VIP Event Handlers

    private void _OnNeedDiamondForNextVIPLevelChanged(int num)
    {
        this.OnVIPChange((short)GameApp.GetMainRole().VIPLevel,
            GameApp.GetMainRole().RemainPaidDiamond,
            GameApp.GetMainRole().NeedDiamondForNextVIPLevel);
    }

    /// <summary>
    /// Status 0 means success, which refreshes currencies and shows the component's message. Codes
    /// 1 to 4 show a tip with their own localized text. Code 5 offers recharge and returns early.
    /// Any other nonzero code shows a tip with empty content.
    /// </summary>
    private void _OnBuyStatus(ushort data)
    {
        _CloseWaitingWnd();
        string strContent = string.Empty;
        if (data > 0)
        {
            if (data == 1)
            {
                strContent = GameApp.GetLocalization().GetText("UILocal", "50162");
            }
            else if (data == 2)
            {
                strContent = GameApp.GetLocalization().GetText("UILocal", "50159");
            }
            else if (data == 3)
            {
                strContent = GameApp.GetLocalization().GetText("UILocal", "50160");
            }
            else if (data == 4)
            {
                strContent = GameApp.GetLocalization().GetText("UILocal", "50161");
            }
            else if(data == 5)
            {
                // _CloseWin is passed as the callback, so confirming leads through the same
                // recharge path as the recharge button.
                GameApp.GetUIManager().PopRechargeWnd(_CloseWin);
                return;
            }
            GameApp.GetUIManager().PopTouchTipsWnd(null, strContent, string.Empty, "3");
        }
        else
        {

            strContent = GameApp.GetLocalization().GetText("UILocal", "50163");
            WelfareComponent.SetCoinAndGold();
            WelfareComponent.ShowMessage();
        }


    }
    #endregion

    private void _CloseWaitingWnd()
    {
        WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitWnd.IsOpen())
        {
            waitWnd.CloseWnd();
        }
    }

    private void AddEventListener()
    {
        Transform NormalBtnTran = WndRootGameobject.transform.Find("Anchor_Right/ReturnBtn");
        if (null != NormalBtnTran)
        {
            UIEventListener.Get(NormalBtnTran.gameObject).onClick = _OnExitBtnClicked;
        }


        Transform RechargeBtnTran = WndRootGameobject.transform.Find("Anchor_Right/RechargeBtn");
        if (null != RechargeBtnTran)
        {
            UIEventListener.Get(RechargeBtnTran.gameObject).onClick = _OnRechargeBtnClicked;
        }

    }

    /// <summary>
    /// Lookups and Init run only the first time; later opens reuse the cached component and
    /// template.
    /// </summary>
    private void AddReference()
    {
        if (null == WelfareComponent)
        {
            WelfareComponent = WndRootGameobject.transform.Find("MainView").GetComponent<VIPWelfareComponent>();
            WelfareComponent.Init();
        }

        if (null == VIPLevelWelfareObj)
        {
            VIPLevelWelfareObj = WndRootGameobject.transform.Find("VIPWelfareTemp").gameObject;
        }
    }

    private void _OnExitBtnClicked(GameObject go)
    {
        // Destroying the group and nulling the field makes InitRightBtns build a fresh one on the
        // next open.
        DestroyButtonGroup();
        string strName = string.Empty;
        // Return target priority: the opener window, then sLastOpenWndName, then MenuWnd.
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
           strName = OpenerWndName;
        }
        else if (!string.IsNullOrEmpty(sLastOpenWndName))
        {
            strName = sLastOpenWndName; 
            
        }
        else
        {
            strName = "MenuWnd";
        }
        // Closes this window before showing the target. A target that is still open but was hidden
        // is reactivated; a closed one is opened on the top UI layer.
        this.CloseWnd();
        if (GameApp.GetUIManager().GetWnd(strName).IsOpen())
        {
            if (!GameApp.GetUIManager().GetWnd(strName).WndRootGameobject.activeSelf)
            {
                GameApp.GetUIManager().GetWnd(strName).SetActive(true);
            }
        }
        else
        {
            GameApp.GetUIManager().OpenWnd(strName, true, true, eUILayer.MaxLayer);
        }
    }

    private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {

        // An already open recharge window is only reactivated and keeps its current type; the type
        // is applied only when opening it fresh.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);

        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "VIPWnd", true, true, eUILayer.MaxLayer);

            IOSRechargeWnd newRechargeWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            newRechargeWnd.SetType(type);
        }
    }


    private void _OnRechargeBtnClicked(GameObject go)
    {
        _CloseWin();
    }


    /// <summary>
    /// When opened from IOSRechargeWnd, the VIP window closes for good and the recharge window
    /// comes back. Otherwise the VIP window is only hidden, and "VIPWnd" is recorded as the last
    /// window, which the exit handler reads as a fallback.
    /// </summary>
    private void _CloseWin()
    {
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            if (OpenerWndName == "IOSRechargeWnd")
            {
                _OpenRechargeWnd();
                CloseWnd();
            }
            else
            {   
                if (this.IsOpen())
                {
                    this.SetActive(false);
                }
                _OpenRechargeWnd();
                sLastOpenWndName = "VIPWnd";
            }
        }
        else
        {
            if (this.IsOpen())
            {
                this.SetActive(false);
            }
            _OpenRechargeWnd();
            sLastOpenWndName = "VIPWnd";
        }
        
    }
    private void _OpenRechargeWnd()
    {
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }


    private void _SetVIPExpProgress(uint currCost, uint levelCost)
    {
        if (levelCost == 0)
        {
            return;
        }
    }

    /// <summary>
    /// Ignored while the window is closed, because WelfareComponent may not be resolved yet.
    /// </summary>
    public void OnVIPChange(short vipLevel, uint cost, uint levelCost)
    {
        if (this.IsClose())
        {
            return;
        }
        WelfareComponent.UpdateVIPLevel((uint)vipLevel);

        _SetVIPExpProgress(cost, levelCost);
    }

    public void InitRightBtns()
    {
        if (null == _buttonGroup)
        {
            // Built once per lifetime of the group; the small negative z offset moves it toward
            // the camera relative to the window root.
            _buttonGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _buttonGroup.transform.position += new Vector3(0.0f, 0.0f, -0.1f);
        }

        _buttonGroup.SetDraggable(false);
        // Slot 0 is the recharge button and slot 4 the return button, whose click handler is
        // attached separately below.
        _buttonGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "44", "YuanBao", _OnRechargeBtnClicked, 24.0f, 1.0f, false);
        _buttonGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", null, 24.0f, 1.0f, false);
        _buttonGroup.GetButtonByPos(4).SetClickedEventListener(_OnExitBtnClicked);
    }

    public void DestroyButtonGroup()
    {
        NGUITools.Destroy(_buttonGroup.gameObject);
        _buttonGroup = null;
    }

    public void GuideButtonActive()
    {
        // Puts the slot-0 recharge button into the disabled state.
        _buttonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
    }


    protected override void OnClose()
    {
        GameApp.GetAudioManager().PlayBackgroundMusic("MainScence");
        RemoveDelegate();
        base.OnClose();
    }

    public void Focus(int vipLevel)
    {
        // Accepts VIP levels 1 to 12 inclusive; any other value is ignored.
        if(vipLevel < 1 || vipLevel >12)
        {
            return;
        }
        WelfareComponent.Focus(vipLevel);
    }
}
