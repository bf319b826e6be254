/*
 * Holds recharge-activity configuration grouped by activity ID, behind a singleton created on
 * first use. SetData stores whole groups. They are read back either whole or by the costparam1
 * value of one entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class DBSingleRechargeData
{
    /// <summary>
    /// 【默认值2】消耗参数1(消耗货币的数量！！)
    /// </summary>
    public uint costparam1;
    /// <summary>
    /// 【默认值2】消耗参数2
    /// </summary>
    public uint costparam2;
    /// <summary>
    /// 【默认值2】消耗参数3
    /// </summary>
    public uint costparam3;
    /// <summary>
    /// 可领取次数
    /// </summary>
    public uint Times;
    /// <summary>
    /// 奖励列表
    /// </summary>
    public List<DBRewardRuleItemData> AwardList = new List<DBRewardRuleItemData>();
}

public class DBSingleRechargeGroupData
{
    /// <summary>
    /// 【默认值1】活动表ID
    /// </summary>
    public int actID;
    /// <summary>
    /// 【默认值0】获取数据的类型：0表示累计充值，1表示单笔充值
    /// </summary>
    public uint getdatatype;
    /// <summary>
    /// 【默认值0】获取数据的方式：1表示资源消耗平台。0表示累计消耗平台,消耗平台各服之间是独立的
    /// </summary>
    public byte ifdeduct;
    /// <summary>
    /// 从表_活动表_身体属性获取的配置信息
    /// </summary>
    public DBActiBodyAttrConf Conf = new DBActiBodyAttrConf();
    /// <summary>
    /// 数据列表
    /// </summary>
    public List<DBSingleRechargeData> AList = new List<DBSingleRechargeData>();
}

public class DBSingleRecharge
{
    /// <summary>
    /// Set by the private constructor the first time it runs. Instance creates it on demand.
    /// </summary>
    static DBSingleRecharge m_Instance;
    /// <summary>
    /// key:ActiID
    /// </summary>
    public Dictionary<int, DBSingleRechargeGroupData> Dic = new Dictionary<int, DBSingleRechargeGroupData>();
    /// <summary>
    /// key:ActiID
    /// </summary>
    Dictionary<int, DBSingleRechargeGroupData> _dic = new Dictionary<int, DBSingleRechargeGroupData>();

    DBSingleRecharge()
    {
        if (m_Instance != null)
            return;

        m_Instance = this;
    }

    public static DBSingleRecharge Instance()
    {
        if (m_Instance == null)
            new DBSingleRecharge();

        return m_Instance;
    }

    /// <summary>
    /// Fetches the group for actID through the group overload, which reads _dic. It then returns
    /// the first entry whose costparam1 equals key. For example, a group with entries at costparam1
    /// 6 and 30, searched with key 30, yields the second entry. On false, data keeps the value the
    /// caller passed in.
    /// </summary>
    public bool TryGetData(int actID, uint key, ref DBSingleRechargeData data)
    {
        DBSingleRechargeGroupData gdata = new DBSingleRechargeGroupData();
        if (TryGetData(actID, ref gdata))
        {
            for (int i = 0; i < gdata.AList.Count; i ++)
            {
                if (gdata.AList[i].costparam1 == key)
                {
                    data = gdata.AList[i];
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Does the same scan as the two-key TryGetData, but over a group the caller already holds.
    /// </summary>
    bool _TryGetData(uint key, DBSingleRechargeGroupData groupData, ref DBSingleRechargeData data)
    {
        for (int i = 0; i < groupData.AList.Count; i ++)
        {
            if (groupData.AList[i].costparam1 == key)
            {
                data = groupData.AList[i];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reads only _dic, the map that SetData fills. When actID is missing, data is left unchanged.
    /// </summary>
    public bool TryGetData(int actID, ref DBSingleRechargeGroupData data)
    {
        if (_dic.ContainsKey(actID))
        {
            data = _dic[actID];
            return true;
        }

        return false;
    }
    /// <summary>
    /// Replaces any group already stored under the same actID. A null argument throws
    /// NullReferenceException.
    /// </summary>
    public void SetData(DBSingleRechargeGroupData data)
    {
        _dic[data.actID] = data;
    }
}
