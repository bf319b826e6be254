/*
 * Holds miscellaneous per-session player values in one shared instance, mostly as plain get/set
 * properties. Shop availability is a list of item IDs checked by membership. Trial info is stored
 * per trial ID, and lookups fall back to MaxBuyShiLianCount when a trial has no info. Trial
 * rewards accumulate in a list read through LstShiLian. Clear resets only the shop items and
 * lvUpGainAP, and trial info and rewards have their own clear methods.
 */
using System;
using System.Collections.Generic;

public class MiscData
{
	public UIDelegate.VoidDelegate OnError;
	private static MiscData m_Instance;

	private int lvUpGainAP;
	private int curMaxBattleScore;
	private int equipOpenLevel;
	private uint maxBuyShiLianCount;
	
	/// <summary>
	/// Add does not check for duplicates, and Contains searches the list linearly.
	/// </summary>
	private BetterList<uint> availableShopItemList = new BetterList<uint>();
	
	// 试炼
	private Dictionary<int, ShilianInfo> dictShiLianInfo = new Dictionary<int, ShilianInfo>();
	private string strEqipNameNeedExplore = string.Empty;

	private uint remainBuyExplorePointCount;

	private List<DBRewardRuleItemData> lstShiLian = new List<DBRewardRuleItemData>();
	private bool isEnterExploreFromHud;

	private MiscData()
	{
		if (m_Instance != null)
		{
			return;
		}
		
		m_Instance = this;
	}

	public void ExecError()
	{
		if (OnError != null)
			OnError();
	}
	
	public static MiscData Instance()
	{
		if (m_Instance == null)
			new MiscData();
		return m_Instance;
	}
	
	public int LvUpGainAP
	{
		get { return lvUpGainAP; }
		set { lvUpGainAP = value; }
	}
	
	public int CurMaxBattleScore
	{
		get { return curMaxBattleScore; }
		set { curMaxBattleScore = value; }
	}

	public string StrEqipNameNeedExplore
	{
		get { return strEqipNameNeedExplore; }
		set { strEqipNameNeedExplore = value; }
	}

	public int EquipOpenLevel
	{
		get { return equipOpenLevel; }
		set { equipOpenLevel = value; }
	}
	
	public uint MaxBuyShiLianCount
	{
		get { return maxBuyShiLianCount; }
		set { maxBuyShiLianCount = value; }
	}
	
	/// <summary>
	/// Returns the live list, so callers see later AddShiLianAward and ClearShiLianAward changes.
	/// </summary>
	public List<DBRewardRuleItemData> LstShiLian
	{
		get { return lstShiLian; }
	}

	public uint RemainBuyExplorePointCount
	{
		get { return remainBuyExplorePointCount; }
		set { remainBuyExplorePointCount = value; }
	}

	public bool IsEnterExploreFromHud
	{
		get { return isEnterExploreFromHud; }
		set { isEnterExploreFromHud = value; }
	}

	public void AddAvailableShopItem(uint newShopItem)
	{
		availableShopItemList.Add(newShopItem);
	}

	public bool IsShopItemAvailable(uint goodId)
	{
		return availableShopItemList.Contains(goodId);
	}

	public void ClearAvailableShopItems()
	{
		availableShopItemList.Clear();
	}

	/// <summary>
	/// Leaves the trial info, the trial rewards and every other property value as they are.
	/// </summary>
	public void Clear()
	{
		ClearAvailableShopItems();
		
		lvUpGainAP = 0;
	}
	
	public void SetShiLianInfo(ShilianInfo info)
	{
		// The key is m_uShilianID cast to int, so newer info for the same trial replaces the older
		// entry.
		dictShiLianInfo[(int)info.m_uShilianID] = info;
	}
	
	/// <summary>
	/// Returns the default value of ShilianInfo when the ID has no stored entry.
	/// </summary>
	public ShilianInfo GetShiLianInfo(int shiLianId)
	{
		ShilianInfo info;
		dictShiLianInfo.TryGetValue(shiLianId, out info);
		
		return info;
	}

	public int GetBuyShiLianCountPrize(int shiLianId)
	{
		ShilianInfo info = GetShiLianInfo(shiLianId);
		// Passes the stored info's m_uCostTimes to the trial table's price lookup.
		return DBManager.GetDBShiLian().GetBuyShiLianCountPrize((int)info.m_uCostTimes);
	}
	
	public uint GetRemainBuyShiLianCount(int shiLianId)
	{
		ShilianInfo info;
		if (dictShiLianInfo.TryGetValue(shiLianId, out info))
		{
			return info.m_uRemainBuyTimes;
		}
		
		// Example: with MaxBuyShiLianCount 5 and no info for trial 7, GetRemainBuyShiLianCount(7)
		// returns 5.
		return maxBuyShiLianCount;
	}
	
	public void ClearShiLianInfo()
	{
		dictShiLianInfo.Clear();
	}

	public void AddShiLianAward(DBRewardRuleItemData newAward)
	{
		lstShiLian.Add(newAward);
	}

	public void ClearShiLianAward()
	{
		lstShiLian.Clear();
	}
}
