/*
 * Panel that lists the player's monsters, with selection, attack, reward and record buttons.
 * Refresh clears all items, shows a waiting window and requests the monster list. Replies arrive
 * through AddMonster, which adds one item per new UUID, and IncSelfMonNums, which counts replies
 * and expected totals. Each frame Update refreshes the shared button group, the cool-down label
 * and queued card shows. RequestItemsData then waits for two counted replies and enough items with
 * data, or a timeout, before creating one list object per item. Items are keyed by UUID in
 * mMonDic, and the selected list object's name carries that UUID.
 */
using System;

using UnityEngine;
using System.Collections.Generic;

public class UIPanelMon : BaseUIPanel
{
    /// <summary>
    /// Set in Awake so other code can reach the live panel.
    /// </summary>
    public static UIPanelMon Instance;

    public GameObject ListParent;

    public GameObject CoolDownObj;

    public GameObject GridObject;
    UIGrid mGrid;

    FocusOnTarget mFocusCtrl;

    private GameObject mItemPrefab;

    private GameObject mSelectedItem;
    /// <summary>
    /// Vertical step between rows when list objects are placed: the grid cell height divided by
    /// 320, e.g. a cell height of 160 gives 0.5.
    /// </summary>
    float mCellHeight;

    public UILabel mLabel_CoolDown;


    #region DataField

    private bool mbIsAllRequested = false;
    /// <summary>
    /// Counts calls to IncSelfMonNums; RequestItemsData does nothing until this reaches 2.
    /// </summary>
    private int mReqAckCounter = 0;
    /// <summary>
    /// Expected number of monsters, summed over those calls.
    /// </summary>
    private int mSelfMonNums = 0;

    private bool mbAllItemsInited = false;

    /// <summary>
    /// Items counted by IncFiltedItems, subtracted from the expected count before loading can end.
    /// </summary>
    private int mFiltedItemNums = 0;

    /// <summary>
    /// One entry per monster UUID; AddMonster ignores repeats.
    /// </summary>
    private Dictionary<UInt64, EventMonsterItem> mMonDic = new Dictionary<UInt64, EventMonsterItem>();
    private List<ShowCardEvent> mShowCardEvents = new List<ShowCardEvent>();

    /// <summary>
    /// Seconds spent waiting. It grows each frame once two replies have arrived and is compared
    /// with mRequestTimeOut to stop waiting.
    /// </summary>
    private float mRequestTimer;

    #endregion

    #region Btn

    ButtonGroup mBtnGroup;
    bool mbBtnGroupInited = false;
    /// <summary>
    /// While true, UpdateBtnGroup reapplies every button setting each frame; Refresh sets it again.
    /// </summary>
    bool mbRefreshBtnGroup = true;
    #endregion

    #region Func

    public void IncSelfMonNums(int nums)
    {
        mReqAckCounter++;
        mSelfMonNums += nums;
    }

    public void AddMonster(TUserMonsterInfoList record,bool bFromFriend)
    {
        if(mMonDic.ContainsKey(record.unMonsterUUID))
        {
            return;
        }
        EventMonsterItem item = new EventMonsterItem();
        item.Init(record, mFocusCtrl, mGrid,bFromFriend);

        mMonDic.Add(record.unMonsterUUID, item);

        Debuger.Log("====================================== Add new Monster into the list with state: " + record.unMonsterUUID);

        mbIsAllRequested = false;
    }

    void UpdateItemsData()
    {
        foreach (EventMonsterItem res in mMonDic.Values)
        {
            res.Update();
        }
    }

