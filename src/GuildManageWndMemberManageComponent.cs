/*
 * Shows the guild's members as cards cloned from a hidden template into a grid, tracks the focused
 * card, and sets the guild window's three action buttons from the viewer's and the selected
 * member's titles. Focus events reach it through the callbacks that Start hands to focusControl.
 * Removing a card takes two steps: DeleteItemAndAdjust starts a slide-and-fade and pauses
 * auto-focus, then OnPlayerInfoItemFadeOut restores auto-focus, closes the gap and destroys the
 * card. ClearMemberList destroys every card added since the last clear.
 */
using UnityEngine;
using System.Collections.Generic;
public class GuildManageWndMemberManageComponent : MonoBehaviour
{
    public GameObject goGuildMemberNamecardTemplate;

    public UIGrid gridGuildMemberNameCardList;

    public FocusOnTarget focusControl;

    /// <summary>
    /// Most recently focused card, or null until the first focus. Comparing a new focus against it
    /// is how a second focus on the same card is detected.
    /// </summary>
    private GuildMemberNameCard selectedGuildMember = null;
    public GuildMemberNameCard SelectedGuildMember
    {
        get { return selectedGuildMember; }
    }

    /// <summary>
    /// Cards added since the last clear. Entries destroyed by the delete fade stay in the list
    /// until ClearMemberList runs.
    /// </summary>
    private List<GuildMemberNameCard> memberList = new List<GuildMemberNameCard>();

    private void Start()
    {
        goGuildMemberNamecardTemplate.SetActive(false);

        focusControl.OnItemFocused = OnItemFocused;
        focusControl.OnItemCancelFocused = OnItemCanceledFocus;
    }

    public void AddGuildMemberNameCard(int sortId, AckGuildMemberMsg memberInfoAck)
    {
        GameObject newNameCard = NGUITools.AddChild(gridGuildMemberNameCardList.gameObject, goGuildMemberNamecardTemplate);
        GuildMemberNameCard nameCard = newNameCard.GetComponent<GuildMemberNameCard>();
        nameCard.gameObject.SetActive(true);
        // The object name doubles as a sort key. It holds the title, then uint.MaxValue minus
        // contribution padded to ten digits, so a larger contribution yields a smaller string.
        // After that come the join time as yyyyMMddHHmmss and sortId padded to three digits. For
        // example, contribution 500 gives 4294966795 and contribution 0 gives 4294967295, so the
        // member with 500 sorts first. String order matches numeric order only while every part
        // keeps its width.
        newNameCard.name = memberInfoAck.m_title + (uint.MaxValue - (memberInfoAck.m_contribution)).ToString("d10") 
            + CommonFunc.SecondsToLocalTime(memberInfoAck.m_joinTime).ToString("yyyyMMddHHmmss") + sortId.ToString("d3");

        // Lays the grid out again after every add, so the new card has its place before
        // InitMemberCard fills it.
        gridGuildMemberNameCardList.Reposition();

        nameCard.InitMemberCard(memberInfoAck);
        memberList.Add(nameCard);
    }
    
    /// <summary>
    /// On arriving at this tab, drops all current cards, shows the waiting indicator and requests
    /// the default member list from the game server.
    /// </summary>
    private void OnSwitchWndTabFinished(GuildManageWnd.GuildManageWndStatus prevWnd)
    {
        Debuger.Log("Switch form wnd : " + prevWnd);
        ClearMemberList();
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqGetGuildMemberList_GS((int)GuildMemberListType.eGMLT_Default);
    }

    /// <summary>
    /// The background switches for any focused card. Focusing the already-selected card again opens
    /// the character info window for that member. The guild window is hidden and named as opener
    /// only if it exists and is open. The selection then moves to the new card and the buttons are
    /// refreshed.
    /// </summary>
    private void OnItemFocused(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBanXuanZhongTai";

        GuildMemberNameCard newFocus = item.GetComponent<GuildMemberNameCard>();
        if (newFocus == selectedGuildMember)
        {
            GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
            if (GuildManageWnd.Instance != null && GuildManageWnd.Instance.IsOpen())
            {
                var tmpWnd = GameApp.GetUIManager().GetWnd("CharInfoWnd") as CharInfoWnd;
                tmpWnd.OpenerWndName = "GuildManageWnd";

                GuildManageWnd.Instance.SetActive(false);
            }
            UICharInfo.Instance.Init(false, selectedGuildMember.MemberInfo.m_userID, selectedGuildMember.MemberInfo.m_name,
                selectedGuildMember.MemberInfo.m_captainCardDBID, string.Empty, SocialData.Instance.IsMyFriend(selectedGuildMember.MemberInfo.m_userID));
        }

        selectedGuildMember = newFocus;

        // Only objects carrying a GuildMemberNameCard refresh the buttons; any other focus leaves
        // them as they were.
        if (null != selectedGuildMember)
        {
            RefreshButtonState();
        }
    }

