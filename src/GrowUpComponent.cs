/*
 * Runs a growth-plan purchase panel. Init finds the child widgets and wires a WeekCardItemTemplate
 * banner and a MonthCardRewardComponent grid to card data id 4. _Bind then fills the text, the buy
 * button and each day's button state from the static GrowUpPlanStatus list, which other code also
 * reads and writes. BuyGrowUp checks VIP level, diamonds and ownership before it sends the
 * purchase request and opens the waiting window. ReciveGrowUp and ReciveGetThisDay handle the
 * replies, and ChangeStatus reapplies the day states. Init must run before SetVisible or Update,
 * because both use the widgets it looks up.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrowUpComponent : MonoBehaviour {

	private UISprite _btnBackground;

	/// <summary>
	/// Per-day plan status shared through a static field. An empty list means the plan is not
	/// bought, so the buy button is shown. Entry i is passed to template i's SetButtonStatusText,
	/// _Eable reports true when any entry is 2, and ReciveGetThisDay sets a claimed day to 1.
	/// </summary>
	public static List<int> GrowUpPlanStatus = new List<int>();

	/// <summary>
	/// End time in server seconds, compared with GlobalSetting.UServerTime in _SetTimeLabel. At its
	/// default of 0, any positive server time makes the difference negative and shows the expired
	/// text.
	/// </summary>
	public static int UnBuyDay = 0;

	private GameObject _buyBtn;

	public UILabel ReMainTimeLabel;

	/// <summary>
	/// Index i pairs with GrowUpPlanStatus[i] and AwardList[i]. Statuses past this list's count are
	/// skipped rather than raising an error.
	/// </summary>
	public List<GrowUpCardTemplate> myGrowUpCardTemplateLi = new List<GrowUpCardTemplate>();

	/// <summary>
	/// Minimum VIP level for buying. BuyGrowUp checks it before the diamond cost.
	/// </summary>
	public static uint vipLimit;

	/// <summary>
	/// 引用计数。
	/// 当本脚本被几个类使用时，计数数量加一。
	/// 当不需要本脚本时，计数数量减一。
	/// 如果没有类引用本脚本，则释放所有事件绑定。
	/// </summary>
	private int _regCount = 0;

	private WeekCardItemTemplate _weekVip;

	private MonthCardRewardComponent _weekPanel;

	/// <summary>
	/// Starts at 4, the same card id that _BindItem and BuyGrowUp look up in DBMonthCard.
	/// </summary>
	private byte _type = 4;

	private UIGrid _grid;
	public GameObject _itemPrefareObj;
	private GameObject _textPrefareObj;
	private UILabel _timeLabel;
	private UILabel _descLabel;
	private UIDraggablePanel _dragPanel;
	/// <summary>
	/// Reward entry from the last day request. It is kept until ReciveGetThisDay shows its awards
	/// and marks its Day as claimed.
	/// </summary>
	private DBMonthCardRewardItemData NowSendData;

    public static GrowUpComponent Instance = null;

	/// <summary>
	/// Sets Instance first, then looks up every widget, because _weekVip.Init, the panel setup and
	/// the final _Bind all use them. The two templates are hidden since they are only clone sources
	/// for the grid. ReMainTimeLabel ends up on the same label as _timeLabel.
	/// </summary>
	public void Init()
    {
        Instance = this;
        _grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
		_itemPrefareObj = transform.Find("MonthCardRewardTemplate").gameObject;
		_textPrefareObj = transform.Find("TextRewardTemplate").gameObject;
		NGUITools.SetActive(_itemPrefareObj.gameObject, false);
		NGUITools.SetActive(_textPrefareObj.gameObject, false);
		_timeLabel = transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
		_descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
		_weekVip = transform.Find("Anchor-Center/Banner/WeekTemplate").GetComponent<WeekCardItemTemplate>();
		_dragPanel = transform.Find("Anchor-Center/Panel").GetComponent<UIDraggablePanel>();
		_weekVip.Init();
		_weekVip._SetTextGrowUp();
		_weekVip.OnSelected = _OnItemChanged;
		_weekPanel = new MonthCardRewardComponent();
		_weekPanel.SetGrid(_grid);
		_weekPanel.SetPrefareObj(_itemPrefareObj);
		_weekPanel.SetTextObj(_textPrefareObj);
		_Bind();
        ReMainTimeLabel = transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
	}

	void Update()
	{
		// Refreshes the countdown only on frames whose count is a multiple of 5, such as frames 5,
		// 10 and 15, and not on every frame.
		if(Time.frameCount % 5 == 0)
	        _SetTimeLabel();
	}

	/// <summary>
	/// Sets the text and countdown first, then binds data and button states, then reselects the
	/// stored _type so the banner and reward panel are shown.
	/// </summary>
	private void _Bind()
	{
		_SetText();
		_BindItem();
		_SetSelectd(_type);
	}

	public void RegDelegate(){}

	public void RemoveDelegate()
	{
	}

	//关闭等待框
    void _CloseWaitingWnd()
    {
        WaitingWnd Wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (Wnd.IsOpen())
        {
            Wnd.CloseWnd();
        }
    }

    /// <summary>
    /// Returns true as soon as any day has status 2. An empty list, meaning the plan is not bought,
    /// returns false.
    /// </summary>
    public static bool _Eable()
    {
        foreach (var i in GrowUpPlanStatus)
        {
            if (i == 2)
                return true;
        }
        return false;
    }

	/// <summary>
	/// Does nothing when card 4 is missing from DBMonthCard. When bought, the buy button is hidden
	/// and each template takes its status by index. When not bought, the button is shown and the
	/// first AwardList.Count templates are reset to 0. For example, with 3 statuses and 2
	/// templates, status 2 is skipped.
	/// </summary>
	private void _BindItem()
    {
		DBMonthCardItemData weekvipItem = new DBMonthCardItemData();
		if(DBMonthCard.Instance().TryGetData(4, ref weekvipItem))
		{
			_weekVip.SetData(weekvipItem);
			_weekVip._SetTextGrowUp();
			_weekPanel._BindGrowUpItem(weekvipItem);
			// Assigns with = rather than +=, so each rebind replaces the click handler instead of
			// adding a second one.
			UIEventListener.Get(_weekVip._buyBtn).onClick = BuyGrowUp;

			if(GrowUpPlanStatus.Count > 0)
			{
				_weekVip.SetBuyBtn(false);
				for (int i = 0; i < GrowUpPlanStatus.Count; i++)
				{
					if (myGrowUpCardTemplateLi.Count > i)
					{
						myGrowUpCardTemplateLi[i].SetButtonStatusText(GrowUpPlanStatus[i]);
					}
				}
			}
			else
			{
				_weekVip.SetBuyBtn(true);
				for (int i = 0; i < weekvipItem.AwardList.Count; i++)
				{
					if (myGrowUpCardTemplateLi.Count > i)
					{
						myGrowUpCardTemplateLi[i].SetButtonStatusText(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Set as the banner's OnSelected callback. It selects the type, resets the scroll position and
	/// grid layout, then refreshes the text.
	/// </summary>
	private void _OnItemChanged(byte type)
    {
		_SetSelectd(type);
		_ResetPostion();
		_SetText();
	}

	/// <summary>
	/// The type is stored, but the banner and reward panel are shown as selected whatever its
	/// value.
	/// </summary>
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
	/// Closes the waiting window before it maps the server status to a localized message. Any
	/// status not listed, including unknown codes, falls to the default text.
	/// </summary>
	private void _CallBack(uint status)
    {
        _CloseWaitingWnd();
		Debug.Log("_CallBack:" + status);
        string msg = string.Empty;
        switch (status)
        {
            case (uint)ERROR_CODE.USER_ERROR_ACTIVITY_NOT_OPEN:
                msg = GameApp.GetLocalization().GetText("UILocal", "50206");
                break;
            case (uint)ERROR_CODE.USER_ERROR_PARAM_INVALID:
                msg = GameApp.GetLocalization().GetText("UILocal", "50257");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NO_WEEKMONTH_VIP_CONF:
        	//领第一天
                msg = GameApp.GetLocalization().GetText("UILocal", "50258");
                break;
            case (uint)ERROR_CODE.USER_ERROR_HAD_DREW_WEEKMONTH_VIP:
                //领第二天
                msg = GameApp.GetLocalization().GetText("UILocal", "50259");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NOT_WEEK_VIP:
                //领第三天
                msg = GameApp.GetLocalization().GetText("UILocal", "50260");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NOT_MONTH_VIP:
                //领第四天
                msg = GameApp.GetLocalization().GetText("UILocal", "50261");
                break;
            case (uint)ERROR_CODE.USER_ERROR_WEEKMONTH_VIP_EXPIRATION:
                //领第五天
                msg = GameApp.GetLocalization().GetText("UILocal", "50262");
                break;
            default:
                msg = GameApp.GetLocalization().GetText("UILocal", "50243");
				break;
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(msg, true, null);

	}

	private void _CallBackTimeStatus(byte type, uint status)
    {
	}

	/// <summary>
	/// Opens the reward window on the top layer under the activities window, then shows the entry's
	/// award list.
	/// </summary>
	void _popSuccess(DBMonthCardRewardItemData data)
	{
		GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
		string rewardTitle = GameApp.GetLocalization().GetText("UILocal", "50268");
		ActiveRewardWnd.Instance.Show(rewardTitle, data.AwardList, ActiveRewardWnd.WinStyle.Blue);
	}

	private void _SetText()
    {
		_SetTimeLabel();
		_descLabel.text = GameApp.GetLocalization().GetText("UILocal","50252");
	}

	/// <summary>
	/// Expired state: prefixes "0" to the day-unit text and switches the description to the expired
	/// text.
	/// </summary>
	private void _SetOutTimeText()
    {
        ReMainTimeLabel.text = "0" + GameApp.GetLocalization().GetText("UILocal", 50477);
		_descLabel.text = GameApp.GetLocalization().GetText("UILocal","28151");
	}

	/// <summary>
	/// For example, UnBuyDay 1000 and server time 400 give 600 seconds, and the label shows the Day
	/// part of SecondsToLocalTime(600) plus the unit text. Server time 1200 gives -200, which hides
	/// the buy button and shows the expired text.
	/// </summary>
	private void _SetTimeLabel()
    {
        // The difference is taken as int, so a past end time gives a negative value.
        int time = (int)UnBuyDay - (int)GlobalSetting.UServerTime;
	    if (time < 0)
	    {
            _weekVip.SetBuyBtn(false);
	        _SetOutTimeText();
	    }
	    else if (ReMainTimeLabel != null)
	            ReMainTimeLabel.text = CommonFunc.SecondsToLocalTime((uint)time).Day + GameApp.GetLocalization().GetText("UILocal", 50477);
	}

    private uint _GetSecodes(byte cardType, uint fromSecodes)
    {
        return MonthCardManager.GetSecodes(cardType, fromSecodes);
    }

    private uint _GetEndTimePoint(byte cardType, uint fromSecodes)
    {
        return MonthCardManager.GetEndTimePoint(cardType, fromSecodes);
    }

    /// <summary>
    /// When the role holds this card type, fills time with the end point derived from the stored
    /// start time and returns true. Otherwise time keeps its value and the method returns false.
    /// </summary>
    private bool _IsCardVIP(byte cardType, ref uint time)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == (uint)EmMonthCard.Hava)
        {
            //填时间
            uint fromSecodes = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            time = _GetEndTimePoint(cardType, fromSecodes);
            return true;
        }
        return false;
    }

    private uint _GetEndTimePoint(byte cardType)
    {
        uint time = 0;
        if (_IsCardVIP(cardType, ref time))
        {
            return time;
        }
        return 0;
    }

    /// <summary>
    /// Remaining seconds until the card ends, never below 0. With end 5000 and now 4800 it returns
    /// 200. With now 5200 the unsigned difference wraps, the int cast makes it -200, and 0 is
    /// returned. A missing card gives end 0 and returns early.
    /// </summary>
    private uint _GetTime(byte cardType)
    {
        uint secondes = _GetEndTimePoint(cardType);
        if (secondes == 0)
        {
            return 0;
        }
        int newTime = (int)(secondes - GlobalSetting.UServerTime);
        if (newTime < 0)
        {
            return 0;
        }
        return (uint)newTime;
    }

    private string _GetTimeString(uint secondes)
    {
        return CommonFunc.SecondsToString(secondes, TimeUnitEnum.DAY);
    }

	/// <summary>
	/// Showing the panel sets Instance and rebinds everything. Hiding it clears Instance. _regCount
	/// goes from 0 to 1 on the first show and back to 0 when a later call finds it at 1.
	/// </summary>
	public void SetVisible(bool isVisible)
    {
		if (isVisible && 0 == _regCount)
        {
			RegDelegate();
			_regCount++;
		}
        else if (1 == _regCount)
        {
			RemoveDelegate();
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
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
    }

    /// <summary>
    /// Checks three gates in order: VIP level against vipLimit, diamonds against card 4's Cost, and
    /// an existing purchase, which only hides the button. Only when all pass does it send the
    /// request and open the waiting window, which ReciveGrowUp closes.
    /// </summary>
    public void BuyGrowUp(GameObject go)
    {
        if (GameApp.GetMainRole().VIPLevel < vipLimit)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("vip" + vipLimit + GameApp.GetLocalization().GetText("UILocal",28370), true, null);
            return;
        }

        DBMonthCardItemData _reItem = null;
        DBMonthCard.Instance().TryGetData(4, ref _reItem);

        if (GameApp.GetMainRole().DiamondNum < _reItem.Cost)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28128", true, null);
            return;
        }

        if (GrowUpPlanStatus.Count > 0)
        {
            _weekVip.SetBuyBtn(false);
            return;
        }
        GameApp.GetNetManager().ReqDobuyGrowUp();
        _RequestCheckTime();
    }

    /// <summary>
    /// Purchase reply: hides the buy button, pushes the new diamond count to the activities frame
    /// and closes the waiting window.
    /// </summary>
    public void ReciveGrowUp()
    {
        _weekVip.SetBuyBtn(false);
        ActivitiesWnd.Instance.frameWndComp.SetDiamondNum(GameApp.GetMainRole().DiamondNum);
        _CloseWaitingWnd();
    }

    /// <summary>
    /// Sends the claim for SendDay and remembers the entry so the reply can show its awards.
    /// </summary>
    public void GetThisDayAward(DBMonthCardRewardItemData data, byte SendDay)
    {
        GameApp.GetNetManager().ReqDoGetThisDayGrowUp(SendDay);
        NowSendData = data;
    }

    /// <summary>
    /// Uses the entry's Day directly as a zero-based index into GrowUpPlanStatus and marks it 1.
    /// ChangeStatus then redraws every template and also hides the buy button.
    /// </summary>
    public void ReciveGetThisDay()
    {
        if (NowSendData != null)
        {
            _popSuccess(NowSendData);
        }
        if (NowSendData != null)
        {
            GrowUpPlanStatus[(int)NowSendData.Day] = 1;
        }
        ChangeStatus();
        _CloseWaitingWnd();
    }

    /// <summary>
    /// Reapplies each status to its template for the indexes both lists share, after ReciveGrowUp
    /// updates the button and diamonds.
    /// </summary>
    public void ChangeStatus()
    {
        ReciveGrowUp();
        for (int i = 0; i < GrowUpPlanStatus.Count; i++)
        {
            if (myGrowUpCardTemplateLi.Count > i)
            {
                myGrowUpCardTemplateLi[i].SetButtonStatusText(GrowUpPlanStatus[i]);
            }
        }
    }
}
