/*
 * Runs the month card panel. Two banner templates choose which card's reward panel fills a shared
 * grid, and the description and remaining-time labels follow that choice. Init wires both
 * templates and two MonthCardRewardComponent instances that share the grid and prefabs and differ
 * only in their data. SetVisible subscribes once to RoleMonthCard and main-role card events and
 * rebinds on each show. Those events rebind the panel, refresh rewards, pop notices, or continue a
 * purchase after a time check. Throughout, card type 1 drives the week objects and type 2 the
 * month objects.
 */
using UnityEngine;

public class MonthCardComponent : MonoBehaviour
{
    int _regCount;
    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;

    MonthCardItemTemplate _weekVip ;
    MonthCardItemTemplate _monthVip ;

    MonthCardRewardComponent _weekPanel ;
    MonthCardRewardComponent _monthPanel;

    UIGrid _grid;

    GameObject _itemPrefareObj;
    GameObject _textPrefareObj;

    UILabel _timeLabel;
    UILabel _timeCaptionLabel;
    UILabel _descLabel;

    UIDraggablePanel _dragPanel; 


    /// <summary>
    /// Holds the currently selected card type; starting at 2 makes the month card the first
    /// selection.
    /// </summary>
    byte _type = 2;

    public void Init()
    {
        _grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        _itemPrefareObj = transform.Find("MonthCardRewardTemplate").gameObject;
        _textPrefareObj = transform.Find("TextRewardTemplate").gameObject;
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        NGUITools.SetActive(_textPrefareObj.gameObject, false);
        _timeLabel = transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
        _timeCaptionLabel = transform.Find("Anchor-Center/Desn/LeaveTimeCaption").GetComponent<UILabel>();
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();

        _monthVip = transform.Find("Anchor-Center/Banner/MonthTemplate").GetComponent<MonthCardItemTemplate>();
        _monthVip.Init();
        _weekVip = transform.Find("Anchor-Center/Banner/WeekTemplate").GetComponent<MonthCardItemTemplate>();
        _dragPanel = transform.Find("Anchor-Center/Panel").GetComponent<UIDraggablePanel>();

        _weekVip.Init();
        _weekVip.OnSelected = _OnItemChanged;
        _monthVip.OnSelected = _OnItemChanged;
        // The two reward panels are created with new and both fill the same grid. _SetSelectd
        // hides both and then shows one, so only the selected card's rewards appear.
        _weekPanel = new MonthCardRewardComponent();
        _monthPanel = new MonthCardRewardComponent(); 

        _weekPanel.SetGrid(_grid);
        _monthPanel.SetGrid(_grid);

        _weekPanel.SetPrefareObj(_itemPrefareObj);
        _monthPanel.SetPrefareObj(_itemPrefareObj);

        _monthPanel.SetTextObj(_textPrefareObj);
        _weekPanel.SetTextObj(_textPrefareObj);

        _weekPanel.OnClick = _OnClick;
        _monthPanel.OnClick = _OnClick;

        // Banner clicks and the templates' own OnSelected callbacks both end in _OnItemChanged.
        UIEventListener.Get(_weekVip.gameObject).onClick = _OnItemSelected;
        UIEventListener.Get(_monthVip.gameObject).onClick = _OnItemSelected;
    }

    void Update()
    {
        // Redraws the countdown every fifth frame rather than every frame, which is 12 times a
        // second at 60 fps.
        if (0 == Time.frameCount % 5)
        {
            _SetTimeLabel();
        }      
    }

    void _OnItemSelected(GameObject go)
    {
        // The clicked template's Data.ID is used as the card type that _SetSelectd switches on.
        byte type = go.GetComponent<MonthCardItemTemplate>().Data.ID;
        Debuger.Log("_OnItemSelected:" + type);
        _OnItemChanged(type);
    }

    void _OnClick(uint id)
    {
        if (null != OnClick)
        {
            OnClick(id);
        }
    }


    void _Bind()
    {
        _SetText();
        _BindItem();
        // Reapplies the stored _type so a rebind keeps the current selection instead of resetting
        // it.
        _SetSelectd(_type);
    }

