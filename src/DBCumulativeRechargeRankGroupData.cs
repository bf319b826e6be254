/*
 * Pairs an activity ID with its list of recharge-rank rows.
 */
using System.Collections.Generic;
public class DBCumulativeRechargeRankGroupData
{
	public int actID;

	public List<DBCumulativeRechargeRankData> list = new List<DBCumulativeRechargeRankData>();

}
