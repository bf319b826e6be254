/*
 * Caches recharge-rank rows per activity ID in a lazily created singleton. SetRankData creates a
 * group the first time an activity ID appears, replaces its list and raises OnChanged with 0.
 * TryGetRankData hands back that stored list, or returns false when the activity has no data.
 * Clear drops every group.
 */
using System.Collections.Generic;
public class RoleCumulativeRechargeRank
{
	public delegate void UIntDelegate(uint id);
	public UIntDelegate OnTimeChange;
	public UIntDelegate OnCallBack;
	public UIntDelegate OnChanged;
	public UIntDelegate OnGotCard;
	private static RoleCumulativeRechargeRank m_Instance;
	private Dictionary<int, DBCumulativeRechargeRankGroupData> _dic = new Dictionary<int, DBCumulativeRechargeRankGroupData>();

	private RoleCumulativeRechargeRank()
	{
		if (m_Instance != null)
			return;
		m_Instance = this;
	}

	public static RoleCumulativeRechargeRank Instance()
	{
		if (m_Instance == null)
			new RoleCumulativeRechargeRank();
		return m_Instance;
	}

	public void Clear()
	{
		_dic.Clear();
	}

	public void SetRankData(int actID, List<DBCumulativeRechargeRankData> data)
	{
		if (!_dic.ContainsKey(actID))
		{
			DBCumulativeRechargeRankGroupData group = new DBCumulativeRechargeRankGroupData();

			group.actID = actID;

			_dic[actID] = group;
		}

		// Stores the caller's list itself, so later changes to that list show up here.
		_dic[actID].list = data;

		if (OnChanged != null)
		{
			// The argument is always 0, not the activity ID.
			OnChanged(0);
		}
	}

	public bool TryGetRankData(int actID, ref List<DBCumulativeRechargeRankData> data)
	{
		if (_dic.ContainsKey(actID))
		{
			data = _dic[actID].list;

			return true;
		}

		return false;
	}
	


}
