/// <summary>
/// Decides whether any cumulative-recharge reward row can be claimed now. It walks
/// DBCumulativeReward's groups and their rows. A row qualifies when the role's recharge amount for
/// the activity reaches costparam1 and RoleCumulativeReward's claim count for that threshold is
/// below the row's times.
/// </summary>
public class CumulativeRewardManager
{
	public CumulativeRewardManager()
	{
	}

	public static bool IsEnable()
	{
		bool num = false;

		foreach (DBTotalAmountConfData variable in DBCumulativeReward.Instance().Dic.Values)
		{
			if (_IsEnable(variable))
			{
				return true;
			}
		}

		return false;
	}

	private static bool _IsEnable(DBTotalAmountConfData confData)
	{
		for (int i = 0; i < confData.AList.Count; ++i)
		{
			if (_IsEanble(confData.actID ,confData.AList[i]))
			{
				return true;
			}
		}

		return false;
	}

	private static bool _IsValueEnabled(int actID, DBTotalAmountRowData data)
	{
		// An unknown activity reads as amount 0, so it only passes a threshold of 0.
		return RoleCumulativeReward.Instance().GetRechargeAmount(actID) >= data.costparam1;
	}

	private static bool _IsGot(int actID, DBTotalAmountRowData data)
	{
		bool isGot = false;

		// With times 2, a stored count of 1 leaves the row unclaimed, and a count of 2 or more
		// marks it claimed.
		if (data.times > RoleCumulativeReward.Instance().GetTimes(actID, data.costparam1))
		{
			isGot = false;
		}else
		{
			isGot = true;
		}

		return isGot;
	}

	private static bool _IsEanble(int actID, DBTotalAmountRowData data)
	{
		bool isValueEnabled = _IsValueEnabled(actID, data);
		bool isGot = _IsGot(actID, data);

		return (isValueEnabled && !isGot);
	}


}
