/*
 * Shows the current guild boss's name and remaining HP above a list of guild member cards ranked
 * by weekly damage, with buttons to send a friend invite to the selected member or view their
 * details. OnOpen builds the button bar, resolves child widgets by path, hooks the focus
 * callbacks, clears any earlier list and then fills the boss header from GuildData. Cards are
 * added afterwards through the public add method. While this window is open it hides MyGuildWnd if
 * that window is open, and OnClose shows it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBossDamageWnd : BaseWnd
{
    /// <summary>
    /// Assigned on the first open only and not cleared in OnClose, so it keeps referring to the
    /// first window that opened.
    /// </summary>
    private static GuildBossDamageWnd instance = null;
    public static GuildBossDamageWnd Instance
    {
        get
        {
            return instance;
        }
    }

    private ButtonGroup btnGroup;
    private GameObject goAttackerTemplate;
    private UILabel lblCurrentGuildBossName;           //当前讨伐的公会魔王的名称
    private UISprite sprtCurrentGuildBossHead;         //当前讨伐的公会魔王的头像
    private UILabel lblCurrentGuildBossHpInfo;
    private UISlider sldCurrentGuildBossHp;            //当前讨伐的公会魔王血量
    private UIGrid gridMemberList;                     //存放成员列表的网格
    private FocusOnTarget focusControl;
    /// <summary>
    /// Cards created for this window; the clear method below destroys their objects and empties the
    /// list.
    /// </summary>
    private List<GuildMemberNameCard> memberList = new List<GuildMemberNameCard>();

    /// <summary>
    /// The card that last received focus. It is null until a card is focused and after the list is
    /// cleared, and the friend and detail buttons do nothing while it is null.
    /// </summary>
    private GuildMemberNameCard selectedAttackerItem;
    public GuildMemberNameCard SelectedAttackerItem
    {
        get
        {
            return selectedAttackerItem;
        }
    }

    protected override void OnOpen()
    {
        // The button bar is instantiated under the window root on every open and destroyed in
        // OnClose, so each opening gets a fresh bar.
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "5", "TianJiaHaoYou", OnAddFriendButtonClicked, 24, 1, false);
        btnGroup.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "10034", "ChaKanJiLu", OnViewDetailButtonClicked, 24, 1, false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1, false);

        if (instance == null) { instance = this; }

        // Order matters: widgets must be resolved before the focus callbacks are set on
        // focusControl and before the header labels are written.
        AddReference();
        AddEventListener();
        AttachUICamera();
        InitCurrentGuildBossInfo();

        if (GameApp.GetUIManager().GetWnd("MyGuildWnd").IsOpen())
            GameApp.GetUIManager().GetWnd("MyGuildWnd").SetActive(false);
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        if (GameApp.GetUIManager().GetWnd("MyGuildWnd").IsOpen())
            GameApp.GetUIManager().GetWnd("MyGuildWnd").SetActive(true);
    }

    private void AddReference()
    {
        // Each lookup runs only while its field is unset, so reopening reuses references found
        // earlier. The card template is hidden so that only its copies are shown.
        if (!goAttackerTemplate)
        {
            goAttackerTemplate = WndRootGameobject.transform.Find("GuildMemberNameCard").gameObject;
            goAttackerTemplate.SetActive(false);
        }

        if (!gridMemberList)
        {
            gridMemberList = WndRootGameobject.transform.Find("Anchor-Center/MemberPanel/MemberList").GetComponent<UIGrid>();
        }

        if (!focusControl)
        {
            focusControl = WndRootGameobject.transform.Find("Anchor-Center/MemberPanel/MemberList").GetComponent<FocusOnTarget>();
        }

        if (!lblCurrentGuildBossName)
        {
            lblCurrentGuildBossName = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/Title").GetComponent<UILabel>();
        }

        if (!sprtCurrentGuildBossHead)
        {
            sprtCurrentGuildBossHead = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/MonIcon").GetComponent<UISprite>();
        }

        if (!lblCurrentGuildBossHpInfo)
        {
            lblCurrentGuildBossHpInfo = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/BattleSlot/BloodCurMax").GetComponent<UILabel>();
        }

        if (!sldCurrentGuildBossHp)
        {
            sldCurrentGuildBossHp = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/BattleSlot/HpProgress").GetComponent<UISlider>();
        }
    }

    private void AddEventListener()
    {
        focusControl.OnItemFocused = this.OnItemFocused;
        focusControl.OnItemCancelFocused = this.OnItemCanceledFocus;

        // Removes cards and the selection left from an earlier opening, so the list is rebuilt
        // from scratch.
        ClearAttackerList();
    }

    private void AttachUICamera()
    {
    }

    private void InitCurrentGuildBossInfo()
    {
        lblCurrentGuildBossName.text = GameApp.GetLocalization().GetText("UILocal", DBManager.GetDBGuild().GetBossInfoById((int)GuildData.Instance().CurrentGuildBossId).NameLocal);
        lblCurrentGuildBossHpInfo.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10394"), GuildData.Instance().GuildMonsterCurrentHp, GuildData.Instance().GuildMonsterTotalHp);
        // Fraction of HP left; for example, 2500 current of 10000 total gives 0.25.
        sldCurrentGuildBossHp.sliderValue = (float)GuildData.Instance().GuildMonsterCurrentHp / (float)GuildData.Instance().GuildMonsterTotalHp;
    }

    public void AddDAttacker(int sortId, AckGuildMemberMsg attackerInfo)
    {
        GuildMemberNameCard attackerItem = NGUITools.AddChild(gridMemberList.gameObject, goAttackerTemplate).GetComponent<GuildMemberNameCard>();
        attackerItem.gameObject.SetActive(true);

        // The card's object name shrinks as damage grows, for the grid's name ordering: a weekly
        // damage of 1000 gives 4294966295 and 5000 gives 4294962295.
        attackerItem.name = (uint.MaxValue - (uint)attackerInfo.m_weekSumDamage).ToString();
        gridMemberList.Reposition();
        attackerItem.InitAttackerCard(attackerInfo);
        memberList.Add(attackerItem);

        // A new card is focused automatically only while nothing is selected, which in practice
        // means the first card added after a clear.
        if (!selectedAttackerItem)
        {
            focusControl.Focus(attackerItem.gameObject);
        }
    }

    private void OnAddFriendButtonClicked(GameObject go)
    {
        if (null != selectedAttackerItem)
        {
            GameApp.GetNetManager().SendReqInviteFriend_GS(selectedAttackerItem.MemberInfo.m_userID);
        }
    }

    private void OnViewDetailButtonClicked(GameObject go)
    {
        if (null != selectedAttackerItem)
        {
            GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
            UICharInfo.Instance.Init(false, selectedAttackerItem.MemberInfo.m_userID, selectedAttackerItem.MemberInfo.m_name, selectedAttackerItem.MemberInfo.m_captainCardDBID, string.Empty, SocialData.Instance.IsMyFriend(selectedAttackerItem.MemberInfo.m_userID));
        }
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }

    private void OnItemFocused(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBanXuanZhongTai";
        GuildMemberNameCard focusedItem = item.GetComponent<GuildMemberNameCard>();
        // This check runs before the selection is updated. Focusing the card that is already
        // selected opens CharInfoWnd for that member, so the first tap on a card only selects it
        // and a second tap shows its details.
        if (focusedItem == selectedAttackerItem)
        {
            GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
            UICharInfo.Instance.Init(false, selectedAttackerItem.MemberInfo.m_userID, selectedAttackerItem.MemberInfo.m_name, selectedAttackerItem.MemberInfo.m_captainCardDBID, string.Empty, SocialData.Instance.IsMyFriend(selectedAttackerItem.MemberInfo.m_userID));
        }
        selectedAttackerItem = focusedItem;
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        // Restores the normal background that OnItemFocused replaced with the highlighted sprite.
        bg.spriteName = "LiTiDiBan";
    }

    public void ClearAttackerList()
    {
        for (int i = 0; i < memberList.Count; ++i)
        {
            // Unity's bool conversion skips entries whose objects were already destroyed.
            if (memberList[i])
            {
                NGUITools.Destroy(memberList[i].gameObject);
                memberList[i] = null;
            }
        }
        memberList.Clear();
        // Selection is reset so the next card added receives focus.
        selectedAttackerItem = null;
    }
}
