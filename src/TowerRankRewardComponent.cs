/*
 * Shows the weekly tower rank reward table and the player's own weekly rank, and turns claim
 * responses into reward popups. Reflesh runs Init once, which caches children and rebuilds the
 * list from the reward table for _type. The rank comes from RoleTowerReward and is forwarded
 * through OnChanged. RequestGet sends the claim request. RegDelegate and RemoveDelegate must be
 * paired so OnError is subscribed at most once, and error codes show notify messages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 爬塔排行奖励分页
/// </summary>
public class TowerRankRewardComponent : MonoBehaviour {

	#region Member Variabl
	public delegate void UIntDelegate(uint rank);
	/// <summary>
	/// Raised by every _SetRank, including the one at the end of each rebuild.
	/// </summary>
	public UIntDelegate OnChanged;
	private UILabel _rankLabel;
	private GameObject _noRacord;
	private GameObject _haveRecord;
	private UIGrid _grid;
	private GameObject _itemPrefareObj;
	private TowerRankRewardTemplate _selectItem;
	private bool _isInited = false;
	/// <summary>
	/// Reward table type used to list rewards; it is fixed at 1 here.
	/// </summary>
	private byte _type = 1;
	private List<TowerRankRewardTemplate> _list = new List<TowerRankRewardTemplate>();

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		_grid = transform.Find("Panel/MainGrid").GetComponent<UIGrid>();
		_itemPrefareObj = transform.Find("Template").gameObject;
		_haveRecord = transform.Find("FeatInfo/HaveRank").gameObject;
		_noRacord = transform.Find("FeatInfo/NoRank").gameObject;
		_rankLabel = transform.Find("FeatInfo/HaveRank/RankLabel").GetComponent<UILabel>();
		_initData();
	}

	void _initTestData()
	{

		DBToTowerGroupData group = new DBToTowerGroupData();
		List<DBToTowerRewardItemData> items = new List<DBToTowerRewardItemData>();
		for (int i = 0; i < 10; ++i)
		{
			DBToTowerRewardItemData item = new DBToTowerRewardItemData();
			item.id = i + 1;
			item.Placing = (uint)i;
			item.bottom = (uint)i;
			item.Note = "hell:";
			DBRewardRuleItemData rule = new DBRewardRuleItemData();
			rule.type = 1;
			rule.paramList.Add(100);
			item.RewardList.Add(rule);
			
			items.Add(item);
			group.RewardData[item.id] = item;
		}
		group.Type = 1;
	}
	/// <summary>
	/// Sets the visible.
	/// </summary>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	public void SetVisible(bool isVisible)
	{

	}

	private void _OnGotReward(GSTAckGetTowerRankReward data)
	{
		Debuger.Log("_OnGotReward: " + data.unAwardGold);
		// Builds up to three entries: each equipment-chip entry is always added even when its
		// count is 0, while gold is added only when nonzero.
		List<DBRewardRuleItemData> rewards = new List<DBRewardRuleItemData>();

		_TryAddRewardItem((byte)RewardType.AT_EquipChip, data.unFirstAwardID, data.unFirstAwardNum, ref rewards);
		_TryAddRewardItem((byte)RewardType.AT_EquipChip, data.unSecondAwardID, data.unSecondAwardNum, ref rewards);
		_TryAddRewardItem((byte)RewardType.AT_GOLD, data.unAwardGold, ref rewards);
		_ShowSuccessMessage(rewards);
	}

	/// <summary>
	/// Type 26 is only a fallback. When TryCheckType recognises the id, the id goes into paramList
	/// before count and the detected type is used; otherwise only count is stored. Always returns true.
	/// </summary>
	private bool _TryAddRewardItem(byte type, uint id, uint count, ref List<DBRewardRuleItemData> rewards)
	{
		DBRewardRuleItemData item = new DBRewardRuleItemData();
		byte itemType = type;
		// On recognition the id goes first, giving paramList {id, count}; otherwise it holds only
		// {count}, e.g. count 10 gives {10}.
		if (DBRewardRuleManager.TryCheckType(id, ref itemType))
		{
			item.paramList.Add((int)id);
		}
		item.type = itemType;
		item.paramList.Add((int)count);
		rewards.Add(item);
		return true;
	}

	private bool _TryAddRewardItem(byte type, uint count, ref List<DBRewardRuleItemData> rewards)
	{
		// Zero gold adds nothing and returns false, so _ShowSuccessMessage can see an empty list.
		if (count > 0)
		{
			DBRewardRuleItemData item = new DBRewardRuleItemData();
			item.type = type;
			item.paramList.Add((int)count);
			rewards.Add(item);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Regs the delegate.
	/// </summary>
	public void RegDelegate()
	{
		Debuger.Log("RegDelegate");
		RoleTowerReward.Instance().OnError += _OnError;
	}

	public void ReqeustList()
	{
	}

	private void _Test()
	{
		List<DBRewardRuleItemData> rewards = new List<DBRewardRuleItemData>();
		_TryAddRewardItem((byte)RewardType.AT_EquipChip, (uint)200001, 10, ref rewards);
		_TryAddRewardItem((byte)RewardType.AT_EquipChip, (uint)201001, 20, ref rewards);
		_TryAddRewardItem((byte)RewardType.AT_EquipChip, (uint)202000, 20, ref rewards);
		_TryAddRewardItem((byte)RewardType.AT_GOLD, (uint)500, ref rewards);
		_ShowSuccessMessage(rewards);
	}

	public void RequestGet()
	{
		GameApp.GetNetManager().ReqGetTowerRankReward();
	}
	private void _OnRankChanged(uint rank)
	{
		_SetRank(rank);
	}

	/// <summary>
	/// Removes the delegate.
	/// </summary>
	public void RemoveDelegate()
	{
		RoleTowerReward.Instance().OnError -= _OnError;
	}

	private void _OnError(uint data)
	{
		switch (data)
		{
		// Any code other than these two shows nothing.
		case 148:// 领取爬塔排行奖励失败
			string failedTip = GameApp.GetLocalization().GetText("UILocal", "50344");
			GameApp.GetUIManager().PopNotifyMessageWnd(failedTip, true, null);
			break;
		case 149:// 已经领取过本周爬塔排行奖励
			string alreadyClaimedTip = GameApp.GetLocalization().GetText("UILocal", "50345");
			GameApp.GetUIManager().PopNotifyMessageWnd(alreadyClaimedTip, true, null);
			break;
		}
	}

	private void _ShowSuccessMessage(List<DBRewardRuleItemData> rewards)
	{
		// An empty list opens no window.
		if (rewards.Count > 0)
		{
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "TowerRankRewardWnd", true, true, eUILayer.MaxLayer);
			string title = GameApp.GetLocalization().GetText("UILocal", "50268");
			ActiveRewardWnd.Instance.Show(title, rewards,ActiveRewardWnd.WinStyle.Blue);
		}
	}

	private void _ShowSuccessMessage(byte type, uint rank)
	{
		DBToTowerRewardItemData data = new DBToTowerRewardItemData();
		// The popup opens only when the table has a row for this type and rank.
		if (DBManager.GeDBToPower().TryGetRewardData(type, rank, ref data))
		{
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "TowerRankRewardWnd", true, true, eUILayer.MaxLayer);
			string title = GameApp.GetLocalization().GetText("UILocal", "50268");
			ActiveRewardWnd.Instance.Show(title, data.RewardList, ActiveRewardWnd.WinStyle.Blue);
		}
	}

	private void _Destroy()
	{
		// Backwards destruction before Clear; _selectItem is not reset here, so after a rebuild it
		// can still reference a destroyed row and _AddItem will not select the first new one.
		for (int i = _list.Count - 1; i >= 0; --i)
		{
			NGUITools.Destroy(_list[i].gameObject);
		}
		_list.Clear();
	}
	private void _initData()
	{
		Debuger.Log("_initData");
		_Destroy();
		DBToTowerGroupData data = new DBToTowerGroupData();
		// When the lookup fails the list stays empty, but the rank is still shown.
		if (DBManager.GeDBToPower().TryList(_type, ref data))
		{
			foreach (DBToTowerRewardItemData item in data.RewardData.Values)
			{
				_AddItem(item);
			}
		}

		_SetRank(RoleTowerReward.Instance().GetMyWeekRank());
	}



	private void _SetRank(uint rank)
	{
		// A rank of 0 means no record: NoRank shows and HaveRank hides.
		NGUITools.SetActive(_haveRecord.gameObject, !(rank == 0));
		NGUITools.SetActive(_noRacord.gameObject, rank == 0);
		_rankLabel.text = rank.ToString();
		if (OnChanged != null)
			OnChanged(rank);
	}

	private void _OnItemSelected(GameObject go)
	{
		Debuger.Log("_OnItemSelected:");
		if (null != _selectItem)
		{
			_selectItem.SetSelected(false);
		}
		_selectItem = go.GetComponent<TowerRankRewardTemplate>();
		_selectItem.SetSelected(true);
	}

	private void _AddItem(DBToTowerRewardItemData data)
	{
		GameObject parent = _grid.gameObject;
		GameObject go = NGUITools.AddChild(parent, _itemPrefareObj);
		// The zero-padded id gives names like "0007" for id 7.
		go.name = data.id.ToString("D4");
		TowerRankRewardTemplate item = go.GetComponent<TowerRankRewardTemplate>();
		item.gameObject.SetActive(true);
		item.Init();
		item.SetData(data);
		// Rows match the grid's active state after Init and SetData run on an active object.
		item.gameObject.SetActive(parent.activeSelf);
		_list.Add(item);
		if (null == _selectItem)
		{
			_selectItem = item;
			_selectItem.SetSelected(true);
		}
		_grid.Reposition();
	}

	#endregion

	public void Reflesh()
	{
		// Init runs only once; later calls leave the list as built.
		if (!_isInited)
		{
			Init();
			_isInited = true;
		}
	}
}
