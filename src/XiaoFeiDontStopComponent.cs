/*
 * Runs the spending-event panel from static counters that other code writes: the top-up amount and
 * its target, the uses and their limit, the server's claim status and the reward record. Init
 * finds widgets by fixed paths, then fills the labels and binds the reward row when the event's
 * activity record exists. Update re-checks the claim button every frame against those statics. A
 * click sends the claim request and opens the waiting window. ReciveGetThisDay shows the reward
 * and closes that window. Instance points at the panel while it is shown.
 */
using UnityEngine;


/// <summary>
/// Panel for the spending event: shows top-up and use counts against their limits and one claim
/// button that the server answers.
/// </summary>
public class XiaoFeiDontStopComponent : MonoBehaviour
{
    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;
    #region template
    public UILabel NowChongZhiNumLabel;
    /// <summary>
    /// All counters start at 0, and with those values the use check 0 &lt; 0 fails, so the button
    /// stays disabled until real limits arrive.
    /// </summary>
    public static int MaxChongZhiNum = 0;
    public UILabel MaxChongZhiLabel;
    public static int NowUseTimeNum = 0;
    public UILabel NowUseTimeNumLabel;
    public static int MaxUseTimeNum = 0;
    public UILabel MaxUserTimeNumLabel;
    public static int NowChongZhiNum = 0;
    private UISprite _btnBackground;
    private GameObject _buyBtn;
    /// <summary>
    /// Claim status as sent by the server. The button is enabled only in the receivable state.
    /// </summary>
    public static int NowStates = 0;
    public static XiaoFeiDontStopComponent Instance = null;
    private GrowUpCardTemplate myReWardCom;
    private bool canOpenGetReward = false;
    #endregion
    #region 成员变量
    /// <summary>
    /// Static and shared by all instances. While it is null, no reward row is bound and a
    /// successful claim shows no popup.
    /// </summary>
    public static DBMonthCardRewardItemData MyReWard;
    /// <summary>
    /// Moves only between 0 and 1 and is changed only by SetVisible.
    /// </summary>
    private int _regCount = 0;

