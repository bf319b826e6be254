/*
 * Runs the guild management window, which has three child panels: member management, apply list
 * and guild info. On open it builds a five-slot button bar and hides MyGuildWnd. GoToWnd shows one
 * panel at a time and relabels the bar for it. currentWnd is the shared state that every button
 * handler reads to decide what a click does. AddMemberItem, AddApplyItem, DeleteCurrentApply and
 * UpdateNewGuildInfo pass data to a panel only while that panel is current. Closing destroys the
 * bar, resets the state to eGMWS_INITIAL, and shows and refreshes MyGuildWnd.
 */
using UnityEngine;
/// <summary>
/// 公会管理窗口
/// </summary>
public class GuildManageWnd : BaseWnd {

    // 公会管理窗口状态
    public enum GuildManageWndStatus {

        /// <summary>
        /// 初始状态
        /// </summary>
        eGMWS_INITIAL = 0,

        /// <summary>
        /// 显示公会管理界面
        /// </summary>
        eGMWS_MEMBER_MANAGE = 1,

        /// <summary>
        /// 显示申请名单界面
        /// </summary>
        eGMWS_APPLY_LIST = 2,

        /// <summary>
        /// 显示公会信息修改界面
        /// </summary>
        eGMWS_GUILD_INFO = 3

    };

    /// <summary>
    /// Set only by the first OnOpen and never cleared in OnClose, so Instance can refer to a closed
    /// window. Callers here pair it with an IsOpen() check.
    /// </summary>
    static GuildManageWnd instance = null;

    /// <summary>
    /// OnClose resets this to eGMWS_INITIAL so that the next GoToWnd passes its same-state early
    /// return, even when it targets the panel shown before closing.
    /// </summary>
    GuildManageWndStatus currentWnd= GuildManageWndStatus.eGMWS_INITIAL; //if currentWnd=eGMWS_INITIAL then we didnt show any wnd

    // 窗体框架
    private GuildManageWndFrameWndComponent  frameWndComp = null;

    // 成员管理窗口的组件
    private GuildManageWndMemberManageComponent memberManageWndComp = null;

    // 申请名单窗口的组件
    private GuildManageWndApplyListComponent applyListWndComp = null;

    // 公会信息窗口的组件
    private GuildManageWndGuildInfoComponent guildInfoWndComp = null;

    // 按钮组
    private ButtonGroup btnGroup = null;

