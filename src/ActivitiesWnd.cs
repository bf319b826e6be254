/*
 * Runs a tabbed activities window. On open it finds and initializes one child panel per activity
 * kind under the window root. It then filters the sorted activity list from DBActivitiesBaseData
 * down to entries that are started, unexpired, unlocked for the player and not excluded, and adds
 * a tab to the frame component for each one. GoToWnd turns an activity id into its type, hides
 * every panel, shows the matching panel and moves the tab highlight, with _curentWnd holding the
 * shown id. Panels call back into the window to open the recharge window or a card preview.
 * Closing unhooks the currency handlers, hides panels, destroys the button group and resets
 * _curentWnd to 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The static Instance is assigned on the first OnOpen and is not cleared on close. Every panel
/// field is filled by AddReference, and HideAllWnd dereferences them without null checks, so
/// AddReference must have run before any tab switch.
/// </summary>
public class ActivitiesWnd : BaseWnd
{
    #region 子UI
    /// <summary>
    /// Left-hand tab list plus title and currency bar. AddReference finds it under the child
    /// "FrameWnd" and calls Init on it once. OnOpen then gives it one tab per listed activity, and
    /// GoToWnd uses it for titles and the selection highlight.
    /// </summary>
    public ActivitiesFrameWndComponent frameWndComp;
    #endregion

    #region 子窗口
    /// <summary>
    /// AddReference does not call Init on this panel, and GoToWnd has no SetVisible call for it; it
    /// becomes visible only through the SetActive that follows the switch. The guanyin and
    /// double-reward panels below work the same way. OnOpen also calls InitSlotMachine on its
    /// slotMachine every time the window opens.
    /// </summary>
    private GodOfWealthWndComponent godOfWealthWndComp;             //财神爷窗口
    /// <summary>
    /// OnOpen copies the activity's actDesc into lblDescription when the Guan Yin activity is
    /// listed. GoToWnd calls TryLoadWorshipInfo before this panel is activated.
    /// </summary>
    public GuanYinWndComponent guanyinWndComp;                      //观音拜访窗口
    /// <summary>
    /// OnOpen writes the activity's actDesc into lblDrscContent whenever a double-drop activity
    /// makes it into the tab list.
    /// </summary>
    public DoubleRewardComponent doubleRewardWndComp;               //复制双倍掉落窗口
    /// <summary>
    /// The daily sign-in type is in _dbDic, so OnOpen never adds a tab for it. GoToWnd does not
    /// consult _dbDic, though, so a direct GoToWnd call with its id still shows this panel.
    /// </summary>
    private DailySignInComponent dailySignInWndComp;                //每日签到
    private PEACHMeetingComponent _peachMeetingComponent;            //蟠桃会
    /// <summary>
    /// Found without Init and shown with a plain SetActive in GoToWnd; it has no SetVisible call
    /// anywhere in this class.
    /// </summary>
    private GameActivitiesComponent gameActsWndComp;                //游戏活动
    private GrowUpComponent GrowUp;
    private CollectionComponent _collectionComp;
    private ChongZhiDontStopComponent ChongZhiComp;
    private XiaoFeiDontStopComponent XiaoFeiComp;
    /// <summary>
    /// OnOpen drops the first-charge tab once RoleFirstCharge reports IsClosed. The panel's
    /// recharge button is wired to _DeleCloseWin.
    /// </summary>
    private TheFirstChargeComponent _firstChargeWndComp;
    /// <summary>
    /// OnOpen drops this tab when RoleSevenDayLogin.GetAllStatus returns true. GoToWnd passes the
    /// activity id to SetData before showing the panel.
    /// </summary>
    private SevenDayLoginComponent _sevenDayComp;
    #endregion
    /// <summary>
    /// Created from the UI manager's prefab on every OnOpen and destroyed in OnClose, so a group
    /// exists only while the window is open.
    /// </summary>
    private ButtonGroup btnGroup;                       // 按钮组件
    /// <summary>
    /// Activity id of the panel now shown; 0 means no panel is shown. GoToWnd returns early when
    /// asked for this id. OnClose resets it to 0 so the first GoToWnd after a reopen is not
    /// blocked.
    /// </summary>
    private int _curentWnd;
    /// <summary>
    /// One panel serves both the card-pack type (11) and the special single-pack type (15). SetData
    /// decides which content it shows, and _Reflesh finally feeds it the activity id.
    /// </summary>
    private DrawCardComp _drawCardComp;
    private CumulativeComponent _cumulativeComp;
    private MonthCardComponent _monthCardComp;
    private WeekCardComponent _weekCardComp;
    /// <summary>
    /// Has its own panel, but OnOpen builds its tab icon from the growth-fund type value, so both
    /// share the icon name.
    /// </summary>
    private ChongJiComponent _ChongJiComp;
    /// <summary>
    /// Besides preview clicks, this panel also receives the recharge callback and the two icon
    /// callbacks. It is initialized with InitView rather than Init.
    /// </summary>
    private TurntableWndComponent _turntableComponent;             //大转盘界面
    public RechargeDoubleComponent _rechargeDoubleComponent;        // 充值翻倍
    public RepeatedlyRechargeComponent _repeatedlyRechargeComponent;//重复充值
    private SingleRechargeComponent _singleRechargeComponent;       //单笔充值
    private CumulativeConsumeComponent _cumulativeConsumeComponent; //累计消费
    /// <summary>
    /// OnOpen reads the static GrowUpComponent.GrowUpPlanStatus to decide whether the growth-fund
    /// tab is listed; this instance is only shown and hidden.
    /// </summary>
    private GrowUpComponent _GrowUpComp;                            //成长基金
    private WeekendRechargeComponent _WeekendRech;                 //周末充值
    private ChongZhiDontStopComponent _ChongZhiComp;                //充值不停
    private XiaoFeiDontStopComponent _XiaoFeiComp;                  //消费不停
    private RechargeSumDayComponent _SumRechargeComp;               //累计充值
    /// <summary>
    /// Its tab is listed only while SDKData reports isWeiXinOpen.
    /// </summary>
    private WXShareComponent _wxShareComponent;                     //微信分享
    private VipGiftComponent _vipGiftComponent;                     // vip 礼包       
    /// <summary>
    /// Wired like the card-pack panel: recharge requests go to _DeleCloseWin and the icon callbacks
    /// go to this window. _Reflesh gives it the activity id after activation.
    /// </summary>
    private ProgressiveDrawCardComp _progressiveDrawCardComp;       //累计抽卡卡池
    /// <summary>
    /// Activity ids in tab order, rebuilt on every OnOpen. An id is appended in the same step that
    /// adds a tab and advances the tab index, so position i here equals the tab index i that
    /// _TryGetFirstEnable returns for Focus.
    /// </summary>
    private List<int> _list = new List<int>();
    /// <summary>
    /// Compared with each activity's type, not its id, to decide which tab is added with the
    /// highlight flag. It is not written in this class, so unless set from outside it keeps the
    /// enum default eAWS_INITIAL (0), and no type matches that.
    /// </summary>
    public ActivitiesWndStatus _defaultOpenTab;

    //是否每日领取
    private bool isDailyRewardReceived = false;

    /// <summary>
    /// Turns true once ReceiveDailyRewardAnimFinish runs. Nothing in this class sets it back to
    /// false, so it stays true across later closes and reopens of the window.
    /// </summary>
    public bool IsDailyRewardReceived
    {
        get { return isDailyRewardReceived; }
    }

    #region Reference
    /// <summary>
    /// 添加引用
    /// </summary>
    private void AddReference()
    {
        // Each lookup runs only while its field is null, so reopening reuses the panels found the
        // first time and Init runs once per panel. Lookups use fixed child names under
        // WndRootGameobject. If a child is missing, Transform.Find returns null and the
        // GetComponent call throws, which aborts OnOpen.
        if (null == frameWndComp)
        {
            // The frame must be initialized here, before OnOpen calls AddTab, SetDiamondNum and
            // SetGoldNum on it.
            frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<ActivitiesFrameWndComponent>();
            frameWndComp.Init();
        }

        if (null == godOfWealthWndComp)
        {
            godOfWealthWndComp = WndRootGameobject.transform.Find("GodOfWealthWndComp").GetComponent<GodOfWealthWndComponent>();
        }
        if (null == guanyinWndComp)
        {
            guanyinWndComp = WndRootGameobject.transform.Find("GuanYinWndComp").GetComponent<GuanYinWndComponent>();
        }
        if (null == doubleRewardWndComp)
        {
            // The lookup name is spelled "DoubouRewardComp", so the scene object must carry
            // exactly that name for the double-reward panel to be found.
            doubleRewardWndComp = WndRootGameobject.transform.Find("DoubouRewardComp").GetComponent<DoubleRewardComponent>();
        }
        if (null == dailySignInWndComp)
        {
            dailySignInWndComp = WndRootGameobject.transform.Find("DailySignInComp").GetComponent<DailySignInComponent>();
            dailySignInWndComp.Init();
            // Clicks that report a card id open PreviewWnd through _ClickPreview. The same handler
            // is given to most panels below.
            dailySignInWndComp.OnClick = _ClickPreview;
        }
        #region 蟠桃会初始化
        if (null == _peachMeetingComponent)
        {
            _peachMeetingComponent = WndRootGameobject.transform.Find("PeachMeetingComp").GetComponent<PEACHMeetingComponent>();
            _peachMeetingComponent.Init();
        }
        #endregion
        if (null == gameActsWndComp)
        {
            gameActsWndComp = WndRootGameobject.transform.Find("GameActivitiesWnd").GetComponent<GameActivitiesComponent>();
        }
        #region 首充界面
        if (null == _firstChargeWndComp)
        {
            _firstChargeWndComp = WndRootGameobject.transform.Find("TheFirstChargeRewardComp").GetComponent<TheFirstChargeComponent>();
            _firstChargeWndComp.Init();
            // Recharge requests from this panel go through _DeleCloseWin. That records the opener
            // as the last-open window and opens the recharge window while this window stays up.
            _firstChargeWndComp.OnRechargeClick = _DeleCloseWin;

        }
        if (null == _GrowUpComp)
        {
            _GrowUpComp = WndRootGameobject.transform.Find("GrowUpComp").GetComponent<GrowUpComponent>();
            _GrowUpComp.Init();
        }
        if (null == _WeekendRech)
        {
            _WeekendRech = WndRootGameobject.transform.Find("WeekendRechargeWnd").GetComponent<WeekendRechargeComponent>();
            _WeekendRech.Init();
        }
        if (null == _ChongZhiComp)
        {
            _ChongZhiComp = WndRootGameobject.transform.Find("ChongZhiDontStop").GetComponent<ChongZhiDontStopComponent>();
            _ChongZhiComp.Init();
        }
        if (null == _ChongJiComp)
        {
            _ChongJiComp = WndRootGameobject.transform.Find("ChongJiComp").GetComponent<ChongJiComponent>();
            _ChongJiComp.Init();
        }
        if (null == _XiaoFeiComp)
        {
            _XiaoFeiComp = WndRootGameobject.transform.Find("XiaoFeiDontStop").GetComponent<XiaoFeiDontStopComponent>();
            _XiaoFeiComp.Init();
        }
        if (null == _SumRechargeComp)
        {
            _SumRechargeComp = WndRootGameobject.transform.Find("RechargeSumDayWnd").GetComponent<RechargeSumDayComponent>();
            _SumRechargeComp.Init();
        }
        #endregion
        #region DrawCardComp
        if (null == _drawCardComp)
        {
            _drawCardComp = WndRootGameobject.transform.Find("DrawCardComp").GetComponent<DrawCardComp>();
            _drawCardComp.Init();
            // The recharge request goes to _DeleCloseWin. The two icon callbacks toggle this whole
            // window through the SetActive override, which also swaps the background music between
            // "Slots" and "MainScence".
            _drawCardComp.DeleOpenRecharge = _DeleCloseWin;
            _drawCardComp.DeleHiddenForIconOpen = _hideWhenIconShow;
            _drawCardComp.DeleShowForIconClose = _showWhenIconHidden;
        }
        #endregion
        #region ProgressiveDrawCardComp
        if (null == _progressiveDrawCardComp)
        {
            _progressiveDrawCardComp = WndRootGameobject.transform.Find("ProgressiveDrawCardComp").GetComponent<ProgressiveDrawCardComp>();
            _progressiveDrawCardComp.Init();
            _progressiveDrawCardComp.DeleOpenRecharge = _DeleCloseWin;
            _progressiveDrawCardComp.DeleHiddenForIconOpen = _hideWhenIconShow;
            _progressiveDrawCardComp.DeleShowForIconClose = _showWhenIconHidden;
        }
        #endregion
        #region 累计充值界面
        if (null == _cumulativeComp)
        {
            _cumulativeComp = WndRootGameobject.transform.Find("CumulativeRechargeComp").GetComponent<CumulativeComponent>();
            _cumulativeComp.Init();
            _cumulativeComp.OnPreView = _ClickPreview;
        }
        #endregion
        #region 月卡
        if (null == _monthCardComp)
        {
            _monthCardComp = WndRootGameobject.transform.Find("MonthCardComp").GetComponent<MonthCardComponent>();
            _monthCardComp.Init();
            _monthCardComp.OnClick = _ClickPreview;
        }
        #endregion
        #region 周卡
        if (null == _weekCardComp)
        {
            _weekCardComp = WndRootGameobject.transform.Find("WeekCardComp").GetComponent<WeekCardComponent>();
            _weekCardComp.Init();
            _weekCardComp.OnClick = _ClickPreview;
        }
        #endregion
        #region 转盘
        if (null == _turntableComponent)
        {
            _turntableComponent = WndRootGameobject.transform.Find("TurntableActivitiesWnd").GetComponent<TurntableWndComponent>();
            // This panel and the recharge-double, collection and repeated-recharge panels use
            // InitView where the others use Init.
            _turntableComponent.InitView();
            _turntableComponent.OnClick = _ClickPreview;
            _turntableComponent.DeleOpenRecharge = _DeleCloseWin;
            _turntableComponent.DeleHiddenForIconOpen = _hideWhenIconShow;
            _turntableComponent.DeleShowForIconClose = _showWhenIconHidden;
        }
        #endregion
        #region 充值翻倍
        if (null == _rechargeDoubleComponent)
        {
            _rechargeDoubleComponent = WndRootGameobject.transform.Find("RechargeDoubleWnd").GetComponent<RechargeDoubleComponent>();
            _rechargeDoubleComponent.InitView();
        }
        #endregion
        #region 碎片兑换
        if (null == _collectionComp)
        {
            _collectionComp = WndRootGameobject.transform.Find("CollectionComp").GetComponent<CollectionComponent>();
            _collectionComp.InitView();
            _collectionComp.OnClick = _ClickPreview;
        }
        #endregion
        
        #region 重复充值
        if (null == _repeatedlyRechargeComponent)
        {
            _repeatedlyRechargeComponent = WndRootGameobject.transform.Find("RepeatedlyRechargeWnd").GetComponent<RepeatedlyRechargeComponent>();
            _repeatedlyRechargeComponent.InitView();
            _repeatedlyRechargeComponent.OnClick = _ClickPreview;
        }
        #endregion
        #region 单笔充值
        if (null == _singleRechargeComponent)
        {
            _singleRechargeComponent = WndRootGameobject.transform.Find("SingleRechargeComp").GetComponent<SingleRechargeComponent>();
            _singleRechargeComponent.Init();
            _singleRechargeComponent.OnClick = _ClickPreview;
        }
        #endregion
        #region 累计消费
        if (null == _cumulativeConsumeComponent)
        {
            // The child name is spelled "ComulativeConsumeComp" and must match the scene object
            // exactly.
            _cumulativeConsumeComponent = WndRootGameobject.transform.Find("ComulativeConsumeComp").GetComponent<CumulativeConsumeComponent>();
            _cumulativeConsumeComponent.Init();
            _cumulativeConsumeComponent.OnClick = _ClickPreview;
        }
        #endregion
        #region 七日登录
        if (null == _sevenDayComp)
        {
            _sevenDayComp = WndRootGameobject.transform.Find("SevenDayLoginComp").GetComponent<SevenDayLoginComponent>();
            _sevenDayComp.Init();
            _sevenDayComp.OnClick = _ClickPreview;
        }
        #endregion
        #region 微信分享
        if (null == _wxShareComponent)
        {
            _wxShareComponent = WndRootGameobject.transform.Find("WXShareComp").GetComponent<WXShareComponent>();
            _wxShareComponent.Init();
            _wxShareComponent.OnClick = _ClickPreview;
        }
        #endregion
        #region VIP礼包
        // The VIP gift panel receives no click handler here; it is only initialized.
        if (_vipGiftComponent == null)
        {
            _vipGiftComponent = WndRootGameobject.transform.Find("VipGiftComp").GetComponent<VipGiftComponent>();
            _vipGiftComponent.Init();
        }
        #endregion
    }
    #endregion

    #region 子窗口切换
    /// <summary>
    /// 跳转界面
    /// </summary>
    /// <param name="Type">窗口类型</param>
    public void GoToWnd(ActivitiesWndStatus Type)
    {
        // Maps a type to its configured activity id and continues in GoToWnd(int). A type with no
        // ActInfo leaves the window unchanged.
        DBActivitiesBaseData.ActInfo actInfo = DBActivitiesBaseData.Instance().GetActInfoByActType(Type);
        if (actInfo != null)
        {
            GoToWnd(actInfo.actID);
        }
    }

    /// <summary>
    /// Switches the visible panel to the one for this activity id, updating the title and the tab
    /// highlight.
    /// </summary>
    public void GoToWnd(int actID)
    {
        // TryGetActInfo fills actInfo by reference. An id unknown to DBActivitiesBaseData skips
        // the whole method body, so nothing is hidden or shown.
        DBActivitiesBaseData.ActInfo actInfo = new DBActivitiesBaseData.ActInfo();
        if (DBActivitiesBaseData.Instance().TryGetActInfo(actID, ref actInfo))
        {
            ActivitiesWndStatus type = (ActivitiesWndStatus)actInfo.actType;
            // The check comes after the lookup but before HideAllWnd, so clicking the current tab
            // again neither hides nor reloads its panel.
            if (actID == _curentWnd)
            {
                return;
            }
            MonoBehaviour childWindow = null;
            // 隐藏所有
            HideAllWnd();
            // Each case picks the panel for the type. Most cases activate its GameObject and call
            // SetVisible(true), and panels that need per-activity config get SetData(actID) first.
            // HideAllWnd has already run, so a type that reaches default returns with every panel
            // hidden and with the title and _curentWnd left as they were.
            switch (type)
            {
                case ActivitiesWndStatus.eAWS_GOD_OF_WEALTH:
                    childWindow = godOfWealthWndComp;
                    break;
                case ActivitiesWndStatus.eAWS_GODNESS_GUAN_YIN:
                    // Worship info is requested before the panel is assigned and activated below.
                    guanyinWndComp.TryLoadWorshipInfo();
                    childWindow = guanyinWndComp;
                    break;
                case ActivitiesWndStatus.eAWS_DoubleReward:
                    childWindow = doubleRewardWndComp;
                    break;
                case ActivitiesWndStatus.eAWS_LEVEL_UP_REWARD:
                    break;
                case ActivitiesWndStatus.eAWS_MAP_REWARD:
                    break;
                case ActivitiesWndStatus.eAWS_DAILY_SIGN_IN:
                    childWindow = dailySignInWndComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    dailySignInWndComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_GAME_ACTIVITYS:
                    childWindow = gameActsWndComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    break;
                case ActivitiesWndStatus.eAWS_PEACH_MEETING:
                    childWindow = _peachMeetingComponent;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _peachMeetingComponent.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_FirstCharge:
                    childWindow = _firstChargeWndComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _firstChargeWndComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_DrawCard:
                    childWindow = _drawCardComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _drawCardComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_ProgressiveDrawCard:
                    childWindow = _progressiveDrawCardComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _progressiveDrawCardComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_SPECIAL_PACKAGE_SINGLE1102:
                    // Gives the card panel the type value 15 before it is shown. _Reflesh runs
                    // later and calls SetData again with the activity id, so the last value the
                    // panel receives is actID.
                    _drawCardComp.SetData((uint)ActivitiesWndStatus.eAWS_SPECIAL_PACKAGE_SINGLE1102);
                    childWindow = _drawCardComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _drawCardComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_Cumulative:
                    childWindow = _cumulativeComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    // SetData comes before SetVisible here and in the other per-activity cases, so
                    // the activity's config is already set when SetVisible runs.
                    _cumulativeComp.SetData(actID);
                    _cumulativeComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_MonthCard:
                    childWindow = _monthCardComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _monthCardComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_WeekCard:
                    childWindow = _weekCardComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _weekCardComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_Turntable:
                    childWindow = _turntableComponent;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _turntableComponent.SetData(actID);
                    _turntableComponent.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_RechargeDouble:
                    childWindow = _rechargeDoubleComponent;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _rechargeDoubleComponent.SetData(actID);
                    _rechargeDoubleComponent.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_SouJiDuiHuan:
                    childWindow = _collectionComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _collectionComp.SetData(actID);
                    _collectionComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_RepeatedlyRecharge:
                    childWindow = _repeatedlyRechargeComponent;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _repeatedlyRechargeComponent.SetData(actID);
                    _repeatedlyRechargeComponent.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_SingleRecharge:
                    childWindow = _singleRechargeComponent;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _singleRechargeComponent.SetData(actID);
                    _singleRechargeComponent.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_CumulativeConsume:
                    childWindow = _cumulativeConsumeComponent;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _cumulativeConsumeComponent.SetData(actID);
                    _cumulativeConsumeComponent.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_WeChatShare:
                    childWindow = _wxShareComponent;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _wxShareComponent.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_VipGift:
                    childWindow = _vipGiftComponent;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _vipGiftComponent.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_SevenDay:
                    childWindow = _sevenDayComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _sevenDayComp.SetData(actID);
                    _sevenDayComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_GrowUp:
                    childWindow = _GrowUpComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _GrowUpComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_Weekend:
                    childWindow = _WeekendRech;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _WeekendRech.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_ChongZhiDontStop:
                    childWindow = _ChongZhiComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _ChongZhiComp.SetVisible(true);
                    break;
				case ActivitiesWndStatus.eAWS_XiaoFeiDontStop:
                    childWindow = _XiaoFeiComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _XiaoFeiComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_RechargeSumDay:
                    childWindow = _SumRechargeComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _SumRechargeComp.SetVisible(true);
                    break;
                case ActivitiesWndStatus.eAWS_ChongJi:
                    childWindow = _ChongJiComp;
                    NGUITools.SetActive(childWindow.gameObject, true);
                    _ChongJiComp.SetVisible(true);
                    break;
                default:
                    return;
            }
            // The title is set from the activity id only after a panel was chosen. The early
            // return in default skips this line.
            frameWndComp.SetTitle(actID);
            // Repeats the activation for every case. For the god-of-wealth, Guan Yin and
            // double-reward panels this is the only activation.
            NGUITools.SetActive(childWindow.gameObject, true);
			
            // Runs after activation, so the card-pool panels get their activity id and window
            // title while they are active.
            _Reflesh(actID, type);
			
			//left frame
			frameWndComp.Selelct(_curentWnd, false);
			_curentWnd = actID;
			frameWndComp.Selelct(_curentWnd, true);

        }

    }

    /// <summary>
    /// Second step for the two card-pool panels: it sets their data to the activity id and sets the
    /// window title from that id. Every other status falls through the switch and does nothing.
    /// </summary>
    private void _Reflesh(int actID, ActivitiesWndStatus status)
    {
        switch (status)
        {
            case ActivitiesWndStatus.eAWS_DrawCard:
            case ActivitiesWndStatus.eAWS_SPECIAL_PACKAGE_SINGLE1102:
                _drawCardComp.SetData((uint)actID);
                frameWndComp.SetWinTitle(actID);
                break;
            case ActivitiesWndStatus.eAWS_ProgressiveDrawCard:
                _progressiveDrawCardComp.SetData((uint)actID);
                frameWndComp.SetWinTitle(actID);
                break;
        }   
    }
    /// <summary>
    /// 关闭所有界面
    /// </summary>
    private void HideAllWnd()
    {
        // Lists every panel that GoToWnd can show. A panel added to GoToWnd needs a line here, or
        // it stays visible after a tab switch. Panels that have SetVisible get it before their
        // GameObject is deactivated, except the turntable, which is deactivated first.
        NGUITools.SetActive(godOfWealthWndComp.gameObject, false);
        NGUITools.SetActive(guanyinWndComp.gameObject, false);
        NGUITools.SetActive(doubleRewardWndComp.gameObject, false);
        dailySignInWndComp.SetVisible(false);
        NGUITools.SetActive(dailySignInWndComp.gameObject, false);
        NGUITools.SetActive(gameActsWndComp.gameObject, false);
        _peachMeetingComponent.SetVisible(false);
        NGUITools.SetActive(_peachMeetingComponent.gameObject, false);
        _firstChargeWndComp.SetVisible(false);
        NGUITools.SetActive(_firstChargeWndComp.gameObject, false);
        _drawCardComp.SetVisible(false);
        NGUITools.SetActive(_drawCardComp.gameObject, false);
        _progressiveDrawCardComp.SetVisible(false);
        NGUITools.SetActive(_progressiveDrawCardComp.gameObject, false);
        _cumulativeComp.SetVisible(false);
        NGUITools.SetActive(_cumulativeComp.gameObject, false);
        _monthCardComp.SetVisible(false);
        NGUITools.SetActive(_monthCardComp.gameObject, false);
        _weekCardComp.SetVisible(false);
        NGUITools.SetActive(_weekCardComp.gameObject, false);
        NGUITools.SetActive(_turntableComponent.gameObject, false);
        _singleRechargeComponent.SetVisible(false);
        _turntableComponent.SetVisible(false);
        NGUITools.SetActive(_singleRechargeComponent.gameObject, false);
        _cumulativeConsumeComponent.SetVisible(false);
        NGUITools.SetActive(_cumulativeConsumeComponent.gameObject, false);
        _wxShareComponent.SetVisible(false);
        NGUITools.SetActive(_wxShareComponent.gameObject, false);
        _vipGiftComponent.SetVisible(false);
        NGUITools.SetActive(_vipGiftComponent.gameObject, false);
        _rechargeDoubleComponent.SetVisible(false);
        NGUITools.SetActive(_rechargeDoubleComponent.gameObject, false);
        _collectionComp.SetVisible(false);
        NGUITools.SetActive(_collectionComp.gameObject, false);
        _repeatedlyRechargeComponent.SetVisible(false);
        NGUITools.SetActive(_repeatedlyRechargeComponent.gameObject, false);
        _sevenDayComp.SetVisible(false);
        NGUITools.SetActive(_sevenDayComp.gameObject, false);
        _GrowUpComp.SetVisible(false);
        NGUITools.SetActive(_GrowUpComp.gameObject, false);
        _WeekendRech.SetVisible(false);
        NGUITools.SetActive(_WeekendRech.gameObject, false);
        _ChongZhiComp.SetVisible(false);
        NGUITools.SetActive(_ChongZhiComp.gameObject, false);
        _ChongJiComp.SetVisible(false);
        NGUITools.SetActive(_ChongJiComp.gameObject, false);
        _XiaoFeiComp.SetVisible(false);
        NGUITools.SetActive(_XiaoFeiComp.gameObject, false);
        _SumRechargeComp.SetVisible(false);
        NGUITools.SetActive(_SumRechargeComp.gameObject, false);
    }
    #endregion

    /// <summary>
    /// Sets the flag read through IsDailyRewardReceived.
    /// </summary>
    public void ReceiveDailyRewardAnimFinish()
    {
        isDailyRewardReceived = true;
    }
    /// <summary>
    /// 打开充值窗口
    /// </summary>
    void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        // If the recharge window is already open it is only reactivated, and it keeps whatever
        // RechargeType it had. SetType runs only on a fresh open, and that open passes this
        // window's OpenerWndName along.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", OpenerWndName, true, true, eUILayer.MaxLayer);
            IOSRechargeWnd iosRechargeWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            iosRechargeWnd.SetType(type);
        }
        // The cast result is used without a null check, so GetWnd("PVPWnd") must return a PVPWnd
        // here. The VIP window's root and background are moved only while that window is open.
        PVPWnd pvpWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
        // 如果页面存在
        if (pvpWnd.IsOpen())
        {
            // 将桌面对象放进当前窗口的ThireViewCamera指向的渲染摄像机内
            pvpWnd.MoveObjectToThireViewCamera(GameApp.GetUIManager().GetWnd("VIPWnd").WndRootGameobject);
            pvpWnd.MoveObjectToThireViewCamera(GameApp.GetUIManager().GetWnd("VIPWnd").BackgroundGameobject);
        }
    }
    void OnChargeButtonClicked(GameObject go)
    {
        // The bottom charge button takes the same path as panel recharge requests.
        _DeleCloseWin();
    }
    void OnVIPButtonClicked(GameObject go)
    {
        // Opens VIPWnd with "ActivitiesWnd" as its opener. OnExitButtonClicked later checks
        // whether VIPWnd is open to decide where to return.
        GameApp.GetUIManager().OpenWnd("VIPWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
    }
    void _OpenWin()
    {
        // Fallback order: this window's opener, then sLastOpenWndName, then "HUDWnd". The first
        // non-empty name is reactivated or opened.
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            _SetWndActive(OpenerWndName);
        }
        else if (!string.IsNullOrEmpty(sLastOpenWndName))
        {
            _SetWndActive(sLastOpenWndName);
        }
        else
        {
            _SetWndActive("HUDWnd");
        }
    }
    void _SetWndActive(string winName)
    {
        // An empty name does nothing. A window that is already open is only reactivated, and any
        // other window is opened on MaxLayer.
        if (!string.IsNullOrEmpty(winName))
        {
            if (GameApp.GetUIManager().GetWnd(winName).IsOpen())
            {
                GameApp.GetUIManager().GetWnd(winName).SetActive(true);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(winName, true, true, eUILayer.MaxLayer);
            }
        }

    }
    void SetHUDWndAndPushMapWndActive(bool active)
    {
        // The active flag reaches only windows that are already open. A closed opener or HUD is
        // opened whatever active is. With no opener and a last-open name other than "HUDWnd", only
        // an already-open MenuWnd is touched.
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            if (GameApp.GetUIManager().GetWnd(OpenerWndName).IsOpen())
            {
                GameApp.GetUIManager().GetWnd(OpenerWndName).SetActive(active);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(OpenerWndName, true, true, eUILayer.MaxLayer);
            }
        }
        else
        {
            if (sLastOpenWndName == "HUDWnd")
            {
                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                {
                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(active);
                }
                else
                {
                    GameApp.GetUIManager().OpenWnd("HUDWnd", true, true, eUILayer.MaxLayer);
                }
            }
            
            else if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
            {
                if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
                {
                    GameApp.GetUIManager().GetWnd("MenuWnd").SetActive(active);
                }
                else
                {
                    GameApp.GetUIManager().OpenWnd("MenuWnd", true, true, eUILayer.MaxLayer);
                }
            }
        }

    }

    void OnExitButtonClicked(GameObject go)
    {
        // Checks run in a fixed priority: a return to JiFengChangeWnd, an open VIP window, an open
        // explore window, a named opener other than PushMapWnd or HUDWnd, and finally the
        // fallback. In each branch the target window is reactivated before CloseWnd.
        if (GameApp.GetUIManager().GetWnd("JiFengChangeWnd").IsOpen() && sLastOpenWndName == "JiFengChangeWnd")
        {
            CloseWnd();
            sLastOpenWndName = string.Empty;
            return;
        }
        if (GameApp.GetUIManager().GetWnd("VIPWnd").IsOpen())
        {
            _SetWndActive("VIPWnd");
            CloseWnd();
            // Unlike the other branches, this one leaves sLastOpenWndName as "MenuWnd" instead of
            // clearing it. The explore and fallback branches of a later exit will then treat
            // MenuWnd as the window to return to.
            sLastOpenWndName = "MenuWnd";
            return;
        }
        if (GameApp.GetUIManager().GetWnd("ExploreWnd").IsOpen())
        {
            // Whichever window is reactivated, the explore branch always clears sLastOpenWndName
            // before returning.
            if (sLastOpenWndName == "MenuWnd")
            {
                _SetWndActive("MenuWnd");
                CloseWnd();
            }
            else
            {
                _SetWndActive("ExploreWnd");
                CloseWnd();
            }
            sLastOpenWndName = string.Empty;
            return;
        }

        // An opener named "PushMapWnd" or "HUDWnd" is not reopened here and falls to the else
        // branch. This branch returns without clearing sLastOpenWndName.
        if (!string.IsNullOrEmpty(OpenerWndName) 
            && OpenerWndName != "PushMapWnd" 
            && OpenerWndName != "HUDWnd" 
            )
        {
            _SetWndActive(OpenerWndName);
            CloseWnd();
            return;
        }
        else
        {
            if (sLastOpenWndName != "MenuWnd")
            {
                // When the push-map window, or failing that the HUD, is open but its root is
                // inactive in the hierarchy, this window closes through CloseWndOnlyForDelay
                // instead of CloseWnd.
                if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
                {
                    GameApp.GetUIManager().CloseWndOnlyForDelay("ActivitiesWnd");
                }
                else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
                {
                    GameApp.GetUIManager().CloseWndOnlyForDelay("ActivitiesWnd");
                }
                else
                {
                    CloseWnd();
                }
            }
            else if (sLastOpenWndName == "MenuWnd")
            {
                _SetWndActive("MenuWnd");
                CloseWnd();
            }
            
        }
        // Reached only from the fallback branch, which clears the last-open name after either kind
        // of close.
        sLastOpenWndName = string.Empty;
    }
    void _hideWhenIconShow()
    {
        SetActive(true);
    }
    void _showWhenIconHidden()
    {
        SetActive(false);
    }
    /// <summary>
    /// Given to child panels as their recharge callback. It copies OpenerWndName into
    /// sLastOpenWndName, then opens the recharge window with the IOSRecharge type. It does not
    /// close or hide this window.
    /// </summary>
    void _DeleCloseWin()
    {
        sLastOpenWndName = OpenerWndName;
        _OpenRechargeWnd();
    }
    void _DeleOpenRechargeWnd()
    {
        // When this window was opened from IOSRechargeWnd, it closes itself before reopening
        // recharge. Otherwise it opens recharge and then hides itself with SetActive(false), which
        // also switches the music back to MainScence.
        string winNameForOpenRecharge = OpenerWndName;
        if (!string.IsNullOrEmpty(winNameForOpenRecharge))
        {
            if (OpenerWndName == "IOSRechargeWnd")
            {
                CloseWnd();
                _OpenRechargeWnd();
            }
            else
            {
                _OpenRechargeWnd();
                SetActive(false);
            }

        }
        else
        {
            _OpenRechargeWnd();
            SetActive(false);
        }
    }
    void _OpenRechargeWnd()
    {
        // Overload with no arguments, used by the panel callbacks; it always requests the
        // IOSRecharge type.
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }
    void _ClickPreview(uint cardID)
    {
        // Shared handler for panel clicks that carry a card id. It opens PreviewWnd, loads it with
        // the id cast to int, and passes "ActivitiesWnd" for all three window names given to
        // InitWndStr.
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd previewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        previewWnd.PreviewDBInit((int)cardID, false);
        previewWnd.InitWndStr("ActivitiesWnd", "ActivitiesWnd", "ActivitiesWnd");
    }
    private string _openerWnd;
    public void SetOpener(string openerWnd)
    {
        if (string.IsNullOrEmpty(openerWnd))
        {
            _openerWnd = openerWnd;
        }
    }

    #region 初始化字典
    private void _InitDBDic()
    {
        // Rebuilt on every OnOpen. Any type listed here is skipped when OnOpen builds tabs, so
        // adding a type hides its tab. Six types are listed.
        _dbDic.Clear();
        //限定礼包
        _AddActiveToDic(ActivitiesWndStatus.eAWS_LIMIT_PACKAGE);
        //vip礼包
        _AddActiveToDic(ActivitiesWndStatus.eAWS_VipGift);
        //益智手机,月光宝盒
        _AddActiveToDic(ActivitiesWndStatus.eAWS_MoonLightTreasure);
        //每日签到
        _AddActiveToDic(ActivitiesWndStatus.eAWS_DAILY_SIGN_IN);
        //道具商城
        _AddActiveToDic(ActivitiesWndStatus.eAWS_PropStore);
        //BUG卡
        _AddActiveToDic(ActivitiesWndStatus.eAWS_BugCard);
    }
    private void _AddActiveToDic(ActivitiesWndStatus type)
    {
        // Uses indexer assignment, so adding the same type twice just overwrites the entry and
        // never throws as Add would.
        _dbDic[type] = type;
    }
    #endregion

    #region
    /// <summary>
    /// Used only as a set of excluded types. _AddActiveToDic is the only writer, and it stores each
    /// key as its own value.
    /// </summary>
    private Dictionary<ActivitiesWndStatus, ActivitiesWndStatus> _dbDic = new Dictionary<ActivitiesWndStatus, ActivitiesWndStatus>();
    #endregion

    public override void SetActive(bool bActive)
    {
        // Besides the base visibility change, showing the window plays the "Slots" track and
        // hiding it plays "MainScence". The icon callbacks and _DeleOpenRechargeWnd switch music
        // through this method.
        base.SetActive(bActive);
        if (bActive)
        {
            GameApp.GetAudioManager().PlayBackgroundMusic("Slots");
        }
        else
        {
            GameApp.GetAudioManager().PlayBackgroundMusic("MainScence");
        }
    }

    protected override void OnOpen()
    {
        // Order matters: _dbDic and the panel references must exist before the tab loop, which
        // reads _dbDic and writes to frameWndComp, guanyinWndComp and doubleRewardWndComp. GoToWnd
        // at the end needs every panel for HideAllWnd.
        _InitDBDic();
        // The push-map window is deactivated only when it is both open and active in the
        // hierarchy; it is not closed.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);
        }
        // Assigned on the first open only, so Instance stays non-null after this window closes.
        if (instance == null)
        {
            instance = this;
        }
        AddReference();
        // Paired with ResetCullingMask at the end of OnClose.
        GameApp.GetScenesManager().SetCullingMask();

        // Cleared so ids from an earlier open do not shift tab indexes in _TryGetFirstEnable.
        _list.Clear();
        // 对排序数据出来.
        DBActivitiesBaseData.Instance().SortActsByOrderId();
        #region new
        int index = 0;
        DBActivitiesBaseData.ActInfo actInfo;
        ActivitiesWndStatus firstOpenType = ActivitiesWndStatus.eAWS_INITIAL;
        int firstOpenID = 0;
        // Filters run in order, and any one that fails drops the activity: listed in _dbDic, not
        // started, first charge closed, map or level-up reward, growth fund fully claimed, open
        // condition not met, WeChat share while WeChat is off, seven-day login all claimed.
        // Survivors still need a nonzero actOrder and an unexpired state.
        for (int i = 0; i < DBActivitiesBaseData.Instance().CurrentActs.Count; i++)
        {
            actInfo = DBActivitiesBaseData.Instance().CurrentActs[i];
            if (_dbDic.ContainsKey((ActivitiesWndStatus)actInfo.actType)) { continue; }
            //根据时间判断是否开启
            if (!DBActivitiesManager.Instance().IsActiveStart(actInfo)) { continue; }
            //如果是首冲活动判断是否激活
            if (actInfo.actType == (int)ActivitiesWndStatus.eAWS_FirstCharge)
            {
                if (RoleFirstCharge.Instance().IsClosed())
                {
                    continue;
                }
            }
            //地图奖励跳过
            if (actInfo.actType == (int)ActivitiesWndStatus.eAWS_MAP_REWARD)
            {
                continue;
            }
            //升级奖励跳过
            if (actInfo.actType == (int)ActivitiesWndStatus.eAWS_LEVEL_UP_REWARD)
            {
                continue;
            }
            //如果是成长基金，且14天都领取了      判断是否领取
            if (actInfo.actType == (int)ActivitiesWndStatus.eAWS_GrowUp)
            {
                // bNoShow stays true only when GrowUpPlanStatus is non-empty and every entry
                // equals 1. For example, [1,1,1] hides the tab, while [1,0,1] or an empty list
                // keeps it.
                bool bNoShow = true;
                if (GrowUpComponent.GrowUpPlanStatus.Count == 0)
                {
                    bNoShow = false;
                }
                foreach (int status in GrowUpComponent.GrowUpPlanStatus)
                {
                    if (status != 1)
                    {
                        bNoShow = false;
                        break;
                    }
                }
                if (bNoShow)
                {
                    continue;
                }
            }

            if (!_IsOpenConditionArrived(actInfo))
            {
                continue;
            }

            if (!SDKData.Instance().isWeiXinOpen)
            {
                if (actInfo.actType == (int)ActivitiesWndStatus.eAWS_WeChatShare)
                {
                    continue;
                }
            }
            //如果是七日登陆且7天都领取了
            if (actInfo.actType == (int)ActivitiesWndStatus.eAWS_SevenDay)
            {
                if (RoleSevenDayLogin.Instance().GetAllStatus())
                {
                    continue;
                }
            }
            // An actOrder of 0 keeps an activity out of the tab list even when every other check
            // passes. Expiry is tested separately from the start check above.
            if (actInfo.actOrder != 0 && (!DBActivitiesManager.Instance().IsActExpire(actInfo)))
            {
                _list.Add(actInfo.actID);
                int id = 0;
                // Picks the number for the tab icon name. Both card-pack types use 11, and the
                // ChongJi type (32) uses the growth-fund value 21. For example, type 15 becomes
                // "ActIcon11", type 32 becomes "ActIcon21", and type 14 stays "ActIcon14".
                switch ((ActivitiesWndStatus)actInfo.actType)
                {
                    case ActivitiesWndStatus.eAWS_DrawCard:
                    case ActivitiesWndStatus.eAWS_SPECIAL_PACKAGE_SINGLE1102:
                        id = (int)ActivitiesWndStatus.eAWS_DrawCard;
                        break;
                    case ActivitiesWndStatus.eAWS_ChongJi:
                        id = (int)ActivitiesWndStatus.eAWS_GrowUp;
                        break;
                    default:
                        id = actInfo.actType;
                        break;
                }
                bool bLight = false;
                // The tab is highlighted when its type equals _defaultOpenTab. Several activities
                // of the same type would all be highlighted.
                bLight = ((int)_defaultOpenTab == actInfo.actType) ? true : false;
                bool bUpDateTips = false;
                // The update tip is raised only when the activity has a nonzero config version
                // that differs from the global one. For example, 3 against a global 4 raises it, 4
                // against 4 does not, and 0 never does.
                if (actInfo.ActConfigVersion == 0)
                {

                }
                else if(actInfo.ActConfigVersion != DBActivitiesBaseData.Instance().ActConfigVersion)
                {
                    bUpDateTips = true;
                }
                // The index passed here counts only added tabs, not loop iterations, so skipped
                // activities leave no gaps.
                frameWndComp.AddTab(actInfo.actID, index, actInfo.actName, "ActIcon" + id, bLight, actInfo.IsTimeLimit, bUpDateTips);
                index++;

                //如果有活动描述就设置一下
                if (actInfo.actType == (int)ActivitiesWndStatus.eAWS_GODNESS_GUAN_YIN)
                {
                    guanyinWndComp.lblDescription.text = actInfo.actDesc;
                }

                if (actInfo.actType == (int)ActivitiesWndStatus.eAWS_DoubleReward)
                {
                    doubleRewardWndComp.lblDrscContent.text = actInfo.actDesc;
                }
                if (firstOpenType == ActivitiesWndStatus.eAWS_INITIAL)
                {
                    firstOpenType = (ActivitiesWndStatus)(actInfo.actType);
                }
                // Keeps the first listed activity id. It is the fallback target below when no
                // listed activity reports as enabled.
                if (firstOpenID == 0)
                {
                    firstOpenID = actInfo.actID;
                }
            }
        }
        #endregion
        // The labels are seeded from the role's current values before _RegDelegate hooks the
        // change events at the end of OnOpen.
        frameWndComp.SetDiamondNum(GameApp.GetMainRole().DiamondNum);
        frameWndComp.SetGoldNum(GameApp.GetMainRole().Gold);
        // A new button group is created under the root on each open. OnClose destroys it, so the
        // two steps must stay paired.
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        Vector3 localPos = btnGroup.transform.localPosition;
        localPos.z = -1.0f;

        btnGroup.transform.localPosition = localPos;
        btnGroup.SetDraggable(false);
        // Only slots 0, 1 and 4 are set here: charge, VIP and back, each with its click handler.
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "44", "YuanBao", OnChargeButtonClicked);
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "50106", "VIP", OnVIPButtonClicked);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked);

        godOfWealthWndComp.slotMachine.InitSlotMachine(6);
        NGUITools.SetActive(frameWndComp.gameObject, true);
        
        
        #region 新方式
		int actType = 0;
        int firstTabIndex = 0;
        // Opens the first id in _list that TryGetEnable accepts, using the id it hands back, and
        // focuses that tab. Otherwise it falls back to firstOpenID without Focus. When no tab was
        // added, firstOpenID is 0, and GoToWnd(0) changes nothing because _curentWnd is also 0
        // after a fresh start or OnClose.
        if (_TryGetFirstEnable(ref actType, ref firstTabIndex))
        {
            GoToWnd(actType);
            frameWndComp.Focus(firstTabIndex);
        }
        else
        {
            GoToWnd(firstOpenID);
        }
        #endregion
        // Registered only after the first panel is shown. _RemoveDelegate in OnClose undoes it.
        _RegDelegate();
		GameApp.GetAudioManager().PlayBackgroundMusic("Slots");
    }

    /// <summary>
    /// 判断打开条件
    /// </summary>
    /// <returns></returns>
    bool _IsOpenConditionArrived(DBActivitiesBaseData.ActInfo actInfo)
    {
        // Types with their own config look it up and defer to the shared attribute check. A
        // missing config lets the activity through, because break falls to return true. The
        // turntable is the exception: missing requirements hide it. All other types pass.
        switch ((ActivitiesWndStatus)actInfo.actType)
        {
            case ActivitiesWndStatus.eAWS_DrawCard:
            case ActivitiesWndStatus.eAWS_SPECIAL_PACKAGE_SINGLE1102:
                DBSpecialPackageSingleConf drawCardConf = new DBSpecialPackageSingleConf();
                // The key is the activity type (11 or 15) rather than the activity id, so every
                // activity of one type shares one open condition. The consume, cumulative and
                // single-recharge lookups below are keyed by type the same way.
                if (DBDrawCardDataManager.Instance().TryGetData((uint)actInfo.actType, ref drawCardConf))
                {
                    return _IsOpenConditionArrived(drawCardConf.conf);
                }
                break;
            case ActivitiesWndStatus.eAWS_CumulativeConsume:
                DBCumulativeConsumeGroupData consumeGroupData = new DBCumulativeConsumeGroupData();
                if (DBCumulativeConsume.Instance().TryGetData((int)ActivitiesWndStatus.eAWS_CumulativeConsume, ref consumeGroupData))
                {
                    return _IsOpenConditionArrived(consumeGroupData.Conf);
                }
                break;
            case ActivitiesWndStatus.eAWS_Cumulative:
                DBTotalAmountConfData totalAmountConf = new DBTotalAmountConfData();
                if (DBCumulativeReward.Instance().TryGetData((int)ActivitiesWndStatus.eAWS_Cumulative, ref totalAmountConf))
                {
                    return _IsOpenConditionArrived(totalAmountConf.Conf);
                }
                break;
            case ActivitiesWndStatus.eAWS_SingleRecharge:
                DBSingleRechargeGroupData singleRechargeData = new DBSingleRechargeGroupData();
                if (DBSingleRecharge.Instance().TryGetData((int)ActivitiesWndStatus.eAWS_SingleRecharge, ref singleRechargeData))
                {
                    return _IsOpenConditionArrived(singleRechargeData.Conf);
                }
                break;
            case ActivitiesWndStatus.eAWS_Turntable:
                DBTurntableNeed turntableNeed = new DBTurntableNeed();
                // The turntable alone is looked up by activity id, so each turntable activity can
                // carry its own requirements.
                if (TurntableData.Instance.TryGetTurntableNeed(actInfo.actID, ref turntableNeed))
                {
                    // Requirements are copied into a DBActiBodyAttrConf so the shared check can be
                    // reused. Each value must fit in 0–255, since the byte cast keeps only the low
                    // 8 bits (for example, 300 becomes 44).
                    DBActiBodyAttrConf openCondition = new DBActiBodyAttrConf();
                    openCondition.weekvip = (byte)turntableNeed.mWeekVip;
                    openCondition.vip = (byte)turntableNeed.mVip;
                    openCondition.show = (byte)turntableNeed.mShow;
                    openCondition.playerlevel = (byte)turntableNeed.mPlayerLevel;
                    openCondition.monthvip = (byte)turntableNeed.mMonthVip;
                    return _IsOpenConditionArrived(openCondition);
                }else
                    return false;
        }
        return true;
    }
    /// <summary>
    /// 公用方法
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    bool _IsOpenConditionArrived(DBActiBodyAttrConf data)
    {
        //如果永久开启，手动控制
        if (data.show > 0)
        {
            // A positive show value opens the activity regardless of VIP, level or card
            // requirements.
            return true;
        }
        else
        {
            //VIP不足
            if (data.vip > 0)
            {
                // Each nonzero field is a requirement, and all must hold. Levels are minimums, so
                // equal passes: vip=3 passes at VIPLevel 3 and fails at 2. monthvip and weekvip
                // need an active month VIP or super week VIP. A conf with every field at 0 passes.
                if (data.vip > GameApp.GetMainRole().VIPLevel)
                {
                    return false;
                }
            }
            //玩家等级不足
            if (data.playerlevel > 0)
            {
                if (data.playerlevel > GameApp.GetMainRole().Level)
                {
                    return false;
                }
            }
            if (data.monthvip > 0)
            {
                if (!MonthCardManager.IsMonthVIP())
                {
                    return false;
                }
            }
            if (data.weekvip > 0)
            {
                if (!MonthCardManager.IsSuperWeekVIP())
                {
                    return false;
                }
            }
        }
        return true;
    }

    bool _TryGetFirstEnable(ref int type, ref int index)
    {
        // Walks _list in tab order. TryGetEnable takes the id by reference, and its possibly
        // changed value is returned as type. index is the list position, which equals the tab
        // index. The method returns false and leaves both ref values untouched when _list is empty
        // or no id is enabled.
        for (int i = 0; i < _list.Count; i++)
        {
            int id = _list[i];
            if (DBActivitiesBaseData.Instance().TryGetEnable(ref id))
            {
                type = id;
                index = i;
                return true;
            }
        }
        return false;
    }

    protected override void OnClose()
    {
        // Removed first, so gold and diamond changes stop updating frameWndComp while the window
        // tears down.
        _RemoveDelegate();
        if (dailySignInWndComp != null)
        {
            dailySignInWndComp.SetVisible(false);
        }
        if (_peachMeetingComponent != null)
        {
            _peachMeetingComponent.SetVisible(false);
        }
        if (_firstChargeWndComp != null)
        {
            _firstChargeWndComp.SetVisible(false);
        }
        if (_drawCardComp != null)
        {
            _drawCardComp.SetVisible(false);
        }
        if (_progressiveDrawCardComp != null)
        {
            _progressiveDrawCardComp.SetVisible(false);
        }
        if (_cumulativeComp != null)
        {
            _cumulativeComp.SetVisible(false);
        }
        if (_monthCardComp != null)
        {
            _monthCardComp.SetVisible(false);
        }
        if (_weekCardComp != null)
        {
            _weekCardComp.SetVisible(false);
        }
        if (_GrowUpComp != null)
        {
            _GrowUpComp.SetVisible(false);
        }
        if (_collectionComp != null)
        {
            _collectionComp.SetVisible(false);
        }
        if(_WeekendRech != null)
        {
            _WeekendRech.SetVisible(false);
        }
        if (_ChongZhiComp != null)
        {
            _ChongZhiComp.SetVisible(false);
        }
        if (_XiaoFeiComp != null)
        {
            _XiaoFeiComp.SetVisible(false);
        }
        if (_ChongJiComp != null)
        {
            _ChongJiComp.SetVisible(false);
        }
        if (_SumRechargeComp != null)
        {
            _SumRechargeComp.SetVisible(false);
        }
        if (_singleRechargeComponent != null)
        {
            _singleRechargeComponent.SetVisible(false);
        }
        if (_turntableComponent != null)
        {
            _turntableComponent.SetVisible(false);
        }
        if (_rechargeDoubleComponent != null)
        {
            _rechargeDoubleComponent.SetVisible(false);
        }
        if (_repeatedlyRechargeComponent != null)
        {
            _repeatedlyRechargeComponent.SetVisible(false);
        }
        if (_cumulativeConsumeComponent != null)
        {
            _cumulativeConsumeComponent.SetVisible(false);
        }
        if (_sevenDayComp != null)
        {
            _sevenDayComp.SetVisible(false);
        }
        if (_wxShareComponent != null)
        {
            _wxShareComponent.SetVisible(false);
        }
        if (_vipGiftComponent != null)
        {
            _vipGiftComponent.SetVisible(false);
        }
        GameApp.GetAudioManager().PlayBackgroundMusic("MainScence");
        // btnGroup is dereferenced here, so OnClose relies on OnOpen having created it.
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
        // Reset so that the next open's GoToWnd is not blocked by the equality check against the
        // last shown id.
        _curentWnd = 0;
        // Assigns null, which removes every handler on the role's unread-mail callback, not only
        // one added by this window.
        GameApp.GetMainRole().LocalPlayerMail.OnUnReadChange = null;
        string curWndName = BaseWnd.sLastOpenWndName;
        base.OnClose();
        // Restores the culling mask that OnOpen set through SetCullingMask.
        GameApp.GetScenesManager().ResetCullingMask();

    }
    #region 更新
    // 每帧更新.
    public override void Update()
    {
        // Refreshes activity states on every frame this window updates. The tab list built in
        // OnOpen is not rebuilt from these states here.
        DBActivitiesBaseData.Instance().UpdateAllActState();
    }
    #endregion

    #region 页面委托
    /// <summary>
    /// Each += here is undone by the matching -= in _RemoveDelegate, called from OnClose. The
    /// handlers write into this instance's frameWndComp.
    /// </summary>
    void _RegDelegate()
    {
        // 金币发送变化事件
        GameApp.GetMainRole().OnGoldChanged += _SetGoldLabel;
        // 金刚石发送改变事件
        GameApp.GetMainRole().OntDiamondNumChanged += _SetDiamondNumLabel;
    }

    void _RemoveDelegate()
    {
        // 金币发送变化事件
        GameApp.GetMainRole().OnGoldChanged -= _SetGoldLabel;
        // 金刚石发送改变事件
        GameApp.GetMainRole().OntDiamondNumChanged -= _SetDiamondNumLabel;
    }
    void _SetGoldLabel(int gold)
    {
        // Forwards the new gold value from the role's change event to the frame label.
        frameWndComp.SetGoldNum(gold);
    }

    void _SetDiamondNumLabel(int diamondNum)
    {
        // Forwards the new diamond count from the role's change event to the frame label.
        frameWndComp.SetDiamondNum(diamondNum);
    }
    #endregion

    private static ActivitiesWnd instance = null;
    /// <summary>
    /// Returns null until the window has opened once.
    /// </summary>
    public static ActivitiesWnd Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// Time types of an activity's duration, as the server sends them (TActTime.m_nTimeType),
    /// compared with the byte DBActivitiesBaseData.ActDuration.TimeType.
    /// </summary>
    public class ETiemType
    {
        /// <summary>
        /// As byte constants these compare with a byte TimeType without a cast.
        /// </summary>
        public const byte ABSOLUTE = 0;
        public const byte DAILY = 1;
        public const byte OPENSERVER = 2;
        public const byte OPENSERVER_DAILY = 3;
        public const byte ROLECREATE_DAILY = 4;
    }
    /// <summary>
    /// Values are the numbers stored in ActInfo.actType and cast to and from int throughout this
    /// class. They are not in declaration order (26 comes before 25), so map them by value, not
    /// position. The values 252–254 are excluded from tabs by _dbDic, and 255 is gated on WeChat
    /// being open.
    /// </summary>
    public enum ActivitiesWndStatus
    {
        //初始
        eAWS_INITIAL = 0,
        //财神爷
        eAWS_GOD_OF_WEALTH = 1, 
        //观音拜访
        eAWS_GODNESS_GUAN_YIN = 2,
        //蟠桃峰会
        eAWS_PEACH_MEETING = 3,
        
        /// <summary>
        /// OnOpen always skips this type, so it never gets a tab.
        /// </summary>
        eAWS_LEVEL_UP_REWARD = 4,

        /// <summary>
        /// Listed in _dbDic, so OnOpen never adds a tab for it, although GoToWnd can still show its
        /// panel.
        /// </summary>
        eAWS_DAILY_SIGN_IN = 5,
        
        /// <summary>
        /// OnOpen always skips this type, so it never gets a tab.
        /// </summary>
        eAWS_MAP_REWARD = 6,
        //游戏活动需求
        eAWS_GAME_ACTIVITYS = 7,
        //限定礼包
        eAWS_LIMIT_PACKAGE = 9,
        //首充
        eAWS_FirstCharge = 10,
        //卡牌专属礼包
        eAWS_DrawCard = 11,
        //累计充值
        eAWS_Cumulative = 12,
        //月卡礼包
        eAWS_MonthCard = 13,
        //转盘
        eAWS_Turntable = 14,
        //SPECIAL_PACKAGE_SINGLE
        eAWS_SPECIAL_PACKAGE_SINGLE1102 = 15,
        //单笔充值
        eAWS_SingleRecharge = 16,
        //累计消费
        eAWS_CumulativeConsume = 17,
        //道具商场
        eAWS_PropStore = 18,
        //累计抽卡卡池
        eAWS_ProgressiveDrawCard = 19,
        //周卡礼包
        eAWS_WeekCard = 20,
        //成长基金
        eAWS_GrowUp = 21,
        //充值翻倍
        eAWS_RechargeDouble = 22,
        //周末充值
        eAWS_Weekend = 23,
        //重复充值
        eAWS_RepeatedlyRecharge = 26,
        //七日登录
        eAWS_SevenDay = 25,
        //充值不停
        eAWS_ChongZhiDontStop = 27,
        //消费不停
        eAWS_XiaoFeiDontStop = 28,
        //BugCard
        eAWS_BugCard = 252,
        //月光宝盒
        eAWS_MoonLightTreasure = 253,
        //VIP礼包
        eAWS_VipGift = 254,
        //微信公众号
        eAWS_WeChatShare = 255,
        //碎片兑换
        eAWS_SouJiDuiHuan = 30,
        //累计充值
        eAWS_RechargeSumDay = 31,
        //充级豪礼
        eAWS_ChongJi = 32,
        //双倍掉落
        eAWS_DoubleReward = 99
    }
}
