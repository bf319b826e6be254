/*
 * Drives the ChongJi reward panel. Init finds the UI parts, wires a banner template and a
 * MonthCardRewardComponent to the grid and prefabs, and, when activity info exists, computes the
 * start time and binds the rows. Per-entry definitions and claim states live in two static
 * dictionaries shared with ChongJiUnit. A claim goes out through GetThisDayAward, which opens a
 * waiting window. ReciveGetThisDay then marks the row claimed, shows the reward popup and closes
 * the window. SetVisible rebinds on show and sets or clears the static Instance that rows use to
 * reach the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChongJiComponent : MonoBehaviour {

	/// <summary>
	/// Status entries are looked up by the base entry's id, so every id in the base table needs a
	/// status entry or the indexer throws.
	/// </summary>
	public static Dictionary<uint,ChongJiBaseData> myChongJiDataDic = new Dictionary<uint, ChongJiBaseData>();
	public static Dictionary<uint,ChongJiDataStatus> myChongJiStatusDic = new Dictionary<uint, ChongJiDataStatus>();
	public List<ChongJiUnit> myGrowUpCardTemplateLi = new List<ChongJiUnit>();
	private byte _type = (byte)MonthCardTypeEnum.ChongJi;
	public delegate void UintDelegate(uint id);
	public UintDelegate OnClick;
	private bool canOpenGetReward = false;
	/// <summary>
	/// Set in Init as server time plus 28800 seconds minus the activity start. For example, start
	/// 100000 and server time 90000 give 18800.
	/// </summary>
	public uint RemainChargeTime = 0;
	public uint BegainSeconds = 0;
	public UILabel showTimeLabel_;
	/// <summary>
	/// Set by Init and SetVisible(true), and cleared by SetVisible(false). ChongJiUnit reaches the
	/// panel through it when its button is pressed.
	/// </summary>
	public static ChongJiComponent Instance = null;

	private WeekCardItemTemplate _weekVip;
	private MonthCardRewardComponent _weekPanel;
	private UIGrid _grid;
	public GameObject _itemPrefareObj;
	private GameObject _textPrefareObj;
	private UILabel _timeLabel;
	private UILabel _descLabel;
	private UIDraggablePanel _dragPanel;

	public void Init () {
		Instance = this;
		_grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
		_itemPrefareObj = transform.Find("WeekendTemplate").gameObject;
		_textPrefareObj = transform.Find("TextRewardTemplate").gameObject;
		NGUITools.SetActive(_itemPrefareObj.gameObject, false);
		NGUITools.SetActive(_textPrefareObj.gameObject, false);		
		_timeLabel = transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
		_descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
		_weekVip = transform.Find("Anchor-Center/Banner/WeekTemplate").GetComponent<WeekCardItemTemplate>();
		_dragPanel = transform.Find("Anchor-Center/Panel").GetComponent<UIDraggablePanel>();
		showTimeLabel_ = transform.Find("Anchor-Center/Banner/WeekTemplate/textLabelfrontTime").GetComponent<UILabel>();
		_weekVip.Init();
		_weekVip.OnSelected = _OnItemChanged;
		_weekPanel = new MonthCardRewardComponent();
		_weekPanel.SetGrid(_grid);
		_weekPanel.SetPrefareObj(_itemPrefareObj);
		_weekPanel.SetTextObj(_textPrefareObj);
		_weekPanel.OnClick = _OnClick;
		
		// Without activity info the timing fields stay 0 and no rows are bound.
		DBActivitiesBaseData.ActInfo info = DBActivitiesBaseData.Instance().GetActInfoByActType (ActivitiesWnd.ActivitiesWndStatus.eAWS_ChongJi);
		if(info!=null){
			BegainSeconds = CommonFunc.DateTimeToUIntSeconds(info.actDuration [0].timeFrom);
			RemainChargeTime = GlobalSetting.UServerTime + 8*3600 - BegainSeconds;
			_SetTimeLabel();
			_Bind();
			_weekVip._SetChongJi();
			showTimeLabel_.text = _GetTimeStr (info);
		}
	}
	void Update(){
		if (Time.frameCount % 5 == 0) {
				_SetTimeLabel();
		}
	}

	public void changeNowCase(){
		
	}
	
	private void _OnClick(uint id){
		if(OnClick != null){
			OnClick(id);
		}
	}

	/// <summary>
	/// An entry counts when four things hold: its deadline (start minus 28800 plus the entry's
	/// time) is still ahead of server time, it is not claimed (ZhuangTai 1), its Num is nonzero,
	/// and the role's level reaches the entry's level. The first match returns true.
	/// </summary>
	public static bool _isEnable()
	{
		DBActivitiesBaseData.ActInfo info = DBActivitiesBaseData.Instance().GetActInfoByActType (ActivitiesWnd.ActivitiesWndStatus.eAWS_ChongJi);
		uint time = 0;
		if(info != null)
		{
			time = CommonFunc.DateTimeToUIntSeconds(info.actDuration [0].timeFrom);
		}

		foreach(KeyValuePair<uint,ChongJiBaseData> one in myChongJiDataDic)
		{
			if(time - 28800 + one.Value.time > GlobalSetting.UServerTime
			   && myChongJiStatusDic[one.Value.id].ZhuangTai != 1 
			   && myChongJiStatusDic[one.Value.id].Num != 0)
			{
				if(GameApp.GetMainRole().Level >= one.Value.level)
				{
					return true;
				}
			}
		}
		return false;

		
	}
	
	void _Bind(){
		_SetText();
		_BindItem();
		_SetSelectd(_type);
	}
	
	int _regCount = 0;
	
	public void RegDelegate()
	{
	}
	
	public void RemoveDelegate()
	{
	}

	private void _CloseWaitingWnd()
	{
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if(waitingWnd.IsOpen())
		{
			waitingWnd.CloseWnd();
		}
	}
	
	/// <summary>
	/// Nothing is rebound when no month-card data of the ChongJi type exists.
	/// </summary>
	private void _BindItem()
	{
		DBMonthCardItemData data = new DBMonthCardItemData();
		if(DBMonthCard.Instance().TryGetData((byte)MonthCardTypeEnum.ChongJi, ref data))
		{
			_weekVip.SetData(data);
			_weekVip._SetChongJi();
			_weekPanel._BindChongJiItem(data);
			// Button state per row: 1 if claimed. Otherwise, while the deadline is ahead, 2 if the
			// level suffices and 3 if it does not; once the deadline has passed, 4. Num 0
			// overrides all of these with 0. Example: start 100000 and entry time 50000 give
			// deadline 121200, so at server time 120000 with enough level the state is 2.
			foreach(ChongJiUnit one in myGrowUpCardTemplateLi)
			{
				if(myChongJiStatusDic[one.myData.id].ZhuangTai == 1)
				{
					one.SetButtonStatusText(1);
				}else
				if(BegainSeconds - 28800 + one.myData.time > GlobalSetting.UServerTime){
					if(GameApp.GetMainRole().Level >= one.myData.level){
						myChongJiStatusDic[one.myData.id].ZhuangTai = 2;
						one.SetButtonStatusText(2);
					}else{
						myChongJiStatusDic[one.myData.id].ZhuangTai = 3;
						one.SetButtonStatusText(3);
					}
				}else{
					one.SetButtonStatusText(4);
				}
				if(myChongJiStatusDic[one.myData.id].Num == 0){
					one.SetButtonStatusText(0);
				}
			}
			
			
		}
		
	}
	
	private void _OnItemChanged(byte type)
	{
		_SetSelectd(type);
		_ResetPostion();
		_SetText();
	}
	
	private void _SetSelectd(byte type)
	{
		_type = type;
		_weekVip.SetSelected(true);
		_weekPanel.SetVisible(true);
	}

	private void _ResetPostion()
	{
		_dragPanel.ResetPosition();
		_grid.Reposition();
	}
	
	private void _Reflesh()
	{
		_OnItemChanged(_type);
	}
	
	private void _OnChanged(uint status)
	{
		_Bind();
	}
	
	/// <summary>
	/// Closes the waiting window first, then maps a server error code to a localized message. Any
	/// code not listed shows the generic text.
	/// </summary>
	private void _CallBack(uint status)
	{
		_CloseWaitingWnd();
		string message = string.Empty;
		switch(status)
		{
		case (uint)ERROR_CODE.USER_ERROR_ACTIVITY_NOT_OPEN:
			message = GameApp.GetLocalization().GetText("UILocal", "50206");
			break;
		case (uint)ERROR_CODE.USER_ERROR_PARAM_INVALID:
			message = GameApp.GetLocalization().GetText("UILocal", "50257");
			break;
		case (uint)ERROR_CODE.USER_ERROR_NO_WEEKMONTH_VIP_CONF:
			message = GameApp.GetLocalization().GetText("UILocal", "50258");
			break;
		case (uint)ERROR_CODE.USER_ERROR_HAD_DREW_WEEKMONTH_VIP:
			message = GameApp.GetLocalization().GetText("UILocal", "50259");
			break;
		case (uint)ERROR_CODE.USER_ERROR_NOT_WEEK_VIP:
			message = GameApp.GetLocalization().GetText("UILocal", "50260");
			break;
		case (uint)ERROR_CODE.USER_ERROR_NOT_MONTH_VIP:
			message = GameApp.GetLocalization().GetText("UILocal", "50261");
			break;
		case (uint)ERROR_CODE.USER_ERROR_WEEKMONTH_VIP_EXPIRATION:
			message = GameApp.GetLocalization().GetText("UILocal", "50262");
			break;
		default:
			message = GameApp.GetLocalization().GetText("UILocal", "50243");
			break;
		}
		GameApp.GetUIManager().PopNotifyMessageWnd(message, true, null);
	}
	
	/// <summary>
	/// Reward data of the pending claim, kept so the success popup can list its awards when the
	/// reply arrives.
	/// </summary>
	DBMonthCardRewardItemData NowSendData;
	
	private void _popSuccess(DBMonthCardRewardItemData data)
	{	
		// 月卡领奖
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd","ActivitiesWnd",true,true,eUILayer.MaxLayer);
		string title = GameApp.GetLocalization().GetText("UILocal", "50268");
		ActiveRewardWnd.Instance.Show(title, data.AwardList, ActiveRewardWnd.WinStyle.Blue);
	}
	
	private void _SetText()
	{
		_descLabel.text = GameApp.GetLocalization().GetText("UILocal", "28150");
	}
	
	private void _SetTimeLabel()
	{
		canOpenGetReward = false;
	}
	
	private uint _GetSecodes(byte cardType,uint fromSecodes)
	{
		return MonthCardManager.GetSecodes(cardType, fromSecodes);
	}
	
	private uint _GetEndTimePoint(byte cardType,uint fromSecodes)
	{
		return MonthCardManager.GetEndTimePoint(cardType, fromSecodes);
	}
	
	/// <summary>
	/// Fills time with the card's end point only while the role's VIP flag for that card type is 1.
	/// Otherwise it returns false and leaves time unchanged.
	/// </summary>
	private bool _IsCardVIP(byte cardType,ref uint time)
	{
		if (GameApp.GetMainRole().GetMonthCardVIP(cardType)==1)
		{
			uint total = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
			time =  _GetEndTimePoint(cardType,total);
			return true;
		}
		return false;
	}
	
	private uint _GetEndTimePoint(byte cardType)
	{
		uint leaveTime = 0;
		if(_IsCardVIP(cardType, ref leaveTime))
		{
			return leaveTime;
		}
		return 0;
		
	}
	
	/// <summary>
	/// Seconds left until the card ends, never negative. For example, end 1000 and server time 1200
	/// give -200, returned as 0. A card with no end point also gives 0.
	/// </summary>
	private uint _GetTime(byte cardType)
	{
		uint endTimePoint = _GetEndTimePoint(cardType);
		if(endTimePoint == 0) return 0;
		int time = (int)endTimePoint - (int)GlobalSetting.UServerTime;
		if(time < 0) return 0;
		return (uint)time;
	}
	
	private string _GetTimeString(uint secondes)
	{
		return CommonFunc.SecondsToString(secondes,TimeUnitEnum.DAY);
	}
	
	/// <summary>
	/// Uses the same 0/1 counter as ActivityCompBase, so repeated calls with the same flag never
	/// register twice.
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
		
		if(isVisible)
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
		if(!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}
	
	/// <summary>
	/// Sends the claim for the given day and stores the data for the popup. The waiting window then
	/// stays open until the reply handler closes it.
	/// </summary>
	public void GetThisDayAward(DBMonthCardRewardItemData data,byte SendDay){
		GameApp.GetNetManager().DoReqChongJi(SendDay);
		NowSendData = data;
		_RequestCheckTime();
	}
	
	/// <summary>
	/// Marks the row claimed and updates the unit at index RowID minus 1, so row ids must start at
	/// 1 and follow list order.
	/// </summary>
	public void ReciveGetThisDay(uint RowID){
		myChongJiStatusDic[RowID].ZhuangTai = 1;
		myGrowUpCardTemplateLi[(int)RowID-1].SetAreadyGot();
		if(NowSendData != null){
			_popSuccess(NowSendData);
		}
		_CloseWaitingWnd();
	}

	//拼接时间
	string _GetTimeStr(DBActivitiesBaseData.ActInfo info)
	{
		string timeText = GameApp.GetLocalization().GetText("UILocal", "50479");
		
		if (info.IsTimeLimit)
		{
			timeText = string.Format(timeText, _GetTimeStr(info.actDuration[0].timeFrom), _GetTimeStr(info.actDuration[0].timeTo));
			return timeText;
		}
		return string.Empty;
	}

	/// <summary>
	/// Fills template 50478 with the two-digit month and day and empty strings for its other three
	/// slots, then strips every colon. For example, 5 March passes 03 and 05.
	/// </summary>
	string _GetTimeStr(DateTime dt)
	{
		string timeText = GameApp.GetLocalization().GetText("UILocal", "50478");
		
		int m;
		m = dt.Month;
		int d;
		d = dt.Day;
		int h;
		h = dt.Hour;
		int f;
		f = dt.Minute;
		int s;
		s = dt.Second;
		
		timeText = string.Format(timeText, m.ToString("D2"), d.ToString("D2"), string.Empty, string.Empty, string.Empty);
		timeText = timeText.Replace(":", string.Empty);
		return timeText;
	}
}
