/*
 * Shows a list of VIP gift rows, one VipGiftTemplate per nonzero VIP level in the VIP table.
 * SetVisible(true) subscribes once to RoleVIPGifts buy results, then builds or refreshes the rows
 * and sets the description. SetVisible(false) unsubscribes. When a row's buy button sends a
 * request, the row reports its level through deleBuyClick into _buyID. _OnBuyStatus later reads
 * _buyID to show that level's rewards, record it and refresh its row. Init must run before
 * SetVisible, because the rows are cloned from the template it caches.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipGiftComponent : MonoBehaviour
{
	public delegate void UintDelegate(uint id);
	public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
	public UIDelegate.VoidDelegate DeleShowForIconClose;
	public UIDelegate.VoidDelegate DeleOpenRecharge;
	public UintDelegate OnClick;
	/// <summary>
	/// Stays at 0 or 1, so repeated SetVisible(true) calls never add the handler twice and
	/// SetVisible(false) removes it only when it was added.
	/// </summary>
	private int _regCount = 0;
	private UIGrid _grid;
	private GameObject _itemPrefareObj;
	private UILabel _descLabel;
	
	/// <summary>
	/// Rows keyed by VIP level; a row is created on the first bind and reused on later binds.
	/// </summary>
	private Dictionary<int, VipGiftTemplate> _dic = new Dictionary<int, VipGiftTemplate>();
  
	public void Init()
	{
		_grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
		_descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
		_itemPrefareObj = transform.Find("Anchor-Center/Template").gameObject;
		NGUITools.SetActive(_itemPrefareObj, false);
		AddReference();
	}

	public void RegDelegate()
	{
		RoleVIPGifts.Instance().OnErrorDelegate += _OnBuyStatus;
	}

	public void RemoveDelegate()
	{
		RoleVIPGifts.Instance().OnErrorDelegate -= _OnBuyStatus;
	}

	void _CloseWaitingWnd()
	{
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (wnd.IsOpen())
		{
			wnd.CloseWnd();
		}
	}

	void _OnClick(uint id)
	{
		if (OnClick != null)
		{
			OnClick(id);
		}
	}

	void _OnChanged(uint num)
	{
		foreach (var item in _dic.Values)
		{
			item.Reflesh();
		}
	}

	/// <summary>
	/// Level of the most recent buy request, set through _SaveBuyID by the row's deleBuyClick; it
	/// stays 0 until a buy button has been pressed.
	/// </summary>
	ushort _buyID = 0;

	/// <summary>
	/// Status 0 means success; codes 1 to 4 each pick a localized tip; code 5 opens the recharge
	/// window with _CloseWin as its callback and returns before the tip is shown.
	/// </summary>
	void _OnBuyStatus(ushort data)
	{
		_CloseWaitingWnd();
		string msg = string.Empty;
		if (data > 0)
		{
			if (data == 1)
			{
				msg = GameApp.GetLocalization().GetText("UILocal", "50162");
			}
			if (data == 2)
			{
				msg = GameApp.GetLocalization().GetText("UILocal", "50159");
			}
			if (data == 3)
			{
				msg = GameApp.GetLocalization().GetText("UILocal", "50160");
			}
			if (data == 4)
			{
				msg = GameApp.GetLocalization().GetText("UILocal", "50161");
			}
			if (data == 5) 
			{
				GameApp.GetUIManager().PopRechargeWnd(_CloseWin);
				return;
			}
			GameApp.GetUIManager().PopTouchTipsWnd(null,msg,string.Empty,"3");
		}
		else
		{
			msg = GameApp.GetLocalization().GetText("UILocal", "50163");
			// On success the reward window for the saved level opens first, then the level is
			// recorded in RoleVIPGifts and the row is redrawn so it re-reads whether the gift is
			// owned.
			_ShowSuccessMessage(_buyID);
			RoleVIPGifts.Instance().AddLevel(_buyID);
			if(_buyID > 0)
			{
				_dic[_buyID].Reflesh();
			}
		}
	}

	void _ShowSuccessMessage(uint vipLevel)
	{
		VIPLevelRewardData item = DBManager.GetDBVIP().GetVIPDataByID((ushort)vipLevel);
		DBRewardRuleData rewardData = new DBRewardRuleData();
		if (DBManager.GetDBRewardRule().TryGetData(item.RewardID, ref rewardData))
		{
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd");
			string title = GameApp.GetLocalization().GetText("UILocal","50401");
			ActiveRewardWnd.Instance.Show(title,rewardData.ruleList,ActiveRewardWnd.WinStyle.Red);
		}
	}

	/// <summary>
	/// Passed to every row as showVipBox and fired when a row's icon is tapped; it previews that
	/// level's reward with a different title and without music.
	/// </summary>
	public void _ShowMessage(ushort vipLevel)
	{
		VIPLevelRewardData item = DBManager.GetDBVIP().GetVIPDataByID(vipLevel);
		DBRewardRuleData rewardData = new DBRewardRuleData();
		if (DBManager.GetDBRewardRule().TryGetData(item.RewardID, ref rewardData))
		{
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd");
			string title = GameApp.GetLocalization().GetText("UILocal","50342");
			ActiveRewardWnd.Instance.ShowWithNoMusic(title,rewardData.ruleList,ActiveRewardWnd.WinStyle.Red);
		}
	}

	void _hideWhenIconShow()
	{
		if (DeleHiddenForIconOpen != null)
		{
			DeleHiddenForIconOpen();
		}
	}

	void _showWhenIconHidden()
	{
		if (DeleShowForIconClose != null)
		{
			DeleShowForIconClose();
		}
	}

	void _CloseWin()
	{
		if (DeleOpenRecharge != null)
		{
			DeleOpenRecharge();
		}
	}

	void _Bind()
	{
		// The table's values are copied into a list in dictionary order, and level 0 is left out.
		Dictionary<int,VIPLevelRewardData> dic = DBManager.GetDBVIP().GetVIPLevelRewardDBData();
		List<VIPLevelRewardData> levelRewards = new List<VIPLevelRewardData>();
		levelRewards.Capacity = dic.Count;
		foreach (var item in dic)
		{
			levelRewards.Add(item.Value);
		}
		for (int i = 0; i< levelRewards.Count; i ++)
		{
			if (levelRewards[i].VIPLevel != 0)
			{
				_AddItem(levelRewards[i]);
			}
		}
	}

	/// <summary>
	/// SetData runs on every bind, including for rows that already exist, so reopening the panel
	/// redraws each row with the current data.
	/// </summary>
	private void _AddItem(VIPLevelRewardData data)
	{
		if (!_dic.ContainsKey(data.VIPLevel))
		{
			GameObject unit = NGUITools.AddChild(_grid.gameObject,_itemPrefareObj);
			NGUITools.SetActive(unit, true);
			// The row is named with the level padded to two digits, for example level 3 becomes
			// "03", so name order matches level order for levels up to 99.
			unit.name = data.VIPLevel.ToString("D2");
			VipGiftTemplate comp = unit.GetComponent<VipGiftTemplate>();
			comp.Init();
			comp.OnClick = _OnClick;
			comp.showVipBox = _ShowMessage;
			comp.deleBuyClick = _SaveBuyID;
			_grid.Reposition();
			_dic[data.VIPLevel] = comp;
		}
		_dic[data.VIPLevel].SetData(data);
	}

	void _SaveBuyID(ushort id)
	{
		_buyID = id;
	}

	void AddReference()
	{
	}

	void _SetText()
	{
		DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_LIMIT_PACKAGE);
		string txt = GameApp.GetLocalization().GetText("UILocal","50463");
		_descLabel.text = txt;
	}
  
	/// <summary>
	/// Subscription follows visibility, but binding only happens when shown; hiding neither
	/// destroys nor clears the rows.
	/// </summary>
	public void SetVisible(bool isVisible)
	{
		if (isVisible && _regCount == 0)
		{
			RegDelegate();
			_regCount++;
		}
		else if(!isVisible && _regCount == 1)
		{
			RemoveDelegate();
			_regCount--;
		}
		if (isVisible)
		{
			_Bind();
			_SetText();
		}
	}
}
