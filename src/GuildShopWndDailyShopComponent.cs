/*
 * Shows the daily shop list. Start builds one entry per guild shop catalogue item, focuses the
 * first one, and keeps the focused entry for GuildShopWnd's buy button. Unlike the boss panel, the
 * list is built only once, in Start, and a tab switch only logs the previous tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildShopWndDailyShopComponent : MonoBehaviour 
{
    public GameObject goGuildDailyShopItemTemplate = null;
    public UIGrid gridGuildDailyShopItemList = null;
    public FocusOnTarget focusControl = null;

    private GuildDailyShopItem selectedShopItem = null;

    private List<GuildDailyShopItem> itemList = new List<GuildDailyShopItem>();

    public GuildDailyShopItem SelectedShopItem
    {
        get { return selectedShopItem; }
    }

    void Start()
    {
        goGuildDailyShopItemTemplate.SetActive(false);

        focusControl.OnItemFocused = OnItemFocused;
        focusControl.OnItemCancelFocused = OnItemCanceledFocus;

        ClearShopItemList();

        DBManager.GetDBGuild().EnumerateGuildShopItemsInfo(
            delegate (int id, GuildShopItemData data)
            {
                AddGuildDailyShopItem(id, data);
            }
        );
    }

    public void AddGuildDailyShopItem(int sortId, GuildShopItemData shopItemData)
    {
        GuildDailyShopItem item = NGUITools.AddChild(gridGuildDailyShopItemList.gameObject, goGuildDailyShopItemTemplate).GetComponent<GuildDailyShopItem>();
        item.gameObject.SetActive(true);
        // The sort id is zero-padded to nine digits, so 7 becomes 000000007 and names compare in
        // numeric order.
        item.name = sortId.ToString("d9");
        gridGuildDailyShopItemList.Reposition(); 
        item.Init(shopItemData);
        itemList.Add(item);

        // The selection starts out null, so the first catalogue entry added in Start is the one
        // that gets focus.
        if (!selectedShopItem)
        {
            focusControl.Focus(item.gameObject);
        }
    }
   
    private void OnSwitchWndTabFinished(GuildShopWnd.GuildShopWndStatus prevWnd)
    {
        Debuger.Log("Switch form wnd : " + prevWnd);
    }

    private void OnItemFocused(GameObject item)
    {
        UISprite sprtBkgnd = item.transform.Find("Background").GetComponent<UISprite>();
        sprtBkgnd.spriteName = "LiTiDiBanXuanZhongTai";
        // OnDailyBuyButtonClicked reads this selection when it sends a purchase request.
        selectedShopItem = item.GetComponent<GuildDailyShopItem>();
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite sprtBkgnd = item.transform.Find("Background").GetComponent<UISprite>();
        sprtBkgnd.spriteName = "LiTiDiBan";
    }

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
    }
}
