/*
 * Shows one continuous-recharge reward and enables its claim button from five static counters.
 * Init caches child widgets, fills the four number labels from the statics and binds the static
 * MyReWard into a GrowUpCardTemplate, but only when activity info exists for this activity type.
 * Update re-runs changeNowCase every frame, so the button's sprite and collider follow the statics
 * with no explicit refresh, while the labels change only through Init or SetText. GetThisDayAward
 * sends the claim and shows a waiting window; ReciveGetThisDay later pops the reward window and
 * closes the waiting window. Instance gives other code a handle on the visible panel.
 */
using UnityEngine;

[AddComponentMenu("Game/Activities/ChongZhiDontStopComponent")]
public class ChongZhiDontStopComponent : UnityEngine.MonoBehaviour
{
    public delegate void UintDelegate(uint id);

    /// <summary>
    /// Shared by every instance and never assigned in this class; _BindItem sets its rewardType
    /// before binding it.
    /// </summary>
    public static DBMonthCardRewardItemData MyReWard;
    public UintDelegate OnClick;
    private GrowUpCardTemplate myReWardCom;
    private int _regCount = 0;
    private UIGrid _grid;
    public GameObject _itemPrefareObj;
    private GameObject _textPrefareObj;
    private UILabel _timeLabel;
    private UILabel _descLabel;
    private UIDraggablePanel _dragPanel;

    /// <summary>
    /// These counters and NowStates are only read in this class, never written, so SetText has to
    /// be called after they change for the labels to match.
    /// </summary>
    public static int NowChongZhiNum = 0;
    public UILabel NowChongZhiNumLabel;

    public static int MaxChongZhiNum = 0;
    public UILabel MaxChongZhiLabel;

    public static int NowUseTimeNum = 0;
    public UILabel NowUseTimeNumLabel;

    public static int MaxUseTimeNum = 0;
    public UILabel MaxUserTimeNumLabel;

    /// <summary>
    /// changeNowCase and _isEnable treat only the value 2 as claimable.
    /// </summary>
    public static int NowStates = 0;

    private UISprite _btnBackground;
    private GameObject _buyBtn;

    //单例
    public static ChongZhiDontStopComponent Instance;

