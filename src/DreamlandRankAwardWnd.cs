/*
 * Lists the dreamland rank rewards and shows the player's rank from yesterday. On open, the old
 * list is cleared and one row is added for each reward entry from the dreamland database. Each row
 * is a copy of a hidden template placed in a grid. Focus events from the grid swap the row
 * background between selected and normal sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class DreamlandRankAwardWnd : BaseWnd
{
    private ButtonGroup btnGroup;
    private UIGrid gridGuildRankAwardList;
    private FocusOnTarget focusControl;
    private UILabel lblMyRankPos;
    private FeatRankRewardItemtemplate rankAwardItemTemplate;
    private FeatRankRewardItemtemplate selectedGuildRankItem;
    private List<FeatRankRewardItemtemplate> rankRewardsList = new List<FeatRankRewardItemtemplate>();
    private static DreamlandRankAwardWnd instance = null;
    public static DreamlandRankAwardWnd Instance
    {
        get { return instance; }
    }
    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1);
        if (instance == null)
        {
            instance = this;
        }
        AddReference();
        AddEventListener();
        AttachUICamera();
        // Uses yesterday's rank from the dreamland info, not the current rank.
        lblMyRankPos.text = (DreamLandData.Instance().DreamlandInfo.m_yesterdayRank).ToString();
        ClearRankRewardsList();
        DBManager.GetDbDreamLand().EnumerateDreamlandRankAwardsInfo((data) =>
        {
            AddRankItem(data);
        });
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    private void AddReference()
    {
        if (!gridGuildRankAwardList)
        {
            gridGuildRankAwardList = WndRootGameobject.transform.Find("Anchor-Center/RankReward/Panel/MainGrid").GetComponent<UIGrid>();
        }

        if (!focusControl)
        {
            focusControl = WndRootGameobject.transform.Find("Anchor-Center/RankReward/Panel/MainGrid").GetComponent<FocusOnTarget>();
        }
        if (!lblMyRankPos)
        {
            lblMyRankPos = WndRootGameobject.transform.Find("Anchor-Center/RankReward/FeatInfo/HaveRank/RankLabel").GetComponent<UILabel>();
        }
        if (!rankAwardItemTemplate)
        {
            rankAwardItemTemplate = WndRootGameobject.transform.Find("Anchor-Center/RankReward/Template").GetComponent<FeatRankRewardItemtemplate>();
            // The template stays hidden; each added row is a clone that gets activated.
            rankAwardItemTemplate.gameObject.SetActive(false);
        }
    }
    private void AddEventListener()
    {
        //focus
        focusControl.OnItemFocused = new FocusOnTarget.OnFocusChange(OnItemFocused);
        focusControl.OnItemCancelFocused = new FocusOnTarget.OnFocusChange(OnItemCanceledFocus);
    }
    private void AttachUICamera()
    {
    }

    /// <summary>
    /// The guild boss award overload builds rows the same way as the dreamland one, naming each row
    /// by its ID instead of by its top value.
    /// </summary>
    public void AddRankItem(GuildBossRankAwardData awardData)
    {
        FeatRankRewardItemtemplate rankItemInstance = NGUITools.AddChild(gridGuildRankAwardList.gameObject, rankAwardItemTemplate.gameObject).GetComponent<FeatRankRewardItemtemplate>();
        rankItemInstance.gameObject.SetActive(true);
        // Zero-padded to ten digits so names compare in numeric order, e.g. 42 becomes
        // "0000000042".
        rankItemInstance.name = awardData.ID.ToString("d10");
        gridGuildRankAwardList.Reposition();
        rankItemInstance.InitGuildBossRankAwardItem(awardData);
        rankRewardsList.Add(rankItemInstance);
    }

    public void AddRankItem(DreamlandRankRewardData awardData)
    {
        FeatRankRewardItemtemplate rankItemInstance = NGUITools.AddChild(gridGuildRankAwardList.gameObject, rankAwardItemTemplate.gameObject).GetComponent<FeatRankRewardItemtemplate>();
        rankItemInstance.gameObject.SetActive(true);
        rankItemInstance.name = awardData.top.ToString("d10");
        gridGuildRankAwardList.Reposition();
        rankItemInstance.InitDreamlandRankAwardItem(awardData);
        rankRewardsList.Add(rankItemInstance);
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }

    /// <summary>
    /// Destroyed Unity objects test false, so rows already destroyed elsewhere are skipped before
    /// the list is emptied.
    /// </summary>
    public void ClearRankRewardsList()
    {
        for (int i = 0; i < rankRewardsList.Count; ++i)
        {
            if (rankRewardsList[i])
            {
                NGUITools.Destroy(rankRewardsList[i].gameObject);
                rankRewardsList[i] = null;
            }
        }
        rankRewardsList.Clear();
    }
    /// <summary>
    /// Swaps in the highlighted background; OnItemCanceledFocus restores the normal sprite on the
    /// same "Back/BG" child.
    /// </summary>
    private void OnItemFocused(GameObject item)
    {
        UISprite background = item.transform.Find("Back/BG").GetComponent<UISprite>();
        background.spriteName = "LiTiDiBanXuanZhongTai";


        selectedGuildRankItem = item.GetComponent<FeatRankRewardItemtemplate>();
        if (null != selectedGuildRankItem)
        {
        }
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite background = item.transform.Find("Back/BG").GetComponent<UISprite>();
        background.spriteName = "LiTiDiBan";
    }
}
