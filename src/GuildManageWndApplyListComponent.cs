/*
 * Shows pending guild applications as name cards in a grid and tracks which card the user has
 * picked. Each switch to this panel destroys the cards and asks the server for list type 1 again;
 * cards are then added one at a time through AddGuildApplyNameCard. FocusOnTarget callbacks handle
 * selection: the first focus picks a card, and focusing the picked card again opens its character
 * info. Removing the picked applicant slides and fades the card out, then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 用于申请名单窗口
/// </summary>
public class GuildManageWndApplyListComponent : MonoBehaviour {

    // 公会成员名片预制体
    public GameObject goGuildApplyNamecardTemplate;

    // 包含所有成员的网格游戏对象
    public UIGrid gridGuildApplyNameCardList;

    // 聚焦控件
    public FocusOnTarget focusControl;

    /// <summary>
    /// Can keep entries whose cards were already destroyed by the removal animation; ClearApplyList
    /// skips those through Unity's null test.
    /// </summary>
    private List<GuildMemberNameCard> applysList = new List<GuildMemberNameCard>();

    private GuildMemberNameCard selectedApply;

    // 当前选中的申请人物
    public GuildMemberNameCard SelectedApply {
        get {
            return selectedApply;
        }
    }

    // Use this for initialization
    private void Start()
    {
        goGuildApplyNamecardTemplate.SetActive(false);
        focusControl.OnItemFocused = OnItemFocused;
        focusControl.OnItemCancelFocused = OnItemCanceledFocus;
    }

    // 添加一个公会申请名片
    public void AddGuildApplyNameCard(int sortId, AckGuildMemberMsg memberInfoAck) {
        GuildMemberNameCard card = NGUITools.AddChild(gridGuildApplyNameCardList.gameObject, goGuildApplyNamecardTemplate).GetComponent<GuildMemberNameCard>();
        card.gameObject.SetActive(true);
        // Zero-padded to nine digits, e.g. 42 becomes "000000042", so the names sort in the same
        // order as the numeric sortId.
        card.name = sortId.ToString("d9");
        gridGuildApplyNameCardList.Reposition();
        card.InitApplyCard(memberInfoAck);
        applysList.Add(card);
    }

    // 在申请队列中移除当前选择的申请人
    public void DeleteCurrentApply() {
        // selectedApply is not cleared. Once the card is destroyed, the truth test on
        // SelectedApply fails, so accept and reject do nothing until another card is picked.
        DeleteItemAndAdjust(selectedApply.gameObject);
    }

    // 删除一个名片
    private void DeleteItemAndAdjust(GameObject go) {

        // 将名片移动到指定位置
        Vector3 currentLP = go.transform.localPosition;
        currentLP.x -= 800;
        // Records the card's original position, since currentLP is a copy. Autofocus stays off
        // until the 0.2 s fade finishes.
        focusControl.MissingItemPosition = go.transform.localPosition;
        TweenPosition.Begin(go, 0.2f, currentLP);
        TweenAlpha.Begin(go, 0.2f, 0).onFinished = OnPlayerInfoItemFadeOut;
        focusControl.isAutoFocus = false;
    }

    // 在执行移除后的淡出动画后
    private void OnPlayerInfoItemFadeOut(UITweener tween) {
        focusControl.isAutoFocus = true;
        focusControl.AdjustAfterMissingItem();
        NGUITools.Destroy(tween.gameObject);
    }

    // 切换窗口时执行
    private void OnSwitchWndTabFinished(GuildManageWnd.GuildManageWndStatus prevWnd) {
        Debuger.Log("Switch form wnd : " + prevWnd);
        // The grid then holds only cards added after this new request.
        ClearApplyList();

        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqGetGuildMemberList_GS(1);
    }

    // 当焦点发生变化时
    private void OnItemFocused(GameObject item) {
        UISprite namecardBG = item.transform.Find("Background").GetComponent<UISprite>();
        namecardBG.spriteName = "LiTiDiBanXuanZhongTai";

        GuildMemberNameCard namecard = item.GetComponent<GuildMemberNameCard>();
        // Focusing the card that is already selected opens its character info; focusing any other
        // card only selects it.
        if (namecard == selectedApply) {
            GameApp.GetUIManager().OpenWnd("CharInfoWnd",true,true,eUILayer.MaxLayer);
            if (GuildManageWnd.Instance != null && GuildManageWnd.Instance.IsOpen()) {
                CharInfoWnd charWnd = GameApp.GetUIManager().GetWnd("CharInfoWnd") as CharInfoWnd;
                charWnd.OpenerWndName = "GuildManageWnd";
                GuildManageWnd.Instance.SetActive(false);
            }

            UICharInfo.Instance.Init(false, selectedApply.MemberInfo.m_userID,
                        selectedApply.MemberInfo.m_name,
                        selectedApply.MemberInfo.m_captainCardDBID,string.Empty,
                        SocialData.Instance.IsMyFriend(selectedApply.MemberInfo.m_userID));

        }
        else {
            selectedApply = namecard;
        }
    }

    // 当焦点发生转移时
    private void OnItemCanceledFocus(GameObject item) {
        UISprite namecardBG = item.transform.Find("Background").GetComponent<UISprite>();
        namecardBG.spriteName = "LiTiDiBan";
    }

    // 清空申请名单
    private void ClearApplyList() {
        for (int i = 0; i < applysList.Count;  i++ ) {
            if (applysList[i]) {
                NGUITools.Destroy(applysList[i].gameObject);
                applysList[i] = null;
            }
        }
        applysList.Clear();
    }
}
