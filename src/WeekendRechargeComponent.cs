/*
 * Drives a weekend recharge reward panel. Init finds its NGUI widgets, wires a banner card and a
 * MonthCardRewardComponent list, then binds weekend card data from DBMonthCard. Shared static
 * fields hold the recharge target, the player's current amount, the required day count and a
 * per-day status list. They can be set through GetUnBuyDay and GetNowStatus whether or not a panel
 * exists. Update refreshes a day countdown every fifth frame, and once enough days have passed and
 * the amount reaches the target, unclaimed days become claimable. A claim goes out through
 * GetThisDayAward, and ReciveGetThisDay shows the reward and marks that day claimed.
 */
using UnityEngine;
using System.Collections.Generic;


public class WeekendRechargeComponent : MonoBehaviour
{
    public delegate void UintDelegate(uint id);
    /// <summary>
    /// Receives item ids that the reward panel's icon clicks forward through _OnClick; it may stay
    /// null.
    /// </summary>
    public UintDelegate OnClick;
    #region 组件

    private UISprite _btnBackground;
    private GameObject _buyBtn;
    public UILabel thisTimeMax;
    public UILabel thisMyCase;
    public UILabel UnBuyDayLabel;
    /// <summary>
    /// Row i is painted from weekendReChargeStatusCount[i]; the loops below check Count, so a
    /// shorter list just leaves rows untouched.
    /// </summary>
    public List<WeekendUnit> myGrowUpCardTemplateLi = new List<WeekendUnit>();
    /// <summary>
    /// Per-day status codes shared by all instances: 2 enables the day's button, 1 is written by
    /// ChangeStatus after a claim reply, and 0 or other values show a disabled button; _isEnable
    /// reports whether any 2 exists.
    /// </summary>
    public static List<int> weekendReChargeStatusCount = new List<int>();
    #endregion
    /// <summary>
    /// Set by _SetTimeLabel on each refresh; true only once the elapsed whole days reach UnBuyDay.
    /// </summary>
    private bool canOpenGetReward = false;
    /// <summary>
    /// Static so that values given to GetUnBuyDay and GetNowStatus are kept until Init or a refresh
    /// reads them.
    /// </summary>
    public static int thisTimeMaxNum = 0;
    public static int thisMyCaseNum = 0;
    public static int activeLongDay = 0;
    public static int ReMainDay = 0;
    public static int UnBuyDay = 0;
    /// <summary>
    /// Server time plus the GlobalLogic.VALUE_28800 offset minus BegainSeconds; recomputed on every
    /// _SetTimeLabel call.
    /// </summary>
    private uint RemainChargeTime = 0;
    #region 成员变量
    /// <summary>
    /// Kept at 0 or 1 by SetVisible, so RegDelegate and RemoveDelegate run in pairs.
    /// </summary>
    private int _regCount = 0;
    /// <summary>
    /// Selected card type; only _SetSelectd stores it, and _Reflesh reuses it.
    /// </summary>
    private byte _type = (byte)MonthCardTypeEnum.Weekend;
    private WeekCardItemTemplate _weekVip;
    private MonthCardRewardComponent _weekPanel;
    private UIGrid _grid;
    public GameObject _itemPrefareObj;
    private GameObject _textPrefareObj;
    private UILabel _timeLabel;
    private UILabel _descLabel;
    private UIDraggablePanel _dragPanel;
    /// <summary>
    /// Start of the activity's first duration entry, in seconds; stays 0 if no weekend activity
    /// info was found.
    /// </summary>
    private uint BegainSeconds = 0;
    #endregion
    /// <summary>
    /// The currently shown panel. WeekendUnit button clicks go through it, so they do nothing while
    /// it is null.
    /// </summary>
    public static WeekendRechargeComponent Instance = null;

