/*
 * Runs a Unity/NGUI window that lists event boxes and lets the player help with, collect and
 * inspect them. Refresh resets everything, sends three list requests and shows a waiting window.
 * Network handlers then fill mBoxTempDic through AddBox(ulong, ...) and report the expected totals
 * through SetSelfBoxNums and SetFriendBoxNums. Update drives the rest each frame: RequestItemData
 * asks item details a few per frame, then builds the visible SingleBox rows once enough data is
 * in. Collect-all queues ShowCardEvents, which play the gold and exp popup, then the card window,
 * and may end with another Refresh.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Holds two sets of state: visible rows in boxList and pending, not yet displayed data in
/// mBoxTempDic, keyed by box ID.
/// </summary>
public class BoxInfoWnd : BaseWnd
{
    //BoxInfoWnd Members
    private List<SingleBox> boxList = new List<SingleBox>();
    private ButtonGroup btnGroup;
    private UIGrid gridBoxesList;
    private GameObject goSingleBoxTemplate;
    private GameObject goNoBoxView;
    /// <summary>
    /// Public so they can be assigned ahead of time; AddReference looks them up only while they are
    /// still null.
    /// </summary>
    public GameObject goBtnNoBoxExploreEntry;
    public GameObject goBtnNoBoxSocialEntry;

    /// <summary>
    /// The one row currently marked with SetSelected(true), or null; ClearBoxList resets it and
    /// UpdateBtnStatus uses it for button 2.
    /// </summary>
    private SingleBox selectedBox;

    private int chipNum;

    private int goldNum;

    private int expNum;

    private GameObject goExpAndGoldReward;
    private PopExploreReward mPopRewardComps;
    /// <summary>
    /// Counts calls to StartCheckNoBoxState that come from acks; Refresh sets it back to zero.
    /// </summary>
    private int boxAckCount;

    /// <summary>
    /// While false, Update leaves the no-box view alone; Refresh clears it so the empty view is not
    /// shown before the lists arrive.
    /// </summary>
    private bool isEnableCheckNoBoxes;

    //BoxInfoWnd Static Variables
    private static BoxInfoWnd instance = null;

    //BoxInfoWnd Properties
    public static BoxInfoWnd Instance
    {
        // The shown code assigns this only in OnOpen, when it is still null, and OnClose does not
        // reset it.
        get { return BoxInfoWnd.instance; }
    }

    /// <summary>
    /// Returns the selected row, or null when no row is selected.
    /// </summary>
    public SingleBox SelectedMonster
    {
        get { return selectedBox; }
    }

    public int ChipNum
    {
        get { return chipNum; }
        set { chipNum = value; }
    }

    public int GoldNum
    {
        get { return goldNum; }
        set { goldNum = value; }
    }

    public int ExpNum
    {
        get { return expNum; }
        set { expNum = value; }
    }

    public PopExploreReward PopRewardComps
    {
        get { return mPopRewardComps; }
    }

    public bool IsEnableCheckNoBoxes
    {
        get { return isEnableCheckNoBoxes; }
        set { isEnableCheckNoBoxes = value; }
    }

    //BoxInfoWnd Methods
    protected override void OnOpen()
    {
        // Only the first window opened becomes the instance; AddAllBox adds rows through Instance,
        // not through this.
        if (null == instance)
        {
            instance = this;
        }

        // AddReference must come first, because AddEventListener attaches handlers to the button
        // objects it finds.
        AddReference();
        AddEventListener();
        AttachUICamera();

        InitComps();

        // A fresh button group is created on every open and destroyed in OnClose; it also hosts
        // this window's coroutines, so they stop when it is destroyed.
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);

        //Localization
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "25", "GongJi", OnHelpAllButtonClicked, 24f);
        // Positions 0 to 2 are the ones UpdateBtnStatus enables or disables each frame; position 3
        // is left unset.
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "27", "QuanBuTiJiao", OnReceiveAllButtonClicked, 24f);
        btnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", OnCheckRecordsButtonClicked, 24f);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24f);

        // Starts loading on each open; rows appear only after later Update frames finish
        // RequestItemData.
        Refresh();
    }

    protected override void OnClose()
    {
        PlayerInfoControl.RemoveAllBoxNotify();
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        ReleaseComps();

        // Only the rows are destroyed here; pending items in mBoxTempDic stay until the next
        // Refresh calls Remove on them.
        ClearBoxList();

		// Show pushmapwnd and hudwnd again if they are open
		if(GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen()){
			GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
		}
		if(GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen()){
			GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
		}
    }

    public void InitComps()
    {
        // Container for the reward popup, parented to the window root at z -50; ShowCardCoroutine
        // makes the popup visible when rewards arrive.
        goExpAndGoldReward = new GameObject("ExploreGameObject");
        goExpAndGoldReward.transform.parent = WndRootGameobject.transform;
        goExpAndGoldReward.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
        mPopRewardComps = goExpAndGoldReward.AddComponent<PopExploreReward>();
        mPopRewardComps.ReInit();
        mPopRewardComps.SetVisible(false);
    }

    public void ReleaseComps()
    {
        // The field is not nulled; the next InitComps replaces it with a new object.
        if (null != goExpAndGoldReward)
        {
            GameObject.Destroy(goExpAndGoldReward);
        }
    }

    private void AddReference()
    {
        // Each lookup runs only while its field is null, so the cached references are reused when
        // the window reopens. If the hierarchy path does not match, Find returns null and the next
        // call throws.
        if (null == gridBoxesList)
        {
            gridBoxesList = WndRootGameobject.transform.Find("Anchor-Center/Pivot/BoxesInfoPanel/BoxesList").GetComponent<UIGrid>();
        }
        if (null == goSingleBoxTemplate)
        {
            goSingleBoxTemplate = WndRootGameobject.transform.Find("Anchor-Center/Pivot/SingleBox").gameObject;
            // The template stays hidden; AddSingleBox activates each clone it makes.
            goSingleBoxTemplate.SetActive(false);
        }
        if (null == goNoBoxView)
        {
            goNoBoxView = WndRootGameobject.transform.Find("Anchor-Center/NoBoxView").gameObject;
            goNoBoxView.SetActive(false);
        }
        if (null == goBtnNoBoxExploreEntry)
        {
            goBtnNoBoxExploreEntry = WndRootGameobject.transform.Find("Anchor-Center/NoBoxView/EntryPanel/Buttons/ButtonExplore").gameObject;
        }
        if (null == goBtnNoBoxSocialEntry)
        {
            goBtnNoBoxSocialEntry = WndRootGameobject.transform.Find("Anchor-Center/NoBoxView/EntryPanel/Buttons/ButtonSocial").gameObject;
        }
    }

    private void AddEventListener()
    {
        // Plain assignment replaces any earlier handler, so reopening the window does not stack
        // duplicate callbacks.
        UIEventListener.Get(goBtnNoBoxExploreEntry).onClick = OnBtnNoBoxExploreClicked;
        UIEventListener.Get(goBtnNoBoxSocialEntry).onClick = OnBtnNoBoxSocialClicked;
    }

    private void AttachUICamera()
    {
    }

    public void AddBox(EventBoxInfo boxInfo)
    {
        // A throwaway item, used only to ask IsCanRemove; boxes that report true get no row.
        EventBoxItem testBox = new EventBoxItem();
        testBox.Init(boxInfo, null, null);
        if (testBox.IsCanRemove())
        {
            return;
        }

        // The sort ID falls as the find time rises. mFindTime is a uint of at most 4294967295, so
        // the result stays between 5705032704 and 9999999999 and always has exactly 10 digits.
        // With that fixed width, name order matches numeric order. Example: find time 1000 gives
        // 9999998999, and find time 2000 gives 9999997999, which sorts first.
        SingleBox newSingleBox = AddSingleBox(9999999999ul - boxInfo.mFindTime);
        boxList.Add(newSingleBox);
        newSingleBox.InitBoxInfo(boxInfo);

        // The first row is selected without running its operation.
        if (boxList.Count == 1)
        {
            OnBoxItemClicked(newSingleBox.gameObject, false);
        }

        // Uses the default bWithOp of true, so clicking a row that is already selected runs its
        // ExecuteOp.
        UIEventListener.Get(newSingleBox.gameObject).onClick += go => OnBoxItemClicked(go);

        // The row is also selected silently when its world position has x below 0.5 and y between
        // -0.5 and 0.5; of several such rows, the last one added stays selected.
        if (newSingleBox.gameObject.transform.position.x < 0.5f)
        {
            if (newSingleBox.gameObject.transform.position.y < 0.5f)
            {
                if (newSingleBox.gameObject.transform.position.y > -0.5f)
                {
                    OnBoxItemClicked(newSingleBox.gameObject, false);
                }
            }
        }
    }

    /// <summary>
    /// Called from OnClose and Refresh. Destroys every live row object, empties the list and drops
    /// the selection.
    /// </summary>
    public void ClearBoxList()
    {
        Debuger.Log("Box count: " + boxList.Count);
        for (int i = 0; i < boxList.Count; i++)
        {
            if(null != boxList[i] && null != boxList[i].gameObject)
            {
                NGUITools.Destroy(boxList[i].gameObject);
            }
        }
        boxList.Clear();
        selectedBox = null;
    }

    /// <summary>
    /// Clones the template under the grid, names the clone with the 10-digit sort ID, then
    /// repositions the grid. Returns null when the template is missing.
    /// </summary>
    private SingleBox AddSingleBox(ulong sortID)
    {
        if (null == goSingleBoxTemplate)
        {
            Debuger.LogError("No usable box info template!!!");
            return null;
        }

        GameObject goNewBoxInfo = NGUITools.AddChild(gridBoxesList.gameObject, goSingleBoxTemplate);
        goNewBoxInfo.SetActive(true);
        goNewBoxInfo.name = sortID.ToString("d10");
        gridBoxesList.Reposition();
        return goNewBoxInfo.GetComponent<SingleBox>();
    }

    /// <summary>
    /// Each live row's Help() returns a count that is added to the total; the message appears only
    /// when that total is above zero.
    /// </summary>
    private void OnHelpAllButtonClicked(GameObject go)
    {
        int helpCounter = 0;
        for (int i = 0; i < boxList.Count; i++)
        {
            if (null != boxList[i] && null != boxList[i].gameObject)
            {
                helpCounter += boxList[i].BoxInfo.Help();
            }
        }
        //Notify the services state.
        if (helpCounter > 0)
        {
            string strMsg = GameApp.GetLocalization().GetText("UILocal", 30308);
            GameApp.GetUIManager().PopNotifyMessageWnd(strMsg, true, null);
        }
    }

    private void OnReceiveAllButtonClicked(GameObject go)
    {
        // Run on btnGroup, so the coroutine ends if the button group is destroyed when the window
        // closes.
        btnGroup.StartCoroutine(ShowRewardCoroutine());
    }

    private void OnBtnNoBoxExploreClicked(GameObject go)
    {
        // If UIBoxMonInfo reports it was opened from explore, closing this window is enough.
        // Otherwise the code searches for a map to explore.
        if (UIBoxMonInfo.IsOpenFromExplore())
        {
            GameApp.GetUIManager().CloseWnd("BoxInfoWnd");
        }
        else
        {
            PushMapWnd pmWnd = GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;
            int iMaxMap = LevelData.Instance().GetMaxMapID();
            ExploreDBData exploreData = null;
            bool bHasMap = false;
            // Walks map IDs down from the highest and stops at the first map whose star count
            // reaches NeedStarNum. Example: if map 7 needs 30 stars and has 20, and map 6 needs 20
            // and has 25, the search explores map 6's ID. Map IDs below 1 are never checked.
            while (iMaxMap > 0)
            {
                exploreData = DBManager.GetDBExplore().GetExploreDBDataByMapID(iMaxMap);
                if (exploreData != null && pmWnd.CountMapStar(iMaxMap) >= exploreData.NeedStarNum)
                {
                    bHasMap = true;
                    break;
                }
                iMaxMap--;
            }

            if (!bHasMap)
            {
                // No map qualified, so a notice is shown instead of starting an exploration.
                GameApp.GetUIManager().PopNotifyMessageWnd("228", true, null);
                return;
            }

            ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            exploreScene.Explore(exploreData.ID, false);
        }
    }

    private void OnBtnNoBoxSocialClicked(GameObject go)
    {
        // Closes this window first, then hands off to the HUD's social entry.
        GameApp.GetUIManager().CloseWnd("BoxInfoWnd");
        HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        hudWnd.OnSocialEntrySelected(null);
    }

    /// <summary>
    /// First calls TryOpen on each row whose gold-box texture alpha is at most 0.5. After half a
    /// second it calls Apply(true) on every live row and adds up the returned card counts.
    /// AddShowCardEvent ignores a total of zero.
    /// </summary>
    IEnumerator ShowRewardCoroutine()
    {
        foreach (SingleBox box in boxList)
        {
            if (box.texGoldBox.alpha <= 0.5f)
            {
                box.TryOpen();
            }
        }
        yield return new WaitForSeconds(0.5f);
        int cardCounter = 0;
        for (int i = 0; i < boxList.Count; i++)
        {
            if (null != boxList[i] && null != boxList[i].gameObject)
            {
                cardCounter += boxList[i].BoxInfo.Apply(true);
            }
        }
        AddShowCardEvent(cardCounter);
    }

    private void OnCheckRecordsButtonClicked(GameObject go)
    {
        // Opens the helper window even when the selected row has no box; the panel is initialised
        // only if GetBox returns one.
        if (null != SelectedMonster)
        {
            GameApp.GetUIManager().OpenWnd("BoxMonHelperWnd", true, true, eUILayer.MaxLayer);
            if (null != SelectedMonster.BoxInfo.GetBox())
            {
                UIPanelAtkHlp.Instance.Init(SelectedMonster.BoxInfo.GetBox());
            }
        }
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }

    /// <summary>
    /// Clicking the selected row again runs its operation only when bWithOp is true. A click on any
    /// other row marks that row, clears every other row in boxList and makes it the selection.
    /// </summary>
    private void OnBoxItemClicked(GameObject go, bool bWithOp = true)
    {
        SingleBox box = go.GetComponent<SingleBox>();
        if (box == selectedBox)
        {
            if (bWithOp)
            {
                box.ExecuteOp();
            }
            return;
        }
        for (int i = 0; i < boxList.Count; i++)
        {
            if (box == boxList[i])
            {
                boxList[i].SetSelected(true);
            }
            else
            {
                boxList[i].SetSelected(false);
            }
        }
        selectedBox = box;
    }

    /// <summary>
    /// 异步处理的部分
    /// </summary>

    private int mSelfBoxNums = -1;
    /// <summary>
    /// A value of -1 means the count has not arrived yet; RequestItemData waits until both counts
    /// are 0 or more.
    /// </summary>
    private int mFriendBoxNums = -1;
    public void SetSelfBoxNums(int selfBoxNums) { mSelfBoxNums = selfBoxNums; }
    public void SetFriendBoxNums(int friendBoxNums) { mFriendBoxNums = friendBoxNums; }

    
    // Box 中间数据
    private Dictionary<ulong, EventBoxItem> mBoxTempDic = new Dictionary<ulong, EventBoxItem>();
    /// <summary>
    /// Update calls Process on each entry every frame.
    /// </summary>
    private List<ChangeToGoldEvent> mChangeToGoldEvents = new List<ChangeToGoldEvent>();
    /// <summary>
    /// Entries stay in the list after processing; UpdateShowCardEvents skips those whose
    /// IsProcessed is true.
    /// </summary>
    private List<ShowCardEvent> mShowCardEvents = new List<ShowCardEvent>();

    /// <summary>
    /// Set once the rows are built, which stops RequestItemData until the next Refresh.
    /// </summary>
    private bool mbAllItemsInited = false;
    /// <summary>
    /// Seconds since Refresh; RequestItemData compares it with BaseUIPanel.mRequestTimeOut.
    /// </summary>
    private float mRequestTimer = 0.0f;
    /// <summary>
    /// Number of box IDs that arrived more than once; it is subtracted from the expected item
    /// total.
    /// </summary>
    private int mFiltedItemNums = 0;

    public void IncFiltedItems()
    {
        mFiltedItemNums++;
    }

    /// <summary>
    /// Passes a server reply to the pending item with the same UUID; replies for unknown IDs are
    /// ignored.
    /// </summary>
    public void UpdateItemBasicInfo(TAckMsgGetBoxOrMonsterInfo boxInfo)
    {
        EventBoxItem item = null;
        if (mBoxTempDic.TryGetValue(boxInfo.unBoxOrMonsterUUID, out item))
        {
            item.UpdateBasicInfo(boxInfo);
        }
    }

    /// <summary>
    /// Passes a countdown to the pending item with the matching UUID; countdowns for unknown IDs
    /// are ignored.
    /// </summary>
    public void RefreshBoxCountdown(TBoxCountdown boxContdown)
    {
        Debuger.Log("=============================================== Refresh box count down with: " + boxContdown.unBoxUUID + ", " + boxContdown.unCountdown);
        EventBoxItem item = null;
        if (mBoxTempDic.TryGetValue(boxContdown.unBoxUUID, out item))
        {
            item.RefreshCountDown(boxContdown.unCountdown);
            Debuger.Log("=============================================== Refresh box count down with: " + boxContdown);
        }
    }

    /// <summary>
    /// Each frame runs in this order: toggle the empty view, load and build items, tick pending
    /// items, card events, change-to-gold events, remove finished rows, then button states.
    /// </summary>
    public override void Update()
    {
        if (isEnableCheckNoBoxes)
        {
            // Destroyed Unity objects test false, so only rows that are still alive are counted.
            int boxnum = 0;
            for (int i = 0; i < boxList.Count; i++)
            {
                if (boxList[i] && boxList[i].gameObject)
                {
                    boxnum++;
                }
            }
            if (boxnum > 0)
            {
                goNoBoxView.SetActive(false);
            }
            else
            {
                goNoBoxView.SetActive(true);
            }
        }
        RequestItemData();

        UpdateItemPreData();
        UpdateShowCardEvents();
        UpdateChangeEvents();
        UpdateItems();
        UpdateBtnStatus();
    }

    /// <summary>
    /// Destroys the object of each row whose item reports IsRemoved, but keeps the list entry;
    /// later loops skip it because its gameObject is null.
    /// </summary>
    private void UpdateItems()
    {
        for (int i = 0; i < boxList.Count; i++)
        {
            if (boxList[i] != null && boxList[i].BoxInfo != null && boxList[i].BoxInfo.IsRemoved() && boxList[i].gameObject != null)
            {
                NGUITools.Destroy(boxList[i].gameObject);
                gridBoxesList.Reposition();
            }
        }
    }

    private void UpdateItemPreData()
    {
        foreach (EventBoxItem eventItem in mBoxTempDic.Values)
        {
            eventItem.Update();
        }
    }

    /// <summary>
    /// Calls Remove on every pending item before clearing the dictionary. Resets the counts to -1
    /// and zeroes the timer and filtered count, then sends the helper-box, friend-box and countdown
    /// requests.
    /// </summary>
    public void Refresh()
    {
        ClearBoxList();
        foreach (EventBoxItem eventItem in mBoxTempDic.Values)
        {
            if (eventItem != null)
            {
                eventItem.Remove();
            }
        }
        mBoxTempDic.Clear();
        mSelfBoxNums = -1;
        mFriendBoxNums = -1;
        mbAllItemsInited = false;
        mRequestTimer = 0.0f;
        mFiltedItemNums = 0;

        GameApp.GetNetManager().SendReqGetHelperBoxList();
        GameApp.GetNetManager().SendReqGetFriendBoxList();
        GameApp.GetNetManager().SendReqMsgGetAllBoxCountdown();

        WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // Opens the waiting window only if it is closed; RequestItemData closes it again.
        if (waitWnd.IsClose())
        {
            waitWnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }

        isEnableCheckNoBoxes = false;
        boxAckCount = 0;
    }

    /// <summary>
    /// An ack call enables the check only on every second call. Example: the counter goes 0 to 1
    /// and the call returns; the next ack moves it to 2, resets it to 0 and enables the check.
    /// Calls that are not from an ack enable it at once.
    /// </summary>
    public void StartCheckNoBoxState(bool isFromAck = false)
    {
        if (isFromAck)
        {
            boxAckCount++;
            if (boxAckCount < 2)
            {
                Debuger.Log("First execute ignore it.");
                return;
            }
            boxAckCount = 0;
            Debuger.Log("Executed from ack msg!!!!!!!!!!!!!");
        }
        else
        {
            Debuger.Log("Executed from wnd update!!!!!!!!!!!!!");
        }
        isEnableCheckNoBoxes = true;
    }

    private void RequestItemData()
    {
        if (mbAllItemsInited)
        {
            return;
        }

        // Asks at most five items per frame. dataReady counts every item not asked in this frame,
        // including items still waiting past the limit. Example: with 12 new items, the first
        // frame asks 5 and counts 7, the second asks 5 and counts 7, the third asks 2 and counts
        // 10, and the fourth counts 12.
        if (mSelfBoxNums >= 0 && mFriendBoxNums >= 0)
        {
            int dataReady = 0;
            int reqEachFrame = 0;
            int maxAskLimit = 5;
            foreach (EventBoxItem eventItem in mBoxTempDic.Values)
            {
                if (!eventItem.IsDataAsked() && reqEachFrame < maxAskLimit)
                {
                    eventItem.AskData();
                    reqEachFrame++;
                }
                else
                {
                    dataReady++;
                }
            }
            // Expected total is self plus friend minus filtered. For instance, 8 plus 5 minus 1
            // gives 12, which is met on the fourth frame of the example above. With both counts at
            // zero, the lists build at once with no rows.
            if (dataReady >= mSelfBoxNums + mFriendBoxNums - mFiltedItemNums)
            {
                int refreshedCount = 0;
                foreach (EventBoxItem eventItem in mBoxTempDic.Values)
                {
                    if (eventItem.IsRefreshed())
                    {
                        refreshedCount++;
                    }
                }
                // Builds the rows once every expected item reports IsRefreshed, or once the timer
                // passes the timeout, whichever comes first.
                if (refreshedCount >= mSelfBoxNums + mFriendBoxNums - mFiltedItemNums || mRequestTimer > BaseUIPanel.mRequestTimeOut)
                {
                    WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
                    waitWnd.CloseWnd();
                    mbAllItemsInited = true;
                    AddAllBox();
                }

            }
        }
        // Runs on every frame until the rows are built, including frames spent waiting for the two
        // counts.
        mRequestTimer += Time.deltaTime;
    }

    /// <summary>
    /// Items whose map ID is 0 get no row and are dropped from the dictionary. The IDs are
    /// collected first and removed after the loop, because changing a Dictionary while enumerating
    /// it throws.
    /// </summary>
    private void AddAllBox()
    {
        //按 Box 加入队列
        Debuger.Log("================================================================ Collect all the box items");
        List<ulong> tempDelList = new List<ulong>();
        foreach (EventBoxItem item in mBoxTempDic.Values)
        {
            Debuger.Log("boxItem.GetBoxInfo().mMapId" + item.GetBoxInfo().mMapId);
            if (item.GetBoxInfo().mMapId == 0)
            {
                tempDelList.Add(item.GetBoxID());
                continue;
            }
            BoxInfoWnd.Instance.AddBox(item.GetBoxInfo());
        }
        for (int i = 0; i < tempDelList.Count; i++)
        {
            mBoxTempDic.Remove(tempDelList[i]);
            Debuger.Log("!!!!!!!!!!!!!!!!!!!!!!!!Box " + tempDelList[i] + " is invalid!!!!!!! Removed!!!");
        }
    }

    /// <summary>
    /// A repeated ID is not stored again; it raises the filtered count instead. Example: self 3 and
    /// friend 2 with one shared box leaves 4 items and 1 filtered, so 4 are expected.
    /// </summary>
    public void AddBox(ulong boxID, byte boxState, byte helpState, byte type, bool bFromFriend)
    {
        if (mBoxTempDic.ContainsKey(boxID))
        {
            IncFiltedItems();
            return;
        }

        EventBoxItem newItem = new EventBoxItem();
        newItem.Init(boxID, boxState, helpState, type, bFromFriend, null);
        mBoxTempDic.Add(boxID, newItem);

        Debuger.Log("====================================== Add new Box into the list with state: " + boxID + ", BoxState: " + (EventBoxState)boxState + ", HelpState: " + (EventBoxHelpState)helpState + ", Type: " + type + ", FromFriend: " + bFromFriend);
    }

    private void UpdateChangeEvents()
    {
        for (int i = 0; i < mChangeToGoldEvents.Count; i++)
        {
            mChangeToGoldEvents[i].Process();
        }
    }

    public void AddShowCardEvent(int rewardCardNums)
    {
        if (rewardCardNums > 0)
        {
            Debuger.Log("=========================================$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ Add Card Show Event with: " + rewardCardNums);
            mShowCardEvents.Add(new ShowCardEvent(rewardCardNums, ShowCardEventSource.eBox));
        }
    }

    /// <summary>
    /// For each event not yet processed, ProcessCard is called. When that call marks the event
    /// processed, gained chips with a non-zero card ID and the returned card IDs become
    /// CardShowParams. These are passed as an array, or as null when there are none, to
    /// ShowCardCoroutine.
    /// </summary>
    private void UpdateShowCardEvents()
    {
        if (mShowCardEvents.Count > 0)
        {
            for (int i = 0; i < mShowCardEvents.Count; i++)
            {
                if (mShowCardEvents[i].IsProcessed)
                {
                    continue;
                }
                List<CardShowParam> cardsParam = new List<CardShowParam>();
                //Process
                List<uint> result = mShowCardEvents[i].ProcessCard();
                CardData.GainChipData[] chips = null;
                if (mShowCardEvents[i].IsProcessed)
                {
                    chips = CardData.Instance().GetAllGainedChip();
                }
                //如果有数据
                if (chips != null && chips.Length > 0)
                {
                    for (int index = 0; index < chips.Length; index++)
                    {
                        if (chips[index].cardDBID != 0)
                        {
                            cardsParam.Add(new CardShowParam(chips[index].cardDBID, false, false, true));
                        }
                        else
                        {
                            Debuger.Log("Got a super card chip!!!!!!!!!!!!!!!!!");
                        }
                    }
                }
                if (result != null && result.Count > 0)
                {
                    for (int index = 0; index < result.Count; index++)
                    {
                        cardsParam.Add(new CardShowParam(result[index], false, false, false));
                    }
                }
                CardShowParam[] csps = null;
                if (cardsParam.Count > 0)
                {
                    csps = new CardShowParam[cardsParam.Count];
                    for (int index = 0; index < cardsParam.Count; index++)
                    {
                        csps[index] = cardsParam[index];
                    }
                }
                if (mShowCardEvents[i].IsProcessed)
                {
                    //Popup the cards
                    Debuger.Log("Show rewards coroutine started!!!!!");
                    btnGroup.StartCoroutine(ShowCardCoroutine(csps));
                }
            }
        }
    }

    /// <summary>
    /// The counts decide the popup type: gold and exp both above zero give eDefault, only gold
    /// gives eGold, only exp gives eExp, each followed by a 2-second wait. With neither, it waits
    /// one frame. The gained amounts, not the counts, go into the popup.
    /// </summary>
    IEnumerator ShowCardCoroutine(CardShowParam[] csParams)
    {
        chipNum = CardData.Instance().GetGainedChipCount();
        CardData.Instance().ClearGainedChipList();

        goldNum = (int)CardData.Instance().GetGainedGoldCount();
        int gold = (int)CardData.Instance().GetGainedGold();
        expNum = (int)CardData.Instance().GetGainedExpCount();
        int exp = (int)CardData.Instance().GetGainedExp();
        Debuger.Log("KLJAHSUHDASJL:"+goldNum+" , "+expNum+" , "+chipNum);
        if (goldNum > 0 && expNum > 0)
        {
            Debuger.Log("KLJAHSUHDASJL:1");
            mPopRewardComps.PopupReward(PopRewardType.eDefault, exp, gold, 0, 0, string.Empty);
            yield return new WaitForSeconds(2.0f);
        }
		else if (goldNum > 0 )
		{
			Debuger.Log("KLJAHSUHDASJL:2");
			mPopRewardComps.PopupReward(PopRewardType.eGold, exp, gold, 0, 0, string.Empty);
			yield return new WaitForSeconds(2.0f);
		}
        else if (expNum > 0)
        {
            Debuger.Log("KLJAHSUHDASJL:3");
            mPopRewardComps.PopupReward(PopRewardType.eExp, exp, gold, 0, 0, string.Empty);
            yield return new WaitForSeconds(2.0f);
         
        }
        else
        {
            Debuger.Log("KLJAHSUHDASJL:4");
            yield return null;
        }
        Debuger.Log("Card num : " + (csParams == null ? 0 : csParams.Length));
        // With cards, the gold-box summary runs as the card window's callback; without cards, it
        // runs at once.
        if (csParams != null)
        {
            GameApp.GetUIManager().OpenWnd("ShowCardWnd", true, true, eUILayer.MaxLayer);
            ShowCardWnd wnd = (ShowCardWnd)GameApp.GetUIManager().GetWnd("ShowCardWnd");
            if (wnd != null)
            {
                wnd.InitCards(csParams, new Vector3(0.5f, 0f, 0f), true, ShowGainedGoldBoxes);
            }
        }
        else
        {
            ShowGainedGoldBoxes();
        }
    }

    /// <summary>
    /// The list is CardData's own. The notice shows its count, Refresh reloads every box, and then
    /// the shared list is emptied.
    /// </summary>
    private void ShowGainedGoldBoxes()
    {
        List<TUserHelperBoxState> gainedBoxes = CardData.Instance().GainedGoldBox;
        if (gainedBoxes.Count > 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(string.Format(GameApp.GetLocalization().GetText("UILocal", "10143"), gainedBoxes.Count), true, null);
            Refresh();
            gainedBoxes.Clear();
        }
    }

    #region Change Silver to Gold

    /// <summary>
    /// Reopens the box view: this window when NewBoxMonUI is set, otherwise BoxMonInfoWnd on its
    /// box tab.
    /// </summary>
    public void EventCallback_0()
    {
        if (GameApp.Instance().NewBoxMonUI)
        {
            GameApp.GetUIManager().OpenWnd("BoxInfoWnd", true, true, eUILayer.MaxLayer);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("BoxMonInfoWnd", true, true, eUILayer.MaxLayer);
            UIBoxMonInfo.Instance.SetTab(BoxMonInfoTab.eBox);
        }
    }

    /// <summary>
    /// Closes every window and changes to the login scene, passing eSilverToGold as the
    /// previous-scene value.
    /// </summary>
    public void EventCallback_1()
    {
        GameApp.GetUIManager().CloseAllWnd();
        GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eSilverToGold);
    }

    /// <summary>
    /// If the explore window is open, it is reopened on its own with the eSilverToGold parameter
    /// and EventCallback_0. Otherwise the explore scene's ShowExplore gets EventCallback_1.
    /// </summary>
    private void ChangeToGoldBox()
    {
        if (GameApp.GetUIManager().GetWnd("ExploreWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseAllWnd();
            GameApp.GetUIManager().OpenWnd("ExploreWnd", true, true, eUILayer.MaxLayer);
            ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            scene.GetExploreInfo().Param = ExploreParam.eSilverToGold;
            scene.GetExploreInfo().EventCallback = EventCallback_0;
        }
        else
        {
            ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            scene.ShowExplore(EventCallback_1);
        }
    }

    /// <summary>
    /// Wraps ChangeToGoldBox in an event that UpdateChangeEvents processes during Update.
    /// </summary>
    public void AddChangeToGoldEvent()
    {
        ChangeToGoldEvent cte = new ChangeToGoldEvent(ChangeToGoldBox);
        mChangeToGoldEvents.Add(cte);
    }

    #endregion

    /// <summary>
    /// Every row whose item matches the UUID gets Reward, and each match lowers the box notice
    /// count once.
    /// </summary>
    public void BoxReward(TAckMsgExploreReward reward)
    {
        for (int i = 0; i < boxList.Count; i++)
        {
            if (boxList[i] != null && boxList[i].BoxInfo != null && boxList[i].BoxInfo.IsItemEqual(reward.unBoxOrMonsterUUID))
            {
                boxList[i].BoxInfo.Reward();
                PlayerInfoControl.DecBoxNofity(true);
            }
        }
    }

    /// <summary>
    /// Each matching row joins help and lowers two notice counts; the confirmation message appears
    /// even when no row matched.
    /// </summary>
    public void BoxHelp(TAckMsgJoinHelperList help)
    {
        Debuger.Log(boxList.Count + " boxList.Count");
        for (int i = 0; i < boxList.Count; i++)
        {
            if (boxList[i] != null && boxList[i].BoxInfo != null && boxList[i].BoxInfo.IsItemEqual(help.unBoxOrMonsterUUID))
            {
                Debuger.Log("help.unBoxOrMonsterUUID+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++" + help.unBoxOrMonsterUUID);
                boxList[i].BoxInfo.JoinHelp();
                PlayerInfoControl.DecBoxNofity(false);
                PlayerInfoControl.DecHelpAbleBoxNotify();
            }
        }

        string strMsg = GameApp.GetLocalization().GetText("UILocal", "30903");
        GameApp.GetUIManager().PopNotifyMessageWnd(strMsg, true, null);
    }

    /// <summary>
    /// Adds up CanHelp over live rows; one helpable row is enough to enable button 0.
    /// </summary>
    private bool HasItemsToHelp()
    {
        int helpNum = 0;
        for (int i = 0; i < boxList.Count; i++)
        {
            if (boxList[i] != null && boxList[i].BoxInfo != null && boxList[i].gameObject != null)
            {
                helpNum += boxList[i].BoxInfo.CanHelp();
            }
        }
        return helpNum > 0;
    }

    /// <summary>
    /// Adds up CanApply over live rows; one positive count is enough to enable button 1.
    /// </summary>
    private bool HasItemsToApply()
    {
        int applyNum = 0;
        for (int i = 0; i < boxList.Count; i++)
        {
            if (boxList[i] != null && boxList[i].BoxInfo != null && boxList[i].gameObject != null)
            {
                applyNum += boxList[i].BoxInfo.CanApply();
            }
        }
        return applyNum > 0;
    }

    private void UpdateBtnStatus()
    {
        // Null once OnClose has run, so this does nothing while the window is closed.
        if (btnGroup != null)
        {
            if (HasItemsToHelp())
            {
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }

            if (HasItemsToApply())
            {
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }

            if (null != selectedBox)
            {
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }
        }
    }

    /// <summary>
    /// Counts list entries, including rows already destroyed by UpdateItems, until ClearBoxList
    /// runs.
    /// </summary>
    public int GetBoxNums()
    {
        return boxList.Count;
    }
}

/// <summary>
/// Plain data for one box. mFindTime sets the row's sort name, and entries whose mMapId is 0 are
/// dropped in AddAllBox; mMapId starts at 5.
/// </summary>
public class EventBoxInfo
{
    public ulong mBoxUUID;
    public byte mBoxState;
    public byte mHelpState;
    public uint mBoxType;
    public uint mFindTime;
    //Monster相关
    public uint mFindUserID;

    public uint mTotalCountDown;
    public uint mCountDown;
    public uint mHelpListSize;
    public string mFindUserName;
    public bool mbFromFriend;
    public uint mMapId = 5;
}