    public void IncFiltedItems()
    {
        mFiltedItemNums++;
    }
    void RequestItemsData()
    {
        // Returns early after the list is built or before two counted replies, so the timer does
        // not advance in those cases.
        if (mbAllItemsInited || mReqAckCounter < 2)
            return;

        if (mSelfMonNums >= 0)
        {

            // Counts items that already hold their data; e.g. 5 expected with 1 filtered needs 4
            // such items.
            int _IdleIndex = 0;
            foreach (EventMonsterItem res in mMonDic.Values)
            {
                if (res.IsGotData())
                {
                    _IdleIndex++;
                }
            }

            // Loading ends when enough items have data or when the timer passes the timeout, and
            // the waiting window is closed in either case.
            if (_IdleIndex >= mSelfMonNums - mFiltedItemNums || mRequestTimer > mRequestTimeOut)
            {
                WaitingWnd wndState = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
                wndState.CloseWnd();

                mbAllItemsInited = true;

                // The index is reused as a row number over all items, including those that already
                // had objects, so each new object lands one mCellHeight below the previous row.
                _IdleIndex = 0;
                foreach (EventMonsterItem res in mMonDic.Values)
                {
                    if (res.IsNull())
                    {
                        GameObject prefabLoading = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/MonsterTemplate") as GameObject;
                        if(mFocusCtrl != null&&mFocusCtrl.gameObject != null)
                        {
                            GameObject inst = NGUITools.AddChild(mFocusCtrl.gameObject, prefabLoading);
                            inst.transform.position -= new Vector3(0, mCellHeight * _IdleIndex, 0);
                            res.SetObject(inst);
                        }
                    }
                    else
                    {
                        res.Update();
                    }
                    _IdleIndex++;
                }

                if(mGrid!=null)
                {
                    // The grid lays out the newly added children only after all of them exist.
                    mGrid.Reposition();
                }
            }
        }
        mRequestTimer += Time.deltaTime;
    }
    void Update() 
    {
        // Removals run last, after the list build and item updates of the same frame.
        UpdateBtnGroup();

        UpdateCtrls();

        UpdateShowCardEvents();

        RequestItemsData();
        UpdateItemsData();

        UpdateRemoveItems();
    }
    void UpdateRemoveItems()
    {
        // Stops after the first item whose Remove reports success, so at most one item is removed
        // per frame and the rest wait for later frames.
        foreach(EventMonsterItem item in mMonDic.Values)
        {
            if(item!=null&&item.IsRemoved())
            {
                bool res = item.Remove();
                if(res)
                {
                    break;
                }
            }
        }
    }
    void UpdateBtnGroup()
    {
        if (mbRefreshBtnGroup)
        {
            // The button group belongs to BoxMonInfoWnd and is fetched lazily. If that window is
            // absent, nothing is set and the lookup is retried next frame.
            if (mBtnGroup == null)
            {
                BoxMonInfoWnd wnd = GameApp.GetUIManager().GetWnd("BoxMonInfoWnd") as BoxMonInfoWnd;
                if (wnd != null)
                {
                    mBtnGroup = wnd.GetButtonGroup();
                }
            }

            if (mBtnGroup != null)
            {
                // Position 0 is attack, enabled only while a selected item reports it can attack.
                // Position 1 is reward, enabled when any item has something to reward. Position 2
                // is record, enabled with any selection. Position 4 returns through UIBoxMonInfo,
                // and position 3 is hidden.
                mBtnGroup.GetButtonByPos(0).SetClickedEventListener(OnAttackBtnClicked);

                if (GetSelectedItem() != null && GetSelectedItem().CanAttack())
                {
                    mBtnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                }
                else
                {
                    mBtnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                }
                mBtnGroup.GetButtonByPos(0).SetButtonText("30407");

                mBtnGroup.GetButtonByPos(1).SetButtonIcon("QuanBuTiJiao");
                mBtnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                mBtnGroup.GetButtonByPos(1).SetButtonText("30404");
                mBtnGroup.GetButtonByPos(1).SetClickedEventListener(OnRewardBtnClicked);
                if (HasItemsToReward())
                {
                    mBtnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                }
                else
                {
                    mBtnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                }

                mBtnGroup.GetButtonByPos(2).SetButtonIcon("ChaKanJiLu");
                mBtnGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
                mBtnGroup.GetButtonByPos(2).SetButtonText("30405");
                mBtnGroup.GetButtonByPos(2).SetClickedEventListener(OnRecordBtnClicked);
                if (GetSelectedItem() != null)
                {
                    mBtnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                }
                else
                {
                    mBtnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                }

                mBtnGroup.GetButtonByPos(4).SetButtonIcon("FanHui");
                mBtnGroup.GetButtonByPos(4).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
                mBtnGroup.GetButtonByPos(4).SetButtonText("30015");
                mBtnGroup.GetButtonByPos(4).SetClickedEventListener(UIBoxMonInfo.Instance.OnReturnBtnClicked);

                mBtnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            }            
        }
    }

