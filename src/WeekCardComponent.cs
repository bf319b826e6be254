/*
 * Runs the week-card panel. Init finds the child widgets, wires the banner item and a
 * MonthCardRewardComponent that fills the reward grid, and binds once. SetVisible subscribes to
 * RoleMonthCard and main-role events on the first show, unsubscribes on hide, and rebinds on every
 * show. Server replies come back through those handlers. Success closes the waiting window,
 * refreshes the panel and pops a reward window. Error codes become localized notices. A time-check
 * reply either shows a notice or tells the banner item to buy. Update keeps the remaining-time
 * label current.
 */
using UnityEngine;

public class WeekCardComponent : MonoBehaviour
{
    public delegate void UintDelegate(uint id);
    /// <summary>
    /// Raised with the id forwarded from the reward component's click. When it is null, the click
    /// is dropped.
    /// </summary>
    public UintDelegate OnClick;

    /// <summary>
    /// Always MonthCardTypeEnum.SuperWeek, because _BindItem and the refresh calls only ever pass
    /// that card type; anything assigned here is overwritten by _SetSelectd on each bind.
    /// </summary>
    byte _type = (byte)MonthCardTypeEnum.SuperWeek;

    /// <summary>
    /// Holds only 0 or 1, so SetVisible adds the subscriptions once and removes them only after
    /// they were added.
    /// </summary>
    int _regCount = 0;
    WeekCardItemTemplate _weekVip;
    MonthCardRewardComponent _weekPanel;
    UIGrid _grid;
    GameObject _itemPrefareObj;
    GameObject _textPrefareObj;
    UILabel _timeLabel;
    UILabel _descLabel;
    UIDraggablePanel _dragPanel;

    /// <summary>
    /// Must run before SetVisible or the first Update, because both use the fields assigned here. A
    /// missing child path makes GetComponent throw here.
    /// </summary>
    public void Init()
    {
        _grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        _itemPrefareObj = transform.Find("MonthCardRewardTemplate").gameObject;
        _textPrefareObj = transform.Find("TextRewardTemplate").gameObject;
        // The two templates are hidden here and then handed to the reward component below.
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        NGUITools.SetActive(_textPrefareObj.gameObject, false);
        _timeLabel = transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _weekVip = transform.Find("Anchor-Center/Banner/WeekTemplate").GetComponent<WeekCardItemTemplate>();
        _dragPanel = transform.Find("Anchor-Center/Panel").GetComponent<UIDraggablePanel>();
        _weekVip.Init();
        // A click on the banner icon goes through _OnItemChanged, which reselects, resets the
        // scroll view and rewrites the texts.
        _weekVip.OnSelected = _OnItemChanged;

        _weekPanel = new MonthCardRewardComponent();
        _weekPanel.SetGrid(_grid);
        _weekPanel.SetPrefareObj(_itemPrefareObj);
        _weekPanel.SetTextObj(_textPrefareObj);
        _weekPanel.OnClick = _OnClick;

        _Bind();
    }