    //初始化内容
    public void Init()
    {
        // Set here and in SetVisible(true), and cleared by SetVisible(false), so Instance is null
        // after the panel has been hidden.
        Instance = this;
        _grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        myReWardCom = transform.Find("MonthCardRewardTemplate").gameObject.GetComponent<GrowUpCardTemplate>();

        _timeLabel = transform.Find("Anchor-Center/Desn/LeaveTimeLabel").GetComponent<UILabel>();
        //获取文本
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _dragPanel = transform.Find("Anchor-Center/Panel").GetComponent<UIDraggablePanel>();

        _btnBackground = transform.Find("Anchor-Center/Banner/WeekTemplate/StartButton/Background").GetComponent<UISprite>();
        _buyBtn = transform.Find("Anchor-Center/Banner/WeekTemplate/StartButton").gameObject;

        MaxChongZhiLabel = transform.Find("Anchor-Center/Banner/WeekTemplate/Description/MiddleNums").GetComponent<UILabel>();
        NowChongZhiNumLabel = transform.Find("Anchor-Center/Banner/WeekTemplate/Description/Down1Nums").GetComponent<UILabel>();
        MaxUserTimeNumLabel = transform.Find("Anchor-Center/Banner/WeekTemplate/Description/Down2Nums").GetComponent<UILabel>();
        NowUseTimeNumLabel = transform.Find("Anchor-Center/Banner/WeekTemplate/Description/Down3Nums").GetComponent<UILabel>();

        DBActivitiesBaseData.ActInfo tempInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_ChongZhiDontStop);
        // Without activity info the labels keep their scene text, no reward is bound, and the
        // button state waits for the first Update.
        if (tempInfo != null)
        {
            MaxChongZhiLabel.text = CommonFunc.GetMoneyFomat(ChongZhiDontStopComponent.MaxChongZhiNum.ToString());
            NowChongZhiNumLabel.text = CommonFunc.GetMoneyFomat(ChongZhiDontStopComponent.NowChongZhiNum.ToString());
            MaxUserTimeNumLabel.text = ChongZhiDontStopComponent.MaxUseTimeNum.ToString();
            NowUseTimeNumLabel.text = ChongZhiDontStopComponent.NowUseTimeNum.ToString();

            _Bind();

            changeNowCase();
        }
    }

    //设置显示数据
    public void SetText()
    {
        MaxChongZhiLabel.text = CommonFunc.GetMoneyFomat(ChongZhiDontStopComponent.MaxChongZhiNum.ToString());
        NowChongZhiNumLabel.text = CommonFunc.GetMoneyFomat(ChongZhiDontStopComponent.NowChongZhiNum.ToString());
        MaxUserTimeNumLabel.text = ChongZhiDontStopComponent.MaxUseTimeNum.ToString();
        NowUseTimeNumLabel.text = ChongZhiDontStopComponent.NowUseTimeNum.ToString();
    }

    #region 设置按钮
    public void SetBuyBtn(bool isBuy)
	{
        if (!isBuy)
        { 
           // The sprite swap only changes the look; the collider toggle below is what stops
           // clicks.
           _btnBackground.spriteName = "quseanniu";
        }
        else
        {
            _btnBackground.spriteName = "lanseanniu";
        }
	
        // NGUI delivers clicks through colliders, so a disabled BoxCollider makes the button
        // ignore taps.
        _buyBtn.GetComponent<BoxCollider>().enabled = isBuy;
	}
    #endregion

   
    void Update()
    {
        // Polling each frame keeps the button in step with the static counters, which raise no
        // event that this component handles.
        changeNowCase();
    }

    //判断现在的情况，设置按钮状态
    public void changeNowCase()
    {

        // Enabled only when the recharge reaches the threshold, uses remain and NowStates is 2.
        // For example, Now 100, Max 100, used 0 of 1 and state 2 enables it, while used 1 of 1
        // disables it.
        if (ChongZhiDontStopComponent.NowChongZhiNum >= ChongZhiDontStopComponent.MaxChongZhiNum * 1
            && ChongZhiDontStopComponent.NowUseTimeNum < ChongZhiDontStopComponent.MaxUseTimeNum
            && NowStates == 2)
        {
            SetBuyBtn(true);
        }
        else
        {
            SetBuyBtn(false);
        }
    }

    private void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }

    #region 是否可点击
    public static bool _isEnable()
    {
        // Here the threshold grows with the uses already made. With MaxChongZhiNum 100 and
        // NowUseTimeNum 2 the recharge must reach 200, and with NowUseTimeNum 0 any recharge of 0
        // or more passes the first test.
        if (ChongZhiDontStopComponent.NowChongZhiNum >= ChongZhiDontStopComponent.MaxChongZhiNum * ChongZhiDontStopComponent.NowUseTimeNum
            && ChongZhiDontStopComponent.NowUseTimeNum < ChongZhiDontStopComponent.MaxUseTimeNum
            && NowStates == 2)
        {
            return true;
        }
        else
        {
            return false;
        }
        
    }

    #endregion


    //绑定要显示的信息
    private void _Bind()
    {
        _BindItem();
    }

    //关闭转圈
    private void _CloseWaitingWnd()
    {
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    //绑定单个要显示的信息
    private void _BindItem()
    {
        if (MyReWard != null)
        {
            // The type is written on the static reward before SetData reads it.
            MyReWard.rewardType = 27;
            myReWardCom.Init();
            // Day is cast to byte, so values above 255 wrap; 300 becomes 44.
            myReWardCom.SetData((byte)MyReWard.Day, MyReWard);
        }
    }

    private void _OnItemChanged(byte type)
    {
        _ResetPostion();
    }

    //重摆位置
    private void _ResetPostion()
    {
        // The drag panel is reset before the grid repositions, so the list is laid out from its
        // start position.
        _dragPanel.ResetPosition();
        _grid.Reposition();
    }

    private void _OnChanged(uint status)
    {
        _Bind();
    }

    private void _CallBack(uint status)
    {
        // Closes the waiting window first, then maps the status to a localized message; any status
        // not listed falls back to the default text.
        _CloseWaitingWnd();

        string msg = string.Empty;

        switch (status)
        {
            case 109:
                msg = GameApp.GetLocalization().GetText("UILocal", "50206");
                break;
            case 64:
                msg = GameApp.GetLocalization().GetText("UILocal", "50257");
                break;
            case 123:
                msg = GameApp.GetLocalization().GetText("UILocal", "50258");
                break;
            case 124:
                msg = GameApp.GetLocalization().GetText("UILocal", "50259");
                break;
            case 125:
                msg = GameApp.GetLocalization().GetText("UILocal", "50260");
                break;
            case 126:
                msg = GameApp.GetLocalization().GetText("UILocal", "50261");
                break;
            case 127:
                msg = GameApp.GetLocalization().GetText("UILocal", "50262");
                break;
            default:                                 //未知错误
                msg = GameApp.GetLocalization().GetText("UILocal", "50243");
                break;
        }

        GameApp.GetUIManager().PopNotifyMessageWnd(msg, true, null);
    }

    //弹出领取成功界面
    private void _popSuccess(DBMonthCardRewardItemData data)
    {
        // The window is opened before Show is called through ActiveRewardWnd.Instance; the title
        // is fixed and the items come from data.AwardList.
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);

        string title = GameApp.GetLocalization().GetText("UILocal", "50268");      //恭喜获得
        ActiveRewardWnd.Instance.Show(title, data.AwardList, ActiveRewardWnd.WinStyle.Blue);
    }

    private uint _GetTime(byte cardType)
    {
        return 1;
    }

    private string _GetTimeString(uint secondes)
    {
        return CommonFunc.SecondsToString(secondes, TimeUnitEnum.DAY);
    }

    public void SetVisible(bool isVisible)
    {
        // _regCount only moves between 0 and 1 and is read nowhere else in this class. A show at 0
        // raises it, and any call at 1, show or hide, lowers it.
        if (isVisible && _regCount == 0)
        {
            _regCount++;
        }
        else if (_regCount == 1)
        {
            _regCount--;
        }

        // Each show rebinds from the current static MyReWard, so a reward set while the panel was
        // hidden appears on the next show.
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

    //请求检查时间
    private void _RequestCheckTime()
    {
        // Opens the waiting window only if it is not already open, so repeated claims open it
        // once.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    //获取今日奖励
    public void GetThisDayAward(GameObject go)
    {
        // The request is sent before the waiting window is shown; ReciveGetThisDay is where that
        // window gets closed.
        GameApp.GetNetManager().SendReqGetThisDayPerfectContinuousCharge();
        _RequestCheckTime();
    }

    //接收到今日的信息
    public void ReciveGetThisDay()
    {
        // With no MyReWard, no reward window appears, but the waiting window is still closed.
        if (MyReWard != null)
        {
            _popSuccess(MyReWard);
        }

        _CloseWaitingWnd();
    }
}
