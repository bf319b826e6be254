/*
 * Holds draw-card data per numeric type for the UI: a time value, a rank list and a list of
 * recently drawn cards, each in its own dictionary keyed by type, all on one lazily created shared
 * instance. Setters overwrite the entry for a type, and the time and rank setters notify
 * subscribers. Clear empties all three dictionaries without any notification.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One recently drawn card entry: the card id and a display name.
/// </summary>
public class RoleDrawCardRewardData
{
    public uint CardID;
    public string Name;

    public RoleDrawCardRewardData()
    { }
}
public class RoleDrawCardData
{
    public delegate void UIntDelegate(uint id);

    public UIntDelegate OnTimeChange;
    public UIntDelegate OnCallBack;
    public UIntDelegate OnChanged;
    public UIntDelegate OnGotCard; //抽到当前类型的卡牌
    private static RoleDrawCardData m_Instance;

    private Dictionary<uint, uint> _dicTime = new Dictionary<uint, uint>();
    private Dictionary<uint, List<DBDrawCardRankData>> _dic = new Dictionary<uint, List<DBDrawCardRankData>>();
    private Dictionary<uint, List<RoleDrawCardRewardData>> _recentdic = new Dictionary<uint, List<RoleDrawCardRewardData>>();
    private RoleDrawCardData()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    /// <summary>
    /// An unknown type reads as 0, so a stored time of 0 looks the same as an unset one.
    /// </summary>
    public uint GetTime(uint type)
    {
        if (_dicTime.ContainsKey(type))
        {
            return _dicTime[type];
        }
        return 0;
    }

    /// <summary>
    /// actID is not used; subscribers get only the card id.
    /// </summary>
    public void ExecGotMSG(uint actID, uint cardid)
    {
        if (OnGotCard != null)
        {
            OnGotCard(cardid);
        }
    }

    public void ExecCallBack(uint status)
    {
        if (OnCallBack != null)
        {
            OnCallBack(status);
        }
    }

    public void Clear()
    {
        _dic.Clear();
        _dicTime.Clear();
        _recentdic.Clear();
    }

    /// <summary>
    /// Subscribers receive the new time, not the type it belongs to.
    /// </summary>
    public void SetTime(uint type, uint time)
    {
        _dicTime[type] = time;
        if (OnTimeChange != null)
        {
            OnTimeChange(time);
        }
    }

    public static RoleDrawCardData Instance()
    {
        if (m_Instance == null)
        {
            new RoleDrawCardData();
        }
        return m_Instance;
    }

    public bool TryGetData(uint type, ref List<DBDrawCardRankData> data)
    {
        if (_dic.ContainsKey(type))
        {
            data = _dic[type];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps the caller's list object itself and signals OnChanged with a fixed argument of 0.
    /// </summary>
    public void SetData(uint type, List<DBDrawCardRankData> data)
    {
        _dic[type] = data;

        if (OnChanged != null)
        {
            OnChanged(0);
        }
    }

    public void SetRecentDrawed(uint type, List<RoleDrawCardRewardData> data)
    {
        _recentdic[type] = data;
    }

    /// <summary>
    /// The overload is chosen by the list type: this one reads the recent-draw dictionary, the
    /// other reads rank data. data is left unchanged when the type is missing.
    /// </summary>
    public bool TryGetData(uint type, ref List<RoleDrawCardRewardData> data)
    {
        if (_recentdic.ContainsKey(type))
        {
            data = _recentdic[type];
            return true;
        }
        return false;
    }
}
