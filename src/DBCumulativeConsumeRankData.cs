/*
 * Groups consume-rank rows under an activity ID, and defines a rank row holding rank, name and
 * money.
 */
using System.Collections.Generic;
public class DBCumulativeConsumeRankGroupData
{
	public int actID;
	
	public List<DBCumulativeConsumeRankData> list = new List<DBCumulativeConsumeRankData>();

}

public class DBCumulativeComsumeRankData
{
	public uint Rank;
	public string Name;
	public uint Money;
}