    private UIGrid _grid;
    public GameObject _itemPrefareObj;
    private GameObject _textPrefareObj;
    private UILabel _timeLabel;
    private UILabel _descLabel;
    private UIDraggablePanel _dragPanel;
    #endregion
    public void Init()
    {
        // Instance is set here and again by SetVisible(true), and SetVisible(false) clears it.
        Instance = this;
        _grid = this.transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        myReWardCom = this.transform.Find("MonthCardRewardTemplate").gameObject.GetComponent<GrowUpCardTemplate>();
        _timeLabel = this.transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
        _descLabel = this.transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _dragPanel = this.transform.Find("Anchor-Center/Panel").GetComponent<UIDraggablePanel>();
        _btnBackground = this.transform.Find("Anchor-Center/Banner/WeekTemplate/StartButton/Background").GetComponent<UISprite>();
        _buyBtn = this.transform.Find("Anchor-Center/Banner/WeekTemplate/StartButton").gameObject;
        // Assigning with = means a repeated Init still leaves exactly one click handler on the
        // button.
        UIEventListener.Get(_buyBtn).onClick = GetThisDayAward;

        MaxChongZhiLabel = this.transform.Find("Anchor-Center/Banner/WeekTemplate/Description/MiddleNums").GetComponent<UILabel>();
        NowChongZhiNumLabel = this.transform.Find("Anchor-Center/Banner/WeekTemplate/Description/Down1Nums").GetComponent<UILabel>();
        MaxUserTimeNumLabel = this.transform.Find("Anchor-Center/Banner/WeekTemplate/Description/Down2Nums").GetComponent<UILabel>();
        NowUseTimeNumLabel = this.transform.Find("Anchor-Center/Banner/WeekTemplate/Description/Down3Nums").GetComponent<UILabel>();

        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_XiaoFeiDontStop);
        // Without an activity record, the labels keep their scene text and no reward is bound,
        // although Update still drives the button.
        if (actInfo != null)
        {
            MaxChongZhiLabel.text = MaxChongZhiNum.ToString();
            NowChongZhiNumLabel.text = NowChongZhiNum.ToString();
            MaxUserTimeNumLabel.text = MaxUseTimeNum.ToString();
            NowUseTimeNumLabel.text = NowUseTimeNum.ToString();
            _Bind();
            changeNowCase();
        }
    }
    /// <summary>
    /// The sprite and collider change together. A disabled collider stops clicks from reaching
    /// GetThisDayAward.
    /// </summary>
    public void SetBuyBtn(bool isBuy)
    {
        if (!isBuy)
        {
            _btnBackground.spriteName = "quseanniu";

        }
        else
        {
            _btnBackground.spriteName = "lanseanniu";
        }
        _buyBtn.GetComponent<BoxCollider>().enabled = isBuy;
    }
    /// <summary>
    /// The button state is recomputed every frame from the statics, so changes pushed by the
    /// network show up without any explicit refresh.
    /// </summary>
    void Update()
    {
        changeNowCase();
    }
    public void changeNowCase()
    {
        // All three conditions are required: the top-up target is met, uses remain, and the server
        // reports the reward as receivable.
        if (NowChongZhiNum >= MaxChongZhiNum && NowUseTimeNum < MaxUseTimeNum && NowStates == (int)MonthCardMonthCardPerfectContinuousXiaoFeiStatus.MCPCXS_RECEIVABLE)
        {
            // Example: a top-up of 500 against a target of 300, 0 of 1 uses and a receivable
            // status enables the button. Once the use count reaches 1, the next frame disables it.
            SetBuyBtn(true);
        }
        else
        {
            SetBuyBtn(false);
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
    /// Does not check NowStates, so it can return true while the button is disabled.
    /// </summary>
    public static bool _isEnable()
    {
        if (NowChongZhiNum >= MaxChongZhiNum && NowUseTimeNum < MaxUseTimeNum)
        {
            return true;
        }
        return false;
    }
    private void _Bind()
    {
        _BindItem();
    }

    private void _CloseWaitingWnd()
    {
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }
    private void _BindItem()
    {
        if (MyReWard != null)
        {
            // The reward type is forced before binding, which changes the shared static data
            // object.
            MyReWard.rewardType = (int)ItemRewardType.IRT_SIGIN;
            // Day is cast to byte, so only values from 0 to 255 reach SetData unchanged. Larger
            // values keep only their low eight bits.
            myReWardCom.Init();
            myReWardCom.SetData((byte)MyReWard.Day, MyReWard);
        }
    }
    private void _OnItemChanged(byte type)
    {
        _SetSelectd(type);
        _ResetPostion();
    }
    private void _SetSelectd(byte type)
    {

    }
    private void _ResetPostion()
    {
        // The scroll position is reset before the grid lays out its children again.
        _dragPanel.ResetPosition();
        _grid.Reposition();
    }
    #region OnChanged

    private void _OnChanged(uint status)
    {
        _Bind();
    }
    #endregion

    private void _CallBack(uint status)
    {
        _CloseWaitingWnd();

        Debuger.Log("_CallBack:" + status);
        string message = string.Empty;

        // Known server error codes map to their own localized texts, and any other code falls back
        // to the default text.
        switch (status)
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

    private void _popSuccess(DBMonthCardRewardItemData data)
    {
        // The reward window is opened first and then filled through its Instance with the reward's
        // award list.
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);

        string title = GameApp.GetLocalization().GetText("UILocal", "50268");
        ActiveRewardWnd.Instance.Show(title, data.AwardList, ActiveRewardWnd.WinStyle.Blue);
    }
    private void _SetTimeLabel()
    {

    }

    #region
    private uint _GetTime(byte cardType)
    {
        return 1;
    }
    private string _GetTimeString(uint secondes)
    {
        return CommonFunc.SecondsToString(secondes, TimeUnitEnum.DAY);
    }
    #endregion
    public void SetVisible(bool isVisible)
    {
        // The else branch does not test isVisible, so a second SetVisible(true) while the count is
        // 1 takes that branch and sets the count back to 0.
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
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
    /// <summary>
    /// Opens the waiting window after sending the request. ReciveGetThisDay closes it when the
    /// reply arrives.
    /// </summary>
    public void GetThisDayAward(GameObject go)
    {
        // The request carries no day or reward id. The waiting window opens only after the request
        // is sent, and only if it is not already open.
        GameApp.GetNetManager().SendReqGetThisDayPerfectContinuousXiaoFei();
        _RequestCheckTime();
    }
    public void ReciveGetThisDay()
    {
        Debuger.Log("ReciveGetThisDay*************************************");
        // Without a reward record no popup is shown, but the waiting window is still closed.
        if (MyReWard != null)
        {
            _popSuccess(MyReWard);
        }
        _CloseWaitingWnd();
    }

    /// <summary>
    /// These are the same four labels Init fills. Update refreshes only the button, so call this
    /// after the counters change to refresh the numbers shown.
    /// </summary>
    public void SetText()
    {
        MaxChongZhiLabel.text = MaxChongZhiNum.ToString();
        NowChongZhiNumLabel.text = NowChongZhiNum.ToString();
        MaxUserTimeNumLabel.text = MaxUseTimeNum.ToString();
        NowUseTimeNumLabel.text = NowUseTimeNum.ToString();
    }
}
