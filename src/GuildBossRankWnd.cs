/*
 * Shows the guild-boss ranking list, with buttons to open the award window, switch the list type,
 * and exit. On open it registers the static instance if unset, caches widgets, writes the player's
 * boss attack rank, resets the type to 1, shows the waiting state, and requests rank rows of that
 * type from the server. AddRankItem, SetRankType and ClearRankList are public, so callers outside
 * this class add rows, record the type and empty the list. The switch button only sends a request
 * for the other type; currentRankType changes only when OnOpen runs or SetRankType is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBossRankWnd : BaseWnd
{
    private static GuildBossRankWnd instance = null;
    public static GuildBossRankWnd Instance
    {
        get { return instance; }
    }
    //==================================
    ButtonGroup btnGroup;

    UIGrid gridGuildRankList;
    FocusOnTarget focusControl;

    UILabel lblMyRankPos;
    GuildBossRankItem rankItemTemplate;
    /************************basic**********************************/
    List<GuildBossRankItem> rankList = new List<GuildBossRankItem>();

    // 0 for rank by damage, 1 for rank by last attack time
    byte currentRankType = 1;
    // My selected guild rank item
    GuildBossRankItem selectedGuildRankItem;
    /**************************************************************/
    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);

        // Slot 0 opens the award window, slot 1 toggles the type, and slot 4 closes the window;
        // SetRankType later rewrites the text of slot 1.
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "71", "RongYuJiangLi", OnCheckRewardButtonClicked, 24.0f, 1.1f);
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "72", "PaiMingTuBiao", OnSwitchRankListButtonClicked);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24.0f);

        if (null == instance)
        {
            instance = this;
        }

        // Apply powerful capability
        AddReference();
        AddEventListener();
        AttachUICamera();


        // Filled from guild data before any rank rows exist.
        lblMyRankPos.text = GuildData.Instance().GuildBossAtkRank.ToString();

        // Reset
        currentRankType = 1;
        // The waiting state is turned on just before each rank request, here and in
        // OnSwitchRankListButtonClicked.
        CommonFunc.SimplyWaiting(true);
        // Type 1 is requested on every open, because the type was reset just above; a type picked
        // during the previous opening is not kept.
        GameApp.GetNetManager().SendReqGetGuildRank_GS(currentRankType);
    }

    protected override void OnClose()
    {
        // Rank rows are not destroyed here; only ClearRankList removes them.
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    /// <summary>
    /// Each lookup runs only while its field is unset; the grid and the focus control share the
    /// RankList child.
    /// </summary>
    void AddReference()
    {
        // Guild list //Anchor-Center
        if (!gridGuildRankList)
        {
            gridGuildRankList = WndRootGameobject.transform.Find("Anchor-Center/RankPanel/RankList").GetComponent<UIGrid>();
        }
        if (!focusControl)
        {
            focusControl = WndRootGameobject.transform.Find("Anchor-Center/RankPanel/RankList").GetComponent<FocusOnTarget>();
        }

        if (!lblMyRankPos)
        {
            lblMyRankPos = WndRootGameobject.transform.Find("Anchor-Center/RankInfo/RankNum").GetComponent<UILabel>();
        }


        // Guild list template
        if (!rankItemTemplate)
        {
            rankItemTemplate = WndRootGameobject.transform.Find("Anchor-Center/RankItemTemplate").GetComponent<GuildBossRankItem>();
            // Hidden so the template stays out of the list; AddRankItem switches each clone on.
            rankItemTemplate.gameObject.SetActive(false);
        }
    }

    void AddEventListener()
    {
        focusControl.OnItemFocused = OnItemFocused;
        focusControl.OnItemCancelFocused = OnItemCanceledFocus;
    }

    void AttachUICamera()
    {


    }

    /// <summary>
    /// Type 0 puts key 78 on the toggle button and any other value puts 72, and then the type is
    /// stored; this and OnOpen are the only places that change currentRankType.
    /// </summary>
    public void SetRankType(byte rankType)
    {
        if (rankType == 0)
        {
            btnGroup.GetButtonByPos(1).SetButtonText("78");// Ranking list
        }
        else
        {
            btnGroup.GetButtonByPos(1).SetButtonText("72");// Damage list
        }
        currentRankType = rankType;
    }

    public void AddRankItem(GSAckGuildRankRowMsg rankInfo, Card[] teamInfo)
    {
        GuildBossRankItem ft = NGUITools.AddChild(gridGuildRankList.gameObject, rankItemTemplate.gameObject).GetComponent<GuildBossRankItem>();
        ft.gameObject.SetActive(true);
        // Ten zero-padded digits make name order follow rank, e.g. rank 3 becomes 0000000003.
        ft.name = rankInfo.m_rank.ToString("d10");
        gridGuildRankList.Reposition();

        ft.Init(rankInfo, teamInfo);
        rankList.Add(ft);
        // The type at the moment each row is added picks the row that gets focus: with type 0, the
        // row whose user ID matches the main role; otherwise, the rank-1 row. If no row matches,
        // nothing is focused.
        if (currentRankType == 0)
        {
            if (rankInfo.m_userID == GameApp.GetMainRole().UserID)
            {
                focusControl.Focus(ft.gameObject);
            }
        }
        else
        {
            if (rankInfo.m_rank == 1)
            {
                focusControl.Focus(ft.gameObject);
            }
        }
    }

    void OnCheckRewardButtonClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("GuildBossRankAwardWnd", true, true, eUILayer.MaxLayer);
    }
    void OnSwitchRankListButtonClicked(GameObject go)
    {
        // 0 becomes 1 and any other value becomes 0, e.g. current 1 requests 0; currentRankType
        // itself is left unchanged here.
        byte rankType = (byte)(currentRankType == 0 ? 1 : 0);
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqGetGuildRank_GS(rankType);
    }

    void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }
    public void ClearRankList()
    {
        for (int i = 0; i < rankList.Count; ++i)
        {
            // Rows that were already destroyed test false and are skipped before the list is
            // emptied.
            if (rankList[i])
            {
                NGUITools.Destroy(rankList[i].gameObject);
                rankList[i] = null;
            }
        }

        rankList.Clear();
    }
    void OnItemFocused(GameObject item)
    {
        // Assumes each row has a Background child with a UISprite.
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBanXuanZhongTai";

        selectedGuildRankItem = item.GetComponent<GuildBossRankItem>();
        if (null != selectedGuildRankItem)
        {
        }
    }

    void OnItemCanceledFocus(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBan";
    }
}
