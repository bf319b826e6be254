/*
 * Tracks, per activity ID, the role's recharge amount and how many times each reward threshold has
 * been claimed, in a lazily created singleton. SetRechargeAmount and SetData create a group on
 * first use, then overwrite its amount or its threshold map. IncValue adds one claim, then raises
 * OnChanged and OnSuccess in that order. GetRechargeAmount and GetTimes return 0 for unknown
 * activities or thresholds. IsEnable instead checks the stored count against the times configured
 * in DBCumulativeReward.
 */
using System.Collections.Generic;
public class RoleCumulateiveRewardStatusDataGroup
{
	public int actID;
	public uint rechargeAmount;
	/// <summary>
	/// Maps a threshold key to the number of claims made at it.
	/// </summary>
	public Dictionary<uint, uint> dic = new Dictionary<uint, uint>(); 
}

public class RoleCumulativeReward
{
	public delegate void UIntDelegate(uint id);
	public UIntDelegate OnRechargeAmountChanged;
	public UIntDelegate OnCallBack;
	public UIntDelegate OnChanged;
	public UIntDelegate OnSuccess;
	private static RoleCumulativeReward m_Instance;
	private Dictionary<int, RoleCumulateiveRewardStatusDataGroup> _rechargeAmountDic = new Dictionary<int, RoleCumulateiveRewardStatusDataGroup>();

	private RoleCumulativeReward()
	{
		if (m_Instance != null)
			return;
		m_Instance = this;
	}
	public uint GetRechargeAmount(int actID)
	{
		if (_rechargeAmountDic.ContainsKey(actID))
			return _rechargeAmountDic[actID].rechargeAmount;
		return 0;
	}

	/// <summary>
	/// actID is not used. Only the status reaches listeners.
	/// </summary>
	public void ExecCallBack(int actID, uint status)
	{
		if (OnCallBack != null)
		{
			OnCallBack(status);
		}
	}

	public void Clear()
	{
		_rechargeAmountDic.Clear();
	}

	/// <summary>
	/// type is the activity ID. Listeners receive the new amount, not the ID.
	/// </summary>
	public void SetRechargeAmount(int type, uint num)
	{
		if (!_rechargeAmountDic.ContainsKey(type))
		{
			RoleCumulateiveRewardStatusDataGroup data = new RoleCumulateiveRewardStatusDataGroup();

			data.actID = type;

			data.rechargeAmount = num;

			_rechargeAmountDic[type] = data;
		}
		else
		{
			_rechargeAmountDic[type].rechargeAmount = num;
		}
		if (OnRechargeAmountChanged != null)
		{
			OnRechargeAmountChanged(num);
		}
	}

	public static RoleCumulativeReward Instance()
	{
		if (m_Instance == null)
			new RoleCumulativeReward();
		return m_Instance;
	}

	public uint GetTimes(int actID, uint key)
	{
		return _GetTimes(actID, key);
	}

	private uint _GetTimes(int actID, uint key)
	{
		if (!_rechargeAmountDic.ContainsKey(actID))
		{
			return 0;
		}

		return _GetTimes(_rechargeAmountDic[actID], key);

	}


	private uint _GetTimes(RoleCumulateiveRewardStatusDataGroup data , uint key)
	{
		

		if (data.dic.ContainsKey(key))
		{
			return data.dic[key];
		}

		return 0;
	}

	private bool _IsTimesEnable(int actID, uint key)
	{
		uint times = 0;

		// A threshold with no configured times is never enabled. An activity or threshold with no
		// record is enabled. For example, times 2 with a count of 1 is enabled, and with a count
		// of 2 it is not.
		if (DBCumulativeReward.Instance().TryGetTimes(actID, key, ref times))
		{
			if (!_rechargeAmountDic.ContainsKey(actID))
			{
				return true;
			}
			else
			{
				if (_rechargeAmountDic[actID].dic.ContainsKey(key))
				{
					return _rechargeAmountDic[actID].dic[key] < times;
				}
				return true;
			}

		}

		return false;
	}

	private bool _IsTimeEnable()
	{
		return false;
	}

	public bool IsEnable(int actID, uint key)
	{
		return _IsTimesEnable(actID, key);
	}

	/// <summary>
	/// Keeps the caller's dictionary itself, so IncValue later changes it. A group created here
	/// leaves actID and rechargeAmount at their defaults.
	/// </summary>
	public void SetData(int actID, Dictionary<uint, uint> dic)
	{
		if(!_rechargeAmountDic.ContainsKey(actID))
		{
			RoleCumulateiveRewardStatusDataGroup data = new RoleCumulateiveRewardStatusDataGroup();
			data.dic = dic;
			_rechargeAmountDic[actID] = data;
		}
		else
		{
			_rechargeAmountDic[actID].dic = dic;
		}

		
	}

	/// <summary>
	/// The first claim at a threshold stores 1, and later claims add one. For example, count 1
	/// becomes 2.
	/// </summary>
	public void IncValue(int actID, uint key)
	{
		if (!_rechargeAmountDic.ContainsKey(actID))
		{
			RoleCumulateiveRewardStatusDataGroup data = new RoleCumulateiveRewardStatusDataGroup();
			data.dic[key] = 1;
			_rechargeAmountDic[actID] = data;
		}
		else
		{
			if (!_rechargeAmountDic[actID].dic.ContainsKey(key))
			{
				_rechargeAmountDic[actID].dic[key] = 1;
			}
			else
			{
				_rechargeAmountDic[actID].dic[key]++;
			}
		}

		if (OnChanged != null)
		{
			OnChanged(key);
		}

		if (OnSuccess != null)
		{
			OnSuccess(key);
		}
		
	}

}