    public static GuildManageWnd Instance {
        get {
            return instance;
        }
    }
    public GuildManageWndStatus CurrentWnd {
        get {
            return currentWnd;
        }
    }
    public ButtonGroup ButtonGroup {
        get {
            return btnGroup;
        }
    }
    // 窗口执行
    protected override void OnOpen()
    {
        // The bar is rebuilt on every open and destroyed in OnClose. The labels set here are only
        // the starting ones: GoToWnd rewrites slots 0-3 for each panel, and slot 4 stays the exit
        // button.
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(0, global::ButtonGroup.ButtonColor.eBC_RED, "30404", "GongJi", new UIEventListener.VoidDelegate(OnButton0Clicked), 24, 1, false);
        btnGroup.SetButton(1, global::ButtonGroup.ButtonColor.eBC_YELLOW, "30407", "QuanBuTiJiao", new UIEventListener.VoidDelegate(OnButton1Clicked), 24, 1, false);
        btnGroup.SetButton(2, global::ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", new UIEventListener.VoidDelegate(OnButton2Clicked), 24, 1, false);
        btnGroup.SetButton(3, global::ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", new UIEventListener.VoidDelegate(OnButton3Clicked), 24, 1, false);
        btnGroup.SetButton(4, global::ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", new UIEventListener.VoidDelegate(OnExitButtonClicked), 24, 1, false);

        if (null == instance) {
            instance = this;
        }
        // Must run before any GoToWnd, SwitchTab or HideAllWnd call, because those use the cached
        // panel components directly.
        AddReference();
        AddEventListener();
        AttachUICamera();

        // 先隐藏上一个界面
        if (GameApp.GetUIManager().GetWnd("MyGuildWnd").IsOpen()) {
            GameApp.GetUIManager().GetWnd("MyGuildWnd").SetActive(false);
        }
    }

    //关闭窗口
    protected override void OnClose() {
        //重新打开上一个界面
        if(GameApp.GetUIManager().GetWnd("MyGuildWnd").IsOpen())
            GameApp.GetUIManager().GetWnd("MyGuildWnd").SetActive(true);

        // Destroyed on every close, so btnGroup is null until the next OnOpen builds it again.
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        currentWnd = GuildManageWndStatus.eGMWS_INITIAL;

        base.OnClose();
        // Runs after base.OnClose and refreshes MyGuildWnd only if it is still open.
        if (MyGuildWnd.Instance != null && MyGuildWnd.Instance.IsOpen()) {
            MyGuildWnd.Instance.RefreshMyGuildInfo();
        }
    }

    // 添加关联
    private void AddReference() {
        // Each lookup runs only while its field is null, so the child transforms FrameWnd,
        // MemberManageWnd, ApplyListWnd and GuildInfoWnd are found once and reused on every later
        // open.
        if (null == frameWndComp) {
            frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<GuildManageWndFrameWndComponent>();
        }
        if (null == memberManageWndComp) {
            memberManageWndComp = WndRootGameobject.transform.Find("MemberManageWnd").GetComponent<GuildManageWndMemberManageComponent>();
        }
        if (null == applyListWndComp) {
            applyListWndComp = WndRootGameobject.transform.Find("ApplyListWnd").GetComponent<GuildManageWndApplyListComponent>();
        }
        if (null == guildInfoWndComp) {
            guildInfoWndComp = WndRootGameobject.transform.Find("GuildInfoWnd").GetComponent<GuildManageWndGuildInfoComponent>();
        }
    }

    private void AddEventListener() {

    }

    private void AttachUICamera() {
    }

    // 添加一个成员条目
    public void AddMemberItem(int sortId, AckGuildMemberMsg memberInfoAck) {
        // Entries arriving while another panel is current are dropped rather than added to a
        // hidden list.
        if (this.currentWnd == GuildManageWndStatus.eGMWS_MEMBER_MANAGE) {
            memberManageWndComp.AddGuildMemberNameCard(sortId, memberInfoAck);
        }
    }

    // 添加一个申请人条目
    public void AddApplyItem(int sortId, AckGuildMemberMsg memberInfoAck) {
        // Same guard as AddMemberItem, for the apply list.
        if (this.currentWnd == GuildManageWndStatus.eGMWS_APPLY_LIST) {
            applyListWndComp.AddGuildApplyNameCard(sortId, memberInfoAck);
        }
    }

    // 在申请队列中移除当前选择的申请人
    public void DeleteCurrentApply() {
        // Does nothing unless the apply list is current.
        if (this.currentWnd == GuildManageWndStatus.eGMWS_APPLY_LIST) {
            applyListWndComp.DeleteCurrentApply();
        }
    }

    // 更新公会信息
    public void UpdateNewGuildInfo() {
        // Does nothing unless the guild info panel is current.
        if (this.currentWnd == GuildManageWndStatus.eGMWS_GUILD_INFO) {
            guildInfoWndComp.UpdateNewGuildInfo();
        }
    }

    // 当成功执行玩家职位变更后执行
    public void ProcessAfterSuccessManageGuildMember(byte manageType) {
        // manageType is the action code the click handlers send with SendReqManagerGuildMember_GS:
        // 1 from promote, 2 from demote, 3 from kick, and 4 from a confirmed
        // chairman-on-vice-chairman promotion.
        switch (manageType) {
            case 1:
                // Code 1 lowers the selected member's m_title by one (3 becomes 2) and code 2
                // raises it by one; InitMemberCard then redraws the card from MemberInfo.
                memberManageWndComp.SelectedGuildMember.UpdateTitle((byte)(memberManageWndComp.SelectedGuildMember.MemberInfo.m_title - 1));
                memberManageWndComp.SelectedGuildMember.InitMemberCard(memberManageWndComp.SelectedGuildMember.MemberInfo);
                break;
            case 2:
                memberManageWndComp.SelectedGuildMember.UpdateTitle((byte)(memberManageWndComp.SelectedGuildMember.MemberInfo.m_title + 1));
                memberManageWndComp.SelectedGuildMember.InitMemberCard(memberManageWndComp.SelectedGuildMember.MemberInfo);
                break;
            case 3:
                // Only code 3 checks currentWnd; it removes the selected card only while the
                // member panel is current.
                if (currentWnd == GuildManageWndStatus.eGMWS_MEMBER_MANAGE) {
                    memberManageWndComp.DeleteCurrentApply();
                }
                break;
            case 4:
                // Code 4 sets the selected member's title to the fixed value 2, then closes this
                // window and refreshes MyGuildWnd if it is open.
                memberManageWndComp.SelectedGuildMember.UpdateTitle(2);
                memberManageWndComp.SelectedGuildMember.InitMemberCard(memberManageWndComp.SelectedGuildMember.MemberInfo);
                CloseWnd();
                if (MyGuildWnd.Instance != null && MyGuildWnd.Instance.IsOpen())
                    MyGuildWnd.Instance.RefreshMyGuildInfo();
                break;
            default:
                break;
        }
        // Runs for every code, including unknown ones and after CloseWnd in case 4.
        memberManageWndComp.RefreshButtonState();
    }

    // 让FrameWnd的指定ToggleButton的状态为按下
    public void SwitchTab(GuildManageWndStatus nextWnd) {
        // This method assumes each InfoTab.tabIndex equals its panel's enum value (1, 2 or 3), the
        // same mapping OnGuildManageWndTabStateChange uses in reverse. eGMWS_INITIAL (0) matches
        // no tab unless some tab has index 0, so it logs an error.
        int tabIndex = (int)nextWnd;
        UICheckbox targetTab = null;

        if(frameWndComp.memberManageInfoTab.tabIndex == tabIndex) {
            targetTab = frameWndComp.memberManageInfoTab.GetComponent<UICheckbox>();
        }
        else if(frameWndComp.applyListInfoTab.tabIndex == tabIndex) {
            targetTab = frameWndComp.applyListInfoTab.GetComponent<UICheckbox>();
        }
        else if(frameWndComp.guildInfoInfoTab.tabIndex == tabIndex) {
            targetTab = frameWndComp.guildInfoInfoTab.GetComponent<UICheckbox>();
        }

        if (null == targetTab) {
            Debuger.LogError("Check box not found!");
        } else {
            // Only the checkbox is set here; this method never calls GoToWnd itself.
            targetTab.isChecked = true;
        }
    }

    // 跳转到指定窗口
    public void GoToWnd(GuildManageWndStatus nextWnd) {

        // Picking the tab already shown does nothing, so its panel is not cleared and sends no new
        // request.
        if(nextWnd == currentWnd) {
            return;
        }

        MonoBehaviour wnd = null;

        // 隐藏所有窗口
        HideAllWnd();

        // 显示指定窗口
        switch(nextWnd) {
            // Member panel: all four slots are visible. The click handlers map them to promote,
            // demote, kick and details.
            case GuildManageWndStatus.eGMWS_MEMBER_MANAGE:
                wnd = memberManageWndComp as MonoBehaviour;
                btnGroup.GetButtonByPos(0).SetButtonColor(global::ButtonGroup.ButtonColor.eBC_RED);
                btnGroup.GetButtonByPos(0).SetButtonIcon("TianJiaHaoYou");
                btnGroup.GetButtonByPos(0).SetButtonText("10315");
                btnGroup.GetButtonByPos(0).SetState(global::ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetButtonColor(global::ButtonGroup.ButtonColor.eBC_YELLOW);
                btnGroup.GetButtonByPos(1).SetButtonIcon("JuJue");
                btnGroup.GetButtonByPos(1).SetButtonText("10316");
                btnGroup.GetButtonByPos(1).SetState(global::ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(2).SetButtonColor(global::ButtonGroup.ButtonColor.eBC_YELLOW);
                btnGroup.GetButtonByPos(2).SetButtonIcon("ShanChu");
                btnGroup.GetButtonByPos(2).SetButtonText("10317");
                btnGroup.GetButtonByPos(2).SetState(global::ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(3).SetButtonColor(global::ButtonGroup.ButtonColor.eBC_YELLOW);
                btnGroup.GetButtonByPos(3).SetButtonIcon("ChaKanJiLu");
                btnGroup.GetButtonByPos(3).SetButtonText("30616");
                btnGroup.GetButtonByPos(3).SetState(global::ButtonGroup.ButtonStatus.eBS_NORMAL);
            break;
            // Apply list: slot 0 opens details, slots 1 and 2 accept and reject, and slot 3 is
            // hidden.
            case GuildManageWndStatus.eGMWS_APPLY_LIST:
                wnd = applyListWndComp as MonoBehaviour;
                btnGroup.GetButtonByPos(0).SetButtonColor(global::ButtonGroup.ButtonColor.eBC_RED);
                btnGroup.GetButtonByPos(0).SetButtonIcon("ChaKanJiLu");
                btnGroup.GetButtonByPos(0).SetButtonText("30616");
                btnGroup.GetButtonByPos(0).SetState(global::ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetButtonColor(global::ButtonGroup.ButtonColor.eBC_YELLOW);
                btnGroup.GetButtonByPos(1).SetButtonIcon("TianJiaHaoYou");
                btnGroup.GetButtonByPos(1).SetButtonText("10318");
                btnGroup.GetButtonByPos(1).SetState(global::ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(2).SetButtonColor(global::ButtonGroup.ButtonColor.eBC_YELLOW);
                btnGroup.GetButtonByPos(2).SetButtonIcon("JuJue");
                btnGroup.GetButtonByPos(2).SetButtonText("24");
                btnGroup.GetButtonByPos(2).SetState(global::ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(3).SetState(global::ButtonGroup.ButtonStatus.eBS_HIDE);
            break;
            // Guild info: only slot 0, the confirm button, stays visible.
            case GuildManageWndStatus.eGMWS_GUILD_INFO:
                wnd = guildInfoWndComp as MonoBehaviour;
                btnGroup.GetButtonByPos(0).SetButtonColor(global::ButtonGroup.ButtonColor.eBC_RED);
                btnGroup.GetButtonByPos(0).SetButtonIcon("QueDing");
                btnGroup.GetButtonByPos(0).SetButtonText("59");
                btnGroup.GetButtonByPos(0).SetState(global::ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetState(global::ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(2).SetState(global::ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(3).SetState(global::ButtonGroup.ButtonStatus.eBS_HIDE);
            break;
            // Any other value returns after HideAllWnd has run, leaving every panel hidden and
            // currentWnd unchanged.
            default:
            return;
        }

        // 激活并注入数据
        NGUITools.SetActive(wnd.gameObject, true);
        // currentWnd is assigned only after this call, so OnSwitchWndTabFinished receives the
        // panel being left. For example, it gets eGMWS_MEMBER_MANAGE when moving to the apply
        // list.
        wnd.SendMessage("OnSwitchWndTabFinished", currentWnd);

        // 修改当前窗口状态
        currentWnd = nextWnd;
    }

    // 隐藏所有子窗口
    private void HideAllWnd() {
        memberManageWndComp.gameObject.SetActive(false);
        applyListWndComp.gameObject.SetActive(false);
        guildInfoWndComp.gameObject.SetActive(false);
    }

    // 当用户点击上方Button0时执行
    private void OnButton0Clicked(GameObject go) {
        // Each slot's meaning depends on currentWnd. Slot 0 promotes on the member panel, shows
        // details on the apply list and confirms edits on guild info. All slots do nothing in
        // eGMWS_INITIAL.
        switch (currentWnd)
        {
            case GuildManageWndStatus.eGMWS_MEMBER_MANAGE:
                OnUpTitleButtonClicked(go);
                break;
            case GuildManageWndStatus.eGMWS_APPLY_LIST:
                OnDetailButtonClicked(go);
                break;
            case GuildManageWndStatus.eGMWS_GUILD_INFO:
                OnConfirmEditGuildInfo(go);
                break;
            default:
                break;
        }
    }

    // 当用户点击上方Button1时执行
    private void OnButton1Clicked(GameObject go) {
        // Slot 1: demote or accept; no action on guild info, where the slot is hidden.
        switch (currentWnd)
        {
            case GuildManageWndStatus.eGMWS_MEMBER_MANAGE:
                OnDownTitleButtonClicked(go);
                break;
            case GuildManageWndStatus.eGMWS_APPLY_LIST:
                OnAgreeApplyButtonClicked(go);
                break;
            case GuildManageWndStatus.eGMWS_GUILD_INFO:
                break;
            default:
                break;
        }
    }

    // 当用户点击上方Button2时执行
    private void OnButton2Clicked(GameObject go) {
        // Slot 2: kick or reject.
        switch (currentWnd)
        {
            case GuildManageWndStatus.eGMWS_MEMBER_MANAGE:
                OnKickOutButtonClicked(go);
                break;
            case GuildManageWndStatus.eGMWS_APPLY_LIST:
                OnRejectApplyButtonClicked(go);
                break;
            case GuildManageWndStatus.eGMWS_GUILD_INFO:
                break;
            default:
                break;
        }
    }

    // 当用户点击上方Button3时执行
    private void OnButton3Clicked(GameObject go) {
        // Slot 3 is used only by the member panel.
        switch (currentWnd)
        {
            case GuildManageWndStatus.eGMWS_MEMBER_MANAGE:
                OnDetailButtonClicked(go);
                break;
            case GuildManageWndStatus.eGMWS_APPLY_LIST:
                break;
            case GuildManageWndStatus.eGMWS_GUILD_INFO:
                break;
            default:
                break;
        }
    }

    // 当用户点击退出Button时执行
    private void OnExitButtonClicked(GameObject go) {
        // No state changes what this does; every click closes the window through
        // CloseWndOnlyForDelay.
        switch (currentWnd)
        {
            case GuildManageWndStatus.eGMWS_MEMBER_MANAGE:
                break;
            case GuildManageWndStatus.eGMWS_APPLY_LIST:
                break;
            case GuildManageWndStatus.eGMWS_GUILD_INFO:
                break;
            default:
                break;
        }
        CloseWndOnlyForDelay();
    }

    // 当用户点击同意按钮后
    private void OnAgreeApplyButtonClicked(GameObject go) {
        // Unity's object truth test skips the request when nothing is selected or the selected
        // card has been destroyed. true accepts the applicant.
        if (applyListWndComp.SelectedApply) {
            CommonFunc.SimplyWaiting(true);
            GameApp.GetNetManager().SendReqProcessApplyJoinGuild_GS(applyListWndComp.SelectedApply.MemberInfo.m_userID, true);
        }
    }

    // 当用户点击拒绝申请按钮后
    private void OnRejectApplyButtonClicked(GameObject go) {
        if (applyListWndComp.SelectedApply) {
            CommonFunc.SimplyWaiting(true);
            // Same request as accepting, with false to reject.
            GameApp.GetNetManager().SendReqProcessApplyJoinGuild_GS(applyListWndComp.SelectedApply.MemberInfo.m_userID, false);
        }
    }

    // 当用户点击确定修改按钮时
    private void OnConfirmEditGuildInfo(GameObject go){

        uint validQQNumber = 0;
        string qqNumber = guildInfoWndComp.inputNewQQGroup.text;
        // An empty field is sent as group number 0. Text that is not a whole number within uint
        // range, such as "12a" or "-5", shows message 283 and sends nothing.
        if (string.IsNullOrEmpty(qqNumber)) {
            qqNumber = "0";
        }

        if (uint.TryParse(qqNumber, out validQQNumber)) {
            CommonFunc.SimplyWaiting(true);
            // The icon and badge selection ids are narrowed to byte; the notice text is sent
            // exactly as typed.
            GameApp.GetNetManager().SendReqEditGuildInfo_GS((byte)guildInfoWndComp.symbolSelection.iconList.CurrentSelectedId, (byte)guildInfoWndComp.symbolSelection.badgeList.CurrentSelectedId, validQQNumber, guildInfoWndComp.inputNewGuildNotice.text);
        }
        else {
            GameApp.GetUIManager().PopNotifyMessageWnd("283");
        }
    }

    // 当用户点击了升职通知后
    private void OnUpTitleButtonClicked(GameObject go) {
        // Only a chairman promoting a vice chairman gets a confirm box, which sends code 4 on OK
        // and does nothing on cancel. The return prevents the plain code 1 request in that case.
        if (GuildData.Instance().MyGuildTitle == (int)GuildTitle.eGT_Chairman) {
            if (memberManageWndComp.SelectedGuildMember.MemberInfo.m_title == (int)GuildTitle.eGT_ViceChairman) {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(delegate() {
                    CommonFunc.SimplyWaiting(true);
                    GameApp.GetNetManager().SendReqManagerGuildMember_GS(memberManageWndComp.SelectedGuildMember.MemberInfo.m_userID, 4);
                }, 
                null, "321", string.Empty, "1", "2");
                return;
            }
        }
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqManagerGuildMember_GS(memberManageWndComp.SelectedGuildMember.MemberInfo.m_userID, 1);
    }

    // 当用户点击了降职通知后
    private void OnDownTitleButtonClicked(GameObject go) {
        // The card is updated afterwards by ProcessAfterSuccessManageGuildMember with the same
        // code 2.
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqManagerGuildMember_GS(memberManageWndComp.SelectedGuildMember.MemberInfo.m_userID, 2);
    }

    // 当用户点击了踢出公会按钮后
    private void OnKickOutButtonClicked(GameObject go) {
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqManagerGuildMember_GS(memberManageWndComp.SelectedGuildMember.MemberInfo.m_userID, 3);
    }

    // 当用户点击了详细资料按钮后
    private void OnDetailButtonClicked(GameObject go) {
        // Opens CharInfoWnd on the top layer for the selected card. Nothing happens with no
        // selection or on the guild info panel.
        switch (currentWnd) {
            case GuildManageWndStatus.eGMWS_MEMBER_MANAGE:
                if (null != memberManageWndComp.SelectedGuildMember) {
                    GameApp.GetUIManager().OpenWnd("CharInfoWnd",true,true,eUILayer.MaxLayer);
                    // Only this branch hides this window and records it as CharInfoWnd's opener.
                    // The apply-list branch leaves this window active.
                    if (GuildManageWnd.Instance != null && GuildManageWnd.Instance.IsOpen()) {
                        CharInfoWnd charWnd = GameApp.GetUIManager().GetWnd("CharInfoWnd") as CharInfoWnd;
                        charWnd.OpenerWndName = "GuildManageWnd";
                        GuildManageWnd.Instance.SetActive(false);
                    }
                    UICharInfo.Instance.Init(false,memberManageWndComp.SelectedGuildMember.MemberInfo.m_userID,
                        memberManageWndComp.SelectedGuildMember.MemberInfo.m_name,
                        memberManageWndComp.SelectedGuildMember.MemberInfo.m_captainCardDBID,string.Empty,
                        SocialData.Instance.IsMyFriend(memberManageWndComp.SelectedGuildMember.MemberInfo.m_userID));

                }
                break;
            case GuildManageWndStatus.eGMWS_APPLY_LIST:
                if (null != applyListWndComp.SelectedApply) {
                    GameApp.GetUIManager().OpenWnd("CharInfoWnd",true,true,eUILayer.MaxLayer);
                    UICharInfo.Instance.Init(false,applyListWndComp.SelectedApply.MemberInfo.m_userID,
                        applyListWndComp.SelectedApply.MemberInfo.m_name,
                        applyListWndComp.SelectedApply.MemberInfo.m_captainCardDBID, string.Empty,
                        SocialData.Instance.IsMyFriend(applyListWndComp.SelectedApply.MemberInfo.m_userID));
                }
                break;
            case GuildManageWndStatus.eGMWS_GUILD_INFO:
                break;
            default:
            break;  
        }

    }
}