    /// <summary>
    /// Sets colour, icon, text id and state of the guild window's buttons 0 to 2. A vice-chairman
    /// viewer gets all three disabled. A chairman gets all three disabled on a chairman and all
    /// enabled on a vice-chairman, with button 0 showing text 10388 instead of 10315. On anyone
    /// else, a chairman gets buttons 0 and 2 enabled and button 1 disabled. Any other viewer title,
    /// or no selection, leaves the buttons unchanged.
    /// </summary>
    public void RefreshButtonState()
    {
        if (null != selectedGuildMember)
        {
            if (GuildData.Instance().MyGuildTitle == (int)GuildTitle.eGT_ViceChairman)
            {
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonIcon("TianJiaHaoYou");
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonText("10315");
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonIcon("JuJue");
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonText("10316");
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonIcon("ShanChu");
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonText("10317");
                GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }
            else if (GuildData.Instance().MyGuildTitle == (int)GuildTitle.eGT_Chairman)
            {
                if (selectedGuildMember.MemberInfo.m_title == (int)GuildTitle.eGT_Chairman)
                {
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonIcon("TianJiaHaoYou");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonText("10315");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonIcon("JuJue");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonText("10316");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonIcon("ShanChu");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonText("10317");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                }
                else if (selectedGuildMember.MemberInfo.m_title == (int)GuildTitle.eGT_ViceChairman)
                {
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonIcon("TianJiaHaoYou");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonText("10388");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonIcon("JuJue");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonText("10316");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonIcon("ShanChu");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonText("10317");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                }
                else
                {
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonIcon("TianJiaHaoYou");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetButtonText("10315");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonIcon("JuJue");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetButtonText("10316");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonIcon("ShanChu");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetButtonText("10317");
                    GuildManageWnd.Instance.ButtonGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                }
            }
        }
    }

    /// <summary>
    /// Restores the unselected background only. selectedGuildMember is kept, so refocusing the same
    /// card still counts as a second focus.
    /// </summary>
    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBan";
    }

    /// <summary>
    /// Requires a selected card. Neither memberList nor selectedGuildMember is updated here.
    /// </summary>
    public void DeleteCurrentApply()
    {
        DeleteItemAndAdjust(selectedGuildMember.gameObject);
    }

    private void DeleteItemAndAdjust(GameObject go)
    {
        Vector3 targetPos = go.transform.localPosition;
        targetPos.x -= 800;

        // The slot is captured before the slide starts so AdjustAfterMissingItem can close the gap
        // at the card's old place.
        focusControl.MissingItemPosition = go.transform.localPosition;

        TweenPosition.Begin(go, 0.2f, targetPos);
        TweenAlpha.Begin(go, 0.2f, 0.0f).onFinished = OnPlayerInfoItemFadeOut;

        // Auto-focus stays off until OnPlayerInfoItemFadeOut runs at the end of the 0.2 s fade.
        focusControl.isAutoFocus = false;
    }

    /// <summary>
    /// Runs when the alpha tween ends. tween.gameObject is the faded card, which is destroyed after
    /// the list is adjusted.
    /// </summary>
    private void OnPlayerInfoItemFadeOut(UITweener tween)
    {
        focusControl.isAutoFocus = true;
        focusControl.AdjustAfterMissingItem();
        NGUITools.Destroy(tween.gameObject);
    }

    private void ClearMemberList()
    {
        for (int i = 0; i < memberList.Count; ++i)
        {
            // Unity's object truth test is false for destroyed objects, so cards already removed
            // by the delete fade are skipped rather than destroyed again.
            if (memberList[i])
            {
                NGUITools.Destroy(memberList[i].gameObject); ;
                memberList[i] = null;
            }
        }
        memberList.Clear();
    }
}
