/*
 * Runs the guild window, which switches between three views (guild details, member list and guild
 * boss) inside a shared frame, with a row of five buttons. OnOpen builds the button row, caches
 * the child components by name and hides the social select window; OnClose destroys the row and
 * undoes both. Tab changes come from the frame's tabs into GoToWnd, which shows one view, relabels
 * buttons 0 to 3 for it and records currentWnd. Each of buttons 0 to 3 has one click handler that
 * dispatches on currentWnd, so the same slot does different things in each view; button 4 closes
 * the window.
 */
using UnityEngine;

public class MyGuildWnd : BaseWnd
{
    public enum MyGuildWndStatus
    {
        eMGWS_INITIAL,
        eMGWS_MY_GUILD,
        eMGWS_MEMBER_LIST,
        eMGWS_GUILD_BOSS,
    }
    /// <summary>
    /// Starts as eMGWS_INITIAL and OnClose resets it to that value. GoToWnd, the button
    /// dispatchers, RefreshMyGuildInfo and RefreshGuildBossMissionNotify all read it to decide what
    /// the shared buttons and refreshes mean.
    /// </summary>
    private MyGuildWndStatus currentWnd;
    
    // Frame
    private MyGuildWndFrameWndComponent frameWndComp;
    
    // MyGuild
    private MyGuildWndComponent myGuildWndComp;

    // MemberList
    private MyGuildWndMemberListComponent memberListWndComp;

    // GuildBoss
    private MyGuildWndGuildBossComponent guildBossWndComp;

    // Button
    private ButtonGroup btnGroup;

    public static MyGuildWnd Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// Set by the first OnOpen and not cleared on close. The frame component reaches GoToWnd
    /// through it.
    /// </summary>
    private static MyGuildWnd instance = null;

    public MyGuildWndStatus CurrentWnd
    {
        get { return currentWnd; }
    }