    public void RegDelegate()
    {
        RoleMonthCard.Instance().OnCallBack += _CallBack;       // 监听请求返回
        RoleMonthCard.Instance().OnChanged += _OnChanged;       // 监听是否可领取
        RoleMonthCard.Instance().OnSuccess += _OnSuccess;       // 监听领取状态
        // Both card-change events from the main role trigger a full rebind, whatever type they
        // pass.
        GameApp.GetMainRole().OnMonthVIPChanged += _RefleshStatus;    // 监听月卡类型小号更新
        RoleMonthCard.Instance().OnTimeCheck += _CallBackTimeStatus;     // 监听到期更新

        GameApp.GetMainRole().OnWeekVIPChanged += _RefleshStatus;     // 监听周卡类型小号更新

    }   

    public void RemoveDelegate()
    {
        RoleMonthCard.Instance().OnCallBack -= _CallBack;
        RoleMonthCard.Instance().OnChanged -= _OnChanged;
        RoleMonthCard.Instance().OnSuccess -= _OnSuccess;
        GameApp.GetMainRole().OnMonthVIPChanged -= _RefleshStatus;
        RoleMonthCard.Instance().OnTimeCheck -= _CallBackTimeStatus;

        GameApp.GetMainRole().OnWeekVIPChanged -= _RefleshStatus;
    }

    void _RefleshStatus(int type)
    {
        _Bind();
    }

