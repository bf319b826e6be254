using System.Collections.Generic;
public class DailySingManager
{
	public DailySingManager()
	{
	}

	/// <summary>
	/// Config days are 1-based and sign-in indices are 0-based, hence day-1. A row with day 0 wraps
	/// to 65535. An empty list counts as all claimed.
	/// </summary>
	public static bool IsGotAll()
	{
		List<DBLoginAwardData> list = new List<DBLoginAwardData>();
		DBLoginAward.Instance().GetDataList(ref list);
		for (int i = 0; i < list.Count; i++ )
		{
			if (!RoleDailySignInData.Instance().IsGotReward((ushort)(list[i].day-1)))
				return false;
		}
		return true;
    }
}
