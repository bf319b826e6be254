/*
 * Shows one weekly boss drop: the award's type and its non-zero params become a reward item for
 * the icon and name, and the amount goes into the count label.
 */
using UnityEngine;

public class GuildBossWeeklyDropItem : MonoBehaviour
{
    public BlueRewardItemControl rewardCtrl;
    public UILabel lblRewardTitle;
    public UILabel lblRewardNum;

    public void Init(GSAckViewGuildBossWeekDropRowMsg dropInfo)
    {
        // Set reward item
        DBRewardRuleItemData rewardItem = new DBRewardRuleItemData();
        rewardItem.type = (byte)dropInfo.m_award.m_nType;
        // Zero params are dropped, so the list holds only the non-zero values, in their original
        // order.
        if (dropInfo.m_award.m_nParam1 != 0) rewardItem.paramList.Add((int)dropInfo.m_award.m_nParam1);
        if (dropInfo.m_award.m_nParam2 != 0) rewardItem.paramList.Add((int)dropInfo.m_award.m_nParam2);
        if (dropInfo.m_award.m_nParam3 != 0) rewardItem.paramList.Add((int)dropInfo.m_award.m_nParam3);
        rewardCtrl.Init();
        rewardCtrl.SetData(rewardItem);
        lblRewardTitle.text = DBRewardRuleManager.GetName(rewardItem);
        lblRewardNum.text = dropInfo.m_amount.ToString();
    }
}
