/*
 * Shows the tower ranking: a scrollable list of FeatRankItemTemplate rows built from
 * SFeatRankInfoManager, plus the player's own rank and a title. Reflesh runs Init once to cache
 * child objects and build the list. After that, SetVisible subscribes to the manager's events
 * while shown, so data, rank and title changes rebuild or update the view. Item clicks keep one
 * selected row, which ReqeustPlayerInfo uses to open a character info window.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 爬塔排行榜
/// </summary>
public class TowerRankComponent : MonoBehaviour
{
	#region Member Variable
	public UILabel WinTitleLabel;
	public delegate void ByteDelegate(byte type);
	public ByteDelegate OnTypeChange;
	/// <summary>
	/// Holds 0 or 1, so repeated SetVisible calls never subscribe or unsubscribe twice.
	/// </summary>
	private int _regCount = 0;
	private bool _isInited = false;
	private UILabel _rankLabel;
	private GameObject _noRacord;
	private GameObject _haveRecord;
	private UIGrid _grid;
	private UIDraggablePanel _dragPanel;
	private GameObject _itemPrefareObj;
	private FeatRankItemTemplate _selectItem;
	private List<FeatRankItemTemplate> _list = new List<FeatRankItemTemplate>();
	private UILabel _conditionLabel;

	#endregion
	/// <summary>
	/// 设置是否可见
	/// </summary>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	public void SetVisible(bool isVisible)
	{
		if (isVisible)
		{
			// Touches _haveRecord and _rankLabel, so Init must have run before the first visible
			// call.
			_SetRank(SFeatRankInfoManager.Instance().CurrRank);
		}

		if (isVisible && 0 == _regCount)
		{
			//reg
			RegDelegate();
			_regCount++;
		}
		else if (!isVisible && 1 == _regCount)
		{
			//unreg
			RemoveDelegate();
			_regCount--;
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{

		_grid = transform.Find("Panel/MainGrid").GetComponent<UIGrid>();
		_dragPanel = transform.Find("Panel").GetComponent<UIDraggablePanel>();
		_itemPrefareObj = transform.Find("Template").gameObject;
		_haveRecord = transform.Find("FeatInfo/HaveRank").gameObject;
		_noRacord = transform.Find("FeatInfo/NoRank").gameObject;
		_rankLabel = transform.Find("FeatInfo/HaveRank/RankLabel").GetComponent<UILabel>();
		_conditionLabel = transform.Find("FeatInfo/HaveRank/Label").GetComponent<UILabel>();
		_initData();
		_SetWinTitle();
		_SetConditionText();
	}
	/// <summary>
	/// Regs the delegate.
	/// </summary>
	public void RegDelegate()
	{
		SFeatRankInfoManager.Instance().OnInited += _initData;
		SFeatRankInfoManager.Instance().OnCurrRankChanged += _OnRankChanged;
		SFeatRankInfoManager.Instance().OnChartChanged += _SetCharLevel;
	}

	public void ReqeustList()
	{
		// The request flag is the reverse of RankFlag: a flag of 0 sends 1, and any other value
		// sends 0.
		if (SFeatRankInfoManager.Instance().RankFlag == 0)
		{
			GameApp.GetNetManager().SendReqGetFeatRank(1);
		}
		else
		{
			GameApp.GetNetManager().SendReqGetFeatRank(0);
		}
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
		SFeatRankInfoManager.Instance().OnInited -= _initData;
		SFeatRankInfoManager.Instance().OnCurrRankChanged -= _OnRankChanged;
		SFeatRankInfoManager.Instance().OnChartChanged -= _SetCharLevel;
	}

	/// <summary>
	/// Reqeusts the player info.
	/// </summary>
	public void ReqeustPlayerInfo()
	{
		Debuger.Log("ReqeustPlayerInfo");
		// Nothing happens without a selection; _initData clears the selection and _AddItem sets it
		// to the first row.
		if (null == _selectItem)
		{
			return;
		}
		// isKeep is true only when the selected row belongs to the local player.
		bool isKeep = GameApp.GetMainRole().UserID == _selectItem.Data.userID;
		// The window name hidden here is the same name passed to UICharInfo.Init below.
		GameApp.GetUIManager().GetWnd("MonstersInfoWnd").SetActive(false);
		GameApp.GetUIManager().OpenWnd("CharInfoWnd", true, true, eUILayer.MaxLayer);
        UICharInfo.Instance.Init(isKeep, _selectItem.Data.userID, _selectItem.Data.userName,(uint)CardData.Instance().GetCaptainDBID(), "MonstersInfoWnd", false);
	}

	#region private function

	void _initData()
	{
		_selectItem = null;
		// Walks backwards so each row object is destroyed before the list is cleared; the
		// selection was dropped first, so it never points at a destroyed row.
		for (int i = _list.Count - 1; i >= 0; --i)
		{
			NGUITools.Destroy(_list[i].gameObject);
		}
		_list.Clear();
		_Bind();
		_SetRank((ushort)SFeatRankInfoManager.Instance().CurrRank);
		_SetButtonText();
	}

	void _Bind()
	{

		List<SFeatRankInfo> rankInfos = new List<SFeatRankInfo>();

		SFeatRankInfoManager.Instance().TryList(ref rankInfos);

		// The template is active only while rows are cloned, so clones start active and the
		// template itself stays hidden.
		NGUITools.SetActive(_itemPrefareObj, true);
		for (int i = 0; i < rankInfos.Count; ++i)
		{
			_AddItem(rankInfos[i]);
		}
		NGUITools.SetActive(_itemPrefareObj, false);
		_ResetPostion();
	}

	private void _SetButtonText()
	{
		// Raised with 1 after every rebuild.
		if (OnTypeChange != null)
			OnTypeChange(1);
	}

	private void _SetRank(uint rank)
	{
		// A rank of 0 means no record: NoRank shows and HaveRank hides, though the label text is
		// still set.
		NGUITools.SetActive(_haveRecord.gameObject, !(rank == 0));
		NGUITools.SetActive(_noRacord.gameObject, rank == 0);
		_rankLabel.text = rank.ToString();
	}

	private void _OnItemSelected(GameObject go)
	{
		Debuger.Log("_OnItemSelected:");
		if (null != _selectItem)
		{
			_selectItem.SetSelected(false);
		}
		_selectItem = go.GetComponent<FeatRankItemTemplate>();
		_selectItem.SetSelected(true);
	}

	private void _SetWinTitle()
	{
		WinTitleLabel.text = string.Empty;
		_SetCharLevel(SFeatRankInfoManager.Instance().CharID);
	}

	private void _SetCharLevel(ushort charID)
	{
		// An id of 0 uses a fixed localized title; a nonzero id whose table lookup fails leaves
		// the title as it was, which is empty when called from _SetWinTitle.
		if (charID == 0)
		{
			string title = GameApp.GetLocalization().GetText("UILocal", "50274");
			WinTitleLabel.text = title;
		}
		else
		{
			DBFeatChartRewardGroupData data = new DBFeatChartRewardGroupData();

			if (DBManager.GetDBFeatChartReward().TryGetData(charID, ref data))
			{
				var nameID = data.NameID.ToString();
				var name = GameApp.GetLocalization().GetText("UILocal", nameID);
				WinTitleLabel.text = name;
			}
		}
	}

	private void _SetConditionText()
	{
		Debuger.Log("_SetConditionText0:" + SFeatRankInfoManager.Instance().CharID);
		string text = string.Empty;
		string condition = string.Empty;
	}

	private void _AddItem(SFeatRankInfo data)
	{
		GameObject parent = _grid.gameObject;
		GameObject go = NGUITools.AddChild(parent, _itemPrefareObj);
		// Names count down as level rises, e.g. level 10 gives "0245" and level 200 gives "0055".
		go.name = (255 - data.level).ToString("D4");
		FeatRankItemTemplate item = go.GetComponent<FeatRankItemTemplate>();
		item.gameObject.SetActive(true);
		item.Init();
		item.SetData(data);
		UIEventListener.Get(go).onClick = _OnItemSelected;
		// Each row matches its grid's active state, so rows added under a hidden grid stay hidden.
		item.gameObject.SetActive(parent.activeSelf);
		_list.Add(item);
		// The first row added becomes the selection.
		if (null == _selectItem)
		{
			_selectItem = item;
			_selectItem.SetSelected(true);
		}
		_grid.Reposition();
	}

	private void _ResetPostion()
	{
		Debuger.Log("_ResetPostion:");
		_dragPanel.ResetPosition();
		_grid.Reposition();
	}

	#endregion

	public void Reflesh()
	{
		// Init runs once; later calls do nothing, and refreshed data arrives through the OnInited
		// subscription instead.
		if (!_isInited)
		{
			Init();
			_isInited = true;
		}
	}
}
