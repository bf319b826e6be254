/*
 * Runs the in-game menu window. On open it builds a back button, binds each menu entry to a
 * handler, lays the visible entries out on a four-column grid, and wires the unread-mail and
 * activity badges. On close it unhooks those callbacks and reactivates whichever of the push-map,
 * HUD and explore windows are still open. Most entries hide this menu and open another window on
 * the top UI layer. The exit entry asks for confirmation, sends a logout, wipes cached player data
 * and returns to the login scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuWnd : BaseWnd
{
    public GameObject goBack;
    public GameObject goExit;
    //查看玩家信息
    public GameObject goPlayerInfo;
    public GameObject goActivity;
    public GameObject goSysSetting;
    //帮助
    public GameObject goHelp;

    //邮件
    public GameObject goMail;

    //VIP
    public GameObject goVIP;

    //展示
    public GameObject goZhanShu;

    //公告
    public GameObject goNotice;

    //手机绑点
    public GameObject goPhone;
    
    //充值
    public GameObject goRecharge;

    //联系我们
    public GameObject goContactUs;

    //礼包兑换码
    public GameObject goGiftCode;

    /// <summary>
    /// Created under the window root when null and destroyed in OnClose, so each reopen builds a
    /// fresh group.
    /// </summary>
    private ButtonGroup btnSet;

    /// <summary>
    /// Badge on the mail entry, looked up on first use and kept afterwards.
    /// </summary>
    NotifyLabelCtrl mMailUnReadNumCtl;

    private GameObject goExchange;

    /// <summary>
    /// Entries placed by _SetButtonsPos in display order; cleared and refilled on every layout.
    /// </summary>
    private List<GameObject> _buttonsList = new List<GameObject>();

    /// <summary>
    /// MenuWndInit runs first so the buttons and badges exist before the callbacks can fire.
    /// OnUnReadChange is assigned, not added to, so it replaces any earlier listener, and OnClose
    /// sets it back to null.
    /// </summary>
    protected override void OnOpen()
    {
        MenuWndInit();

        GameApp.GetMainRole().LocalPlayerMail.OnUnReadChange = _SetMailCount;

        _AddDelegate();
        _SetMailTips();
    }

    /// <summary>
    /// Called from init, open and every reactivation, so a count that changed while the menu was
    /// hidden is shown when it returns.
    /// </summary>
    void _SetMailTips()
    {
        if (mMailUnReadNumCtl == null)
        {
            mMailUnReadNumCtl = WndRootGameobject.transform.Find("MenuBtn/Mail/NotifyLabel").GetComponent<NotifyLabelCtrl>();
        }
        _SetMailCount(GameApp.GetMainRole().LocalPlayerMail.GetUnReadList());
    }

    /// <summary>
    /// Nulling btnSet after destroying it makes the next AddEventListener create a new group
    /// instead of reusing a destroyed one.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();

        _RemoveDelegate();

        NGUITools.Destroy(btnSet.gameObject);
        btnSet = null;

        GameApp.GetMainRole().LocalPlayerMail.OnUnReadChange = null;

        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
        }

        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }

        if (GameApp.GetUIManager().GetWnd("ExploreWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ExploreWnd").SetActive(true);
        }
    }

    /// <summary>
    /// Reactivating also refreshes the mail badge; deactivating only defers to the base class.
    /// </summary>
    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            base.SetActive(bActive);
            _SetMailTips();
        }
        else
        {
            base.SetActive(bActive);
        }
    }

    /// <summary>
    /// Paired with _RemoveDelegate in OnClose; both name the same method group, so the unsubscribe
    /// removes what was added.
    /// </summary>
    void _AddDelegate()
    {
        DBActivitiesManager.Instance().OnAbleStatusChange += _SetActivityTips;
    }
    void _RemoveDelegate()
    {
        DBActivitiesManager.Instance().OnAbleStatusChange -= _SetActivityTips;
    }

    public void MenuWndInit()
    {
        AddEventListener();
    }

    /// <summary>
    /// Can run more than once: the group is created only when null, and click handlers are assigned
    /// with = so repeated calls replace them rather than stacking them.
    /// </summary>
    private void AddEventListener()
    {
        if (null == btnSet)
        {
            GameObject btnSetGO = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab());
            btnSet = btnSetGO.GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }
        btnSet.SetButton(ButtonGroup.eButtonGroupBtnPos.RightUp, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", OnBack, 24, 1, false);
        btnSet.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.RightUp).SetClickedSound("1");

        // The Activity entry's click goes to OnFamilay, and the entry is then hidden, so it takes
        // no place in the grid.
        goActivity = WndRootGameobject.transform.Find("MenuBtn/Activity").gameObject;
        UIEventListener.Get(goActivity).onClick = OnFamilay;
        goActivity.SetActive(false);

        goSysSetting = WndRootGameobject.transform.Find("MenuBtn/SysSet").gameObject;
        UIEventListener.Get(goSysSetting).onClick = OnSysSet;

        goExit = WndRootGameobject.transform.Find("MenuBtn/Exit").gameObject;
        UIEventListener.Get(goExit).onClick = OnExit;

        UILabel ExitLab = goExit.transform.Find("Label").GetComponent<UILabel>();
        ExitLab.text = GameApp.GetLocalization().GetText("UILocal","57");//"57"
 
        goPlayerInfo = WndRootGameobject.transform.Find("MenuBtn/PlayerInfo").gameObject;
        UIEventListener.Get(goPlayerInfo).onClick = OnPlayerInfo;

        goHelp = WndRootGameobject.transform.Find("MenuBtn/Help").gameObject;
        UIEventListener.Get(goHelp).onClick = OnHelp;

        goZhanShu = WndRootGameobject.transform.Find("MenuBtn/zhanShuBtn").gameObject;
        UIEventListener.Get(goZhanShu).onClick = OnOpenBattleListWnd;

        goMail = WndRootGameobject.transform.Find("MenuBtn/Mail").gameObject;
        _SetMailTips();
        UIEventListener.Get(goMail).onClick = OnMail;

        goRecharge = WndRootGameobject.transform.Find("MenuBtn/Rechargeable").gameObject;
        UIEventListener.Get(goRecharge).onClick = OnRecharge;

        goContactUs = WndRootGameobject.transform.Find("MenuBtn/ContactUs").gameObject;
        UIEventListener.Get(goContactUs).onClick = OnContactUs;

        goVIP = WndRootGameobject.transform.Find("MenuBtn/VIP").gameObject;
        UIEventListener.Get(goVIP).onClick = OnVIP;

        goGiftCode = WndRootGameobject.transform.Find("MenuBtn/GiftCode").gameObject;
        UIEventListener.Get(goGiftCode).onClick = OnGift;

        goNotice = WndRootGameobject.transform.Find("MenuBtn/Notice").gameObject;
        UIEventListener.Get(goNotice).onClick = OnNotice;

        goPhone = WndRootGameobject.transform.Find("MenuBtn/Phone").gameObject;
        UIEventListener.Get(goPhone).onClick = OnPhone;

        _SetButtonsPos();

        // This is the badge toggled by _SetActivityTips; it is looked up once and kept.
        if (_activitiesObj == null)
        {
            _activitiesObj = WndRootGameobject.transform.Find("MenuBtn/Activity/NotifyLabel").gameObject;
        }
    }

    /// <summary>
    /// Hidden entries (showcase, phone, and the gift code when SDKData's IsGiftOpen is false) are
    /// left out of the list, so the grid has no gaps.
    /// </summary>
    void _SetButtonsPos()
    {
        _buttonsList.Clear();
        //玩家信息
        _buttonsList.Add(goPlayerInfo);
        //邮件
        _buttonsList.Add(goMail);
        //VIP
        _buttonsList.Add(goVIP);
        //充值
        _buttonsList.Add(goRecharge);
        //帮助
        _buttonsList.Add(goHelp);
        //联系我们
        _buttonsList.Add(goContactUs);
        //系统设置
        _buttonsList.Add(goSysSetting);
        //展示
        goZhanShu.SetActive(false);
        //手机绑定
        goPhone.SetActive(false);

        //礼包兑换
        if (SDKData.Instance().IsGiftOpen)
        {
            _buttonsList.Add(goGiftCode);
        }
        else
        {
            goGiftCode.SetActive(false);
        }
        //公告
        _buttonsList.Add(goNotice);
        //退出
        _buttonsList.Add(goExit);

        // Row-major grid of four columns from (-332, 136): column jj moves right 190 units, row ii
        // moves down 130. With the gift entry shown, Exit is i = 9, so ii = 2, jj = 1 and it lands
        // at (-142, -124, 0); without it, Exit is i = 8, giving (-332, -124, 0).
        for (int i = 0; i < _buttonsList.Count; ++i)
        {
            int ii = i / 4;
            int jj = i % 4;

            _buttonsList[i].transform.localPosition = new Vector3(-332, 136, 0) + new Vector3(jj * 190, -ii * 130, 0);
        }
    }

    /// <summary>
    /// Counts are ignored until the badge has been looked up.
    /// </summary>
    void _SetMailCount(int mailCount)
    {
        if (mMailUnReadNumCtl != null)
        {
            mMailUnReadNumCtl.SetNotify(mailCount);
        }

    }

    //公告
    private void OnNotice(UnityEngine.Object go)
    {
        // Opens the notice window on top without hiding this menu.
        GameApp.GetUIManager().OpenWnd("WebNoticeWnd", true, true, eUILayer.MaxLayer);
    }

    //手机绑定
    private void OnPhone(UnityEngine.GameObject go)
    {
    }

    //vip
    void OnVIP(GameObject go)
    {
        // The menu is hidden and recorded in sLastOpenWndName, the shared fallback that _OpenWin
        // also reads.
        if (IsOpen())
            SetActive(false);
        GameApp.GetUIManager().OpenWnd("VIPWnd", "MenuWnd", true, true, eUILayer.MaxLayer);
        BaseWnd.sLastOpenWndName = "MenuWnd";
    }

    /// <summary>
    /// Picks the window to bring back: the window that opened this one, else the last recorded
    /// window, else the HUD.
    /// </summary>
    void _OpenWin()
    {
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            _SetWndActive(OpenerWndName);
        }
        else if (!string.IsNullOrEmpty(BaseWnd.sLastOpenWndName))
        {
            _SetWndActive(BaseWnd.sLastOpenWndName);
        }
        else
        {
            _SetWndActive("HUDWnd");
        }
    }

    /// <summary>
    /// An already-open window is only reactivated, otherwise it is opened on the top layer; an
    /// empty name does nothing.
    /// </summary>
    void _SetWndActive(string winName)
    {
        if (string.IsNullOrEmpty(winName))
        {
            return;
        }
        if (GameApp.GetUIManager().GetWnd(winName).IsOpen())
        {
            GameApp.GetUIManager().GetWnd(winName).SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd(winName, true, true, eUILayer.MaxLayer);
        }
    }

    //关闭菜单
    public void OnBack(GameObject go)
    {
        // If the push-map window (checked first) or the HUD window is open but its root is
        // inactive in the hierarchy, the menu closes through CloseWndOnlyForDelay; otherwise
        // through the ordinary CloseWnd.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen()
            && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("MenuWnd");
        }
        else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen()
            && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("MenuWnd");
        }
        else
        {
            CloseWnd();
        }
    }

    private void OnGift(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("GiftExchangeVolumeWnd", true, true, eUILayer.MaxLayer);
    }

    //玩家信息
    public void OnPlayerInfo(GameObject go)
    {
        if (IsOpen())
            SetActive(false);
        GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
        // Init runs after the window opens and receives the main role's id and name, the captain
        // card id and "MenuWnd" as the caller.
        UICharInfo.Instance.Init(true, GameApp.GetMainRole().UserID, GameApp.GetMainRole().PlayerName, (uint)CardData.Instance().GetCaptainDBID(), "MenuWnd", false);
    }

    //活动
    public void OnActivity(GameObject go)
    {
        // The reply is handled by _OpenWnd through OnChanged. The request is sent only when the
        // waiting window is not already open, so repeated taps while a request is pending send
        // nothing more.
        DBActivitiesBaseData.Instance().OnChanged = _OpenWnd;
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqActConfigs(DBActivitiesBaseData.Instance().ActConfigVersion);
        }
    }
    void _CloseWaitingWnd()
    {
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsOpen())
        {
            waitingWnd.CloseWnd();
        }
    }
    private void _OpenWnd()
    {
        // The waiting window is closed and OnChanged cleared, so later data changes don't reopen
        // the activities window. The menu is then hidden and ActivitiesWnd opens with this menu as
        // its opener.
        _CloseWaitingWnd();
        DBActivitiesBaseData.Instance().OnChanged = null;
        if (IsOpen())
        {
            SetActive(false);
        }
        GameApp.GetUIManager().OpenWnd("ActivitiesWnd", "MenuWnd", true, true, eUILayer.MaxLayer);
        BaseWnd.sLastOpenWndName = "MenuWnd";
    }

    //系统设置
    public void OnSysSet(GameObject go)
    {
        if (IsOpen())
            SetActive(false);
        GameApp.GetUIManager().OpenWnd("SysSettingWnd", true, true, eUILayer.MaxLayer);
    }

    //帮助
    public void OnHelp(GameObject go)
    {
        if (IsOpen())
            SetActive(false);
        GameApp.GetUIManager().OpenWnd("HelpWnd", "MenuWnd", true, true, eUILayer.MaxLayer);
    }

    //军团
    public void OnFamilay(GameObject go)
    {
        HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        // While GameApp's NewBie flag is set and the HUD's SetOpenScoial is false, a notification
        // built from the LocalID of system-open entry 12 is shown and nothing else happens.
        // Otherwise the social selection window's guild entry handles the click.
        if (!hudWnd.SetOpenScoial && GameApp.Instance().NewBie)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(12).LocalID.ToString(), true, null);
            return;
        }
        SocialSelectWnd wnd = GameApp.GetUIManager().GetWnd("SocialSelectWnd") as SocialSelectWnd;
        wnd.OnGuildEntryClicked(go);
    }

    /// <summary>
    /// 打开比赛界面
    /// </summary>
    public void OnOpenBattleListWnd(GameObject go)
    {
    }


    //邮件
    public void OnMail(GameObject go)
    {
        if (IsOpen())
            SetActive(false);
        GameApp.GetUIManager().OpenWnd("MailWnd", true, true, eUILayer.MaxLayer);
    }

    private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        // An open recharge window is only reactivated and keeps its current type; SetType is
        // applied only on a fresh open.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "MenuWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd rechargeWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            rechargeWnd.SetType(type);
        }
    }
    //充值
    public void OnRecharge(GameObject go)
    {
        // Unlike the other entries, the menu is hidden without first checking IsOpen.
        SetActive(false);
        sLastOpenWndName = "MenuWnd";
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }

    

    //联系我们
    public void OnContactUs(GameObject go)
    {
        if (IsOpen())
            SetActive(false);
        GameApp.GetUIManager().OpenWnd("ContactUsWnd", true, true, eUILayer.MaxLayer);
    }

    //退出
    public void OnExit(GameObject go)
    {
        // SafeExit is the OK callback; cancel has none.
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(SafeExit, null, "133", string.Empty, "1", "2");
    }
    public void SafeExit()
    {
        // Does nothing while the login scene is current and its login window is open. Otherwise
        // the coroutine is hosted on the net manager, not on this window.
        if (GameApp.GetScenesManager().CurrentScene as LoginScene &&
            GameApp.GetUIManager().GetWnd("LoginWnd") != null &&
            GameApp.GetUIManager().GetWnd("LoginWnd").IsOpen())
        {
            return;
        }
        GameApp.GetNetManager().StartCoroutine(DelayExit());
    }

    IEnumerator DelayExit()
    {
        GameApp.GetNetManager().SendLogoutGameReq_GS();
        // The logout request gets half a second before OnConfirmExit closes the server connection;
        // the Android manager's Logout comes last.
        yield return new WaitForSeconds(0.5f);
        OnConfirmExit();
        GameApp.GetMobAndroidMgr().Logout();
    }

    /// 确认退出
    public void OnConfirmExit()
    {
        // Order matters: windows close first, then reconnecting is disabled and interrupted before
        // cached state is cleared, and the scene change comes last.
        GameApp.GetUIManager().CloseAllWnd();
        GameApp.GetNetManager().CloseGameServer();
        GameApp.GetNetManager().isEnableReconnect = false;
        GameApp.GetNetManager().InterruptReconnect();
        LevelData.Instance().ClearAll();
        CardData.Instance().ClearAll();
        SocialData.Instance.ClearAll(false);
        PVPData.Instance().ClearAll();
        SDKData.Instance().ClearAll();
        // The main role is null-checked here, while the window lookups below are cast with as and
        // used directly, so those windows must be registered when exit runs.
        if (GameApp.GetMainRole() != null)
            GameApp.GetMainRole().Clear();
        PlayerInfoControl.Clear();
        ChipCardData.Instance().ClearALL();
        RoleFeatRewardData.Instance().ClearALL();
        CollectionData.Instance.ClearAll();
        RoleVIPGifts.Instance().Clear();
        DBLoginAward.Instance().Clear();
        RoleDailySignInData.Instance().Clear();
        RoleApRecoverData.Instance().Clear();
        DBActConfigs.Instance().Clear();
        DBAPRecoverData.Instance().Clear();
        RoleCumulativeReward.Instance().Clear();
        RoleLimitPackageConfManager.Instance().Clear();
        RoleFirstCharge.Instance().Clear();
        RoleDrawCardData.Instance().Clear();
        RoleMonthCard.Instance().Clear();
        MiscData.Instance().Clear();
        RoleSingleRecharge.Instance().Clear();
        RoleMoonLightTreasure.Instance().Clear();
        RoleCumulativeConsume.Instance().Clear();
        MissionData.Instance().Clear();
        QiangHuaTemplate.SelectedNumIDList.Clear();
        QiangHuaTemplate.SelectedRoleID = 0;
        RoleMystericalShop.Instance().Clear();
        RoleLevelUpReward.Instance().Clear();
        AutoExploreData.Instance().Clear();
        RolePropStore.Instance().Clear();
        RoleProgressiveDrawCardData.Instance().Clear();
        RoleSevenDayLogin.Instance().Clear();
        GuildData.Instance().Clear();
        AutoHuntData.Instance().Clear();
        CardDegreeData.Instance().Clear();
        TuPoPanel.ToPoRoleID = 0;
        DBdungeon.everyDungeonRemain.Clear();
        DBdungeon.MyDungeonVersion = 0;
        DungeonWnd dungWnd = GameApp.GetUIManager().GetWnd("DungeonWnd") as DungeonWnd;
        dungWnd.clearJiYiData();
        DBGuide.otherLineHasDone.Clear();
        GuideWnd guidewnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        GuideWnd.myGuideList.Clear();
        guidewnd.NowBigSaveID = -1;
        guidewnd.GuideLogTime = 0;
        DBGuide.myLevelTalkData.Clear();
        HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        hudWnd.RestDisAbleButton();
        openMapJuanZhou.BeLoadTime = 0;
        TeamWndPanel.ClearAll();
        TeamWndPanel.FakeChose = 9;
        PlayerInfoControl.ResetLevelUpInfo();
        WeekendRechargeComponent.weekendReChargeStatusCount.Clear();
        GrowUpComponent.GrowUpPlanStatus.Clear();
        QianDaoWnd.ClearData();
        ChatWnd chatWnd = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;
        chatWnd.ClearUnreadSecretMsgCount();
        chatWnd.ClearAllChannelMsg();
        if (TowerData.Instance().IsClimbingTower)
        {
            TowerData.Instance().IsClimbingTower = false;
        }
        if (DreamLandData.Instance().IsInDreamLand)
        {
            DreamLandData.Instance().IsInDreamLand = false;
        }
        if (UIPanelBox.Instance)
        {
            UIPanelBox.Instance.ClearShowCardEvent();
        }
        ShenQiData.Instance().ClearData();
        // The login state is reset and saved so the next login screen starts logged out.
        LoginWnd.Instance.currentLoginState = LoginWnd.ELoginStatus.ELS_NotLogin;
        LoginWnd.Instance.userName = null;
        LoginWnd.Instance.SaveLoginState();
        ShiLianPreviewWnd shiLian = GameApp.GetUIManager().GetWnd("ShiLianPreviewWnd") as ShiLianPreviewWnd;
        shiLian.StartIndex = -1;
        GameApp.GetNetManager().CloseConnect();
        // Only non-guest logins get IsAutoLogin set to true; guest logins keep their current
        // value.
        if (!LoginWnd.Instance.IsGuestLogin)
        {
            LoginWnd.Instance.IsAutoLogin = true;
        }
        // The login scene is registered again under the same scene name that SceneToGo and
        // ChangeScene then use, with eLogin marking the previous scene.
        GameApp.GetScenesManager().Re_Register(GameApp.GetScenesManager().GetLoginScene(), "denglu_01");
        GameApp.Instance().SceneToGo = "denglu_01";
        GameApp.GetScenesManager().ChangeScene("denglu_01", PreviousSceneEnum.eLogin);
    }
    //兑换
    public void OnExchange(GameObject go)
    {

    }
    /// <summary>
    /// Badge on the activity entry, found in AddEventListener.
    /// </summary>
    private GameObject _activitiesObj;
    void _SetActivityTips(bool isable)
    {
        NGUITools.SetActive(_activitiesObj, isable);
    }

    /// <summary>
    /// Reads the current enable state from DBActivitiesManager and applies it through the bool
    /// overload.
    /// </summary>
    void _SetActivityTips()
    {
        bool isable = DBActivitiesManager.Instance().IsEnable();
        _SetActivityTips(isable);
    }
}
