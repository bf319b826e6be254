/*
 * Manages the guild member list as name cards cloned into a grid. Each AddMemberNameCard call
 * creates one card whose name encodes its sort key. The focus callbacks set in Start highlight
 * cards and track the selected member, and focusing the same card twice opens its character info.
 * The public actions (befriend, view, fight) act on that selection and do nothing while there is
 * none. Switching to this tab clears the cards and requests the default member list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyGuildWndMemberListComponent : MonoBehaviour 
{
    public UIGrid gridGuildMemberNameCardList;

    public FocusOnTarget focusControl;

    private GameObject goMemberNameCardTemplate;

    private GuildMemberNameCard selectedGuildMember;

    private List<GuildMemberNameCard> memberList = new List<GuildMemberNameCard>();
    
    void Start () 
    {
        focusControl.OnItemFocused = new FocusOnTarget.OnFocusChange(OnItemFocused);
        focusControl.OnItemCancelFocused = new FocusOnTarget.OnFocusChange(OnItemCanceledFocus);
    }

    public void AddMemberNameCard(int sortId, AckGuildMemberMsg memberInfoAck)
    {
        // The card prefab is fetched once and reused for every later card.
        if( null == goMemberNameCardTemplate && !goMemberNameCardTemplate )
        {
            // 获取队友单元Prefab
            goMemberNameCardTemplate = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/GuildWnd/GuildMemberNameCard") as GameObject;
        }
        GuildMemberNameCard memberNameCard = NGUITools.AddChild(gridGuildMemberNameCardList.gameObject, goMemberNameCardTemplate).GetComponent<GuildMemberNameCard>();
        memberNameCard.gameObject.SetActive(true);

        // Name key: title, then uint.MaxValue minus contribution padded to 10 digits, then join
        // time, then a 3-digit sortId. Contribution 100 gives 4294967195 and contribution 5 gives
        // 4294967290, so within one title a higher contributor's name sorts first, with earlier
        // joiners ahead on ties.
        memberNameCard.name = memberInfoAck.m_title + ((uint)( uint.MaxValue - memberInfoAck.m_contribution )).ToString("d10") + CommonFunc.SecondsToLocalTime(memberInfoAck.m_joinTime).ToString("yyyyMMddHHmmss") + sortId.ToString("d3");
        gridGuildMemberNameCardList.Reposition();
        
        // 初始化团员名牌
        memberNameCard.InitMemberCard(memberInfoAck);

        // 添加到组员列表
        memberList.Add(memberNameCard);
    }

    void OnSwitchWndTabFinished( MyGuildWnd.MyGuildWndStatus prevWnd )
    {
        Debuger.Log("Switch form wnd : " + prevWnd);
        
        ClearMemberList();
        CommonFunc.SimplyWaiting(true);
        // 发送团队信息的请求
        GameApp.GetNetManager().SendReqGetGuildMemberList_GS((int)GuildMemberListType.eGMLT_Default);
    }

    private void OnItemFocused(GameObject item)
    {
        UISprite backGround = item.transform.Find("Background").GetComponent<UISprite>();
        backGround.spriteName = "LiTiDiBanXuanZhongTai";
        
        GuildMemberNameCard memberNameCard = item.GetComponent<GuildMemberNameCard>();
        
        // A second focus on the card that is already selected opens its character info; the first
        // focus only selects it.
        if( memberNameCard == selectedGuildMember )
        {
            GameApp.GetUIManager().OpenWnd("CharInfoWnd");
            UICharInfo.Instance.Init( false, selectedGuildMember.MemberInfo.m_userID, selectedGuildMember.MemberInfo.m_name, selectedGuildMember.MemberInfo.m_captainCardDBID, string.Empty, SocialData.Instance.IsMyFriend(selectedGuildMember.MemberInfo.m_userID) );
        }
        selectedGuildMember = memberNameCard;
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite backGround = item.transform.Find("Background").GetComponent<UISprite>();
        // Losing focus resets only the background sprite; selectedGuildMember is not cleared.
        backGround.spriteName = "LiTiDiBan";
    }

    public void ClearMemberList()
    {
        for( int i = 0; i < memberList.Count; i++ )
        {
            if( memberList[i] )
            {
                NGUITools.Destroy(memberList[i].gameObject);
                // Destroyed cards are skipped, and the list is emptied at the end.
                memberList[i] = null;
            }
        }
        memberList.Clear();
    }

    public void AddSelectedMemberAsFriend()
    {
        if( null != selectedGuildMember )
        {
            GameApp.GetNetManager().SendReqInviteFriend_GS(selectedGuildMember.MemberInfo.m_userID);
        }
    }

    public void ViewSelectedMemberDetail()
    {
        if( null != selectedGuildMember )
        {
            GameApp.GetUIManager().OpenWnd("CharInfoWnd");
            UICharInfo.Instance.Init( false, selectedGuildMember.MemberInfo.m_userID, selectedGuildMember.MemberInfo.m_name, selectedGuildMember.MemberInfo.m_captainCardDBID, string.Empty, SocialData.Instance.IsMyFriend(selectedGuildMember.MemberInfo.m_userID) );
        }
    }

    public void FightWithSelectedMember()
    {
        if( null != selectedGuildMember )
        {
            GameApp.GetNetManager().ReqCommonPvP(selectedGuildMember.MemberInfo.m_userID);
            // The opponent's name is stored for the battle UI, and the waiting window opens only
            // if it is not already open.
            GameApp.GetReplayManager().BattlePreAppearUIOtherName = selectedGuildMember.MemberInfo.m_name;
            if( !GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() )
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd");
            }
        }
    }
}
