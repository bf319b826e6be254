/*
 * Shows the cumulative-recharge-days panel and tracks the claim state of each day in the static
 * weekendReChargeStatusCount list. States 1 and 2 both count toward the claimed-days total in
 * thisMyCase; only state 1 makes _isEnable true. Init sets the static Instance, finds the grid,
 * template and labels, and hands the grid and template to a MonthCardRewardComponent that builds
 * rows from the RechargeSumDay card data. Every fifth frame, Update pushes each state to the
 * matching row. A claim takes two steps: GetThisDayAward sends the request and stores the item,
 * and ReciveGetThisDay shows the popup, marks that day 2 and closes the waiting window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RechargeSumDayComponent : MonoBehaviour
{
	/// <summary>
	/// Shared by all instances; entry i is the state of row i. ChangeStatus writes at
	/// NowSendData.Day, so that Day must be a valid index into this list.
	/// </summary>
	public static System.Collections.Generic.List<System.Int32> weekendReChargeStatusCount = new System.Collections.Generic.List<System.Int32>();
	/// <summary>
	/// Set by Init and by SetVisible(true), and cleared by SetVisible(false).
	/// </summary>
	public static RechargeSumDayComponent Instance = null;
	public delegate void UintDelegate(uint id);

	public UintDelegate OnClick;

	UISprite _btnBackground;

	public UILabel thisMyCase;  //统计一共领了多少天
	byte _type = (byte)MonthCardTypeEnum.RechargeSumDay;
	DBMonthCardRewardItemData NowSendData; //保存正在领取的包裹信息
	bool canOpenGetReward = false; //是否可以打开领取
	int _regCount = 0;
	MonthCardRewardComponent _weekPanel;
	public List<RechargeSumUnit> myGrowUpCardTemplateLi = new List<RechargeSumUnit>();
	UIGrid _grid;
	public GameObject _itemPrefareObj;
	UILabel _descLabel;
	UIDraggablePanel _dragPanel;

	public void Init()
	{
		Instance = this;
		_grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
		_itemPrefareObj = transform.Find("WeekendTemplate").gameObject;
		NGUITools.SetActive(_itemPrefareObj.gameObject, false);
		_descLabel = transform.Find("Anchor-Center/Banner/WeekTemplate/Description/MoneyCaption").GetComponent<UILabel>();
		_dragPanel = transform.Find("Anchor-Center/Panel").GetComponent<UIDraggablePanel>();
		_weekPanel = new MonthCardRewardComponent();
		_weekPanel.SetGrid(_grid);
		_weekPanel.SetPrefareObj(_itemPrefareObj);
		// Row clicks from the child component are forwarded through _OnClick to the public
		// OnClick, but only if OnClick is assigned.
		_weekPanel.OnClick = _OnClick;

		DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_RechargeSumDay);
		// The time label, the rows and the description are bound only when the activity info
		// exists. The claimed-days total below is written either way.
		if (actInfo != null)
		{
			_SetTimeLabel();
            
			_Bind();
	        
			_descLabel.text = actInfo.actDesc;
		}

		int nowHasGot = 0;
		// Example: states {1, 2, 0, 2} give a total of 3.
		foreach(int mark in weekendReChargeStatusCount)
		{
			//假如是可领、已领都是代表领过服务端的
			if(mark == 1 || mark == 2)
			{
				nowHasGot ++;
			}
		}
		thisMyCase.text = nowHasGot.ToString();
	}
	
	void Update()
	{
		if (Time.frameCount % 5 == 0)
		{
			_SetTimeLabel();
		}
	}

	public void changeNowCase(){
		// Only indices present in both lists are updated. Status entries beyond the row count are
		// skipped.
		if(weekendReChargeStatusCount.Count > 0){
			for(int i = 0 ; i < weekendReChargeStatusCount.Count ; i ++){
				if(myGrowUpCardTemplateLi.Count > i){
					myGrowUpCardTemplateLi[i].SetButtonStatusText(weekendReChargeStatusCount[i]);
				}
			}
		}
	}


	void _OnClick(uint id)
	{
		if (OnClick != null)
		{
			OnClick(id);
		}
	}
	/// <summary>
	/// True as soon as any day is in state 1. An empty list gives false.
	/// </summary>
	public static bool _isEnable(){
		foreach(int mark in weekendReChargeStatusCount)
		{
			if(mark == 1)
			{
				return true;
			}
		}
		return false;
	}
	void _Bind()
	{
		_BindItem();
		_SetSelectd(_type);
	}


	void _CloseWaitingWnd()
	{
		WaitingWnd wait = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (wait.IsOpen())
		{
			wait.CloseWnd();
		}
	}

	void _BindItem()
	{
		DBMonthCardItemData data = new DBMonthCardItemData();
		
		if (DBMonthCard.Instance().TryGetData((byte)MonthCardTypeEnum.RechargeSumDay, ref data))
		{
			_weekPanel._BindRechargeSumItem(data);
		}
	}

	void _OnItemChanged(byte type)
	{
		_SetSelectd(type);

		_ResetPostion();
	}

	void _SetSelectd(byte type)
	{
		_type = type;
		_weekPanel.SetVisible(true);
	}

	void _ResetPostion()
	{
		_dragPanel.ResetPosition();
		_grid.Reposition();
	}
	//月卡刷新
	void _Reflesh()
	{
		_OnItemChanged(_type);
	}

	void _OnChanged(uint status)
	{
		_Bind();
	}

	void _CallBack(uint status)
	{
		_CloseWaitingWnd();

		string msg = string.Empty;

		// Each listed status maps to its own localized message id. Any other status falls back to
		// the generic text 50243.
		switch (status)
		{
			case (uint)ERROR_CODE.USER_ERROR_ACTIVITY_NOT_OPEN: //元宝不足
                
				msg = GameApp.GetLocalization().GetText("UILocal", "50206");
				break;
			case 64://礼包已领取
				msg = GameApp.GetLocalization().GetText("UILocal", "50257");
				break;

			case 123://无效
				msg = GameApp.GetLocalization().GetText("UILocal", "50258");
				break;

			case 125://月卡未购买
				msg = GameApp.GetLocalization().GetText("UILocal", "50260");
				break;
			case 126://月卡已领取
				msg = GameApp.GetLocalization().GetText("UILocal", "50261");
				break;
			
			
			case 127://记录不存在
				msg = GameApp.GetLocalization().GetText("UILocal", "50262");
				break;

			case 124://月卡时间已过
				msg =  GameApp.GetLocalization().GetText("UILocal", "50259");
				break;


			default:
				msg = GameApp.GetLocalization().GetText("UILocal", "50243");
				break;
		}
		GameApp.GetUIManager().PopNotifyMessageWnd(msg, true, null);
	}

	void _CallBackTimeStatus(byte type, uint status)
	{
	}


	void _popSuccess(DBMonthCardRewardItemData data)
	{
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
		string title = GameApp.GetLocalization().GetText("UILocal", "50268");
		ActiveRewardWnd.Instance.Show(title, data.AwardList, ActiveRewardWnd.WinStyle.Blue);
	}
	void _SetTimeLabel()
	{
			changeNowCase();
		
	}


	//兑换信息根据时间转换
	private uint _GetSecodes(byte cardType, uint fromSecodes)
	{
		return MonthCardManager.GetSecodes(cardType, fromSecodes);
	}
    
	private uint _GetEndTimePoint(byte cardType, uint fromSecodes)
	{
		return MonthCardManager.GetEndTimePoint(cardType, fromSecodes);
	}

	//获得月卡购买状态
	private bool _IsCardVIP(byte cardType, out uint time)
	{
		if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == (uint)EmMonthCard.Hava)
		{
			uint fromSecodes = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
			time = _GetEndTimePoint(cardType, fromSecodes);
			return true;
		}
		time = 0;
		return false;
	}

	private uint _GetEndTimePoint(byte cardType)
	{
		uint time = 0;
		if (_IsCardVIP(cardType, out time))
		{
			return time;
		}
		return 0;
	}


	private uint _GetTime(byte cardType)
	{
		uint endtime = _GetEndTimePoint(cardType);
		// Zero from _GetEndTimePoint means the card is not held, so no time remains.
		if (endtime == 0)
		{
			return 0;
		}
		// An end time already past gives a negative difference and returns 0. For example, end
		// 1000 and server time 1060 give -60, so the result is 0.
		int ss = (int)(endtime - GlobalSetting.UServerTime);
		if (ss < 0)
		{
			return 0;
		}
		return (uint)ss;
	}

	private string _GetTimeString(uint secondes)
	{
		return CommonFunc.SecondsToString(secondes,TimeUnitEnum.DAY);
	}

	public void SetVisible(bool isVisible)
	{
		if (isVisible && _regCount == 0)
		{
			_regCount++;
		}
		else if (_regCount == 1)
		{
			_regCount--;
		}

		if (isVisible)
		{
			Instance = this;
			_Bind();
		}
		else
		{
			Instance = null;
		}
	}
	private void _RequestCheckTime()
	{
		if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}
	
	//请求领取
	public void GetThisDayAward(DBMonthCardRewardItemData data , byte SendDay)
	{
		// The request goes out before NowSendData is stored. ReciveGetThisDay then uses whichever
		// item was stored last.
		GameApp.GetNetManager().SendReqDoTotalChargeDay(SendDay);

			NowSendData = data;
		
	}

	//接受领取
	public void ReciveGetThisDay()
	{
		// The reward popup is shown only when a request was recorded; ChangeStatus likewise skips
		// the day write without one.
		if(NowSendData != null){
			_popSuccess(NowSendData);
		}
		ChangeStatus();
		_CloseWaitingWnd();
	}

	//改变按钮状态
	public void ChangeStatus(){
		if(NowSendData != null){
			// Setting state 2 keeps the day in the claimed total but removes it from what
			// _isEnable reports.
			weekendReChargeStatusCount[(int)NowSendData.Day] = 2;
		}
		int nowHasGot = 0;
		foreach(int mark in weekendReChargeStatusCount)
		{
			//假如是可领、已领都是代表领过服务端的
			if(mark == 1 || mark == 2)
			{
				nowHasGot ++;
			}
		}
		thisMyCase.text = nowHasGot.ToString();
	}
}
