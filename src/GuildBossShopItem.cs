/*
 * Drives one guild-shop row for a boss drop that members queue for. Init stores the server row,
 * sets the distribution end time to the drop time in local time plus the count-down hours from the
 * guild shop window, and fills the icon, name, remark, queue stamp and count labels. Update then
 * redraws the remaining time and the slider every frame from that end time.
 * UpdateByQueueOperationResult merges a queue reply into the stored row and reruns Init, so both
 * paths display the same state.
 */
using System;
using UnityEngine;

public class GuildBossShopItem : MonoBehaviour
{

    public BlueRewardItemControl itemIcon;
    public UILabel lblItemName;
    public UILabel lblItemRemark;
    public GameObject goInQueueStamp;
    public UILabel lblRemainNum;
    public UILabel lblQueueLength;
    public UILabel lblPrice;
    public UILabel lblMyPositionInQueue;
    public UILabel lblNonePositionInQueue;

    public GameObject goDistributeCountDown;
    public UILabel lblDistributeCountDown;
    public UISlider sldDistributeCountDown;

    public GameObject goNoDistributeState;


    /// <summary>
    /// The row last passed to Init; UpdateByQueueOperationResult edits its fields in place before
    /// reinitialising.
    /// </summary>
    GSAckViewGuildDropRowMsg guildDropItemInfoData;
    public GSAckViewGuildDropRowMsg GuildDropItemInfoData
    {
        get 
        {
            return guildDropItemInfoData;
        }
    }

    private DateTime distributeTime;
    public DateTime DistributeTime
    {
        get
        {
            return distributeTime;
        }
    }

    void Update()
    {
        // Negative remainders are clamped, so once the end time passes, the label shows zeros and
        // the slider sits at 0.
        TimeSpan ts = distributeTime - GlobalSetting.ServerTime;
        if (ts < TimeSpan.Zero) ts = TimeSpan.Zero;
        // Only the Hours, Minutes and Seconds parts are shown and whole days are dropped, e.g. 26
        // h 5 m 0 s is shown as 2, 5, 0.
        lblDistributeCountDown.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10367"), ts.Hours, ts.Minutes, ts.Seconds);

        // The slider shows the remaining fraction of the full count-down, e.g. 6 h left of 24 h
        // gives 0.25; this line reads GuildShopWnd.Instance on every frame.
        sldDistributeCountDown.sliderValue = (float)(ts.TotalSeconds / TimeSpan.FromHours(GuildShopWnd.Instance.GetBossDropCountDownHours()).TotalSeconds);
    }

    public void Init(GSAckViewGuildDropRowMsg itemAck)
    {
        guildDropItemInfoData = itemAck;
        // Set countdown end time
        distributeTime = CommonFunc.SecondsToLocalTime(itemAck.m_dropTime) + TimeSpan.FromHours(GuildShopWnd.Instance.GetBossDropCountDownHours());

        // Set reward item
        DBRewardRuleItemData rewardItem = new DBRewardRuleItemData();
        // Zero params are skipped, so paramList keeps only the non-zero ones in order, e.g. params
        // 5, 0, 9 give the list 5, 9.
        rewardItem.type = (byte)itemAck.m_award.m_nType;
        if (itemAck.m_award.m_nParam1 != 0) rewardItem.paramList.Add((int)itemAck.m_award.m_nParam1);
        if (itemAck.m_award.m_nParam2 != 0) rewardItem.paramList.Add((int)itemAck.m_award.m_nParam2);
        if (itemAck.m_award.m_nParam3 != 0) rewardItem.paramList.Add((int)itemAck.m_award.m_nParam3);
        itemIcon.Init();
        itemIcon.SetData(rewardItem);
        lblItemName.text = DBRewardRuleManager.GetName(rewardItem);
        // Set item info
        lblItemRemark.text = string.Format(
            GameApp.GetLocalization().GetText("UILocal", "10366"),
            GameApp.GetLocalization().GetText("UILocal", (940000 + itemAck.m_demonID).ToString())
            );
        lblItemRemark.GetComponent<StickyLabel>().Stick(0);
        
        // Set stamp according to my in queue condition
        if (itemAck.m_myQueuePos == 0)
        {
            // Position 0 hides the stamp and the position label and shows the alternative label;
            // any other value does the reverse.
            goInQueueStamp.SetActive(false);
            lblMyPositionInQueue.enabled = false;
            lblMyPositionInQueue.text = itemAck.m_myQueuePos.ToString();
            lblNonePositionInQueue.enabled = true;
        }
        else
        {
            goInQueueStamp.SetActive(true);
            lblMyPositionInQueue.enabled = true;
            lblMyPositionInQueue.text = itemAck.m_myQueuePos.ToString();
            lblNonePositionInQueue.enabled = false;
        }
        // The two groups are always set opposite to each other: an amount of zero shows only the
        // no-distribution group.
        goDistributeCountDown.SetActive(0 == itemAck.m_amount ? false : true);
        goNoDistributeState.SetActive(0 == itemAck.m_amount ? true : false);
        
        lblRemainNum.text = itemAck.m_amount.ToString();
        lblQueueLength.text = itemAck.m_queueNum.ToString();
        lblPrice.text = itemAck.m_guildCoin.ToString();
    }

    public void UpdateByQueueOperationResult(GSAckMgrGuildDropQueueMsg queueOperResult)
    {
        guildDropItemInfoData.m_queueNum = queueOperResult.m_queueNum;
        guildDropItemInfoData.m_myQueuePos = queueOperResult.m_myQueuePos;
        guildDropItemInfoData.m_dropTime = queueOperResult.m_dropTime;

        // Only type 3 lowers the stored amount, by one; the other types update just queue length,
        // position and drop time.
        if (queueOperResult.m_operType == 3)
        {
            guildDropItemInfoData.m_amount--;
        }

        // Rerunning Init also recomputes the end time from the new drop time.
        Init(guildDropItemInfoData);
    }

}