    /// <summary>
    /// Must run before Update or SetVisible, because they use the labels and sub-components it
    /// looks up; the templates are hidden so that only their clones appear.
    /// </summary>
    public void Init()
    {
        Instance = this;
        _grid = this.transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        _itemPrefareObj = this.transform.Find("WeekendTemplate").gameObject;
        _textPrefareObj = this.transform.Find("TextRewardTemplate").gameObject;

        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        NGUITools.SetActive(_textPrefareObj.gameObject, false);
        _timeLabel = this.transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
        _descLabel = this.transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _weekVip = this.transform.Find("Anchor-Center/Banner/WeekTemplate").GetComponent<WeekCardItemTemplate>();
        _dragPanel = this.transform.Find("Anchor-Center/Panel").GetComponent<UIDraggablePanel>();

        _weekVip.Init();
        // _OnItemChanged runs whenever the banner reports a selection.
        _weekVip.OnSelected = _OnItemChanged;

        _weekPanel = new MonthCardRewardComponent();
        _weekPanel.SetGrid(_grid);
        _weekPanel.SetPrefareObj(_itemPrefareObj);
        _weekPanel.SetTextObj(_textPrefareObj);
        _weekPanel.OnClick = _OnClick;

        thisTimeMax = this.transform.Find("Anchor-Center/Banner/WeekTemplate/Price/MoneyMaxs").GetComponent<UILabel>();
        thisMyCase = this.transform.Find("Anchor-Center/Banner/WeekTemplate/Price/MoneyLabels").GetComponent<UILabel>();
        // Resolves to the same LeaveTimeLabel object as _timeLabel.
        UnBuyDayLabel = this.transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
        thisTimeMax.text = thisTimeMaxNum.ToString();
        // Shows the current amount in green, then a slash and the target, both passed through
        // CommonFunc.GetMoneyFomat.
        thisMyCase.text = FontMgr.FontColor_Green + CommonFunc.GetMoneyFomat(thisMyCaseNum.ToString()) + "[-]/" + CommonFunc.GetMoneyFomat(thisTimeMaxNum.ToString());
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_Weekend);
        // Without weekend activity info, the countdown, binding and banner text are all skipped,
        // and BegainSeconds stays 0.
        if (actInfo != null)
        {
            BegainSeconds = CommonFunc.DateTimeToUIntSeconds(actInfo.actDuration[0].timeFrom);
            RemainChargeTime = GlobalSetting.UServerTime + GlobalLogic.VALUE_28800 - BegainSeconds;
            _SetTimeLabel();
            _Bind();
            _weekVip._SetWeekendText();
        }
    }
    void Update()
    {
        // Limits the countdown refresh to every fifth frame; each refresh past the day threshold
        // also reruns changeNowCase.
        if (Time.frameCount % 5 == 0)
        {
            _SetTimeLabel();
        }
    }
    /// <summary>
    /// Repaints the amount label and the day buttons from the static state without rebuilding
    /// items; unlike Init, it shows the raw numbers without money formatting.
    /// </summary>
    public void changeNowCase()
    {
        thisMyCase.text = FontMgr.FontColor_Green + thisMyCaseNum.ToString() + "[-]/" + thisTimeMaxNum.ToString();
        DBMonthCardItemData monthItem = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData((byte)MonthCardTypeEnum.Weekend, ref monthItem))
        {
            // Days become claimable only when the amount target is met and the day threshold has
            // passed; otherwise every award row is shown with status 0.
            if (thisMyCaseNum >= thisTimeMaxNum && canOpenGetReward)
            {
                // Unlocks days up to the elapsed day count beyond UnBuyDay. With 3 elapsed days
                // and UnBuyDay 1, the bound is 3 - 1 + 1 = 3, so indices 0 to 2 become 2 unless
                // they are already 1.
                for (int i = 0; i < RemainChargeTime / GlobalLogic.VALUE_86400 - UnBuyDay + 1; i++)
                {
                    // Entries already at 1 stay 1, and indices past the end of the list are
                    // skipped.
                    if (weekendReChargeStatusCount.Count > i && weekendReChargeStatusCount[i] != 1)
                    {
                        weekendReChargeStatusCount[i] = 2;
                    }
                }
                for (int i = 0; i < weekendReChargeStatusCount.Count; i++)
                {

                    if (myGrowUpCardTemplateLi.Count > i)
                    {
                        myGrowUpCardTemplateLi[i].SetButtonStatusText(weekendReChargeStatusCount[i]);
                    }
                }
            }
            else
            {
                // Resets rows by the card data's award count, not by the length of the status
                // list.
                for (int i = 0; i < monthItem.AwardList.Count; i++)
                {

                    if (myGrowUpCardTemplateLi.Count > i)
                    {
                        myGrowUpCardTemplateLi[i].SetButtonStatusText(0);
                    }
                }
            }
        }

    }
    private void _OnClick(uint id)
    {
        if (null != OnClick)
        {
            OnClick(id);
        }
    }
    /// <summary>
    /// True if any day has status 2; an empty list gives false.
    /// </summary>
    public static bool _isEnable()
    {
        foreach (int weekendchange in weekendReChargeStatusCount)
        {
            if (weekendchange == 2)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Order matters: text first, then items (which apply the statuses), then selection of the
    /// stored type.
    /// </summary>
    private void _Bind()
    {
        _SetText();
        _BindItem();
        _SetSelectd(_type);
    }
    public void RegDelegate()
    {

    }
    public void RemoveDelegate()
    {

    }
    private void _CloseWaitingWnd()
    {
        // Closes the waiting window only if it is open.
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }
    /// <summary>
    /// Binds only when weekend card data exists; otherwise the banner, list and buttons stay as
    /// they were.
    /// </summary>
    private void _BindItem()
    {
        DBMonthCardItemData monthItem = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData((byte)MonthCardTypeEnum.Weekend, ref monthItem))
        {
            _weekVip.SetData(monthItem);
            _weekVip._SetWeekendText();
            _weekPanel._BindWeekendItem(monthItem);
            // Applies the same status rules as changeNowCase, right after the list is rebuilt.
            if (thisMyCaseNum >= thisTimeMaxNum && canOpenGetReward)
            {
                for (int i = 0; i < RemainChargeTime / GlobalLogic.VALUE_86400 - UnBuyDay + 1; i++)
                {
                    if (weekendReChargeStatusCount.Count > i && weekendReChargeStatusCount[i] != 1)
                    {
                        weekendReChargeStatusCount[i] = 2;
                    }
                }
                for (int i = 0; i < weekendReChargeStatusCount.Count; i++)
                {

                    if (myGrowUpCardTemplateLi.Count > i)
                    {
                        myGrowUpCardTemplateLi[i].SetButtonStatusText(weekendReChargeStatusCount[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < monthItem.AwardList.Count; i++)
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
    /// Stores the target amount and the required day count for all panels; they take effect at the
    /// next Init or time refresh.
    /// </summary>
    public static void GetUnBuyDay(int thisMax, int DayNum)
    {
        thisTimeMaxNum = thisMax;
        UnBuyDay = DayNum;
    }
    /// <summary>
    /// Stores the player's current amount; changeNowCase shows it on its next run.
    /// </summary>
    public static void GetNowStatus(int thisCase)
    {
        thisMyCaseNum = thisCase;

    }
    /// <summary>
    /// Banner selection handler: marks the card selected, moves the scroll list back to its start
    /// and resets the description.
    /// </summary>
    private void _OnItemChanged(byte type)
    {
        _SetSelectd(type);
        _ResetPostion();
        _SetText();
    }
    private void _SetSelectd(byte type)
    {
        // The type is stored, but the banner and the panel are shown the same way for any value.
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
    #region OnChanged

    private void _OnChanged(uint status)
    {
        _Bind();
    }
    #endregion

    /// <summary>
    /// Closes the waiting window, then maps a server error code to a localized message; unknown
    /// codes fall back to a generic text.
    /// </summary>
    private void _CallBack(uint status)
    {
        _CloseWaitingWnd();
        string errorText = string.Empty;

        switch (status)
        {
            case (uint)ERROR_CODE.USER_ERROR_ACTIVITY_NOT_OPEN:
                errorText = GameApp.GetLocalization().GetText("UILocal", "50206");
                break;
            case (uint)ERROR_CODE.USER_ERROR_PARAM_INVALID:
                errorText = GameApp.GetLocalization().GetText("UILocal", "50257");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NO_WEEKMONTH_VIP_CONF:
                errorText = GameApp.GetLocalization().GetText("UILocal", "50258");
                break;
            case (uint)ERROR_CODE.USER_ERROR_HAD_DREW_WEEKMONTH_VIP:
                errorText = GameApp.GetLocalization().GetText("UILocal", "50259");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NOT_WEEK_VIP:
                errorText = GameApp.GetLocalization().GetText("UILocal", "50260");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NOT_MONTH_VIP:
                errorText = GameApp.GetLocalization().GetText("UILocal", "50261");
                break;
            case (uint)ERROR_CODE.USER_ERROR_WEEKMONTH_VIP_EXPIRATION:
                errorText = GameApp.GetLocalization().GetText("UILocal", "50262");
                break;
            default:
                errorText = GameApp.GetLocalization().GetText("UILocal", "50243");
                break;
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(errorText, true, null);


    }

    private void _popSuccess(DBMonthCardRewardItemData data)
    {
        // The reward window must be open before ActiveRewardWnd.Instance is used.
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);

        string rewardTitle = GameApp.GetLocalization().GetText("UILocal", "50268");
        ActiveRewardWnd.Instance.Show(rewardTitle, data.AwardList, ActiveRewardWnd.WinStyle.Blue);
    }
    private void _SetText()
    {
        _descLabel.text = GameApp.GetLocalization().GetText("UILocal", "28150");
    }
    private void _SetTimeLabel()
    {
        // Elapsed days are whole days, because RemainChargeTime / GlobalLogic.VALUE_86400 drops
        // the remainder.
        RemainChargeTime = GlobalSetting.UServerTime + GlobalLogic.VALUE_28800 - BegainSeconds;
        // At 0, neither the flag nor the label changes.
        if (RemainChargeTime > 0)
        {
            if (RemainChargeTime / GlobalLogic.VALUE_86400 >= UnBuyDay)
            {
                canOpenGetReward = true;
                UnBuyDayLabel.text = 0 + GameApp.GetLocalization().GetText("UILocal", 50477);
                this.changeNowCase();
            }
            else
            {
                canOpenGetReward = false;
                // Shows the days still to wait; for example, UnBuyDay 3 with 1 elapsed day prints
                // 2 followed by text 50477.
                UnBuyDayLabel.text = (UnBuyDay - RemainChargeTime / GlobalLogic.VALUE_86400) + GameApp.GetLocalization().GetText("UILocal", 50477);
            }
        }
    }

    #region
    private uint _GetSecodes(byte cardType, uint fromSecodes)
    {
        return MonthCardManager.GetSecodes(cardType, fromSecodes);
    }
    private uint _GetEndTimePoint(byte cardType, uint fromSecodes)
    {
        return MonthCardManager.GetEndTimePoint(cardType, fromSecodes);
    }
    /// <summary>
    /// Fills time with the card's end point only when the role holds the card; otherwise time is
    /// left unchanged.
    /// </summary>
    private bool _IsCardVIP(byte cardType, ref uint time)
    {
        if (GameApp.GetMainRole().GetMonthCardVIP(cardType) == (uint)EmMonthCard.Hava)
        {
            uint t = GameApp.GetMainRole().GetMonthCardVIPTime(cardType);
            time = _GetEndTimePoint(cardType, t);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns 0 both when there is no card and when the end point is 0.
    /// </summary>
    private uint _GetEndTimePoint(byte cardType)
    {
        uint endTimePoint = 0;
        if (_IsCardVIP(cardType, ref endTimePoint))
        {
            return endTimePoint;
        }
        return 0;
    }
    private uint _GetTime(byte cardType)
    {
        uint endTimePoint = _GetEndTimePoint(cardType);
        if (endTimePoint == 0)
        {
            return 0;
        }
        // The uint subtraction wraps when the end is already past, and the int cast turns it
        // negative (end 1000, now 1200 gives -200), which is then returned as 0.
        int time = (int)(endTimePoint - GlobalSetting.UServerTime);
        if (time < 0)
        {
            return 0;
        }
        return (uint)time;
    }
    private string _GetTimeString(uint secondes)
    {
        return CommonFunc.SecondsToString(secondes, TimeUnitEnum.DAY);
    }
    #endregion
    /// <summary>
    /// Showing rebinds the data and publishes this panel as Instance; hiding clears Instance, so
    /// row clicks no longer reach a hidden panel.
    /// </summary>
    public void SetVisible(bool isVisible)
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
    /// <summary>
    /// Opens the waiting window above other layers unless it is already open.
    /// </summary>
    private void _RequestCheckTime()
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
    /// <summary>
    /// Row data of the last claim request; read when the reply arrives and kept afterwards.
    /// </summary>
    DBMonthCardRewardItemData NowSendData;
    public void GetThisDayAward(DBMonthCardRewardItemData data, byte SendDay)
    {
        // Day indices are zero-based here, so the request sends day 0 as 1.
        GameApp.GetNetManager().ReqDoWeekendCharge((uint)(SendDay + 1));
        NowSendData = data;
    }
    /// <summary>
    /// Reply handler for a claim: shows the reward, marks the day, then closes the waiting window.
    /// </summary>
    public void ReciveGetThisDay()
    {
        if (NowSendData != null)
        {
            _popSuccess(NowSendData);
        }
        // Without NowSendData set by GetThisDayAward no day is marked; its Day value must be a
        // valid index into weekendReChargeStatusCount.
        ChangeStatus();
        _CloseWaitingWnd();

    }
    /// <summary>
    /// Sets the last requested day's status to 1 in the shared list; buttons reflect it only on the
    /// next changeNowCase or _BindItem.
    /// </summary>
    public void ChangeStatus()
    {
        if (NowSendData != null)
        {
            weekendReChargeStatusCount[(int)(NowSendData.Day)] = 1;
        }
    }
}
