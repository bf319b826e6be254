/*
 * Holds the PVP ranking list plus the player's own rank and battle flags in one shared instance.
 * AddPVPData copies each incoming struct into a PVPRankData, appends it, and takes SelfRank and
 * LastRank from the row whose name matches the main role's. SortPVPByRank orders the list
 * afterwards. Reward text comes from the PK reward table: TryGetDBRewardItems turns a row's three
 * type/id/num slots into reward items, and GetPVPRewardByRank joins their names and counts.
 */
using System;
using System.Collections.Generic;

public class PVPData 
{
	private static PVPData m_Instance;
	
	private List<PVPRankData> m_PVPDataList = new List<PVPRankData>();
	
	private bool isFetchingPVPData = false;
	
	private bool isSelfWin = false;
	
	private bool isFightButFail = false;
	
	/// <summary>
	/// Set from the matching row in AddPVPData. ClearAll does not reset it, and it also leaves
	/// isFetchingPVPData and isCanGetReward alone.
	/// </summary>
	private int selfRank = 0;
	
	private uint lastRank = 0;
	
	private bool isCanGetReward = false;


	private PVPData()
	{
		if (m_Instance != null)
		{
			return;
		}
		
		m_Instance = this;
	}
	
	
	public static PVPData Instance()
	{
		if (m_Instance == null)
			new PVPData();
		return m_Instance;
	}
	
	
	public bool IsFetchingPVPData
	{
		get { return isFetchingPVPData; }
		set { isFetchingPVPData = value; }
	}
	
	public bool IsSelfWin
	{
		get { return isSelfWin; }
		set { isSelfWin = value; }
	}
	
	public bool IsFightButFail
	{
		get { return isFightButFail; }
		set { isFightButFail = value; }
	}
	
	public int SelfRank
	{
		get { return selfRank; }
		set { selfRank = value; }
	}
	
	public uint LastRank
	{
		get { return lastRank; }
		set { lastRank = value; }
	}
	
	public bool IsCanGetReward
	{
		get { return isCanGetReward; }
		set { isCanGetReward = value; }
	}
	
	public List<PVPRankData> PVPDataList
	{
		get { return m_PVPDataList; }
	}
	
	
	/// <summary>
	/// 根据排名查询到的PVPDB表中的数据，返回奖励的总和用空格分隔的string
	/// </summary>
	/// <returns>The PVP reward by rank.</returns>
	/// <param name="rank">Rank.</param>
	public string GetPVPRewardByRank(int rank)
	{
		// Example: items named A with count 2 and B with count 10 give "A*2 B*10"; a rank with no
		// table row gives an empty string.
		string ret = string.Empty;

		DBPVPRewardData pvpr = DBManager.GetDBPK().GetRewardDataByRank(rank);
		
		if (pvpr != null)
		{
			List<DBRewardRuleItemData> lstItems = new List<DBRewardRuleItemData>();
			TryGetDBRewardItems(rank, ref lstItems);
			for(int index = 0; index < lstItems.Count; index++)
			{
				string name = DBRewardRuleManager.GetName(lstItems[index]) + "*" + lstItems[index].GetNum().ToString();
				if(index>0)
					ret += " ";
				ret += name;
			}
		}
		return ret;
	}

	/// <summary>
	/// A type of 0 or less leaves the slot out. Otherwise paramList gets [id, num], or just [num]
	/// when id is not positive.
	/// </summary>
	private bool _TryConvertToDBRewardItem(int type, int id, int num, ref DBRewardRuleItemData data)
	{
		if(type>0)
		{
			data.type = (byte)type;
			if(id > 0) data.paramList.Add(id);
			
			data.paramList.Add(num);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Appends to rewards rather than replacing it, adding slots 1 to 3 in order when their type is
	/// positive.
	/// </summary>
	public void TryGetDBRewardItems(int rank, ref List<DBRewardRuleItemData> rewards)
	{
		DBPVPRewardData pvpr = DBManager.GetDBPK().GetRewardDataByRank(rank);

		var data1 = new DBRewardRuleItemData();
		if(_TryConvertToDBRewardItem(pvpr.type1, pvpr.cardid1, pvpr.num1, ref data1))
			rewards.Add(data1);
		
		var data2 = new DBRewardRuleItemData();
		if(_TryConvertToDBRewardItem(pvpr.type2, pvpr.cardid2, pvpr.num2, ref data2))
			rewards.Add(data2);
		
		var data3 = new DBRewardRuleItemData();
		if(_TryConvertToDBRewardItem(pvpr.type3, pvpr.cardid3, pvpr.num3, ref data3))
			rewards.Add(data3);
	}

	/// <summary>
	/// 重置操作
	/// </summary>
	public void ClearAll()
	{
		m_PVPDataList.Clear();
		isSelfWin = false;
		isFightButFail = false;
		lastRank = 0;
	}

	/// <summary>
	///  往PVP排名数据中添加数据
	/// </summary>
	/// <param name="structData">Struct data.</param>
	public void AddPVPData(TPVPRankStruct structData)
	{
		PVPRankData data = new PVPRankData();
		
		data.uRank = structData.uRank;
		data.uPlayerId = structData.uPlayerId;
		data.uPlayLevel = structData.uPlayLevel;
		data.uTeamRank = structData.uTeamRank;
		data.uBattleCount = structData.uBattleCount;
		data.uSuccessCount = structData.uSuccessCount;
		data.uCaptainCardID = structData.uCaptainCardID;
		data.kPlayerName = structData.kPlayerName;
		data.LocationCard1 = structData.LocationCard1;
		data.LocationCard2 = structData.LocationCard2;
		data.LocationCard3 = structData.LocationCard3;
		data.uLastRank = structData.uLastRank;
		data.bIsCanGet = structData.bIsCanGet;
		// The struct's uTeanScore field feeds nTeamScore.
		data.nTeamScore = structData.uTeanScore;
				
		m_PVPDataList.Add(data);

		// The name must match exactly. If several rows match, the last one added wins; if none
		// match, SelfRank and LastRank keep their old values.
		if (GameApp.GetMainRole().PlayerName.Equals(data.kPlayerName))
		{
			SelfRank = data.uRank;
			LastRank = data.uLastRank;
		}
	}
	
	/// <summary>
	///  对接收到的PVP数据按排名进行排序
	/// </summary>
	public void SortPVPByRank()
	{
		// Ascending by rank. List.Sort is not stable, so rows with equal ranks may swap places.
		m_PVPDataList.Sort((a, b) => {
			return a.uRank.CompareTo(b.uRank);
		});
	}
}
