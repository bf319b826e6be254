/*
 * Plain holders pairing an ID and VIP value with reward-rule items; the second adds a day count
 * and a reward list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonthQianDaoData
{
    public uint ID;
    public uint vip;
    public DBRewardRuleItemData AwardData;
}

public class LeiJiQianDaoData
{
    public uint ID;
    public uint vip;
    public uint day;
    public List<DBRewardRuleItemData> LeiAward = new List<DBRewardRuleItemData>();
}