    void Update()
    {
        // Refreshes the label once every five frames, which at 60 fps is 12 times a second, rather
        // than every frame.
        if (Time.frameCount % 5 == 0)
        {
            _SetTimeLabel();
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
    /// Sets the texts (which also sets the time label), then pushes card data into the banner and
    /// grid, then restores the selected state.
    /// </summary>
    void _Bind()
    {
        _SetText();
        _BindItem();
        _SetSelectd(_type);
    }

    public void RegDelegate()
    {
        // Each subscription here must have a matching removal in RemoveDelegate; SetVisible's
        // counter keeps the two paired.
        RoleMonthCard.Instance().OnCallBack += _CallBack;
        RoleMonthCard.Instance().OnChanged += _OnChanged;
        RoleMonthCard.Instance().OnSuccess += _OnSuccess;
        GameApp.GetMainRole().OnSuperWeekVipChanged += _RefleshStatus;
        RoleMonthCard.Instance().OnTimeCheck += _CallBackTimeStatus;
    }

    public void RemoveDelegate()
    {
        RoleMonthCard.Instance().OnCallBack -= _CallBack;
        RoleMonthCard.Instance().OnChanged -= _OnChanged;
        RoleMonthCard.Instance().OnSuccess -= _OnSuccess;
        GameApp.GetMainRole().OnSuperWeekVipChanged -= _RefleshStatus;
        RoleMonthCard.Instance().OnTimeCheck -= _CallBackTimeStatus;
    }

    void _RefleshStatus(int type)
    {
        _Bind();
    }

    void _CloseWaitingWnd()
    {
        var wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // Closes the window only when it is open, so several replies in a row do no harm.
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    void _BindItem()
    {
        // TryGetData fills data by ref. On failure the banner and grid keep whatever data they had
        // before.
        DBMonthCardItemData data = new DBMonthCardItemData();

        if (DBMonthCard.Instance().TryGetData((byte)MonthCardTypeEnum.SuperWeek, ref data))
        {
            _weekVip.SetData(data);
            _weekPanel.SetData(data);
        }
    }

    void _OnItemChanged(byte type)
    {
        _SetSelectd(type);
        _ResetPostion();
        _SetText();
    }

    /// <summary>
    /// The type is stored for the time label, but the banner and grid are always shown as selected,
    /// whatever the type.
    /// </summary>
    void _SetSelectd(byte type)
    {
        _type = type;
        _weekVip.SetSelected(true);
        _weekPanel.SetVisible(true);
    }

    void _ResetPostion()
    {
        _dragPanel.ResetPosition();
        _grid.Reposition();
    }

    void _Reflesh()
    {
        _OnItemChanged(_type);
    }

    /// <summary>
    /// Closes the waiting window opened by the request and refreshes texts and layout. The reward
    /// row is refreshed only for SuperWeek, while the reward popup opens for any card type.
    /// </summary>
    void _OnSuccess(byte cardType, byte rewardType)
    {
        _CloseWaitingWnd();
        _Reflesh();
        if (cardType == (byte)MonthCardTypeEnum.SuperWeek)
        {
            _weekPanel.Reflesh(rewardType);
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
        string msg = string.Empty;

        // Maps each known server error code to a UILocal text key. Any other status falls back to
        // a generic message.
        switch (status)
        {
            case (uint)ERROR_CODE.USER_ERROR_ACTIVITY_NOT_OPEN:
                msg = GameApp.GetLocalization().GetText("UILocal", "50206");
                break;
            case (uint)ERROR_CODE.USER_ERROR_PARAM_INVALID:
                msg = GameApp.GetLocalization().GetText("UILocal", "50257");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NO_WEEKMONTH_VIP_CONF:
                msg = GameApp.GetLocalization().GetText("UILocal", "50258");
                break;
            case (uint)ERROR_CODE.USER_ERROR_HAD_DREW_WEEKMONTH_VIP:   //欢乐宝箱次数用光
                msg = GameApp.GetLocalization().GetText("UILocal", "50259");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NOT_WEEK_VIP:   //无礼包可领取
                msg = GameApp.GetLocalization().GetText("UILocal", "50260");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NOT_MONTH_VIP:   //7日礼包无任务可领取
                msg = GameApp.GetLocalization().GetText("UILocal", "50261");
                break;
            case (uint)ERROR_CODE.USER_ERROR_WEEKMONTH_VIP_EXPIRATION: //累计签到已经领取
                msg = GameApp.GetLocalization().GetText("UILocal", "50262");
                break;
            default:
                msg = GameApp.GetLocalization().GetText("UILocal", "50243");
                break;
        }

        GameApp.GetUIManager().PopNotifyMessageWnd(msg, true);
    }

    void _CallBackTimeStatus(byte type, uint status)
    {
        _CloseWaitingWnd();
        // A nonzero status means the time check failed. Zero with SuperWeek passes control on to
        // the banner item's RequestBuy.
        if (status != 0)
        {
            string msg;
            msg = msg = GameApp.GetLocalization().GetText("UILocal", "50457");
            GameApp.GetUIManager().PopNotifyMessageWnd(msg, true);
        }
        else if (type == (byte)MonthCardTypeEnum.SuperWeek)
        {
            _weekVip.RequestBuy();
        }
    }

    void _popSuccess(byte cardType, byte rewardType)
    {
        // The reward window is opened before ActiveRewardWnd.Instance.Show is called below.
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd",
             "ActivitiesWnd", true, true, eUILayer.MaxLayer);

        DBMonthCardRewardItemData data = new DBMonthCardRewardItemData();
        // When no reward entry matches, data stays the freshly built object, and its AwardList is
        // shown as it is.
        _TryGetRewards(cardType, rewardType, ref data);

        string msg = GameApp.GetLocalization().GetText("UILocal", "50268");
        ActiveRewardWnd.Instance.Show(msg, data.AwardList, ActiveRewardWnd.WinStyle.Blue);
    }

    /// <summary>
    /// Does a linear search for the first award entry whose rewardType matches. If the card lookup
    /// succeeds but nothing matches, rewardData is left as the caller passed it; if the lookup
    /// fails, it is replaced with a new object.
    /// </summary>
    void _TryGetRewards(byte cardType,uint rewardType, ref DBMonthCardRewardItemData rewardData)
    {
        DBMonthCardItemData data = new DBMonthCardItemData();

        if (DBMonthCard.Instance().TryGetData(cardType, ref data) == true)
        {
            for (int i = 0; i < data.AwardList.Count; i++)
            {
                if (data.AwardList[i].rewardType == rewardType)
                {
                    rewardData = data.AwardList[i];
                    break;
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
        string msg = GameApp.GetLocalization().GetText("UILocal", "50245");
        string vipName = GameApp.GetLocalization().GetText("UILocal", "50255");

        // Puts the VIP name into the format placeholders of the description text.
        msg = string.Format(msg, vipName);

        _SetTimeLabel();
        _descLabel.text = msg;
    }

    void _SetTimeLabel()
    {
        // Gets the remaining seconds for _type, which is 0 when the card is not held or has run
        // out.
        uint time = _GetTime(_type);
        _timeLabel.text = _GetTimeString(time);
    }

    //得到VIP时间
    uint _GetSecodes(byte cardType, uint fromSecodes)
    {
        return MonthCardManager.GetSecodes(cardType, fromSecodes);
    }

    uint _GetEndTimePoint(byte cardType, uint fromSecodes)
    {
        return MonthCardManager.GetEndTimePoint(cardType, fromSecodes);
    }

    /// <summary>
    /// Only when the main role's status for the card equals EmMonthCard.Hava does this fill time
    /// with the end point that MonthCardManager computes from the stored VIP time. Otherwise time
    /// is untouched and the result is false.
    /// </summary>
    bool _IsCardVIP(byte cardType,ref uint time)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == (byte)EmMonthCard.Hava)
        {
            uint vipTime = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            time = _GetEndTimePoint(cardType,vipTime);
            return true;
        }

        return false;
    }

    uint _GetEndTimePoint(byte cardType)
    {
        uint time = 0;

        if (_IsCardVIP(cardType,ref time))
        {
            return time;
        }

        return 0;
    }
    /// <summary>
    /// Example: end 1000 and server time 400 give 600. With server time 1200, the unsigned
    /// subtraction wraps, the int cast turns it into -200, and the result is clamped to 0.
    /// </summary>
    uint _GetTime(byte cardType)
    {
        uint end = _GetEndTimePoint(cardType);

        if (end == 0)
        {
            return 0;
        }

        int time = (int)(end - GlobalSetting.UServerTime);

        if (time < 0)
        {
            return 0;
        }

        return (uint)time;
    }

   
    string _GetTimeString(uint secondes)
    {
        return CommonFunc.SecondsToString(secondes, TimeUnitEnum.DAY);
    }

    #region interface
    //设置可见
    public void SetVisible(bool isVisible)
    {
        // The first show registers the handlers and raises the counter to 1. A hide while it is 1
        // removes them. Repeated shows or hides never register twice.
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

        if (isVisible)
        {
            _Bind();
        }
    }

    #endregion
}
