/*
 * Keeps card configurations by card ID in a lazily created singleton, and answers for the main
 * role whether a week or month card is active, how long it has left and whether its rewards have
 * expired. MonthCardManager reads the role's flag and start time for a card type, looks up that
 * type's day count in DBMonthCard, and compares a day base plus duration with
 * GlobalSetting.UServerTime. Types 1 and 2 feed IsEnable, and type 3 feeds the super week checks.
 * SetData must fill the table first; an unconfigured card reads as no time left.
 */
using System.Collections.Generic;
using UnityEngine;

public class DBMonthCardItemData
{
    public byte ID;
    public uint Cost;
    /// <summary>
    /// Card length in days, used both for the total period and for the card-level IsExpire.
    /// </summary>
    public byte Day;
    public uint FisrtDays = 0;
    public List<DBMonthCardRewardItemData> AwardList = new List<DBMonthCardRewardItemData>();
}

public class DBMonthCardRewardItemData
{
    public byte rewardType;
    /// <summary>
    /// Days a reward stays claimable from the card's day base; 0 means _IsExpire never reports it
    /// expired.
    /// </summary>
    public uint Day;
    public List<DBRewardRuleItemData> AwardList = new List<DBRewardRuleItemData>();
}

// 月卡数据结构
public class DBMonthCardData
{
    public byte ID;
    public string title;
    public List<DBMonthCardRewardItemData> ItemList = new List<DBMonthCardRewardItemData>();
}

// 月卡配置表
public class DBMonthCard
{
    /// <summary>
    /// Set by the first constructor call; later constructions leave it on the first instance.
    /// </summary>
    private static DBMonthCard m_Instance = null;
    private Dictionary<byte, DBMonthCardItemData> _dic = new Dictionary<byte, DBMonthCardItemData>();

    private DBMonthCard()
    {
        if (m_Instance != null)
        {
            return;
        }
        m_Instance = this;
    }

    /// <summary>
    /// The constructor stores itself in m_Instance, which is why the new object isn't assigned
    /// here.
    /// </summary>
    public static DBMonthCard Instance()
    {
        if (m_Instance == null)
        {
            new DBMonthCard();
        }
        return m_Instance;
    }

    /// <summary>
    /// On a miss, data is left as passed and false is returned, so callers test the result rather
    /// than data.
    /// </summary>
    public bool TryGetData(byte id, ref DBMonthCardItemData data)
    {
        if (_dic.ContainsKey(id))
        {
            data = _dic[id];
            return true;
        }
        return false;
    }

    public void SetData(DBMonthCardItemData data)
    {
        // Overwrites any entry with the same ID, so the last SetData for a card wins.
        _dic[data.ID] = data;
    }
}

// 月卡管理类
public class MonthCardManager
{
    // 是否开启
    public static bool IsEnable()
    {
        if (_IsEnable(1))
        {
            return true;
        }
        if (_IsEnable(2))
        {
            return true;
        }
        return false;
    }