    protected override void OnOpen()
    {
        // Every open instantiates a new button group under the window root, and OnClose destroys
        // it, so these two steps must stay paired. The icons and texts set here are only initial
        // values; GoToWnd overwrites slots 0 to 3 for each view.
        btnGroup = NGUITools.AddChild(this.WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);

        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "30404", "GongJi", OnButton0Clicked, 24f, 1f, false);
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "30407", "QuanBuTiJiao", OnButton1Clicked, 24f, 1f, true);
        btnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", OnButton2Clicked, 24f, 1f, false);
        btnGroup.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", OnButton3Clicked, 24f, 1f, false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24f, 1f, false);

        if (null == instance)
        {
            instance = this;
        }
        // AddReference must run before any view call, because GoToWnd, HideAllWnd and the Refresh
        // methods dereference the cached components.
        AddReference();
        AddEventListener();
        this.AttachUICamera();

        // Hides the social select window while this one is open. OnClose shows it again if it is
        // still open.
        if (GameApp.GetUIManager().GetWnd("SocialSelectWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("SocialSelectWnd").SetActive(false);
        }
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        // Resetting to eMGWS_INITIAL lets the first GoToWnd after a reopen pass its same-view
        // check, so the chosen view and its buttons are set up again.
        currentWnd = MyGuildWndStatus.eMGWS_INITIAL;

        base.OnClose();

        if (GameApp.GetUIManager().GetWnd("SocialSelectWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("SocialSelectWnd").SetActive(true);
        }
    }

    /// <summary>
    /// Each lookup runs only while its field is null, so later opens reuse the cached components.
    /// Transform.Find with a plain name looks only at direct children, so FrameWnd, MyGuildWnd,
    /// MemberListWnd and GuildBossWnd must sit directly under the window root.
    /// </summary>
    private void AddReference()
    {
        if (null == frameWndComp)
        {
            frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<MyGuildWndFrameWndComponent>();
        }

        if (null == myGuildWndComp)
        {
            myGuildWndComp = WndRootGameobject.transform.Find("MyGuildWnd").GetComponent<MyGuildWndComponent>();
        }

        if (null == memberListWndComp)
        {
            memberListWndComp = WndRootGameobject.transform.Find("MemberListWnd").GetComponent<MyGuildWndMemberListComponent>();
        }

        if (null == guildBossWndComp)
        {
            guildBossWndComp = WndRootGameobject.transform.Find("GuildBossWnd").GetComponent<MyGuildWndGuildBossComponent>();
        }
    }

    private void AddEventListener()
    {
    }

    private void AttachUICamera()
    {
    }

    public void InitMyGuildInfo(GSAckGetGuildDetailMsg guildDetailInfoAck)
    {
        myGuildWndComp.guildDetailPanel.InitMyGuildMode(guildDetailInfoAck);
    }

    /// <summary>
    /// Redraws the detail panel from GuildData's cached guild info instead of from a message. When
    /// the member list is the current view, it also empties that list, turns on the waiting
    /// indicator and requests the member list of type eGMLT_Default, so the list is rebuilt rather
    /// than patched.
    /// </summary>
    public void RefreshMyGuildInfo()
    {
        myGuildWndComp.guildDetailPanel.InitMyGuildMode(GuildData.Instance().MyGuildInfo);

        if (currentWnd == MyGuildWndStatus.eMGWS_MEMBER_LIST)
        {
            memberListWndComp.ClearMemberList();
            CommonFunc.SimplyWaiting(true);
            GameApp.GetNetManager().SendReqGetGuildMemberList_GS((int)GuildMemberListType.eGMLT_Default);
        }
    }

    public void RefreshGuildBossMissionNotify()
    {
        // Example: with 2 claimable boss rewards, the frame's mission indicator gets -1, and on
        // the boss view button 1 (the mission button there) shows 2. On the other views button 1
        // is set to 0, because that slot does something else there.
        int notifyCount = GuildData.Instance().GetAvailableBossRewardCount();
        frameWndComp.guildMissionNotifyCtrl.SetNotify(notifyCount > 0 ? (-1) : 0);
        if (this.currentWnd == MyGuildWndStatus.eMGWS_GUILD_BOSS)
        {
            btnGroup.GetButtonByPos(1).notifyLabel.SetNotify(notifyCount);
        }
        else
        {
            btnGroup.GetButtonByPos(1).notifyLabel.SetNotify(0);
        }
    }

    public void AddMemberItem(int sortId, AckGuildMemberMsg memberInfoAck)
    {
        memberListWndComp.AddMemberNameCard(sortId, memberInfoAck);
    }

    public void ClearMemberList()
    {
        memberListWndComp.ClearMemberList();
    }

    public void LoadGuildBossBaseInfo()
    {
        guildBossWndComp.LoadGuildBossBaseInfo();
    }

    /// <summary>
    /// Selects the frame tab whose tabIndex equals the enum's int value (eMGWS_MY_GUILD is 1,
    /// eMGWS_MEMBER_LIST is 2, eMGWS_GUILD_BOSS is 3), so the frame's tab indices must match this
    /// enum. This method only checks the tab. The view itself changes when the frame's tab-state
    /// handler sees a tab turn on and calls GoToWnd. A value that matches no tab only logs an
    /// error.
    /// </summary>
    public void SwitchTab(MyGuildWndStatus nextWnd)
    {
        int tabIndex = (int)nextWnd;
        UICheckbox tabCheckbox = null;

        if (frameWndComp.myGuildInfoTab.tabIndex == tabIndex)
        {
            tabCheckbox = frameWndComp.myGuildInfoTab.GetComponent<UICheckbox>();
        }
        else if (frameWndComp.memberListInfoTab.tabIndex == tabIndex)
        {
            tabCheckbox = frameWndComp.memberListInfoTab.GetComponent<UICheckbox>();
        }
        else if (frameWndComp.guildBossInfoTab.tabIndex == tabIndex)
        {
            tabCheckbox = frameWndComp.guildBossInfoTab.GetComponent<UICheckbox>();
        }

        if (null == tabCheckbox)
        {
            Debuger.LogError("Check box not found!");
        }
        else
        {
            tabCheckbox.isChecked = true;
        }
    }

    public void GoToWnd(MyGuildWndStatus nextWnd)
    {
        // Ignoring a request for the current view keeps that view's OnSwitchWndTabFinished from
        // running twice for the same tab.
        if (nextWnd == currentWnd)
        {
            return; // Ignore
        }

        MonoBehaviour mb = null;
        // All three views are hidden first, and only the chosen one is shown again after the
        // switch.
        this.HideAllWnd();

        switch (nextWnd)
        {
            case MyGuildWndStatus.eMGWS_MY_GUILD:
                {
                    mb = myGuildWndComp;

                    btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                    btnGroup.GetButtonByPos(0).SetButtonIcon("GongHui");
                    btnGroup.GetButtonByPos(0).SetButtonText("10341");
                    btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(1).SetButtonIcon("QuanBuTiJiao");
                    btnGroup.GetButtonByPos(1).SetButtonText("10340");
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(2).SetButtonIcon("XuanZeDuiZhang");
                    btnGroup.GetButtonByPos(2).SetButtonText("10320");
                    // Slot 2 opens guild management. It is enabled only when MyGuildTitle, as an
                    // int, is below eGT_Normal; OnGuildManageButtonClicked repeats this test
                    // before it opens GuildManageWnd.
                    btnGroup.GetButtonByPos(2).SetState((GuildData.Instance().MyGuildTitle < (int)GuildTitle.eGT_Normal) ? ButtonGroup.ButtonStatus.eBS_NORMAL : ButtonGroup.ButtonStatus.eBS_DISABLED);

                    btnGroup.GetButtonByPos(3).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(3).SetButtonIcon("ChaKanJiLu");
                    btnGroup.GetButtonByPos(3).SetButtonText("10263");
                    btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    // Each view shows exactly one of the frame's three info blocks: guild coins
                    // here, member counts on the member list, and boss challenge counts on the
                    // boss view.
                    frameWndComp.goChallengeGuildBossNumInfo.SetActive(false);
                    frameWndComp.goGuildCoinInfo.SetActive(true);
                    frameWndComp.goGuildMemberNumInfo.SetActive(false);
                    break;
                }

            case MyGuildWndStatus.eMGWS_MEMBER_LIST:
                {
                    mb = memberListWndComp;

                    btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                    btnGroup.GetButtonByPos(0).SetButtonIcon("TianJiaHaoYou");
                    btnGroup.GetButtonByPos(0).SetButtonText("5");
                    btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(1).SetButtonIcon("ChaKanXinXi");
                    btnGroup.GetButtonByPos(1).SetButtonText("10034");
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(2).SetButtonIcon("XuanZeDuiZhang");
                    btnGroup.GetButtonByPos(2).SetButtonText("10320");
                    btnGroup.GetButtonByPos(2).SetState((GuildData.Instance().MyGuildTitle < (int)GuildTitle.eGT_Normal) ? ButtonGroup.ButtonStatus.eBS_NORMAL : ButtonGroup.ButtonStatus.eBS_DISABLED);

                    btnGroup.GetButtonByPos(3).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(3).SetButtonIcon("JingJi");
                    btnGroup.GetButtonByPos(3).SetButtonText("41");
                    // Slot 3 is hidden on this view, while the other two views leave it in
                    // eBS_NORMAL.
                    btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);

                    frameWndComp.goChallengeGuildBossNumInfo.SetActive(false);
                    frameWndComp.goGuildCoinInfo.SetActive(false);
                    frameWndComp.goGuildMemberNumInfo.SetActive(true);
                    break;
                }

            case MyGuildWndStatus.eMGWS_GUILD_BOSS:
                {
                    mb = guildBossWndComp;

                    btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                    btnGroup.GetButtonByPos(0).SetButtonIcon("GongJi");
                    btnGroup.GetButtonByPos(0).SetButtonText("2");
                    btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(1).SetButtonIcon("MeiRiRenWu");
                    btnGroup.GetButtonByPos(1).SetButtonText("10342");
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(2).SetButtonIcon("GongHui");
                    btnGroup.GetButtonByPos(2).SetButtonText("10343");
                    btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(3).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(3).SetButtonIcon("PaiMingTuBiao");
                    btnGroup.GetButtonByPos(3).SetButtonText("10344");
                    btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    frameWndComp.goChallengeGuildBossNumInfo.SetActive(true);
                    frameWndComp.goGuildCoinInfo.SetActive(false);
                    frameWndComp.goGuildMemberNumInfo.SetActive(false);
                    break;
                }

            default:
                // For eMGWS_INITIAL, or any other value, the method returns after HideAllWnd.
                // Every view stays hidden and currentWnd does not change.
                return;
        }

        NGUITools.SetActive(mb.gameObject, true);
        // The message carries currentWnd before it is updated, so the receiving view learns which
        // view it came from. RequireReceiver makes Unity log an error if the view's object has no
        // OnSwitchWndTabFinished method.
        mb.SendMessage("OnSwitchWndTabFinished", currentWnd, SendMessageOptions.RequireReceiver);

        currentWnd = nextWnd;

        // Runs after currentWnd is set, because it chooses button 1's count by the new view.
        RefreshGuildBossMissionNotify();
    }

    private void HideAllWnd()
    {
        myGuildWndComp.gameObject.SetActive(false);
        memberListWndComp.gameObject.SetActive(false);
        guildBossWndComp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each of buttons 0 to 3 keeps the one callback set in OnOpen and routes by currentWnd, so its
    /// action matches the labels GoToWnd last gave that slot. In eMGWS_INITIAL no action runs.
    /// </summary>
    private void OnButton0Clicked(GameObject go)
    {
        switch (currentWnd)
        {
            case MyGuildWndStatus.eMGWS_MY_GUILD:
                OnGuildShopButtonClicked(go);
                break;
            case MyGuildWndStatus.eMGWS_MEMBER_LIST:
                OnAddFriendButtonClicked(go);
                break;
            case MyGuildWndStatus.eMGWS_GUILD_BOSS:
                OnGuildBossChallengeButtonClicked(go);
                break;
            default:
                break;
        }
    }

    private void OnButton1Clicked(GameObject go)
    {
        switch (currentWnd)
        {
            case MyGuildWndStatus.eMGWS_MY_GUILD:
                OnGuildDonateButtonClicked(go);
                break;
            case MyGuildWndStatus.eMGWS_MEMBER_LIST:
                OnGuildMemberDetailButtonClicked(go);
                break;
            case MyGuildWndStatus.eMGWS_GUILD_BOSS:
                OnGuildBossMissionButtonClicked(go);
                break;
            default:
                break;
        }
    }

    private void OnButton2Clicked(GameObject go)
    {
        switch (currentWnd)
        {
            case MyGuildWndStatus.eMGWS_MY_GUILD:
                // The member list view routes slot 2 to the same management handler, matching the
                // label and title test that GoToWnd sets for both views.
                OnGuildManageButtonClicked(go);
                break;
            case MyGuildWndStatus.eMGWS_MEMBER_LIST:
                OnGuildManageButtonClicked(go);
                break;
            case MyGuildWndStatus.eMGWS_GUILD_BOSS:
                OnGuildBossShopWndButtonClicked(go);
                break;
            default:
                break;
        }
    }

    private void OnButton3Clicked(GameObject go)
    {
        switch (currentWnd)
        {
            case MyGuildWndStatus.eMGWS_MY_GUILD:
                OnGuildListButtonClicked(go);
                break;
            case MyGuildWndStatus.eMGWS_MEMBER_LIST:
                OnGuildMemberFightButtonClicked(go);
                break;
            case MyGuildWndStatus.eMGWS_GUILD_BOSS:
                OnGuildRankButtonClicked(go);
                break;
            default:
                break;
        }
    }

    private void OnAddFriendButtonClicked(GameObject go)
    {
        memberListWndComp.AddSelectedMemberAsFriend();
    }

    private void OnGuildMemberDetailButtonClicked(GameObject go)
    {
        memberListWndComp.ViewSelectedMemberDetail();
    }

    private void OnGuildListButtonClicked(GameObject go)
    {
        // Requests the guild list with argument 1 and turns on the waiting indicator.
        GameApp.GetNetManager().SendReqGetGuildList_GS(1);
        CommonFunc.SimplyWaiting(true);
    }

    private void OnGuildMemberFightButtonClicked(GameObject go)
    {
        memberListWndComp.FightWithSelectedMember();
    }

    private void OnGuildShopButtonClicked(GameObject go)
    {
        // Opens the shared shop window, then selects its daily tab through GuildShopWnd.Instance.
        // This relies on OpenWnd having set that Instance by the time it returns. The boss shop
        // handler opens the same window on its boss tab.
        GameApp.GetUIManager().OpenWnd("GuildShopWnd", true, true, eUILayer.MaxLayer);
        GuildShopWnd.Instance.SwitchTab(GuildShopWnd.GuildShopWndStatus.eGSWS_DAILY_SHOP);
    }

    private void OnGuildDonateButtonClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("GuildDonateWnd", true, true, eUILayer.MaxLayer);
    }

    private void OnGuildManageButtonClicked(GameObject go)
    {
        // Repeats GoToWnd's title test. Any other title gets a notify message, chosen by text key,
        // instead of the management window.
        if (GuildData.Instance().MyGuildTitle < (int)GuildTitle.eGT_Normal)
        {
            GameApp.GetUIManager().OpenWnd("GuildManageWnd", true, true, eUILayer.MaxLayer);
            GuildManageWnd.Instance.SwitchTab(GuildManageWnd.GuildManageWndStatus.eGMWS_MEMBER_MANAGE);
        }
        else
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("322", true, null);
        }
    }

    private void OnGuildBossChallengeButtonClicked(GameObject go)
    {
        // Attacks the boss whose id GuildData currently holds. The waiting indicator is shown
        // before the request is sent.
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqATKGuildBoss_GS(GuildData.Instance().CurrentGuildBossId);
    }

    private void OnGuildBossMissionButtonClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("GuildBossMissionWnd", true, true, eUILayer.MaxLayer);
    }

    private void OnGuildRankButtonClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("GuildBossRankWnd", true, true, eUILayer.MaxLayer);
    }

    private void OnGuildBossShopWndButtonClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("GuildShopWnd", true, true, eUILayer.MaxLayer);
        GuildShopWnd.Instance.SwitchTab(GuildShopWnd.GuildShopWndStatus.eGSWS_BOSS_SHOP);
    }

    private void OnExitButtonClicked(GameObject go)
    {
        switch (currentWnd)
        {
            case MyGuildWndStatus.eMGWS_MY_GUILD:
                break;
            case MyGuildWndStatus.eMGWS_MEMBER_LIST:
                break;
            case MyGuildWndStatus.eMGWS_GUILD_BOSS:
                break;
            default:
                break;
        }

        // Closes through CloseWndOnlyForDelay, whichever view is current.
        CloseWndOnlyForDelay();
    }
}
