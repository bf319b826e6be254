/*
 * Runs the guild shop window: on open it builds a five-button bar, caches the three child panels
 * under the window root, and hides the guild window while it is open, then restores it on close.
 * The tab checkboxes in the frame panel call GoToWnd, which hides both shop panels, shows the
 * chosen one, restyles the buttons for that tab and tells the panel which tab was shown before.
 * The button callbacks branch on currentWnd, so one button does different things in each tab.
 * Several actions show a waiting indicator and send a network request, and the replies come back
 * through the public Add and Update methods. A static instance lets the panels reach the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildShopWnd : BaseWnd
{
    public enum GuildShopWndStatus
    {
        eGSWS_INITIAL = 0,
        eGSWS_DAILY_SHOP,
        eGSWS_BOSS_SHOP,
        eGSWS_RESERVED
    }

    /// <summary>
    /// The status starts at eGSWS_INITIAL and is reset there on close, so GoToWnd's same-tab check
    /// never drops the first tab selection after an open.
    /// </summary>
    private GuildShopWndStatus currentWnd = GuildShopWndStatus.eGSWS_INITIAL;

    private GuildShopWndFrameWndComponent frameWndComp = null;
    private GuildShopWndDailyShopComponent dailyShopWndComp = null;
    private GuildShopWndBossShopComponent bossShopWndComp = null;

    private ButtonGroup btnGroup;

    /// <summary>
    /// The instance is set on open only while it is still null, and OnClose never clears it, so it
    /// keeps pointing at the first window that opened.
    /// </summary>
    private static GuildShopWnd instance = null;
    public static GuildShopWnd Instance
    {
        get { return instance; }
    }

    public GuildShopWndStatus CurrentWnd
    {
        get { return currentWnd; }
    }

    protected override void OnOpen()
    {
        // The bar is created fresh under the window root on each open and destroyed in OnClose.
        // Positions 0 to 4 are later addressed through GetButtonByPos, and position 4 closes the
        // window whatever tab is active.
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "30404", "GongJi", OnButton0Clicked, 24, 1, false);
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "30407", "QuanBuTiJiao", OnButton1Clicked, 24, 1, false);
        btnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", OnButton2Clicked, 24, 1, false);
        btnGroup.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", OnButton3Clicked, 24, 1, false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1, false);

        if (null == instance)
        {
            instance = this;
        }

        // AddReference has to run before any tab switch, because GoToWnd and HideAllWnd use the
        // cached panel fields directly.
        AddReference();
        AddEventListener();
        AttachUICamera();

        // The guild window is hidden only if it is already open; OnClose makes the same check
        // before showing it again.
        if (GameApp.GetUIManager().GetWnd("MyGuildWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MyGuildWnd").SetActive(false);
        }
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        // Resetting here means the next open's first tab selection reaches GoToWnd instead of
        // matching a stale status.
        currentWnd = GuildShopWndStatus.eGSWS_INITIAL;
        base.OnClose();

        if (GameApp.GetUIManager().GetWnd("MyGuildWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MyGuildWnd").SetActive(true);
        }
    }

    /// <summary>
    /// Each child is looked up by its fixed name only while its field is still null, so the lookups
    /// happen once per window object and the cached panels survive a close and reopen.
    /// </summary>
    private void AddReference()
    {
        if (null == frameWndComp)
        {
            frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<GuildShopWndFrameWndComponent>();
        }

        if (null == dailyShopWndComp)
        {
            dailyShopWndComp = WndRootGameobject.transform.Find("DailyShopWnd").GetComponent<GuildShopWndDailyShopComponent>();
        }

        if (null == bossShopWndComp)
        {
            bossShopWndComp = WndRootGameobject.transform.Find("BossShopWnd").GetComponent<GuildShopWndBossShopComponent>();
        }
    }

    private void AddEventListener()
    {
    }

    private void AttachUICamera()
    {
    }

    /// <summary>
    /// Selects a tab by checking its checkbox rather than calling GoToWnd directly; the checkbox
    /// change then reaches GoToWnd through the frame panel's tab callback. The enum value is
    /// compared with each tab's tabIndex, so eGSWS_BOSS_SHOP (2) matches whichever tab has tabIndex
    /// 2. If neither tab matches, an error is logged and nothing changes.
    /// </summary>
    public void SwitchTab(GuildShopWndStatus nextWnd)
    {
        int tabIdxToSwitch = (int)nextWnd;
        UICheckbox check = null;
        if (frameWndComp.dailyShopInfoTab.tabIndex == tabIdxToSwitch)
        {
            check = frameWndComp.dailyShopInfoTab.GetComponent<UICheckbox>();
        }
        else if (frameWndComp.bossShopInfoTab.tabIndex == tabIdxToSwitch)
        {
            check = frameWndComp.bossShopInfoTab.GetComponent<UICheckbox>();
        }

        if (null == check)
        {
            Debuger.LogError("Check box not found!");
            return;
        }
        check.isChecked = true;
    }

    public void GoToWnd(GuildShopWndStatus nextWnd)
    {
        // Returning early on the same tab avoids sending the switch message again, which would
        // make the boss panel clear its list and request it once more.
        if (nextWnd == currentWnd)
        {
            return;
        }

        MonoBehaviour wndToSet = null;
        // Both panels are hidden first, so after the switch only the chosen panel is active.
        HideAllWnd();
        switch (nextWnd)
        {
            case GuildShopWndStatus.eGSWS_DAILY_SHOP:
                {
                    wndToSet = dailyShopWndComp;

                    // On the daily tab only button 0 is used, as the buy button; positions 1 to 3
                    // are hidden.
                    btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                    btnGroup.GetButtonByPos(0).SetButtonIcon("LingQu");
                    btnGroup.GetButtonByPos(0).SetButtonText("20055");
                    btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                    btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                    btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);

                    break;
                }
            case GuildShopWndStatus.eGSWS_BOSS_SHOP:
                {
                    wndToSet = bossShopWndComp;

                    // On the boss tab, button 0 becomes the join or quit queue button, and
                    // UpdateBossItemQueueMgrButton changes its label later as the focus moves. The
                    // second block for position 2 overrides the first, which leaves position 2
                    // visible and position 3 hidden.
                    btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                    btnGroup.GetButtonByPos(0).SetButtonIcon("LingQu");
                    btnGroup.GetButtonByPos(0).SetButtonText("10363");
                    btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(1).SetButtonIcon("ChaKanJiLu");
                    btnGroup.GetButtonByPos(1).SetButtonText("10364");
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                    btnGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(2).SetButtonIcon("ChaKanJiLu");
                    btnGroup.GetButtonByPos(2).SetButtonText("10365");
                    btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);

                    btnGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                    btnGroup.GetButtonByPos(2).SetButtonIcon("LingQu");
                    btnGroup.GetButtonByPos(2).SetButtonText("10384");
                    btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                    btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);

                    break;
                }
            case GuildShopWndStatus.eGSWS_RESERVED:
                {
                    wndToSet = null;
                    break;
                }
            default:
                {
                    // eGSWS_INITIAL and any value outside the enum leave everything untouched,
                    // currentWnd included.
                    return;
                }
        }
        NGUITools.SetActive(wndToSet.gameObject, true);
        // The message carries the previous tab because currentWnd is only updated after it is
        // sent. Both shop panels handle it in a private OnSwitchWndTabFinished, and the boss panel
        // reloads its list there.
        wndToSet.SendMessage("OnSwitchWndTabFinished", currentWnd);
        currentWnd = nextWnd;
    }

    private void HideAllWnd()
    {
        dailyShopWndComp.gameObject.SetActive(false);
        bossShopWndComp.gameObject.SetActive(false);
    }

    public void SetBossDropCountDownHours(uint hours)
    {
        bossShopWndComp.DropCountDownHours = hours;
    }

    public uint GetBossDropCountDownHours()
    {
        return bossShopWndComp.DropCountDownHours;
    }

    /// <summary>
    /// Server rows that arrive after the user has left the boss tab are dropped; the list is
    /// cleared and requested again each time the tab is entered.
    /// </summary>
    public void AddBossShopItem(int sortId, GSAckViewGuildDropRowMsg newItemData)
    {
        if (currentWnd != GuildShopWndStatus.eGSWS_BOSS_SHOP)
            return;

        bossShopWndComp.AddGuildBossShopItem(sortId, newItemData);
    }

    public List<GuildBossShopItem> GetItemList()
    {
        return bossShopWndComp.ItemList;
    }

    /// <summary>
    /// Uses the same tab guard as AddBossShopItem. It appends catalogue entries that are missing
    /// from the list, so it should follow the server rows.
    /// </summary>
    public void AddUngotBossShopItems()
    {
        if (currentWnd != GuildShopWndStatus.eGSWS_BOSS_SHOP)
            return;

        bossShopWndComp.AddUngotGuildBossShopItems();
    }

    /// <summary>
    /// There is no tab check here; the panel finds the item by id and ignores results for ids it
    /// does not list.
    /// </summary>
    public void UpdateBossShopItemByQueueOpResult(GSAckMgrGuildDropQueueMsg queueOpResult)
    {
        bossShopWndComp.UpdateGuildBossShopItemByQueueOperResult(queueOpResult);
    }

    /// <summary>
    /// Called from the boss panel when an item gains focus, so a selected item must exist. A queue
    /// position of zero picks one label and any other position picks the other, which is the same
    /// zero test that chooses the operation code in OnJoinOrQuitQueueButtonClicked.
    /// </summary>
    public void UpdateBossItemQueueMgrButton()
    {
        if (bossShopWndComp.SelectedShopItem.GuildDropItemInfoData.m_myQueuePos == 0)
        {
            btnGroup.GetButtonByPos(0).SetButtonIcon("LingQu");
            btnGroup.GetButtonByPos(0).SetButtonText("10363");
        }
        else
        {
            btnGroup.GetButtonByPos(0).SetButtonIcon("LingQu");
            btnGroup.GetButtonByPos(0).SetButtonText("10368");
        }
    }

    /// <summary>
    /// Button 0 buys the focused item on the daily tab and joins or quits the queue on the boss
    /// tab; in any other state it does nothing.
    /// </summary>
    private void OnButton0Clicked(GameObject go)
    {
        switch (currentWnd)
        {
            case GuildShopWndStatus.eGSWS_DAILY_SHOP:
                OnDailyBuyButtonClicked(go);
                break;
            case GuildShopWndStatus.eGSWS_BOSS_SHOP:
                OnJoinOrQuitQueueButtonClicked(go);
                break;
            case GuildShopWndStatus.eGSWS_RESERVED:
                break;
            default:
                break;
        }
    }

    private void OnButton1Clicked(GameObject go)
    {
        switch (currentWnd)
        {
            case GuildShopWndStatus.eGSWS_DAILY_SHOP:
                break;
            case GuildShopWndStatus.eGSWS_BOSS_SHOP:
                OnCheckQueueButtonClicked(go);
                break;
            case GuildShopWndStatus.eGSWS_RESERVED:
                break;
            default:
                break;
        }
    }

    private void OnButton2Clicked(GameObject go)
    {
        switch (currentWnd)
        {
            case GuildShopWndStatus.eGSWS_DAILY_SHOP:
                break;
            case GuildShopWndStatus.eGSWS_BOSS_SHOP:
                OnWeeklyDropButtonClicked(go);
                break;
            case GuildShopWndStatus.eGSWS_RESERVED:
                break;
            default:
                break;
        }
    }

    private void OnButton3Clicked(GameObject go)
    {
        switch (currentWnd)
        {
            case GuildShopWndStatus.eGSWS_DAILY_SHOP:
                break;
            case GuildShopWndStatus.eGSWS_BOSS_SHOP:
                break;
            case GuildShopWndStatus.eGSWS_RESERVED:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Every tab case falls through to the close, so this button always closes the window.
    /// </summary>
    private void OnExitButtonClicked(GameObject go)
    {
        switch (currentWnd)
        {
            case GuildShopWndStatus.eGSWS_DAILY_SHOP:
                break;
            case GuildShopWndStatus.eGSWS_BOSS_SHOP:
                break;
            case GuildShopWndStatus.eGSWS_RESERVED:
                break;
            default:
                break;
        }
        CloseWndOnlyForDelay();
    }

    /// <summary>
    /// Shows the waiting indicator, then asks the server to buy the focused daily item by its
    /// catalogue ID.
    /// </summary>
    private void OnDailyBuyButtonClicked(GameObject go)
    {
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqBuyGuildShopItem_GS((uint)dailyShopWndComp.SelectedShopItem.ItemInfoData.ID);
    }

    private void OnJoinOrQuitQueueButtonClicked(GameObject go)
    {
        // The Unity object test is false for a null or destroyed component, so nothing is sent
        // while no boss item is selected, for example right after the list has been cleared.
        if (!bossShopWndComp.SelectedShopItem)
        {
            return;
        }

        CommonFunc.SimplyWaiting(true);
        // The operation byte is 0 when m_myQueuePos is 0 and 1 otherwise, and it is sent with the
        // guild id and the item id.
        GameApp.GetNetManager().SendReqMgrGuildDropQueue_GS(bossShopWndComp.SelectedShopItem.GuildDropItemInfoData.m_myQueuePos == 0 ? (byte)0 : (byte)1,
            GuildData.Instance().MyGuildId, bossShopWndComp.SelectedShopItem.GuildDropItemInfoData.m_itemID, 0);
    }

    private void OnCheckQueueButtonClicked(GameObject go)
    {
        if (!bossShopWndComp.SelectedShopItem)
        {
            return;
        }

        // The queue window is opened first so that its Instance exists when InitDropInfo runs; the
        // queue contents for the item are then requested from the server.
        GameApp.GetUIManager().OpenWnd("GuildBossDropQueueWnd", true, true, eUILayer.MaxLayer);
        GuildBossDropQueueWnd.Instance.InitDropInfo(bossShopWndComp.SelectedShopItem.DistributeTime,
                                                    bossShopWndComp.SelectedShopItem.GuildDropItemInfoData);

        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqViewGuildDropQueue_GS(GuildData.Instance().MyGuildId, bossShopWndComp.SelectedShopItem.GuildDropItemInfoData.m_itemID);
    }

    private void OnChieftainDistributeButtonClicked(GameObject go)
    {

    }

    /// <summary>
    /// Requests this guild's weekly boss drop list.
    /// </summary>
    private void OnWeeklyDropButtonClicked(GameObject go)
    {
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqViewGuildBossWeekDropList_GS(GuildData.Instance().MyGuildId);
    }
}
