/*
 * Lists each guild boss's weekly drops, with one tab per boss. On open it adds an exit button,
 * registers the static instance if unset, caches widgets, clears old rows, and builds a tab for
 * every boss the guild database enumerates, checking only the first tab. When a tab turns on, the
 * drop list is rebuilt from the guild data's weekly drop rows whose demon ID equals the tab index
 * and whose amount is non-zero, and the no-drop tip shows only if no row matched. Focus callbacks
 * swap row backgrounds and, when the focused row has a name-card component, ask the guild shop
 * window to refresh its queue button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBossWeeklyDropWnd : BaseWnd
{
    private static GuildBossWeeklyDropWnd instance = null;
    public static GuildBossWeeklyDropWnd Instance
    {
        get { return instance; }
    }
    //==================================
    ButtonGroup btnGroup;

    GameObject goGuildBossSelectionItem;
    GameObject goDropItemTemplate;
    UIGrid gridSelections;
    UIGrid gridDropList;
    FocusOnTarget focusControl;
    /// <summary>
    /// ClearDropList resets this to null; AddDropItem requests focus for new rows while it is
    /// unset.
    /// </summary>
    GuildMemberNameCard selectedDropItem;
    public GuildMemberNameCard SelectedMemberInQueue 
    {
        get { return selectedDropItem; }
    }

    UILabel lblNoDropTips;

    /************************basic**********************************/
    List<GuildBossWeeklyDropItem> dropList = new List<GuildBossWeeklyDropItem>();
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
        AddEventListener();
        AttachUICamera();

        // Must follow AddReference, which supplies the selection grid and the tab template.
        LoadGuildBossSelections();
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    void AddReference()
    {
        if (!goGuildBossSelectionItem)
        {
            goGuildBossSelectionItem = WndRootGameobject.transform.Find("Anchor-Center/GuildBossTab").gameObject;
            // Both templates are hidden once so they stay out of the grids; clones are switched on
            // as they are added.
            goGuildBossSelectionItem.SetActive(false);
        }
        if (!goDropItemTemplate)
        {
            goDropItemTemplate = WndRootGameobject.transform.Find("Anchor-Center/DropItemTemplate").gameObject;
            goDropItemTemplate.SetActive(false);
        }
        if (!gridSelections)
        {
            gridSelections = WndRootGameobject.transform.Find("Anchor-Center/SelectionPanel/SelectionList").GetComponent<UIGrid>();
        }
        if (!gridDropList)
        {
            gridDropList = WndRootGameobject.transform.Find("Anchor-Center/DropItemsPanel/DropList").GetComponent<UIGrid>();
        }
        if (!focusControl)
        {
            focusControl = WndRootGameobject.transform.Find("Anchor-Center/DropItemsPanel/DropList").GetComponent<FocusOnTarget>();
        }
        if (!lblNoDropTips)
        {
            lblNoDropTips = WndRootGameobject.transform.Find("Anchor-Center/NoDropTips").GetComponent<UILabel>();
        }
    }

    void AddEventListener()
    {
        focusControl.OnItemFocused = OnItemFocused;
        focusControl.OnItemCancelFocused = OnItemCanceledFocus;

        // Empties rows left from an earlier opening before the tabs are built.
        ClearDropList();
    }

    void AttachUICamera()
    {


    }

    public void InitDropInfo(DateTime time, GSAckViewGuildDropRowMsg dropItemInfo)
    {
        // Set reward item
        DBRewardRuleItemData item = new DBRewardRuleItemData();
        item.type = (byte)dropItemInfo.m_award.m_nType;
        if (dropItemInfo.m_award.m_nParam1 != 0) item.paramList.Add((int)dropItemInfo.m_award.m_nParam1);
        if (dropItemInfo.m_award.m_nParam2 != 0) item.paramList.Add((int)dropItemInfo.m_award.m_nParam2);
        if (dropItemInfo.m_award.m_nParam3 != 0) item.paramList.Add((int)dropItemInfo.m_award.m_nParam3);
    }
    public void AddDropItem(int sortId, GSAckViewGuildBossWeekDropRowMsg dropInfo)
    {
        GuildBossWeeklyDropItem item = NGUITools.AddChild(gridDropList.gameObject, goDropItemTemplate).GetComponent<GuildBossWeeklyDropItem>();
        item.gameObject.SetActive(true);
        // Nine zero-padded digits make name order follow sortId, e.g. 42 becomes 000000042.
        item.name = sortId.ToString("d9");
        gridDropList.Reposition();

        item.Init(dropInfo);
        dropList.Add(item);
        // Focus is requested only while no row is stored as selected; OnItemFocused is the only
        // place that sets selectedDropItem.
        if (!selectedDropItem)
        {
            focusControl.Focus(item.gameObject);
        }
    }

    void LoadGuildBossSelections()
    {
        // Build boss selections
        bool isFirstSelected = false;
        // The delegate runs once per boss, and the captured flag checks only the first tab; a
        // first tab without a UICheckbox is logged but still counts as first.
        DBManager.GetDBGuild().EnumerateBossInfo(delegate(int id, GuildBossData item)
        {
            InfoTab ft = NGUITools.AddChild(gridSelections.gameObject, goGuildBossSelectionItem).GetComponent<InfoTab>();
            ft.gameObject.SetActive(true);
            ft.name = id.ToString("d9");
            if (!isFirstSelected)
            {
                UICheckbox checkbox = ft.GetComponent<UICheckbox>();
                if (null == checkbox)
                {
                    Debuger.LogError("Check box not found!");
                }
                else
                {
                    checkbox.isChecked = true;
                }
                isFirstSelected = true;
            }
            // OnMySelectionTabStateChange compares this index with each drop's demon ID, while the
            // label key is built from the enumeration id plus 940000.
            ft.tabIndex = item.ID;
            ft.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 940000 + id);
            ft.onTabStateChange = OnMySelectionTabStateChange;

            gridSelections.Reposition();
        }
        );
    }

    void OnMySelectionTabStateChange(GameObject go, bool state, int tabIndex)
    {
        // Only a tab turning on rebuilds the list; a tab turning off does nothing.
        if (state)
        {
            ClearDropList();
            bool show = true;
            // Display all relevant 'myDropInfo'
            foreach (var item in GuildData.Instance().BossWeeklyDropList)
            {
                if (tabIndex != item.m_demonID)
                {
                    continue;
                }
                // Zero-amount rows are skipped, so a boss whose drops all have amount zero shows
                // the no-drop tip.
                if (item.m_amount == 0)
                {
                    continue;
                }
                // The item ID doubles as the sort id that names the row.
                AddDropItem((int)item.m_itemID, item);
                show = false;
            }

            lblNoDropTips.enabled = show;
        }
    }

    void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }
    void OnItemFocused(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBanXuanZhongTai";

        // Holds the row's GuildMemberNameCard, or null if the row has none; only a non-null result
        // reaches GuildShopWnd.Instance, which must exist at that point.
        selectedDropItem = item.GetComponent<GuildMemberNameCard>();
        if (null != selectedDropItem)
        {
            // Make associated 'QueueOper' button alive
            GuildShopWnd.Instance.UpdateBossItemQueueMgrButton();
        }
    }

    void OnItemCanceledFocus(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBan";

    }

    void ClearDropList()
    {
        // Entries that were already destroyed test false and are skipped before the list is
        // emptied.
        for(int i = 0; i < dropList.Count; ++i)
        {
            if (dropList[i])
            {
                NGUITools.Destroy(dropList[i].gameObject);
                dropList[i] = null;
            }
        }
        dropList.Clear();

        // Clearing the selection lets the next AddDropItem focus its row.
        selectedDropItem = null;
    }
}
