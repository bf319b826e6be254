/*
 * Presents the social and guild entry buttons. Opening the window adds a button group with an exit
 * button, hides PushMapWnd and HUDWnd while it is shown, switches the scene culling mask, and
 * caches the buttons and badge controls. Closing reverses the hiding and the mask. Update
 * refreshes both badges every frame. The guild button either reports that the guild system is
 * locked, or sends a guild detail or guild list request while blocking input with a waiting state.
 */
using System;
using UnityEngine;

/// <summary>
/// 好友公会选择界面
/// </summary>
public class SocialSelectWnd : BaseWnd
{
    #region 成员变量

    private ButtonGroup btnGroup = null;
    private GameObject goBtnSocialEntry = null;
    private GameObject goBtnGuildEntry = null;
    private NotifyLabelCtrl socialNotifyCtrl = null;
    private NotifyLabelCtrl guildNotifyCtrl = null;

    #endregion

    #region 成员属性
    private static SocialSelectWnd instance = null;

    public static SocialSelectWnd Instance
    {
        get { return instance; }
    }
    #endregion

    #region 系统函数

    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24);

        // Only the first opened window is recorded; later openings keep the earlier reference.
        if (instance == null)
        {
            instance = this;
        }

        // PushMapWnd and HUDWnd are hidden only if they are open, and OnClose re-shows them under
        // the same test.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);

        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);

        GameApp.GetScenesManager().SetCullingMask();

        AddReference();
        AddEventListener();
        AttachUICamera();
    }

    public override void Update()
    {
        base.Update();

        // The social badge shows the number of unchecked friend applications.
        socialNotifyCtrl.SetNotify(SocialData.Instance.UncheckedApplicationCount);
        guildNotifyCtrl.SetNotify(GuildData.Instance().GetAvailableBossRewardCount() > 0 ? -1 : 0);//只关心有没有Boss宝箱可以领取
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);

        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);

        GameApp.GetScenesManager().ResetCullingMask();
    }

    #endregion

    #region 私有函数

    private void AddReference()
    {
        // Unity's null checks keep cached references across reopenings, so the window tree is
        // searched only for references that are still missing.
        if (!goBtnSocialEntry)
        {
            goBtnSocialEntry = WndRootGameobject.transform.Find("Anchor-Center/SocialEntry/Button").gameObject;
        }
        if (!goBtnGuildEntry)
        {
            goBtnGuildEntry = WndRootGameobject.transform.Find("Anchor-Center/GuildEntry/Button").gameObject;
        }
        if (!socialNotifyCtrl)
        {
            socialNotifyCtrl = WndRootGameobject.transform.Find("Anchor-Center/SocialEntry/NotifyLabel").GetComponent<NotifyLabelCtrl>();
        }
        if (!guildNotifyCtrl)
        {
            guildNotifyCtrl = WndRootGameobject.transform.Find("Anchor-Center/GuildEntry/NotifyLabel").GetComponent<NotifyLabelCtrl>();
        }
    }
    private void AddEventListener()
    {
        UIEventListener.Get(goBtnSocialEntry).onClick = OnSocialEntryClicked;
        UIEventListener.Get(goBtnGuildEntry).onClick = OnGuildEntryClicked;
    }

    void AttachUICamera()
    {
    }

    private void OnSocialEntryClicked(GameObject go)
    {
        HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        // Social navigation is handed to the HUD window's handler, passing a null object.
        hudWnd.OnSocialEntrySelected(null);
    }

    public void OnGuildEntryClicked(GameObject go)
    {
        // The locked message is shown only when the player is below the guild unlock level and the
        // NewBie flag is set. Otherwise the click goes on, even below that level.
        if (!IsGuildOpen() && GameApp.Instance().NewBie)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.ID_GUILD).LocalID.ToString());
            return;
        }

        // Members request their own guild's details; non-members request the guild list.
        if (GuildData.Instance().IsGuildMember)
        {
            OpenMyGuildManageWnd();
        }
        else
        {
            OpenGuildListWnd();
        }
    }

    private bool IsGuildOpen()
    {
        // True when the main role's level is at least the unlock level stored for the guild
        // system.
        return GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.ID_GUILD).PlayerLevel ? true : false;
    }
    
    private void OpenGuildListWnd()
    {
        GameApp.GetNetManager().SendReqGetGuildList_GS(1);//强制刷新
        CommonFunc.SimplyWaiting(true);//屏蔽消息，防止有大量的公会朋友邀请
    }

    private void OpenGuildManageWnd()
    {
        GameApp.GetUIManager().OpenWnd("GuildManageWnd");
        GuildManageWnd.Instance.SwitchTab(GuildManageWnd.GuildManageWndStatus.eGMWS_MEMBER_MANAGE);
    }

    /// <summary>
    /// 请求公会详情
    /// </summary>
    private void OpenMyGuildManageWnd()
    {
        CommonFunc.SimplyWaiting(true);//屏蔽消息，防止有大量的公会朋友邀请
        GameApp.GetNetManager().SendReqGetGuildDetail_GS((uint)GuildData.Instance().MyGuildId);
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }
    #endregion
}
