/*
 * First-charge confirmation dialog with OK and Cancel buttons and up to three reward slots filled
 * from reward rule 0. Callers go through OpenChargeWnd. If the main role has already charged, a
 * message box is shown instead, and its OK path runs the same handler as the dialog's OK button:
 * close the window and invoke the stored ObjDele. Opening the dialog looks up its children, hooks
 * the buttons, stretches the shade to the screen and fills the rewards. When the PVP window is
 * open, it also moves the root onto that window's third view camera.
 */
using System;
using UnityEngine;


public class FirstChargeConfirmWnd : BaseWnd
{
    public UIDelegate.VoidDelegate ObjDele;
    public UIDelegate.VoidDelegate DeleShowIconInfo ;
    private ButtonGroup btnGroup;
    private GameObject goBtnCharge;
    private GameObject goBtnCancel;
    private BlueRewardItemControl[] rewardsList = new BlueRewardItemControl[3];

    /// <summary>
    /// Set by the first OnOpen only and not cleared in OnClose, so it keeps the first instance that
    /// opened.
    /// </summary>
    static FirstChargeConfirmWnd instance = null;
    public static FirstChargeConfirmWnd Instance
    {
        get { return instance; }
    }
    protected override void OnOpen()
    {
        if (instance == null)
        {
            instance = this;
        }

        AddReference();
        AddEventListener();
        AttachUICamera();

        InitRewardsInfo();

        PVPWnd pvp = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
        if (pvp.IsOpen())
        {
            pvp.MoveObjectToThireViewCamera(WndRootGameobject);
        }
    }

	protected override void OnClose()
	{
	}
    void AddReference()
    {
        if (null == goBtnCharge)
        {
            goBtnCharge = WndRootGameobject.transform.Find("BtnOK").gameObject;
        }

        if (null == goBtnCancel)
        {
            goBtnCancel = WndRootGameobject.transform.Find("BtnCancel").gameObject;
        }

        // Slots are looked up as the children "Rewards/1" to "Rewards/3" and hidden once.
        // InitRewardsInfo then shows only as many slots as the rule has entries.
        for (int i = 0; i < 3; i++)
        {
            if (null == rewardsList[i])
            {
                rewardsList[i] = WndRootGameobject.transform.Find("Rewards/" + (i + 1)).GetComponent<BlueRewardItemControl>();
                rewardsList[i].gameObject.SetActive(false);
            }
        }
    }

    void AddEventListener()
    {
        if (null != goBtnCharge)
        {
            UIEventListener.Get(goBtnCharge).onClick = OnChargeButtonClicked;
        }

        if (null != goBtnCancel)
        {
            UIEventListener.Get(goBtnCancel).onClick = OnCancelButtonClicked;
        }
    }

    void AttachUICamera()
    {
        Transform trans = WndRootGameobject.transform.Find("Shade");
        if (null != trans)
        {
            NGUITools.SetActive(trans.gameObject, true);
            AddStretch(trans.gameObject);
        }
    }

    /// <summary>
    /// Passed to PreviewWnd as its return callback; it runs the hide-icon delegate supplied by the
    /// three-argument OpenChargeWnd.
    /// </summary>
    private void _ReopenForHideThis()
    {
        Debuger.Log("_ReopenForHideThis");
        if (DeleHideIconActive != null)
        {
            DeleHideIconActive();
        }
    }
    /// <summary>
    /// Opens the card preview and then runs the show-icon delegate, which pairs with
    /// _ReopenForHideThis when the preview returns.
    /// </summary>
    private void _ClickPreview(uint cardID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd wnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        wnd.PreviewDBInit((int)cardID, false);
        wnd.InitWndStr(_ReopenForHideThis, "FirstChargeConfirmWnd", "FirstChargeConfirmWnd", "FirstChargeConfirmWnd");
        if (DeleShowIconActive != null)
        {
            DeleShowIconActive();
        }
    }
    public void InitRewardsInfo()
    {
        DBRewardRuleData DBRewardRule = new DBRewardRuleData();

        // With a rule of two entries, slots 0 and 1 are activated and filled, and slot 2 keeps the
        // hidden state from AddReference. On a later open, slots shown before stay active, because
        // AddReference does not hide them again.
        if (DBRewrdClass.Instance().TryGetData((uint)(0), ref DBRewardRule))
        {
            for (int i = 0; i < 3; i++)
            {
                if (i < DBRewardRule.ruleList.Count)
                {
                    rewardsList[i].gameObject.SetActive(true);
                    rewardsList[i].Init();
                    rewardsList[i].SetData(DBRewardRule.ruleList[i]);
                }
            }
        }
        else
        {
            Debuger.LogWarning("First rewards info not found.");
        }
    }