    void UpdateShowCardEvents()
    {
        if (mShowCardEvents.Count > 0)
        {
            // Every queued event is asked for card ids each frame and none is removed here, so a
            // window opens only on frames where ProcessCard returns cards.
            for (int i = 0; i < mShowCardEvents.Count; i++)
            {
                List<CardShowParam> param = new List<CardShowParam>();
                List<UInt32> cardList = mShowCardEvents[i].ProcessCard();
                if (cardList != null && cardList.Count > 0)
                {
                    for (int j = 0; j < cardList.Count; j++)
                    {
                        // Cards from monster rewards are shown with all three flags false.
                        param.Add(new CardShowParam(cardList[j], false,false, false));
                    }
                }

                if (param.Count > 0)
                {
                    CardShowParam[] p = new CardShowParam[param.Count];
                    for (int k = 0; k < param.Count; k++)
                    {
                        p[k] = param[k];
                    }
                    GameApp.GetUIManager().OpenWnd("ShowCardWnd", true, true, eUILayer.MaxLayer);
                    ShowCardWnd wnd = (ShowCardWnd)GameApp.GetUIManager().GetWnd("ShowCardWnd");
                    if (wnd != null)
                    {
                        wnd.InitCards(p,new Vector3(0.5f,0,0),true);
                    }
                }
                
            }
        }
    }
    void UpdateCtrls()
    {
        mLabel_CoolDown.text = CommonFunc.GetCoolDownTime(true);
    }
    /// <summary>
    /// Resets every loading counter and the selection, and rebinds focus and grid as Start does.
    /// The list is then rebuilt only as AddMonster and IncSelfMonNums are called.
    /// </summary>
    public override void Refresh()
    {
        Debuger.Log("======================================== Refresh the Monster Panel");

        foreach (EventMonsterItem item in mMonDic.Values)
        {
            if (item != null)
            {
                // Each item's object is destroyed before the dictionary is cleared.
                item.Remove();
            }
        }

        mMonDic.Clear();

        mReqAckCounter = 0;
        mbIsAllRequested = false;
        mSelfMonNums = 0;

        mbAllItemsInited = false;

        mFiltedItemNums = 0;

        mRequestTimer = 0;

        mSelectedItem = null;

        mFocusCtrl = ListParent.GetComponent<FocusOnTarget>();
        if (mFocusCtrl != null)
        {
            mFocusCtrl.OnItemFocused = OnItemFocused;
            mFocusCtrl.OnItemCancelFocused = OnItemCanceledFocus;
        }

        mGrid = GridObject.GetComponent<UIGrid>();
        mGrid.sorted = true;
        mCellHeight = mGrid.cellHeight / 320.0f;

        mbAllItemsInited = false;


        mbRefreshBtnGroup = true;


        WaitingWnd wndState = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // The waiting window is opened only when closed, so a repeated Refresh does not open it
        // twice.
        if (wndState.IsClose())
        {
            Debuger.Log("================================================ Open Waiting Wnd");
            // 这里用特殊打开方式来显示加载窗口
            wndState.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }

        GameApp.GetNetManager().SendReqUserMonsterList();
    }

    void Awake()
    {
        Instance = this;
    }
    void OnItemFocused(GameObject item)
    {
        UISprite spBackground = item.transform.Find("Background").GetComponent<UISprite>();
        spBackground.spriteName = "xuanzhongdiban";

        // The focused object is kept as the selection; GetSelectedItem maps it back to an item
        // through its name.
        mSelectedItem = item;

        EventMonsterItem monSelected = GetSelectedItem();

        if(monSelected!=null)
        {
            monSelected.SetSelected(true);
        }  
    }

    void OnItemCanceledFocus(GameObject item)
    {
        UISprite spBackground = item.transform.Find("Background").GetComponent<UISprite>();
        spBackground.spriteName = "gongyongdiban";

        // Unmarks the item for mSelectedItem, which is the last object passed to OnItemFocused.
        EventMonsterItem monSelected = GetSelectedItem();

        if(monSelected!=null)
        {
            monSelected.SetSelected(false);
        }
    }

    void OnAttackBtnClicked(GameObject go)
    {
        Debuger.Log("==============================================OnAttackBtnClicked");
        EventMonsterItem monSelected = GetSelectedItem();
        if(monSelected!=null)
        {
            monSelected.Attack();
        }
    }

    void OnRecordBtnClicked(GameObject go)
    {
        Debuger.Log("==============================================OnRecordBtnClicked");
        EventMonsterItem monSelected = GetSelectedItem();
        if (monSelected != null)
        {
            GameApp.GetUIManager().OpenWnd("BoxMonHelperWnd", true, true, eUILayer.MaxLayer);

            if (monSelected.GetMon() != null)
            {
                UIPanelAtkHlp.Instance.Init(monSelected.GetMon());
            }
        }
    }

