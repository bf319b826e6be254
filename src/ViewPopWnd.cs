/*
 * Shows a popup that lists reward entries as icons in a grid. Init caches the child widgets and
 * routes clicks on the mask to OnClick. SetData destroys the icons built so far and stores a new
 * reward list. Show then clones a hidden template once per reward type into the grid. Clicks on an
 * icon reach OnIConClick through _OnIconClick. Init must run before the other calls, and SetData
 * must come before Show or the previous icons stay on screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ViewPopWnd : MonoBehaviour
{
	public delegate void UintDelegate(uint id);
	public delegate void ObjDelegate(GameObject go);
	public ObjDelegate OnClick;
	public UintDelegate OnIConClick;

	private DailySignInReardIconTemplate _temp;
	private UIGrid _grid;
	private UILabel _titleLabel;
	private GameObject _itemTemp;
	/// <summary>
	/// Built icons keyed by reward type; _AddItem skips a reward whose type is already present, so
	/// only the first reward of each type gets an icon.
	/// </summary>
	private Dictionary<byte,DailySignInReardIconTemplate> _dic = new Dictionary<byte, DailySignInReardIconTemplate>();
	private List<DBRewardRuleItemData> _awardList = new List<DBRewardRuleItemData>();
	private GameObject _zhezhao;

	public void Init()
	{
		_grid = transform.Find("Panel/Grid").GetComponent<UIGrid>();
		_itemTemp = transform.Find("SingleRewardTemplate").gameObject;
		_titleLabel = transform.Find("NameLabel").GetComponent<UILabel>();
		_zhezhao = transform.Find("Zhezhao").gameObject;
		UIEventListener.Get(_zhezhao).onClick = _CloseOnClick;
		NGUITools.SetActive(_itemTemp,false);
	}

	void _Destroy()
	{
		List<byte> tempKeyList = new List<byte>();
		foreach (byte key in _dic.Keys)
		{
			tempKeyList.Add(key);
		}
		for (int i = 0; i<tempKeyList.Count;i++)
		{
			byte key = tempKeyList[i];
			NGUITools.Destroy(_dic[key].gameObject);
		}
		_dic.Clear();
		tempKeyList.Clear();
	}
		
		public void SetTitle(string title)
		{
			_titleLabel.text = title;
		}

		public void SetData(List<DBRewardRuleItemData> list)
		{
			// The old icons are removed before the new list is stored; the list is kept by
			// reference, so later edits to it by the caller show up on the next Show.
			_Destroy();
			_awardList = list;
		}

		public void Show()
		{
			Debuger.Log("show:" + _awardList.Count);
			_Bind();
		}
		
		void _CloseOnClick(GameObject go)
		{
			if (OnClick != null)
			{
				OnClick(go);
			}
		}

		void _OnIconClick(uint id)
		{
			if (OnIConClick != null)
			{
				OnIConClick(id);
			}
		}

		void _Bind()
		{
			// Clones copy the active state of their source, so the template is switched on while
			// cloning and off again afterwards; the clones stay visible and the template stays
			// hidden.
			NGUITools.SetActive(_itemTemp,true);
		Debuger.Log("_awardList:" + _awardList.Count);
			for (int i = 0; i < _awardList.Count; i ++)
			{
				_AddItem(_awardList[i]);
			}
			NGUITools.SetActive(_itemTemp,false);
		}

		private void _AddItem(DBRewardRuleItemData data)
		{
		Debuger.Log("data:" + data.type);
			if (!_dic.ContainsKey(data.type))
			{
				GameObject unit = NGUITools.AddChild(_grid.gameObject,_itemTemp.gameObject);
				DailySignInReardIconTemplate comp = unit.GetComponent<DailySignInReardIconTemplate>();
				comp.Init();
				comp.SetData(data, string.Empty);
				comp.OnClick = _OnIconClick;
				// The grid is re-laid out after each added child so every icon gets its slot.
				_grid.Reposition();
				_dic[data.type] = comp;
			}
		}

		void _Hide()
		{
			NGUITools.SetActive(transform.gameObject, false);
		}
}
