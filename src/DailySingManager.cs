/*
 * Reports whether every login-award row is claimed, turning each row's day into an index with day
 * - 1. An empty table counts as all claimed.
 */
using System.Collections.Generic;
public class DailySingManager
{
	public DailySingManager()
	{
	}

	public static bool IsGotAll()
	{
		List<DBLoginAwardData> awardList = new List<DBLoginAwardData>();
		DBLoginAward.Instance().GetDataList(ref awardList);
		for (int i = 0; i < awardList.Count; i++ )
		{
			if (!RoleDailySignInData.Instance().IsGotReward((ushort)(awardList[i].day-1)))
				return false;
		}
		return true;
    }
}