    /// <summary>
    /// Sums CanReward over all items; any positive total enables the reward button.
    /// </summary>
    bool HasItemsToReward()
    {
        int nums = 0;
        foreach (EventMonsterItem item in mMonDic.Values)
        {
            if (item != null)
            {
                nums += item.CanReward();
            }
        }

        return nums > 0 ? true : false;
    }
    /// <summary>
    /// Rewards every item at once and queues one card show for the total card count; a total of 0
    /// queues nothing.
    /// </summary>
    void OnRewardBtnClicked(GameObject go)
    {
        Debuger.Log("==============================================OnRewardBtnClicked");
        int rewardCardNums = 0;
        foreach (EventMonsterItem item in mMonDic.Values)
        {
            if (item != null)
            {
                rewardCardNums += item.Reward();
            }
        }

        AddShowCardEvent(rewardCardNums);
    }

    void OnCoolDownBtnPressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            GameApp.GetAudioManager().PlayUIAudio("0");
        }
    }

    void OnCoolDownBtnClicked(GameObject go)
    {
        Debuger.Log("================================================ OnCoolDownBtnClicked");
        CoolDownOp();
    }
    void Start()
    {
        if (CoolDownObj != null)
        {
            UIEventListener.Get(CoolDownObj).onClick = OnCoolDownBtnClicked;
            UIEventListener.Get(CoolDownObj).onPress = OnCoolDownBtnPressed;
        }

        // Start binds the cool-down button and performs the same focus and grid setup that Refresh
        // repeats.
        mFocusCtrl = ListParent.GetComponent<FocusOnTarget>();
        if (mFocusCtrl != null)
        {
            mFocusCtrl.OnItemFocused = OnItemFocused;
            mFocusCtrl.OnItemCancelFocused = OnItemCanceledFocus;
        }

        mGrid = GridObject.GetComponent<UIGrid>();
        mGrid.sorted = true;
        mCellHeight = mGrid.cellHeight / 320.0f;

        Debuger.Log("================================== CellHeight: " + mCellHeight);
    }

    EventMonsterItem GetSelectedItem()
    {
        
        // The UUID is the part of the object name after its first 17 characters; e.g. a
        // 22-character name yields its last 5 characters parsed as UInt64. Shorter names, or UUIDs
        // not in mMonDic, give null.
        if(mSelectedItem!=null&&mSelectedItem.name.Length>17)
        {
            UInt64 selItemUUID = UInt64.Parse(mSelectedItem.name.Substring(17,mSelectedItem.name.Length-17));

            EventMonsterItem monSelItem = null;

            if(mMonDic.TryGetValue(selItemUUID,out monSelItem))
            {
                return monSelItem;
            }
          
        }

        return null;
    }
    /// <summary>
    /// Routes a server reward reply to the item with the matching UUID; unknown UUIDs are ignored.
    /// </summary>
    public void MonReward(TAckMsgExploreReward reward)
    {
        Debuger.Log("=============================== Reward type:" + reward.uMsgType);

        EventMonsterItem item = null;
        if(mMonDic.TryGetValue(reward.unBoxOrMonsterUUID,out item))
        {
            item.ResponseReward();
        }
    }
    #endregion

    public void AddShowCardEvent(int rewardCardNums)
    {
        if (rewardCardNums > 0)
        {
            Debuger.Log("========================================= Add Card Show Event: " + rewardCardNums);
            mShowCardEvents.Add(new ShowCardEvent(rewardCardNums, ShowCardEventSource.eMonster));
        }
    }

    #region CoolDownOp

    /// <summary>
    /// Acts only at level 20 and above, treating CoolingTime as seconds. For example, 7500 gives 2
    /// hours and 5 minutes for the param1 and param2 placeholders. It also gives 125 minutes,
    /// (int)(125/15) = 8, and 8 * 3 = 24.
    /// </summary>
    public static void CoolDownOp()
    {
        if (GameApp.GetMainRole().Level >= 20)
        {
            int nHours = (int)(GameApp.GetMainRole().CoolingTime / 3600);
            int nMinutes = (int)((GameApp.GetMainRole().CoolingTime % 3600) / 60);

            string strContent = GameApp.GetLocalization().GetText("UILocal", "30713").Replace("param1", nHours.ToString()).Replace("param2", nMinutes.ToString());
            string strTitle = GameApp.GetLocalization().GetText("UILocal", "30712");

            float fMinutes = (float)GameApp.GetMainRole().CoolingTime / 60.0f;

            int nAddValue = (int)(fMinutes / 15.0f) * 3;
        }
    }

    #endregion
}