    void OnChargeButtonClicked(GameObject go = null)
    {
        CloseWnd();
        GotoRechargeWnd();
    }

    void OnCancelButtonClicked(GameObject go)
    {
        CloseWnd();
    }

    /// <summary>
    /// Makes the shade follow the UI camera in both axes, sized as its local scale divided by a 960
    /// by 640 layout. A scale of 960 by 640 gives a relative size of 1 by 1, the whole screen.
    /// </summary>
    void AddStretch(GameObject go)
    {
        UIStretch stretch = go.GetComponent<UIStretch>();
        if (null == stretch)
        {
            stretch = go.AddComponent<UIStretch>();
        }
        stretch.uiCamera = GameApp.GetUIManager().GetUICamera();
        stretch.style = UIStretch.Style.Both;
        stretch.initialSize = new Vector2(go.transform.localScale.x / 960.0f, go.transform.localScale.y / 640.0f);
        stretch.relativeSize = new Vector2(go.transform.localScale.x / 960.0f, go.transform.localScale.y / 640.0f);
    }

    /// <summary>
    /// Stores the callback that the OK path invokes.
    /// </summary>
    public void OpenChargeWnd(UIDelegate.VoidDelegate dele)
    {
        ObjDele = dele;
        if (GameApp.GetMainRole().IsChargedRMB())
        {
            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(delegate() { OnChargeButtonClicked(); }, null, "19", string.Empty, "1", "2");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd(WndID.WND_ID_FIRSTCHARGECONFIRM, true, true);
        }
    }
    /// <summary>
    /// Leaves ObjDele as an earlier overload stored it, so OK runs whatever callback was set last.
    /// </summary>
    public void OpenChargeWnd()
    {
        if (GameApp.GetMainRole().IsChargedRMB())
        {
            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(delegate() { OnChargeButtonClicked(); }, null, "19", string.Empty, "1", "2");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd(WndID.WND_ID_FIRSTCHARGECONFIRM, true, true);
        }
    }
    /// <summary>
    /// Also stores the icon show and hide delegates and passes both to the window manager when
    /// opening the dialog.
    /// </summary>
    public void OpenChargeWnd(UIDelegate.VoidDelegate dele, UIDelegate.VoidDelegate deleShowIcon, UIDelegate.VoidDelegate deleHideIcon)
    {
        ObjDele = dele;
        DeleShowIconInfo = deleShowIcon;
        DeleHideIconActive = deleHideIcon;
        Debuger.Log("DeleHideIconActive");
        if (GameApp.GetMainRole().IsChargedRMB())
        {
            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(delegate() { OnChargeButtonClicked(); }, null, "19", string.Empty, "1", "2");
        }
        else
        {
            GameApp.GetUIManager().OpenWnd(WndID.WND_ID_FIRSTCHARGECONFIRM, deleShowIcon, deleHideIcon, true, true);
        }
    }

    void GotoRechargeWnd()
    {
        if (ObjDele != null)
        {
            ObjDele();
        }
    }

    /// <summary>
    /// The type is set only when the recharge window is newly opened; an already open one is
    /// reactivated with its existing type.
    /// </summary>
    private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        Debuger.Log("_OpenRechargeWnd:");
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd iosRecharge = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            iosRecharge.SetType(type);
        }
    }
}
