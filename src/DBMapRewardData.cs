/*
 * Data holders for gate rewards, where each DBGateAwardData holds one reward entry with its items.
 * DBMapRewardData keeps static collections that the whole program shares.
 */
using System.Collections.Generic;

public class DBGateAwardData
{
    public DBGateAwardData() { }

    public uint id;//奖励唯一id
    public uint type;//奖励类型
    public uint gateid;//关卡id
    public uint starNum;//星级
    public List<DBRewardRuleItemData> awardList = new List<DBRewardRuleItemData>();
}

public class DBMapRewardData
{
    public DBMapRewardData()
    {
    }
    public static Dictionary<int,DBGateAwardData> newGateRewardDic = new Dictionary<int, DBGateAwardData>();
    /// <summary>
    /// 已领取的关卡奖励
    /// </summary>
    public static List<int> mapRewardAlreadyGetDic = new List<int>();
}