    // 月卡是否开启
    private static bool _IsEnable(byte cardType)
    {
        // Requires the flag to be exactly 1, time remaining, and a reward passing _IsTimeEnable.
        // IsValid, by contrast, accepts any nonzero flag and ignores rewards.
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == 1)
        {
            uint fromSeconds = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            if (GetSecodes(cardType, fromSeconds) > 0 && _IsTimeEnable(cardType, fromSeconds))
            {
                return true;
            }
        }
        return false;
    }

    // 超值周卡是否开启
    public static bool IsEnableSuperWeek()
    {
        if (_IsEnable(3))
        {
            return true;
        }
        return false;
    }

    private static bool _IsWeekMonthCardVIP(byte type)
    {
        // A nonzero flag passes here, then IsValid repeats the flag check and also requires
        // remaining time.
        if (GameApp.GetMainRole().GetMonthCardVIP(type) == 0)
        {
            return false;
        }
        return IsValid(type);
    }

    // 周卡期间
    public static bool IsWeekVIP()
    {
        return _IsWeekMonthCardVIP(1);
    }

    // 月卡期间
    public static bool IsMonthVIP()
    {
        return _IsWeekMonthCardVIP(2);
    }

    // 超值周卡期间
    public static bool IsSuperWeekVIP()
    {
        return _IsWeekMonthCardVIP(3);
    }

    // cardType 周卡or月卡是否在有效时间
    public static bool IsValid(byte type)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(type) == 0)
        {
            return false;
        }
        uint fromSeconds = GameApp.GetMainRole().GetMonthCardVIPTime(type);
        if (GetSecodes(type, fromSeconds) > 0)
        {
            return true;
        }
        return false;
    }

    private static bool _IsTimeEnable(byte cardType, uint fromseconds)
    {
        // A fresh object is passed only to satisfy ref; it is replaced on a hit.
        DBMonthCardItemData data = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData(cardType, ref data))
        {
            return _IsTimeEnable(data, fromseconds);
        }
        return false;
    }

    private static bool _IsTimeEnable(DBMonthCardItemData data, uint fromseconds)
    {
        // True at the first reward that is not type 2, is enabled by RoleMonthCard for this card,
        // and either has Day 0 or is still inside its Day window. If none qualify, the card counts
        // as inactive.
        for (int i = 0; i < data.AwardList.Count; i++)
        {
            if (data.AwardList[i].rewardType == 2)
            {
                continue;
            }

            if (RoleMonthCard.Instance().IsCardRewardEnable(data.ID, data.AwardList[i].rewardType))
            {
                if (data.AwardList[i].Day > 0 && !IsExpire(data.AwardList[i], fromseconds))
                {
                    return true;
                }
                else if (data.AwardList[i].Day == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // 周卡or月卡的<可领取奖励>是否过期
    public static bool IsExpire(uint Day, uint fromSeconds)
    {
        return _IsExpire(Day, fromSeconds);
    }
    public static bool IsExpire(DBMonthCardRewardItemData data, uint fromSeconds)
    {
        return _IsExpire(data.Day, fromSeconds);
    }
    public static bool IsExpire(byte cardType, uint fromSecodes)
    {
        DBMonthCardItemData data = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData(cardType, ref data))
        {
            return _IsExpire(data.Day, fromSecodes);
        }
        // An unconfigured card type reports as not expired.
        return false;
    }
    private static bool _IsExpire(uint Day, uint fromSeconds)
    {
        // The deadline is the day base from CommonFunc.GetDayBegin2 plus Day days. With base T and
        // Day 7, expiry starts once server time reaches T + 7 * ONE_DAY_SECONDS.
        uint toSeconds = GlobalSetting.UServerTime;
        uint toTime = CommonFunc.GetDayBegin2(fromSeconds);
        uint scope = toTime;
        if (Day > 0)
        {
            uint delta_Time = GameDefine_Globe.ONE_DAY_SECONDS * Day;
            scope = scope + delta_Time;

            return scope <= toSeconds;
        }
        else
        {
            return false;
        }

    }

    // 周卡or月卡的结束时刻
    public static uint GetEndTimePoint(byte cardType, uint fromSeconds)
    {
        // End point is the same day base plus the card's full period; 0 when the card is
        // unconfigured or its Day is 0.
        uint toTime = CommonFunc.GetDayBegin2(fromSeconds);
        uint Period = _GetPeriod(cardType);
        if (Period > 0)
        {
            toTime += Period;
            return toTime;
        }
        return 0;
    }

    // 周卡or月卡的总持续时间
    private static uint _GetPeriod(byte cardType)
    {
        uint Period = 0;
        DBMonthCardItemData data = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData(cardType, ref data))
        {
            // Day is a byte, so the product is at most 255 * 86,400 = 22,032,000 and fits; for
            // example, Day 30 gives 2,592,000 seconds.
            Period = (uint)(data.Day * 24 * 60 * 60);
        }
        return Period;
    }

    // 周卡or月卡从开启到现在-剩余时间(返回0表示剩余时间为0)
    public static uint GetSecodes(byte cardType, uint fromSeconds)
    {
        int delta_time = (int)GlobalSetting.UServerTime;
        uint toTime = GetEndTimePoint(cardType, fromSeconds);
        uint Period = _GetPeriod(cardType);
        // uint minus int is computed in long and then cast to int, so an end point already passed
        // gives a negative value that is clamped to 0. For example, an end at base + 2,592,000
        // with now at base + 2,000,000 leaves 592,000 seconds.
        delta_time = (int)(toTime - delta_time);
        if (delta_time < 0)
        {
            delta_time = 0;
        }
        else if (Period > 0 && delta_time > Period)
        {
            // More than a full period left means the day base is later than server time, and that
            // case also reports 0.
            return 0;
        }
        return (uint)delta_time;
    }

    // 获取周卡or月卡剩余时间(秒)
    private static uint _GetTime(byte cardType)
    {
        // Remaining seconds for the main role, or 0 unless its flag for cardType is exactly 1.
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == 1)
        {
            uint fromSeconds = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            return GetSecodes(cardType, fromSeconds);
        }
        return 0;
    }

    public bool IsExpire(byte cardType, byte rewardType)
    {
        return false;
    }
}
