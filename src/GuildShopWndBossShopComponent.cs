/*
 * Shows the boss shop list: its entries come from server rows plus local catalogue entries, and it
 * tracks the focused entry. Entering the tab triggers OnSwitchWndTabFinished, which clears the
 * list and requests the guild's drop list; the replies arrive through AddGuildBossShopItem.
 * AddUngotGuildBossShopItems then adds the catalogue items the server did not list, as
 * placeholders with zero amount and queue. The focus callbacks set the selection and ask
 * GuildShopWnd to relabel its queue button. A queue result updates the matching entry and reloads
 * the queue window if that window is showing the same item.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildShopWndBossShopComponent : MonoBehaviour
{
    public GameObject goGuildBossShopItemTemplate = null;
    public UIGrid gridGuildBossShopItemList = null;
    public FocusOnTarget focusControl = null;

    private GuildBossShopItem selectedShopItem = null;

    public GuildBossShopItem SelectedShopItem
    {
        get { return selectedShopItem; }
    }

    /// <summary>
    /// The panel only stores this value; GuildShopWnd reads and writes it.
    /// </summary>
    private uint dropCountDownHours = 0;

    private List<GuildBossShopItem> itemList = new List<GuildBossShopItem>();

    public List<GuildBossShopItem> ItemList
    {
        get { return itemList; }
    }

    public uint DropCountDownHours
    {
        get { return dropCountDownHours; }
        set { dropCountDownHours = value; }
    }

    void Start()
    {
        // The template stays inactive, so only its clones appear in the grid.
        goGuildBossShopItemTemplate.SetActive(false);

        focusControl.OnItemFocused = OnItemFocused;
        focusControl.OnItemCancelFocused = OnItemCanceledFocus;

        ClearShopItemList();
    }

    private void RefreshItemList()
    {
        ClearShopItemList();

        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqViewGuildDropList_GS(GuildData.Instance().MyGuildId);
    }

    public void AddGuildBossShopItem(int sortId, GSAckViewGuildDropRowMsg itemAck)
    {
        GuildBossShopItem item = NGUITools.AddChild(gridGuildBossShopItemList.gameObject, goGuildBossShopItemTemplate).GetComponent<GuildBossShopItem>();
        item.gameObject.SetActive(true);
        // The sort id is zero-padded to nine digits so that names compare in numeric order: 42
        // becomes 000000042, which sorts before 100 as 000000100.
        item.name = sortId.ToString("d9");
        gridGuildBossShopItemList.Reposition();
        item.Init(itemAck);
        itemList.Add(item);

        // The first entry added while nothing is selected is focused, and that fires OnItemFocused
        // to set the selection.
        if (!selectedShopItem)
        {
            focusControl.Focus(item.gameObject);
        }
    }

    public void AddUngotGuildBossShopItems()
    {
        // For each catalogue entry with key k, a placeholder row is built only when no listed item
        // already has m_itemID equal to k, so repeated calls add no duplicates.
        DBManager.GetDBGuild().EnumerateGuildDemonShopInfo(
            delegate(int k, GuildDemonShopData v)
            {
                if (!itemList.Exists(delegate(GuildBossShopItem item)
                    {
                        return item.GuildDropItemInfoData.m_itemID == k;
                    }))
                {
                    GSAckViewGuildDropRowMsg rowMsg = new GSAckViewGuildDropRowMsg();
                    rowMsg.m_itemID = (uint)v.ID;
                    rowMsg.m_award.m_nType = (uint)v.type;
                    rowMsg.m_award.m_nParam1 = (uint)v.param1;
                    rowMsg.m_award.m_nParam2 = (uint)v.param2;
                    rowMsg.m_award.m_nParam3 = (uint)v.param3;
                    rowMsg.m_demonID = (uint)v.DemonID;
                    // Zero amount, queue count, queue position and drop time mark an entry that
                    // has no drop data.
                    rowMsg.m_amount = 0;
                    rowMsg.m_queueNum = 0;
                    rowMsg.m_guildCoin = (uint)v.GuildCoin;
                    rowMsg.m_myQueuePos = 0;
                    rowMsg.m_dropTime = 0;

                    AddGuildBossShopItem(v.ID, rowMsg);
                }
            }
        );
    }

    public void UpdateGuildBossShopItemByQueueOperResult(GSAckMgrGuildDropQueueMsg queueOpResult)
    {
        // Find returns the first entry whose item id matches, or null, and in that case nothing
        // happens.
        GuildBossShopItem updateItem = itemList.Find(delegate(GuildBossShopItem item)
                                        {
                                            return item.GuildDropItemInfoData.m_itemID == queueOpResult.m_itemID;
                                        });
        if (updateItem)
        {
            updateItem.UpdateByQueueOperationResult(queueOpResult);
            // Focusing the entry again reruns OnItemFocused, so button 0 shows the label for the
            // new queue position.
            focusControl.Focus(updateItem.gameObject);

            if (GuildBossDropQueueWnd.Instance != null && GuildBossDropQueueWnd.Instance.IsOpen())
            {
                // The queue window is refreshed only when it shows this item: its header is reset,
                // its list is cleared and the queue is requested again.
                if (GuildBossDropQueueWnd.Instance.ItemInfo.m_itemID == updateItem.GuildDropItemInfoData.m_itemID)
                {
                    GuildBossDropQueueWnd.Instance.InitDropInfo(updateItem.DistributeTime, updateItem.GuildDropItemInfoData);
                    GuildBossDropQueueWnd.Instance.ClearQueueList();

                    CommonFunc.SimplyWaiting(true);
                    GameApp.GetNetManager().SendReqViewGuildDropQueue_GS(GuildData.Instance().MyGuildId, updateItem.GuildDropItemInfoData.m_itemID);
                }
            }
        }
    }

    private void OnSwitchWndTabFinished(GuildShopWnd.GuildShopWndStatus prevWnd)
    {
        Debuger.Log("Switch form wnd : " + prevWnd);
        RefreshItemList();
    }

    private void OnItemFocused(GameObject item)
    {
        UISprite sprtBkgnd = item.transform.Find("Background").GetComponent<UISprite>();
        sprtBkgnd.spriteName = "LiTiDiBanXuanZhongTai";
        // The selection is null when the focused object has no GuildBossShopItem, and the button
        // is then left unchanged.
        selectedShopItem = item.GetComponent<GuildBossShopItem>();
        if (null != selectedShopItem)
        {
            GuildShopWnd.Instance.UpdateBossItemQueueMgrButton();
        }
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite sprtBkgnd = item.transform.Find("Background").GetComponent<UISprite>();
        sprtBkgnd.spriteName = "LiTiDiBan";
    }

    /// <summary>
    /// Destroys the object of each entry and clears the selection, so the next entry added is
    /// focused automatically.
    /// </summary>
    private void ClearShopItemList()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i])
            {
                NGUITools.Destroy(itemList[i].gameObject);
                itemList[i] = null;
            }
        }
        itemList.Clear();
        selectedShopItem = null;
    }
}