    void _CloseWaitingWnd()
    {
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsOpen())
        {
            waitingWnd.CloseWnd();
        }
    }

    void _BindItem()
    {
        DBMonthCardItemData monthData = new DBMonthCardItemData();
        // Month data is looked up with key 2 and week data with key 1. A missing entry leaves that
        // template and panel with whatever data they had before.
        if (DBMonthCard.Instance().TryGetData(2, ref monthData))
        {
            _monthVip.SetData(monthData); 
            _monthPanel.SetData(monthData);
        }

        DBMonthCardItemData weekData = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData(1, ref weekData))
        {
            _weekVip.SetData(weekData);
            _weekPanel.SetData(weekData);
        }
    }

    void _OnItemChanged(byte type)
    {
        _SetSelectd(type);
        // A selection change scrolls the panel back to its start and lays out the grid again
        // before the description updates.
        _ResetPostion();
        _SetText();
    }

    void _SetSelectd(byte type)
    {
        _type = type;
        _monthVip.SetSelected(false);
        _weekVip.SetSelected(false);
        _weekPanel.SetVisible(false);
        _monthPanel.SetVisible(false);


        switch (type)
        {
            case 2:
                _monthPanel.SetVisible(true);
                _monthVip.SetSelected(true);
                break;
            case 1:
                _weekPanel.SetVisible(true);
                _weekVip.SetSelected(true);
                break;
        }
    }

    void _ResetPostion()
    {
        _dragPanel.ResetPosition();
        _grid.Reposition();
    }

    //刷新
    void _Reflesh()
    {
        _OnItemChanged(_type);
    }

    void _OnSuccess(byte cardType, byte rewardType)
    {
        _CloseWaitingWnd();
        // Redraws the selection first, then refreshes only the reward panel of the claimed card,
        // and then shows the reward popup.
        _Reflesh();      
        if (1 == cardType)
        {
            _weekPanel.Reflesh(rewardType);
        }
        else if (2 == cardType)
        {
            _monthPanel.Reflesh(rewardType);
        }
        _popSuccess(cardType, rewardType);
    }

    void _OnChanged(uint status)
    {
        _Bind();
    }

    void _CallBack(uint status)
    {
        _CloseWaitingWnd();
        string message = string.Empty;
        switch (status)
        {
            case 109:
                message = GameApp.GetLocalization().GetText("UILocal", "50206");//VIP等级不够
                break;
            case 64:
                message = GameApp.GetLocalization().GetText("UILocal", "50257");//今天已领取
                break;
            case 123:
                message = GameApp.GetLocalization().GetText("UILocal", "50258");//没有月卡
                break;
            case 124:
                message = GameApp.GetLocalization().GetText("UILocal", "50259");//没有周卡
                break;
            case 125:
                message = GameApp.GetLocalization().GetText("UILocal", "50260");//是迷你周卡
                break;
            case 126:
                message = GameApp.GetLocalization().GetText("UILocal", "50261");//不是迷你周卡
                break;
            case 127:
                message = GameApp.GetLocalization().GetText("UILocal", "50262");//有不是相同卡
                break;
            default:
                message = GameApp.GetLocalization().GetText("UILocal", "50243");//领取卡失败
                break;
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(message, true, null); 
    }

    void _CallBackTimeStatus(byte type, uint status)
    {
        _CloseWaitingWnd();
        // A nonzero status shows a notice and stops. Zero continues the purchase through the
        // matching template; any type other than 1 goes to the month template.
        if (0 != status)
        {
            string message;
            message = message = GameApp.GetLocalization().GetText("UILocal", "50457");//处理中请稍后
            GameApp.GetUIManager().PopNotifyMessageWnd(message, true, null); 
        }
        else
        {
            if (1 == type)
            {
                _weekVip.RequestBuy();
            }
            else
            {
                _monthVip.RequestBuy();
            }
        }
    }

    void _popSuccess(byte cardType, byte rewardType)
    {
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd");
        DBMonthCardRewardItemData awardData = new DBMonthCardRewardItemData();
        // If the card or reward type is not found, awardData stays the empty instance created
        // above, and the window opens with that instance's award list.
        _TryGetRewards(cardType,rewardType, ref awardData);
        string message = GameApp.GetLocalization().GetText("UILocal", "50268");  //领取了奖励

        ActiveRewardWnd.Instance.Show(message, awardData.AwardList, ActiveRewardWnd.WinStyle.Blue);
    }

    void _TryGetRewards(byte cardType,uint rewardType, ref DBMonthCardRewardItemData rewardData)
    {
        DBMonthCardItemData monthData = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData(cardType, ref monthData))
        {
            // The first award whose rewardType matches wins.
            for (int i = 0; i < monthData.AwardList.Count; i++)
            {
                if (monthData.AwardList[i].rewardType == rewardType)
                {
                    rewardData = monthData.AwardList[i];
                    return;
                }
            }
        }
        else
        {
            rewardData = new DBMonthCardRewardItemData();
        }
    }

    void _SetText()
    {
        string template = GameApp.GetLocalization().GetText("UILocal", "50245");//当前账号已拥有购买资格，该卡{0}内有效，到期后不会自动续费，重新购买即可享受相关服务
        string card = GameApp.GetLocalization().GetText("UILocal", "50253");//周卡 
        _SetTimeLabel();
        // For a type other than 1 or 2, the template stays unformatted and the time labels keep
        // their previous enabled state.
        switch (_type)
        {
            case 1:
                card = GameApp.GetLocalization().GetText("UILocal", "50253");//周卡 
                template = string.Format(template, card);
                // The week card hides the countdown; only the month card shows its remaining time.
                _timeCaptionLabel.enabled = false;
                _timeLabel.enabled = false;
                break;
            case 2:
                card = GameApp.GetLocalization().GetText("UILocal", "50254");//月卡
                template = string.Format(template, card);
                _timeCaptionLabel.enabled = true;
                _timeLabel.enabled = true;
                break;
        }
        _descLabel.text = template;
    }

    void _SetTimeLabel()
    {
        uint seconds = _GetTime(_type);
        _timeLabel.text = _GetTimeString(seconds);
    }

    uint _GetSecodes(byte cardType,uint fromSecodes)
    {
        return MonthCardManager.GetSecodes(cardType, fromSecodes);
    }

    uint _GetEndTimePoint(byte cardType, uint fromSecodes)
    {
        return MonthCardManager.GetEndTimePoint(cardType, fromSecodes);
    }

    /// <summary>
    /// Returns 0 unless the role's card state is exactly 1, and _GetTime treats 0 as no time left.
    /// </summary>
    uint _GetEndTimePoint(byte cardType)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == 1)
        {
            uint value = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            return _GetEndTimePoint(cardType, value);
        }
        return 0;
    }

    uint _GetTime(byte cardType)
    {

        uint endTime = _GetEndTimePoint(cardType);
        if (0 == endTime)
        {
            return 0;
        }
        // An end time already passed gives a negative value after the int cast and is clamped to
        // 0. For example, end 1000 and server time 1010 give -10, which shows as 0.
        int time = (int)(endTime - GlobalSetting.UServerTime);
        if (time < 0)
        {
            return 0;
        }
        return (uint)time;
    }

    string _GetTimeString(uint secondes)
    {
        // Formats the seconds with day as the time unit option.
        return CommonFunc.SecondsToString(secondes, TimeUnitEnum.DAY);
    }

    public void SetVisible(bool isVisible)
    {
        // Uses the same guard as the limited-package panel: only the 0→1 and 1→0 changes touch
        // subscriptions, and every show still rebinds.
        if (isVisible && 0 == _regCount)
        {
            RegDelegate();
            _regCount++;
        }
        else if (!isVisible && 1 == _regCount)
        {
            RemoveDelegate();
            _regCount--;
        }

        if (isVisible)
        {
            _Bind();
        }
    }
}
