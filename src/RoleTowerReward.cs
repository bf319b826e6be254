/*
 * Keeps the client-side state of the tower ranking rewards as one shared object: a rank entry per
 * rank type, the player's weekly and current ranks, the group rank list, per-type claimed flags,
 * and a reward waiting to be shown. Setters store what they receive and then raise the matching
 * delegate, so UI code subscribes to the delegates and reads back through the getters. A reward
 * received through ExecSuccessCall stays readable through TryGetGSTAckGetTowerRankReward until
 * SetRewardPoped clears its flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleTowerRewardData
{
    public uint Rank;
    public uint userID;
    public string userName;
    public uint featRank;
    public uint level;
    public uint UserLevel;
    public uint LayerCount;
    public byte unCaptainPos;
    public uint unCaptainFirstCard;
    public uint unCaptainSecondCard;
    public uint unCaptainThirdCard;
    public uint firstPassGateID;
}

public class RankInfo
{
    public byte Type;
    public uint Rank;
}
public class RoleTowerRewardGroupData
{
    public byte type;
    public byte Tag;
    public List<RoleTowerRewardData> RankList = new List<RoleTowerRewardData>();
}

public class RoleTowerReward
{
    public enum RankType
    {
        eType_LastWeek = 0,
        eType_ThisWeek,
        eType_Total,
    }

    public delegate void ObjDelegate(RankInfo data);
    public delegate void RankRewardDelegate(GSTAckGetTowerRankReward data);
    public delegate void UintDelegate(uint data);
    public delegate void VoidDelegate();

    public RankRewardDelegate OnRewardCall;
    public ObjDelegate OnSuccess;
    public ObjDelegate OnChanged;
    public VoidDelegate OnBandChanged;
    public UintDelegate OnError;
    public UintDelegate OnTypeChanged;
    public UintDelegate OnGotStatusChaned;

    private Dictionary<byte, RankInfo> _dic = new Dictionary<byte, RankInfo>();
    private uint _myRank = 0;
    private uint _myCurrentRank = 0;
    private RoleTowerRewardGroupData _data = null;
    static RoleTowerReward m_Instance = null;
    private Dictionary<byte, bool> _gotStatus = new Dictionary<byte, bool>();
    private Dictionary<byte, RankInfo> _lastWeekRankDic = new Dictionary<byte, RankInfo>();

    private GSTAckGetTowerRankReward _tempReward;
    private bool _isRewardPop = false;


    /// <summary>
    /// Private, so Instance() is the only way in; when an instance already exists, the new object
    /// is dropped and never stored.
    /// </summary>
    private RoleTowerReward()
    {
        if (m_Instance != null)
        {
 	        return ;
        }
        m_Instance = this;
    }

    public static RoleTowerReward Instance()
    {
        if (m_Instance == null)
        {
            new RoleTowerReward();
        }
        return m_Instance;
    }

    /// <summary>
    /// Returns 0 for a type that SetData has never stored, so 0 also means "no rank".
    /// </summary>
    public uint GetRank(byte type)
    {
        if (_dic.ContainsKey(type))
        {
            return _dic[type].Rank;
        }
        return 0;
    }

    public void SetData(RankInfo data)
    {
        // Keyed by data.Type, so a later entry of the same type replaces the earlier one before
        // OnChanged fires.
        _dic[data.Type] = data;
        if (OnChanged != null)
        {
            OnChanged.Invoke(data);
        }
    }

    public bool IsEnableWeek()
    {
        // The month-card activity must exist before type 1 is checked at all.
        if (!DBActivitiesManager.Instance().IsActiveExists(ActivitiesWnd.ActivitiesWndStatus.eAWS_MonthCard))
        {
            return false;
        }
        return IsEnableGot(1);
    }

    /// <summary>
    /// A reward can only be claimed once a weekly rank above 0 has been set by SetMyRank; with rank
    /// 0 this is false even when nothing was claimed.
    /// </summary>
    public bool IsEnableGot(byte type)
    {
        if (_myRank > 0)
        {
            return !IsGot(type);
        }
        return false;
    }

    public void SetGotStatus(byte type, bool status)
    {
        _gotStatus[type] = status;
        if (OnGotStatusChaned != null)
        {
            // Passes 0, while SetMyRank passes 1 to the same delegate, so listeners can tell a
            // claim change from a rank change.
            OnGotStatusChaned.Invoke(0);
        }
    }

    public bool IsGot(byte type)
    {
        if (_gotStatus.ContainsKey(type))
        {
            return _gotStatus[type];
        }
        return false;
    }

    public void ExecSuccessCall(RankInfo data)
    {
        if (OnSuccess != null)
        {
            OnSuccess.Invoke(data);
        }
    }

    /// <summary>
    /// Stores the reward and raises the popup flag before notifying, so a listener that subscribes
    /// later can still fetch it.
    /// </summary>
    public void ExecSuccessCall(GSTAckGetTowerRankReward data)
    {
        Debuger.Log("ExecSuccessCall:" + data.unAwardGold );
        _tempReward = data;
        _isRewardPop = true;
        if (OnRewardCall != null)
        {
            Debuger.Log("ExecSuccessCall:" + "a" + data.unAwardGold );
            OnRewardCall.Invoke(data);
        }
    }

    public void ExecErrorCall(uint data)
    {
        if (OnError != null)
        {
            OnError.Invoke(data);
        }
    }

    public bool TryGetRankData(ref RoleTowerRewardGroupData data)
    {
        if (_data != null)
        {
            data = _data;
            return true;
        }
        return false;
    }

    public void SetRankData(RoleTowerRewardGroupData data, uint myCurrentRank)
    {
        _data = data;
        // A myCurrentRank of 0 keeps the previous value instead of overwriting it.
        if (myCurrentRank > 0)
        {
            _myCurrentRank = myCurrentRank;
        }
        if (OnBandChanged != null)
        {
            OnBandChanged.Invoke();
        }
        if (OnTypeChanged != null)
        {
            // Reads data.Tag, so data must not be null while OnTypeChanged is subscribed.
            OnTypeChanged.Invoke(data.Tag);
        }
    }

    public uint GetMyCurrentRank()
    {
        return _myCurrentRank;
    }

    public uint GetMyWeekRank()
    {
        return _myRank;
    }

    public void SetMyRank(uint data)
    {
        _myRank = data;
        if (OnGotStatusChaned != null)
        {
            OnGotStatusChaned.Invoke(1);
        }
    }


    public void SetRewardPoped()
    {
        // Only lowers the flag; the stored reward stays in place but
        // TryGetGSTAckGetTowerRankReward no longer returns it.
        _isRewardPop = false;
    }

    public bool IsEnableRewardPoped()
    {
        return _isRewardPop;
    }

    public bool TryGetGSTAckGetTowerRankReward(ref GSTAckGetTowerRankReward data)
    {
        if (_isRewardPop)
        {
            data = _tempReward;
            return true;
        }
        return false;
    }
}
