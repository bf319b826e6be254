/*
 * Stores progressive draw-card state per activity type in one shared instance, using three maps:
 * remaining draw counts, ranked reward lists and recently drawn cards. SetTime and _Inc change
 * counts and fire OnTimeChange with the new count. SetData replaces a reward list and fires
 * OnChanged with 0, while SetRecentDrawed stores without notifying. The two TryGetData overloads
 * differ only in the list type of their ref argument.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class RoleProgressiveDrawCardRewardData
{
    public uint CardID; public string Name;
}

/// <summary>
/// 积累抽卡（次数抽卡)
/// </summary>
public class RoleProgressiveDrawCardData
{
    public delegate void UIntDelegate(uint id);
    private static RoleProgressiveDrawCardData m_Instance;

    private Dictionary<uint, uint> _dicTime = new Dictionary<uint, uint>();
    private Dictionary<uint, List<DBProgressiveDrawCardRankData>> _dic = new Dictionary<uint, List<DBProgressiveDrawCardRankData>>();
    private Dictionary<uint, List<RoleProgressiveDrawCardRewardData>> _recentdic = new Dictionary<uint, List<RoleProgressiveDrawCardRewardData>>();
    private RoleProgressiveDrawCardData()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }


    public RoleProgressiveDrawCardData.UIntDelegate OnTimeChange;
    public RoleProgressiveDrawCardData.UIntDelegate OnCallBack;
    public RoleProgressiveDrawCardData.UIntDelegate OnChanged;
    public RoleProgressiveDrawCardData.UIntDelegate OnGotCard;
    /// <summary>
    /// 得到当前剩余可抽次数
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public uint GetTime(uint type)
    {
        // Types never set read as 0.
        if (_dicTime.ContainsKey(type)) return _dicTime[type];
        return 0;
    }

    public void ExecGotMSG(int actID, uint cardid)
    {
        // actID is not used; only the card ID reaches OnGotCard.
        if (OnGotCard != null) OnGotCard(cardid);
    }


    public void ExecCallBack(uint status)
    {
        if (this.OnCallBack != null) this.OnCallBack(status);
    }

    public void Clear()
    {
        _dic.Clear();
        _dicTime.Clear();
        _recentdic.Clear();
    }

    public void SetTime(uint type, uint time)
    {
        _dicTime[type] = time;
        // OnTimeChange receives the count, not the type.
        if (OnTimeChange != null) OnTimeChange(time);
    }

    public static RoleProgressiveDrawCardData Instance()
    {
        if (m_Instance == null) new RoleProgressiveDrawCardData();
        return m_Instance;
    }

    /// <summary>
    /// 返回奖励列表
    /// </summary>
    /// <param name="type"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool TryGetData(uint type, ref List<DBProgressiveDrawCardRankData> data)
    {
        if (_dic.ContainsKey(type))
        {
            data = _dic[type];
            return true;
        }
        return false;
    }

    /// <summary>
    ///奖励次数
    /// </summary>
    /// <param name="type"></param>
    private void _Inc(uint type)
    {
        // A missing type starts at 1, otherwise one is added: a count of 4 becomes 5, and 5 is
        // passed to OnTimeChange.
        uint time = 1;
        if (!_dicTime.ContainsKey(type))
        {
            _dicTime[type] = time;
        }
        else
        {
            time = (uint)_dicTime[type] + 1;
            _dicTime[type] = time;

        }
        if (OnTimeChange != null) OnTimeChange(time);
    }

    public void SetData(uint type, List<DBProgressiveDrawCardRankData> data)
    {
        // The list is stored by reference and replaces any earlier list for the type.
        _dic[type] = data;
        if (OnChanged != null) OnChanged(0);
    }


    public void SetRecentDrawed(uint type, List<RoleProgressiveDrawCardRewardData> data)
    {
        // No event fires here, so readers see the update only through TryGetData.
        _recentdic[type] = data;
    }

    public bool TryGetData(uint type, ref List<RoleProgressiveDrawCardRewardData> data)
    {
        if (_recentdic.ContainsKey(type))
        {
            data = _recentdic[type];
            return true;
        }
        return false;
    }
}
