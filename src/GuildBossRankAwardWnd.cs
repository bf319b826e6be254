/*
 * Shows the guild-boss rank award table in a pop-up window. On open it adds a button bar with one
 * exit button, looks up its child widgets once, writes the guild's last-week boss rank into the
 * label, and then clones the hidden template into the grid once for each award row the guild
 * database enumerates. Focus callbacks swap the background sprite of the row. Closing destroys
 * every cloned row and the button bar, so the next open starts from an empty grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBossRankAwardWnd : BaseWnd
{
    /// <summary>
    /// Set by OnOpen only while still null; nothing in this class resets it.
    /// </summary>
    private static GuildBossRankAwardWnd instance = null;
    public static GuildBossRankAwardWnd Instance
    {
        get { return instance; }
    }
    //==================================
    ButtonGroup btnGroup;

    UIGrid gridGuildRankAwardList;
    FocusOnTarget focusControl;

    UILabel lblMyRankPos;
    FeatRankRewardItemtemplate rankAwardItemTemplate;
    /************************basic**********************************/
    List<FeatRankRewardItemtemplate> rankRewardsList = new List<FeatRankRewardItemtemplate>();


    // My selected guild rank item
    FeatRankRewardItemtemplate selectedGuildRankItem;
    /**************************************************************/
    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);

        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24.0f);

        if (null == instance)
        {
            instance = this;
        }

        // Apply powerful capability
        AddReference();
        // Must run after AddReference, because it assigns callbacks on the focusControl that
        // AddReference looks up.
        AddEventListener();
        AttachUICamera();


        lblMyRankPos.text = GuildData.Instance().LastWeekGuildBossRank.ToString();

        // The delegate calls AddRankItem once per enumerated row and ignores the id argument; the
        // row's own ID names the clone.
        DBManager.GetDBGuild().EnumerateGuildBossRankAwardsInfo(delegate(int id, GuildBossRankAwardData data)
        {
            AddRankItem(data);
        });
    }

    protected override void OnClose()
    {
        // Rows are destroyed before the button bar; without this step, a reopen would append a
        // second copy of every award row.
        ClearRankRewardsList();
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    /// <summary>
    /// Each lookup runs only while its field is unset, so later openings reuse the cached widgets;
    /// the grid and the focus control come from the same child.
    /// </summary>
    void AddReference()
    {
        // Guild list //Anchor-Center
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


        // Guild list template
        if (!rankAwardItemTemplate)
        {
            rankAwardItemTemplate = WndRootGameobject.transform.Find("Anchor-Center/RankReward/Template").GetComponent<FeatRankRewardItemtemplate>();
            rankAwardItemTemplate.gameObject.SetActive(false);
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

    public void AddRankItem(GuildBossRankAwardData awardData)
    {
        // The clone copies the template's inactive state, which is why it is switched on right
        // after.
        FeatRankRewardItemtemplate ft = NGUITools.AddChild(gridGuildRankAwardList.gameObject, rankAwardItemTemplate.gameObject).GetComponent<FeatRankRewardItemtemplate>();
        ft.gameObject.SetActive(true);
        // Ten zero-padded digits make alphabetical name order match numeric ID order, e.g. 7
        // becomes 0000000007 and sorts before 0000000012.
        ft.name = awardData.ID.ToString("d10");
        gridGuildRankAwardList.Reposition();

        ft.InitGuildBossRankAwardItem(awardData);

        rankRewardsList.Add(ft);
    }

    void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }
    public void ClearRankRewardsList()
    {
        // Entries that were already destroyed test false and are skipped.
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
    void OnItemFocused(GameObject item)
    {
        // Assumes every focused row has a Back/BG child with a UISprite; OnItemCanceledFocus sets
        // the other sprite name back.
        UISprite bg = item.transform.Find("Back/BG").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBanXuanZhongTai";

        selectedGuildRankItem = item.GetComponent<FeatRankRewardItemtemplate>();
        if (null != selectedGuildRankItem)
        {
        }
    }

    void OnItemCanceledFocus(GameObject item)
    {
        UISprite bg = item.transform.Find("Back/BG").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBan";

    }
}
