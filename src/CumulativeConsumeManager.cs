/// <summary>
/// Decides whether any cumulative-consume reward row can be claimed now. IsEnable() walks every
/// group in DBCumulativeConsume's Dic and checks each row in the group's AList. A row is claimable
/// when the role's accumulated spend for the activity reaches the row's costparam1 and the claim
/// count stored for that threshold is still below Times. Every method is static and reads the
/// DBCumulativeConsume and RoleCumulativeConsume singletons, so the answers depend on those being
/// filled first.
/// </summary>
public class CumulativeConsumeManager
{
	public CumulativeConsumeManager()
	{
	}


	public static bool IsEnable()
	{
		DBCumulativeConsumeGroupData data = new DBCumulativeConsumeGroupData();

		foreach (var variable in DBCumulativeConsume.Instance().Dic.Values)
		{
			if (_IsEnable(variable))
			{
				return true;
			}
		}

		return false;
	}

	private static bool _IsEnable(int actID)
	{
		DBCumulativeConsumeGroupData data = new DBCumulativeConsumeGroupData();

		// An activity ID with no configured group counts as not enabled.
		if (DBCumulativeConsume.Instance().TryGetData(actID, ref data))
		{
			return _IsEnable(data);
		}

		return false;
	}

	public static bool IsEnable(int actID)
	{
		
			return _IsEnable(actID);
		
		
	}

	private static bool _IsEnable(DBCumulativeConsumeGroupData confData)
	{
		for (int i = 0; i < confData.AList.Count; ++i)
		{
			// Stops at the first claimable row, so one ready row is enough to enable the whole
			// group.
			if (IsEnable(confData.actID, confData.AList[i]))
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsEnable(int actID, DBCumulativeConsumeData data)
	{
		bool isActived = IsRechargeActived(actID, data);
		bool isGot = IsGot(actID, data);

		return (isActived && !isGot);
	}

	public static bool IsRechargeActived(int actID, DBCumulativeConsumeData data)
	{
		long accum = RoleCumulativeConsume.Instance().GetCumulativeConsume(actID);

		// Reaching the threshold exactly counts: an accumulated 500 against costparam1 500 is
		// active.
		return accum >= data.costparam1;
	}

	public static bool IsGot(int actID, DBCumulativeConsumeData data)
	{
		RoleCumulativeConsumeData roleData = new RoleCumulativeConsumeData();

		// Claim records are keyed by activity and threshold. With no record the row counts as not
		// yet claimed. With GotTime 1 and Times 1 it counts as fully claimed.
		if (RoleCumulativeConsume.Instance().TryGetData(actID, data.costparam1, ref roleData))
		{
			if (roleData.GotTime >= data.Times)
			{
				return true;
			}

			return false;
		}

		return false;
	}


}
