/*
 * Drives one tier row in the single-recharge list. It shows the tier's cost, lays out one reward
 * icon per award, and sets the claim button's label, sprite and clickability from the manager's
 * recharged and claimed checks. Init must be called before SetData because it caches the child
 * widgets and the icon template's position. A button press checks the group's VIP, level and card
 * requirements, then opens the waiting window and sends the claim request keyed by costparam1. The
 * reply comes back through the owning list's event handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleRechargeTemplate : MonoBehaviour 
{
	public delegate  void UintDelegate(uint go);	
	
	public UintDelegate OnClick;
	
	private UILabel _numLabel = null;
	private CommIconControl _itemTemplate = null;
	private DBSingleRechargeData _data;
	

	private GameObject _buyBtn;
	
	/// <summary>
	/// Local position of the hidden icon template; the clones are placed relative to it.
	/// </summary>
	private Vector3 _pos = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Reward icons keyed by award index. Entries are created once and never removed here.
	/// </summary>
	private Dictionary<ushort, CommIconControl> _dic = new Dictionary<ushort, CommIconControl>();

	private int _type;

	public DBSingleRechargeData Data
	{
		get {return _data;}
	}
	
	public void Init()
	{
		_itemTemplate = transform.Find("Icon").GetComponent<CommIconControl>();
		_numLabel = transform.Find("remarkInfo/NumLabel").GetComponent<UILabel>();
		_buyBtn = transform.Find("GetButton").gameObject;
		// _OnBuy only fires while _SetButtonStatus has the BoxCollider enabled.
		UIEventListener.Get(_buyBtn.gameObject).onClick = _OnBuy;

		_itemTemplate.Init();
		_pos = _itemTemplate.transform.localPosition;
		NGUITools.SetActive(_itemTemplate.gameObject, false);
	}

	/// <summary>
	/// 刷新按钮状态
	/// </summary>
	public void Reflesh()
	{
		_BindButton();
	}
	
	private void _ClickPreview(uint cardID)
	{
		if(OnClick != null) OnClick(cardID);
	}
	
	public void SetData(int type, DBSingleRechargeData data)
	{
		_type = type;
		_data = data;
		NGUITools.SetActive(_itemTemplate.gameObject, true);

		// Icons are created only for indexes not yet in _dic. A repeated SetData with the same
		// number of awards adds nothing, and the existing icons keep the award they were first
		// given.
		for(int index = 0; index < data.AwardList.Count; ++index)
		{
			if(!_dic.ContainsKey((ushort)index))
			{
				GameObject iconObj = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
				CommIconControl icon = iconObj.GetComponent<CommIconControl>();
				icon.Init();
				icon.SetData(data.AwardList[index]);
				// Icons sit 90 units apart along x: index 0 is at the template's x, and index 2 is
				// at x + 180.
				icon.transform.localPosition = new Vector3(_pos.x + (index* 90), _pos.y,_pos.z);
				icon.transform.localScale = _itemTemplate.transform.localScale;
				// Icon clicks are forwarded as a card id through _ClickPreview to OnClick.
				icon.OnClick = _ClickPreview;
				_dic[(ushort)index] = icon;
			}
		}

		NGUITools.SetActive(_itemTemplate.gameObject, false);
		_BindItem();
	}


	/// <summary>
	/// 充值成功
	/// </summary>
	private bool _IsRechargeActived()
	{
		return SingleRechargeManager.IsRechargeActived(_type, _data);
	}


	/// <summary>
	/// 领取状态
	/// </summary>
	private bool _IsGot()
	{
		return SingleRechargeManager.IsGot(_type, _data);
	}
	

	/// <summary>
	/// 奖励显示
	/// </summary>
	private void _BindItem()
	{
		string str = GameApp.GetLocalization().GetText("UILocal","50167");
		// Shows the tier cost through the money formatter, then refreshes the button.
		_numLabel.text = CommonFunc.GetMoneyFomat(_data.costparam1.ToString()) ;	
		_BindButton();
	}

	/// <summary>
	/// Label precedence: claimed wins over everything; otherwise the text depends on whether the
	/// recharge condition is met. The button is enabled only when the row is recharged and not yet
	/// claimed.
	/// </summary>
	private void _BindButton()
	{
		//领取状态
		bool isRechargeActived =  _IsRechargeActived();
		string str = string.Empty;
		bool isGot = _IsGot();
		if(isGot)
		{
			str = GameApp.GetLocalization().GetText("UILocal","50100");
		}
		else
		{
			if(!isRechargeActived)
			{
				str = GameApp.GetLocalization().GetText("UILocal","50189");
			}
			else
			{
				str = GameApp.GetLocalization().GetText("UILocal","50170");
			}
		}
		_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = str;
		_SetButtonStatus(isRechargeActived && !isGot);
	}

	/// <summary>
	/// 按钮状态设置
	/// </summary>
	private void _SetButtonStatus(bool status)
	{
		if(status)
		{
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
		}
		else
		{
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
		}
		// Disabling the collider is what blocks clicks; the sprite swap is only visual.
		_buyBtn.GetComponent<BoxCollider>().enabled = status;
	}



	/// <summary>
	/// 可领取前往
	/// </summary>
	private void _OnBuy( GameObject go )
	{
		if(!_IsOpenConditionArrived()) return;
		// The open waiting window acts as a lock, so a second press sends no request until the
		// owner closes it.
		if(!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			GameApp.GetNetManager().ReqDoActiOneCharge(_data.costparam1);
		}
	}
	
	/// <summary>
	/// 检测领取条件
	/// </summary>
	private bool _IsOpenConditionArrived()
	{
		string conditionText = string.Empty;
		DBSingleRechargeGroupData data = new DBSingleRechargeGroupData();
		// If the group is missing, the check passes and the request is still sent.
		if(DBSingleRecharge.Instance().TryGetData(_type, ref data))
		{
			if(!_getConditionText(data.Conf, ref conditionText))
			{
				GameApp.GetUIManager().PopNotifyMessageWnd(conditionText, true, null);
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Checks each configured requirement, where a value of 0 means not required. For every unmet
	/// one it appends a localized clause plus a comma, and ret becomes false if any fail. The
	/// joined clauses go into the wrapper text, and the final character of the formatted result is
	/// removed.
	/// </summary>
	private bool _getConditionText(DBActiBodyAttrConf data, ref string conditionText)
	{
		bool ret = true;
		string str = string.Empty;
		// The VIP check fails when the required vip exceeds the role's VIPLevel, e.g. vip 3 with
		// VIPLevel 2 adds the VIP clause.
		if (data.vip > 0 && data.vip > GameApp.GetMainRole().VIPLevel)
		{
			string tx1 = GameApp.GetLocalization().GetText("UILocal","50506");
			tx1 = string.Format(tx1, data.vip);
			str += tx1+",";
			ret = false;
		}
		if (data.playerlevel > 0 && data.playerlevel > GameApp.GetMainRole().Level)
		{
			string tx2 = GameApp.GetLocalization().GetText("UILocal","50507");
			tx2 = string.Format(tx2, data.playerlevel);
			str += tx2+",";
			ret = false;
		}
		if(data.monthvip >0 && MonthCardManager.IsMonthVIP() == false)
		{
			string tx3 = GameApp.GetLocalization().GetText("UILocal","50505");
			str += tx3+",";
			ret = false;
		}
		if(data.weekvip >0 && MonthCardManager.IsSuperWeekVIP() == false)
		{
			string tx4 = GameApp.GetLocalization().GetText("UILocal","50504");
			str += tx4+",";
			ret = false;
		}
		string conditionStr = GameApp.GetLocalization().GetText("UILocal","50508");
		conditionStr = string.Format(conditionStr,str);
		conditionText = conditionStr.Substring(0,conditionStr.Length-1);
		return ret;
	}
}
