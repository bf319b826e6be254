/*
 * Builds and maintains a panel that lists the single-recharge tiers for one activity type, with
 * one cloned row per tier, and turns events from the RoleSingleRecharge singleton into row
 * refreshes and popup messages. Init must run first to find the grid, the hidden row template and
 * the description label. SetData then picks the type, and SetVisible(true) subscribes to the
 * singleton's events once and rebuilds the rows. Rows live in _dic keyed by costparam1, so each
 * rebuild destroys every existing row before cloning new ones. Row clicks bubble up through
 * _OnClick to the public OnClick delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleRechargeComponent : MonoBehaviour 
{
	public delegate  void UintDeleGate(uint data);

	public UintDeleGate OnClick;

	/// <summary>
	/// Holds 0 or 1 and records whether the three RoleSingleRecharge handlers are attached, so
	/// repeated SetVisible calls never stack duplicate subscriptions.
	/// </summary>
	private int _regCount = 0;
	private UIGrid _grid = null;
	private GameObject _itemPrefareObj = null;
	private UILabel _descLabel = null;
	private UILabel _timeLabel = null;
	/// <summary>
	/// Maps each tier's costparam1 to its row. A second tier with the same costparam1 reuses the
	/// first row and overwrites its data.
	/// </summary>
	private Dictionary<uint, SingleRechargeTemplate> _dic = new Dictionary<uint, SingleRechargeTemplate>();

	/// <summary>
	/// Activity type set by SetData. It is used to look up the tier group and is passed down to
	/// every row and to the success lookup.
	/// </summary>
	private int _type;
	
	public void Init()
	{
		_grid = this.transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
		_itemPrefareObj = this.transform.Find("Template").gameObject;
		// The template stays hidden so it never shows as a row of its own; it is only a clone
		// source.
		NGUITools.SetActive(_itemPrefareObj.gameObject, false);
		_descLabel = this.transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
	}
	
	private void _Bind()
	{
		// The description is set first, then the rows. Both read fresh table data on every bind.
		_SetText();
		_BindItem();
	}
	
	public void RegDelegate()
	{
		// OnCallBack statuses are mapped to messages in _CallBack, OnChanged refreshes the row
		// buttons, and OnSuccess supplies the tier key used for the reward popup.
		RoleSingleRecharge.Instance().OnCallBack += _CallBack;
		RoleSingleRecharge.Instance().OnChanged += _OnChanged;
		RoleSingleRecharge.Instance().OnSuccess += _ShowSuccessMessage;
	}
	
	public void RemoveDelegate()
	{
		// Must mirror RegDelegate exactly; any handler left attached would keep firing on this
		// component after it is hidden.
		RoleSingleRecharge.Instance().OnCallBack -= _CallBack;
		RoleSingleRecharge.Instance().OnChanged -= _OnChanged;
		RoleSingleRecharge.Instance().OnSuccess -= _ShowSuccessMessage;
	}

	private void _BindItem()
	{
		// This is a full rebuild: every previous row GameObject is destroyed and the map emptied
		// before the new tier list is read, so tiers from an earlier type never remain.
		foreach(SingleRechargeTemplate template in _dic.Values)
		{
			NGUITools.Destroy(template.gameObject);
		}
		_dic.Clear();
		// The template is active only while cloning so the AddChild copies start active; it is
		// hidden again at the end.
		NGUITools.SetActive(_itemPrefareObj.gameObject, true);
		DBSingleRechargeGroupData data = new DBSingleRechargeGroupData();
		// If the type has no group data, the grid is left empty.
		if(DBSingleRecharge.Instance().TryGetData(_type, ref data))
		{
			for(int index = 0; index < data.AList.Count; ++index)
			{
				_AddItem(data.AList[index]);
			}
		}
		NGUITools.SetActive(_itemPrefareObj.gameObject, false);
	}

	private void _Reflesh()
	{
		foreach(SingleRechargeTemplate template in _dic.Values)
		{
			template.Reflesh();
		}
	}

	
	/// <summary>
	/// A row is created only for an unseen costparam1. Because the final SetData runs
	/// unconditionally, a new row gets SetData twice, and a duplicate key just rebinds the existing
	/// row with the newer data.
	/// </summary>
	private void _AddItem(DBSingleRechargeData data)
	{
		if(!_dic.ContainsKey(data.costparam1))
		{
			GameObject itemObj = NGUITools.AddChild(_grid.gameObject, _itemPrefareObj);
			// Zero-padded to eight digits so names compare in cost order, e.g. 500 becomes
			// 00000500 and sorts before 1000 as 00001000.
			itemObj.name = data.costparam1.ToString("D8");
			SingleRechargeTemplate template = itemObj.GetComponent<SingleRechargeTemplate>();
			template.Init();
			template.SetData(_type, data);
			template.OnClick = _OnClick;
			
			// Repositioned after each insert so the layout includes the new row.
			_grid.Reposition();
			_dic[data.costparam1] = template;
		}
		_dic[data.costparam1].SetData(_type, data);
	}

	private void _OnChanged(uint status)
	{
		// The status value is ignored; every row recomputes its button state from the manager.
		_Reflesh();
	}

	private void _CloseWaitingWnd()
	{
		// Closes the waiting window that a row opens before sending its request, if it is still
		// open.
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if(wnd.IsOpen()) 
		{
			wnd.CloseWnd();
		}
	}
	private void _CallBack(uint status)
	{
		_CloseWaitingWnd();

		// A status other than the three listed leaves resultStr empty, and the notify popup is
		// still shown with that empty text.
		string resultStr = string.Empty;
		switch(status)
		{
			case 150:
			{
				resultStr = GameApp.GetLocalization().GetText("UILocal", "50356");
				break;
			}
			case 121:
			{
				resultStr = GameApp.GetLocalization().GetText("UILocal", "50357");
				break;
			}
			case 98:
			{
				resultStr = GameApp.GetLocalization().GetText("UILocal", "50358");
				break;
			}
		}
		GameApp.GetUIManager().PopNotifyMessageWnd(resultStr, true, null);
	}

	private void _ShowSuccessMessage(uint key)
	{
		_CloseWaitingWnd();
		DBSingleRechargeData data = new DBSingleRechargeData();
		// The key is looked up within the current _type. If it is not found, no popup opens,
		// although the waiting window has already been closed.
		if(DBSingleRecharge.Instance().TryGetData(_type, key, ref data))
		{
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
			string title = GameApp.GetLocalization().GetText("UILocal", "50268");
			ActiveRewardWnd.Instance.Show(title, data.AwardList,ActiveRewardWnd.WinStyle.Blue);
		}
	}

	private void _SetText()
	{
		DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_SingleRecharge);
		_descLabel.text = actInfo.actDesc;	
	}



	

	private void _SetTimeLabel()
	{
		//剩余时间显示
		DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_SingleRecharge);
		// Whole seconds remaining until the end of the first configured duration window, measured
		// against server time.
		uint seconds = (uint)( actInfo.actDuration[0].timeTo.Subtract( GlobalSetting.ServerTime ) ).TotalSeconds;
		_timeLabel.text = _GetTimeString(seconds);
	}
	
	/// <summary>
	/// Picks the largest whole unit and truncates. For example, 90000 s is at least 86400, so count
	/// is 1 with the day text, and 3700 s gives 1 with the hour text. Only the count is passed to
	/// the format string.
	/// </summary>
	private string _GetTimeString(uint secondes)
	{
		string timeText = string.Empty;
		uint count = 0;
		
		if (secondes >= 86400)
		{
			count = secondes/86400;
			timeText = GameApp.GetLocalization().GetText("UILocal","50239");
		}
		else if (secondes >= 3600)
		{
			count = secondes/3600;
			timeText = GameApp.GetLocalization().GetText("UILocal","50240");
		}
		else if (secondes >= 60)
		{
			count = secondes/60;
			timeText = GameApp.GetLocalization().GetText("UILocal","50241");
		}
		else if (secondes >= 0)
		{
			count = secondes;
			timeText = GameApp.GetLocalization().GetText("UILocal","50242");
		}
		else
		{
			count = secondes;
			timeText = GameApp.GetLocalization().GetText("UILocal","50242");
		}
		timeText = string.Format(timeText, count);
		return timeText;
	}


	private void _OnClick(uint id)
	{
		// Forwards the row's id to the owner; nothing happens when no owner is subscribed.
		if (OnClick != null) OnClick(id);
	}
	
	private string _GetLeftTime()
	{
		string str = string.Empty;
		
		return str;
	}
	
	
	public void SetData(int type)
	{
		// Only stores the type; the rows are rebuilt on the next SetVisible(true).
		_type = type;
	}
	
	
	/// <summary>
	/// Hiding unsubscribes, showing subscribes once; a visible call with _regCount already 1 keeps
	/// the existing subscription and only rebinds.
	/// </summary>
	public void SetVisible( bool isVisible )
	{
		if (isVisible && _regCount == 0)
		{
			RegDelegate();
			_regCount++;
		}
		else if (!isVisible && _regCount == 1)
		{
			RemoveDelegate();
			_regCount--;
		}

		// Every visible call rebinds, even when already subscribed, so showing the panel again
		// rebuilds the rows from current data.
		if( isVisible )
			_Bind();

	}
}
