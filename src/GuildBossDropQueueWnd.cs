/*
 * Shows one guild boss drop item with its queue length, the player's own place in the queue and a
 * countdown to its distribution, above a list of queued members. InitDropInfo sets the item and
 * the deadline, AddMemberInQueue and DeleteMemberInQueue keep the list in step, and Update redraws
 * the countdown every frame from the server clock. Focusing a member card selects it and asks
 * GuildShopWnd to refresh its queue management button. The first button is usable for players
 * whose guild title is not eGT_Normal: after they confirm, it sends a queue management request
 * that hands the item to the selected member.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBossDropQueueWnd : BaseWnd
{
    private static GuildBossDropQueueWnd instance = null;
    public static GuildBossDropQueueWnd Instance
    {
        get
        {
            return instance;
        }
    }

    private ButtonGroup btnGroup;
    private GameObject goMemberInQueueTemplate;
    private UIGrid gridQueueList;                   //队列成员的列表集
    private FocusOnTarget focusControl;
    private BlueRewardItemControl itemIconCtrl;     //掉落物品的图标
    private UILabel lblItemNameLabel;               //物品名称
    private UILabel lblItemQueueLength;             //掉落物品的排队长
    private UILabel lblItemQueueMyPosInQueue;       //掉落物品排队时自己的位置
    private UILabel lblItemTimeCountDown;           //掉落物品的倒计时时间
    private UISlider sldItemTimeCountDown;                 //掉落物品的倒计时进度
    /// <summary>
    /// The moment the item is distributed, set by InitDropInfo. Update counts down to it against
    /// GlobalSetting.ServerTime.
    /// </summary>
    private DateTime distributeTime;

    /// <summary>
    /// Kept so the distribute request can send its m_itemID.
    /// </summary>
    private GSAckViewGuildDropRowMsg itemInfo;      //掉落物品的信息
    public GSAckViewGuildDropRowMsg ItemInfo
    {
        get
        {
            return itemInfo;
        }
    }

    private List<GuildMemberNameCard> queueList = new List<GuildMemberNameCard>();

    private GuildMemberNameCard selectedMemberInQueue;  //当前被选择的队列成员
    public GuildMemberNameCard SelectedMemberInQueue
    {
        get
        {
            return selectedMemberInQueue;
        }
    }



    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_YELLOW, "10365", "ChaKanJiLu", OnDistributeByChieftainButtonClicked, 24, 1, false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1, false);
        // Members with the plain eGT_Normal title get the distribute button disabled; any other
        // title leaves it usable.
        btnGroup.GetButtonByPos(0).SetState(GuildData.Instance().MyGuildTitle == (byte)GuildTitle.eGT_Normal ? ButtonGroup.ButtonStatus.eBS_DISABLED: ButtonGroup.ButtonStatus.eBS_NORMAL);

        if (instance == null) { instance = this; }

        AddReference();
        AddEventListener();
        AttachUICamera();
    }

    public override void Update()
    {
        // Negative remaining time is clamped to zero, so once the deadline passes the label shows
        // zero and the bar is empty.
        TimeSpan ts = distributeTime - GlobalSetting.ServerTime;
        if(ts < TimeSpan.Zero)
        {
            ts = TimeSpan.Zero;
        }

        lblItemTimeCountDown.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10367"), ts.Hours, ts.Minutes, ts.Seconds);
        // The bar shows the share of the full countdown still left: 3 hours left of a 6 hour
        // countdown from GuildShopWnd gives 0.5.
        sldItemTimeCountDown.sliderValue = (float)(ts.TotalSeconds / TimeSpan.FromHours(GuildShopWnd.Instance.GetBossDropCountDownHours()).TotalSeconds);
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    private void AddReference()
    {
        if(!goMemberInQueueTemplate)
        {
            // Lookups run only while a field is unset, so later openings reuse them. The template
            // stays hidden and only its copies are shown.
            goMemberInQueueTemplate = WndRootGameobject.transform.Find("MemberInQueueTemplate").gameObject;
            goMemberInQueueTemplate.SetActive(false);
        }

        if(!gridQueueList)
        {
            gridQueueList = WndRootGameobject.transform.Find("Anchor-Center/QueuePanel/QueueList").GetComponent<UIGrid>();
        }

        if (!focusControl)
        {
            focusControl = WndRootGameobject.transform.Find("Anchor-Center/QueuePanel/QueueList").GetComponent<FocusOnTarget>();
        }

        if(!itemIconCtrl)
        {
            itemIconCtrl = WndRootGameobject.transform.Find("Anchor-Center/BossItemInfo/Item").GetComponent<BlueRewardItemControl>();
        }

        if(!lblItemNameLabel)
        {
            lblItemNameLabel = WndRootGameobject.transform.Find("Anchor-Center/BossItemInfo/Title/ItemNameLabel").GetComponent<UILabel>();
        }

        if(!lblItemQueueLength)
        {
            lblItemQueueLength = WndRootGameobject.transform.Find("Anchor-Center/BossItemInfo/QueueLength/DataFieldLabel").GetComponent<UILabel>();
        }

        if (!lblItemQueueMyPosInQueue)
        {
            lblItemQueueMyPosInQueue = WndRootGameobject.transform.Find("Anchor-Center/BossItemInfo/QueuePos/DataFieldLabel").GetComponent<UILabel>();
        }

        if(!lblItemTimeCountDown)
        {
            lblItemTimeCountDown = WndRootGameobject.transform.Find("Anchor-Center/BossItemInfo/CountDown/DistributeInfo/DataFieldLabel").GetComponent<UILabel>();
        }

        if(!sldItemTimeCountDown)
        {
            sldItemTimeCountDown = WndRootGameobject.transform.Find("Anchor-Center/BossItemInfo/CountDown/DistributeInfo/Progress").GetComponent<UISlider>();
        }
    }

    private void AddEventListener()
    {
        focusControl.OnItemFocused = this.OnItemFocused;
        focusControl.OnItemCancelFocused = this.OnItemCanceledFocus;

        // Removes members and the selection left from an earlier opening.
        ClearQueueList();
    }

    private void AttachUICamera()
    {
    }

    public void InitDropInfo(DateTime time, GSAckViewGuildDropRowMsg dropItemInfo)
    {
        distributeTime = time;
        itemInfo = dropItemInfo;

        // Only nonzero params are appended, so later params move forward: params 5, 0 and 7 give a
        // list of 5 and 7.
        DBRewardRuleItemData data = new DBRewardRuleItemData();
        data.type = (byte)dropItemInfo.m_award.m_nType;
        if(dropItemInfo.m_award.m_nParam1 != 0)
        {
            data.paramList.Add((int)dropItemInfo.m_award.m_nParam1);
        }
        if(dropItemInfo.m_award.m_nParam2 != 0)
        {
            data.paramList.Add((int)dropItemInfo.m_award.m_nParam2);
        }
        if(dropItemInfo.m_award.m_nParam3 != 0)
        {
            data.paramList.Add((int)dropItemInfo.m_award.m_nParam3);
        }

        itemIconCtrl.Init();
        itemIconCtrl.SetData(data);
        lblItemNameLabel.text = DBRewardRuleManager.GetName(data);

        lblItemQueueLength.text = dropItemInfo.m_queueNum.ToString();
        lblItemQueueMyPosInQueue.text = dropItemInfo.m_myQueuePos.ToString();
    }

    public void AddMemberInQueue(int sortId, GSAckGuildDropQueueRowMsg memberInfo)
    {
        GuildMemberNameCard queueMemberItem = NGUITools.AddChild(gridQueueList.gameObject, goMemberInQueueTemplate).GetComponent<GuildMemberNameCard>();
        queueMemberItem.gameObject.SetActive(true);

        // Zero-padded to nine digits so name order matches sortId order: 7 becomes 000000007 and
        // sorts before 000000012.
        queueMemberItem.name = sortId.ToString("d9");
        gridQueueList.Reposition();
        // The displayed position is one-based, so sortId 0 shows as 1.
        queueMemberItem.InitMemberInQueue(sortId + 1, memberInfo);
        queueList.Add(queueMemberItem);

        // A new card is focused automatically only while nothing is selected, which in practice
        // means the first card added after a clear.
        if(!selectedMemberInQueue)
        {
            focusControl.Focus(queueMemberItem.gameObject);
        }
    }

    public void DeleteMemberInQueue(uint userId)
    {
        // Find returns the first card whose queued user id matches; if none matches, nothing
        // changes.
        GuildMemberNameCard memberInQueue = queueList.Find(item => { return item.MemberInqueueInfo.m_userID == userId; });
        if(null != memberInQueue)
        {
            // The focus control is given the removed card's position before the card is destroyed,
            // so it can adjust while that position is still available.
            focusControl.MissingItemPosition = memberInQueue.transform.localPosition;
            focusControl.AdjustAfterMissingItem();

            queueList.Remove(memberInQueue);
            NGUITools.Destroy(memberInQueue.gameObject);
        }
    }

    private void OnDistributeByChieftainButtonClicked(GameObject go)
    {
        // Without a selection nothing happens and no confirmation is shown.
        if (null == selectedMemberInQueue)
        {
            return;
        }

        // The confirmation text is filled with DemonDropAllot from the guild table. Only OK runs
        // OnConfirmDistributeByChief, because the cancel callback is null.
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(OnConfirmDistributeByChief, null,
            string.Format(GameApp.GetLocalization().GetText("TipsLocal", "300"), DBManager.GetDBGuild().DemonDropAllot), string.Empty, "1", "2");
    }

    private void OnConfirmDistributeByChief()
    {
        // Shows the waiting state, then sends the request with operation value 2, the guild id,
        // the item id and the selected member's user id.
        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqMgrGuildDropQueue_GS(2, GuildData.Instance().MyGuildId, itemInfo.m_itemID, selectedMemberInQueue.MemberInqueueInfo.m_userID);
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }

    private void OnItemFocused(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBanXuanZhongTai";
        // The selection changes on every focus, but GuildShopWnd is notified only when the focused
        // object carries a member card.
        selectedMemberInQueue = item.GetComponent<GuildMemberNameCard>();

        if(null != selectedMemberInQueue)
        {
            GuildShopWnd.Instance.UpdateBossItemQueueMgrButton();
        }
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        // Restores the normal background that OnItemFocused replaced with the highlighted sprite.
        bg.spriteName = "LiTiDiBan";
    }

    /// <summary>
    /// 清空队列剩余成员列表
    /// </summary>
    public void ClearQueueList()
    {
        for(int i = 0; i < queueList.Count; ++i)
        {
            if (queueList[i])
            {
                // Unity's bool conversion skips entries whose objects were already destroyed.
                NGUITools.Destroy(queueList[i].gameObject);
                queueList[i] = null;
            }
        }
        queueList.Clear();
        selectedMemberInQueue = null;
    }
}
