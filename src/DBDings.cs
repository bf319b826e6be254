/*
 * Keeps activity configuration in memory as plain data classes describing tiers, rank ranges and
 * reward lists, plus four lazily created singleton stores. Callers fill the stores with SetData
 * and query them later. DBCumulativeConsume and DBCumulativeReward keep one configuration per
 * activity id and find a row inside it by matching costparam1. DBCumulativeRecharge keeps a single
 * list searched by top, and DBDrawCardDataManager keeps one configuration per uint type. The
 * TryGet methods return false and leave the caller's ref argument untouched when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

#region 消费返还


/// <summary>
/// One tier of a group; lookups match a tier by costparam1 alone, so when two tiers share a
/// costparam1 only the earlier one is ever returned.
/// </summary>
public class DBCumulativeConsumeData
{
    public uint costparam1; //钻石累计多少
    public uint costparam2;//钻石最小扣除多少
    public uint costparam3; //钻石最大扣除多少
    public uint Times;//抽多少次可返
    public List<DBRewardRuleItemData> AwardList = new List<DBRewardRuleItemData>();
}

/// <summary>
/// All data for one activity, keyed in DBCumulativeConsume by actID; the initialised reference
/// fields mean a fresh instance holds no null members.
/// </summary>
public class DBCumulativeConsumeGroupData
{
    public int actID;
    public uint getdatatype;
    public byte ifdeduct;
    public DBActiBodyAttrConf Conf = new DBActiBodyAttrConf();
    public List<DBCumulativeConsumeData> AList = new List<DBCumulativeConsumeData>();

    public DBCumulativeComsumeRewardConf RewardData = new DBCumulativeComsumeRewardConf();
}

//消费总控数据
public class DBCumulativeConsume
{
    /// <summary>
    /// Set by the private constructor the first time it runs, and later constructions leave it
    /// pointing at that first instance.
    /// </summary>
    private static DBCumulativeConsume m_Instance;
    Dictionary<int, DBCumulativeConsumeGroupData> _dic = new Dictionary<int, DBCumulativeConsumeGroupData>();


    #region 初始化
    private DBCumulativeConsume()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    /// <summary>
    /// Creates the instance on the first call; the constructor stores itself in m_Instance, so the
    /// discarded new expression is enough.
    /// </summary>
    public static DBCumulativeConsume Instance()
    {
        if (m_Instance == null)
        {
            new DBCumulativeConsume();
        }

        return m_Instance;
    }

    #endregion

    public Dictionary<int, DBCumulativeConsumeGroupData> Dic { get { return _dic; } }

    /// <summary>
    /// Finds the group for actID, then returns the first tier whose costparam1 equals key. The
    /// group created here only fills the ref argument and is replaced when actID is present. For
    /// example, with tiers at costparam1 100, 300 and 600, key 300 returns the second tier and key
    /// 200 returns false.
    /// </summary>
    public bool TryGetData(int actID, uint key, ref DBCumulativeConsumeData data)
    {
        DBCumulativeConsumeGroupData groupData = new DBCumulativeConsumeGroupData();
        if (TryGetData(actID, ref groupData))
        {
            for (int i = 0; i < groupData.AList.Count; i++)
            {
                if (groupData.AList[i].costparam1 == key)
                {
                    data = groupData.AList[i];
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same first-match search on costparam1 as the loop in the public overload, but on a group the
    /// caller already holds.
    /// </summary>
    private bool _DBCumulativeConsumeGroupData(uint key, DBCumulativeConsumeGroupData groupData, ref DBCumulativeConsumeData data)
    {
        for (int i = 0; i < groupData.AList.Count; i++)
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
    /// Returns the stored group reference, so edits the caller makes to it change the stored
    /// configuration.
    /// </summary>
    public bool TryGetData(int actID, ref DBCumulativeConsumeGroupData data)
    {
        if (_dic.ContainsKey(actID))
        {
            data = _dic[actID];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds or overwrites by data.actID, so the last call for an id wins.
    /// </summary>
    public void SetData(DBCumulativeConsumeGroupData data)
    {
        _dic[data.actID] = data;
    }
}


public class DBCumulativeConsumeRankData
{
    public uint Rank;
    public string Name;
    public uint Money;
}
public class DBCumulativeConsumeRewardData
{
    public uint top;
    public uint bottom;
    public List<DBRewardRuleItemData> AwardLlist = new List<DBRewardRuleItemData>();
}

public class DBCumulativeComsumeRewardConf
{
    public uint scope;
    public uint resetTime;
    public byte Show;
    public List<DBDrawCardData> RankList = new List<DBDrawCardData>();
}

/// <summary>
/// Holds a single list of range entries rather than a per-activity dictionary.
/// </summary>
public class DBCumulativeRecharge
{


    public UIntDelegate OnChanged;
    private static DBCumulativeRecharge m_Instance;
    private List<DBDrawCardData> _list = new List<DBDrawCardData>();


    #region 初始化

    private DBCumulativeRecharge()
    {

        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    /// <summary>
    /// Empties the stored list in place; after SetData that list is the caller's own, which is
    /// emptied with it.
    /// </summary>
    public void Clear()
    {

        _list.Clear();
    }

    public static DBCumulativeRecharge Instance()
    {
        if (m_Instance == null)
        {
            new DBCumulativeRecharge();
        }

        return m_Instance;
    }

    #endregion
    /// <summary>
    /// Stores the given list reference without copying it, so later edits by the caller show
    /// through the lookups.
    /// </summary>
    public void SetData(List<DBDrawCardData> list)
    {
        _list = list;
    }
    /// <summary>
    /// Compares the uint field top with an int ID, which C# does as a long comparison, so a
    /// negative ID never matches. The first entry with a matching top is returned.
    /// </summary>
    public bool TryGetData(int ID, ref DBDrawCardData data)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].top == ID)
            {
                data = _list[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Always returns true and hands out the stored list itself.
    /// </summary>
    public bool TryGetList(ref List<DBDrawCardData> list)
    {
        list = _list;
        return true;
    }

    public delegate void UIntDelegate(uint errorCord, uint id);
}
#endregion

#region 累计充值

//档次条目
public class DBTotalAmountRowData
{
    public uint costparam1;//钻石累计多少
    public uint costparam2;//钻石最小多少
    public uint costparam3; // 钻石最大可多少
    public uint times; // 可抽多少？
    public List<DBRewardRuleItemData> AwardList = new List<DBRewardRuleItemData>();
}

// 活动数据
public class DBTotalAmountConfData
{
    public int actID;
    public uint getdatatype;
    public byte ifdeduct;
    public DBActiBodyAttrConf Conf = new DBActiBodyAttrConf();
    public List<DBTotalAmountRowData> AList = new List<DBTotalAmountRowData>();

    public DBCumulativeRechargeRewardConf RewardData = new DBCumulativeRechargeRewardConf();

}


//累计充值数据
public class DBCumulativeReward
{

    private static DBCumulativeReward m_Instance;

    /// <summary>
    /// One configuration per activity id, replaced whole by SetData.
    /// </summary>
    private Dictionary<int, DBTotalAmountConfData> _dic = new Dictionary<int, DBTotalAmountConfData>();

    #region 初始化
    private DBCumulativeReward()
    {

        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    public static DBCumulativeReward Instance()
    {
        if (m_Instance == null)
        {
            new DBCumulativeReward();
        }

        return m_Instance;
    }

    #endregion

    public Dictionary<int, DBTotalAmountConfData> Dic { get { return _dic; } }

    /// <summary>
    /// Same two-step lookup as in DBCumulativeConsume: first the group by actID, then the first row
    /// whose costparam1 equals key.
    /// </summary>
    public bool TryGetData(int actID,uint key,ref DBTotalAmountRowData data)
    {
        DBTotalAmountConfData confData = new DBTotalAmountConfData();
        if (TryGetData(actID, ref confData))
        {
            return _TryGetData(key, confData, ref data);
        }
        return false;
    }

    private bool _TryGetData(uint key, DBTotalAmountConfData confData, ref DBTotalAmountRowData data)
    {
        for (int i = 0; i < confData.AList.Count; i++)
        {
            if (confData.AList[i].costparam1 == key)
            {
                data = confData.AList[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Copies only the times field of the matched row, and times stays unchanged when either the
    /// activity or the row is missing.
    /// </summary>
    public bool TryGetTimes(int actID, uint key,ref uint times)
    {
        DBTotalAmountConfData confData = new DBTotalAmountConfData();
        if (TryGetData(actID, ref confData))
        {
            return _TryGetTimes(key, confData, ref times);
        }
        return false;
    }

    private bool _TryGetTimes(uint key, DBTotalAmountConfData confData, ref uint times)
    {
        for (int i = 0; i < confData.AList.Count; i++)
        {
            if (confData.AList[i].costparam1 == key)
            {
                times = confData.AList[i].times;
                return true;
            }
        }
        return false;
    }

    public bool TryGetData(int actID, ref DBTotalAmountConfData data)
    {
        if (_dic.ContainsKey(actID))
        {
            data = _dic[actID];
            return true;
        }
        return false;
    }

    /// <summary>
    /// The last call for an actID wins.
    /// </summary>
    public void SetData(DBTotalAmountConfData data)
    {
        _dic[data.actID] = data;
    }
}

public class DBCumulativeRechargeRankData
{
    public uint Rank;
    public string Name;
    public uint Money;
}
public class DBCumulativeRewardData
{
    public uint top;
    public uint bottom;
    public List<DBRewardRuleItemData> AwardLlist = new List<DBRewardRuleItemData>();
    public DBCumulativeRechargeRewardConf RewardData = new DBCumulativeRechargeRewardConf();
}

public class DBCumulativeRechargeRewardConf
{
    public uint scope;
    public uint resetTime;
    public byte Show;
    public List<DBDrawCardData> RankList = new List<DBDrawCardData>();
}
#endregion

#region 抽卡排行
public class DBDrawCardRankData
{
    public uint Rank;
    public string Name;
    public uint Times;
}
/// <summary>
/// top and bottom bound an entry, and DBCumulativeRecharge finds entries by top only.
/// </summary>
public class DBDrawCardData
{
    public uint top;
    public uint bottom;
    public List<DBRewardRuleItemData> AwardLlist = new List<DBRewardRuleItemData>();
}

public class DBSpecialPackageSingleRank
{
    public uint scope;
    public uint resetTime;
    public byte Show;
    public List<DBDrawCardData> RankList = new List<DBDrawCardData>();
}

public class DBSpecialPackageSingleConf
{
    public uint actType;
    public uint buycost;
    public uint earncion;
    public uint playerlevel;
    public uint show;
    public DBSpecialPackageSingleRank RewardsRule;
    public DBActiBodyAttrConf conf = new DBActiBodyAttrConf();
    public List<uint> ShowCardList = new List<uint>();
}
//单抽积分活动
public class DBDrawCardDataManager
{
    private static DBDrawCardDataManager m_Instance;
    /// <summary>
    /// Holds whichever configuration was passed to SetData most recently, regardless of its type
    /// key.
    /// </summary>
    private DBSpecialPackageSingleConf _data;

    private Dictionary<uint, DBSpecialPackageSingleConf> _dic = new Dictionary<uint, DBSpecialPackageSingleConf>();

    #region 初始化
    private DBDrawCardDataManager()
    {

        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    public static DBDrawCardDataManager Instance()
    {
        if (m_Instance == null)
        {
            new DBDrawCardDataManager();
        }

        return m_Instance;
    }

    #endregion


    public bool TryGetData(uint type, ref DBSpecialPackageSingleConf data)
    {
        if (_dic.ContainsKey(type))
        {
            data = _dic[type];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Updates both the per-type dictionary and the latest-value field in one call, and a repeated
    /// type replaces the earlier entry.
    /// </summary>
    public void SetData(uint type, DBSpecialPackageSingleConf data)
    {
        _data = data;
        _dic[type] = data;
    }
}

#endregion

#region 梦境冲击
/// <summary>
/// One row per ID, with the difficulty-specific values given as Easy, Normal and Hard triples of
/// Add, Score and Star.
/// </summary>
public class DreamLandDbData
{
    public int ID;

    public int EventType;

    public int Gold;

    public int DLCoin;

    public int LootsID;

    public int TeamType1;

    public int TeamType2;

    public int Tupo;

    public int Degree;

    public double EasyAdd;

    public double NormalAdd;

    public double HardAdd;

    public int EasyScore;

    public int NormalScore;

    public int HardScore;

    public int EasyStar;

    public int NormalStar;

    public int HardStar;
}

/// <summary>
/// Pairs a top and bottom bound with a reward rule id and an item list that starts empty.
/// </summary>
public class DreamlandRankRewardData
{
    public int top;
    public int bottom;
    public int rewardruleid;
    public List<DBRewardRuleItemData> RewardsList = new List<DBRewardRuleItemData>();
}
#endregion
