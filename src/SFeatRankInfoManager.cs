/*
 * Holds feat ranking state for the UI: the rank list, the player's rank and current rank, chart
 * ids for today and yesterday, a rank flag and whether yesterday's rank reward was taken. Incoming
 * handlers write these fields and fire the matching delegate. Properties and TryList expose the
 * values, and IsEnabledGot combines rank and reward flag. One lazily created shared instance holds
 * everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FeatRankItemData
{
    public int ItemID;
    public string Name;

    public FeatRankItemData()
    {

    }
}
/// <summary>
/// One ranking row. locationCard starts as an empty list, so a newly built row never has it null.
/// </summary>
public class SFeatRankInfo
{
    public uint userID;

    public string userName;

    public uint featRank;

    public byte level;

    public uint teamLevel;

    public uint feat;

    public uint firstPassGateID;

    public List<Card> locationCard = new List<Card>();

    public SFeatRankInfo()
    {

    }

}


public class SFeatRankInfoManager
{
    public delegate void VoidDelegate();
    public delegate void UInt16Delegate(UInt16 data);
    public delegate void UIntDelegate(uint data);
    public VoidDelegate OnInited;
    public UInt16Delegate OnGotReward;
    public UInt16Delegate OnChartChanged;
    public UIntDelegate OnBuyCallBack;

    public UIntDelegate OnRankChanged;
    public UIntDelegate OnCurrRankChanged;

    private static SFeatRankInfoManager m_Instance = null;

    uint _rank = 0;
    bool _gotFeatRankRewardFlag = false;
    byte _rankFlag;
    uint _currentRank;
    byte _charID = 0;
    byte _yesterdayCharID = 0;
    List<SFeatRankInfo> _list = new List<SFeatRankInfo>();
    private SFeatRankInfoManager()
    {
        if (m_Instance != null)
        {
            return;
        }

        m_Instance = this;
    }

    public static SFeatRankInfoManager Instance()
    {
        if (m_Instance == null)
        {
            new SFeatRankInfoManager();
        }
        return m_Instance;
    }

   /// <summary>
   /// Always returns true and hands out the live internal list, not a copy.
   /// </summary>
   public bool TryList(ref List<SFeatRankInfo> list)
    {
        list = _list;
        return true;
    }

	public void OnList(byte charid, byte rankFlag, List<SFeatRankInfo> list)
    {
		_charID = charid;	
		_rankFlag = rankFlag;
        // Clearing before the swap empties the list object previously handed out by TryList, since
        // that is the same object.
        _list.Clear();
        _list = list;
        if (OnInited != null)
        {
            OnInited();
        }
    }
	public void SetRankFlag()
    {
    }
    /// <summary>
    /// An errorid of 0 marks the reward as taken. Every id goes on to OnGotReward cut to 16 bits,
    /// so 70000 would arrive as 4464.
    /// </summary>
    public void OnError(int errorid)
    {
        if (errorid == 0)
        {
            _gotFeatRankRewardFlag = true;
        }
        if (OnGotReward != null)
        {
            OnGotReward((UInt16)errorid);
        }
    }

    public void SetRank(uint rank)
    {
        _rank = rank;
        if (OnRankChanged != null)
        {
            OnRankChanged(rank);
        }
    }

    public void SetBuyStatus(uint status)
    {
        if (OnBuyCallBack != null)
        {
            OnBuyCallBack(status);
        }
    }

    public void SetChartID(uint data)
    {
        // Only the low byte is kept: 300 becomes 44.
        _charID = (byte)data;
        if (OnChartChanged != null)
        {
            OnChartChanged(_charID);
        }
    }

	public void SetCurrentRank(uint currentRank)
    {
		_currentRank = currentRank;
        if (OnCurrRankChanged != null)
        {
            OnCurrRankChanged(_currentRank);
        }
    }

    /// <summary>
    /// A gotFeatRankRewardFlag of 1 marks the reward as taken; any other value clears it.
    /// </summary>
    public void NtyFeatRankRewardYesterday(byte charid, uint rank, byte gotFeatRankRewardFlag)
    {
        _rank = rank;
        _gotFeatRankRewardFlag = gotFeatRankRewardFlag == 1;
        _yesterdayCharID = charid;

        if (OnRankChanged != null)
        {
            OnRankChanged(rank);
        }
    }

	public byte RankFlag
    {
        get
        {
            return _rankFlag;
        }
    }

    public byte CharID
    {
        get
        {
            return _charID;
        }
    }

    public uint Rank
    {
        get
        {
            return _rank;
        }
    }

    public uint CurrRank
    {
        get
        {
            return _currentRank;
        }
    }

    /// <summary>
    /// Rank 3 with the reward not taken gives true; rank 0 or a taken reward gives false.
    /// </summary>
    public bool IsEnabledGot()
    {
        return _rank > 0 && _gotFeatRankRewardFlag == false;
    }

    public byte YesterdayCharID
    {
        get
        {
            return _yesterdayCharID;
        }
    }
}
