/*
 * Runs the shop window. On open it gives a tab to each current activity whose type is in _dbDic,
 * wires four content components and a bottom button bar, and shows the first enabled activity.
 * GoToWnd switches content by hiding every component and showing the one for the activity's type,
 * and it keeps the selected activity ID in _curentWnd. The gold and diamond labels follow the main
 * role through delegates that are added at the end of OnOpen and removed at the start of OnClose.
 * The charge and exit buttons pick which other window to bring back from OpenerWndName and
 * sLastOpenWndName, and the background music switches between "Slots" and "MainScence" as the
 * window opens, closes or toggles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShoppingMallWnd : BaseWnd
{
    public ShoppingMallFrameWndComponent frameWndComp;

    private GameActivitiesComponent gameActsWndComp;
    private ButtonGroup btnGroup;
    /// <summary>
    /// ID of the activity shown now. 0 means none, so the first GoToWnd after opening is not
    /// skipped as a repeat selection.
    /// </summary>
    private int _curentWnd = 0;

    private LimitedEditionBoxComponent _limitedEditionBoxWndComp = null;
    private VipGiftComponent _vipGiftComponent = null;
    private MoonLightTreasureComponent _moonLightTreasureCom = null;
    private PropStoreComponent _propStoroeComp = null;
    /// <summary>
    /// Activity IDs of the tabs added in OnOpen, in tab order, so a position in this list equals
    /// the tab index given to AddTab.
    /// </summary>
    private List<int> _list = new List<int>() ;

    /// <summary>
    /// A tab whose activity type equals this value is added with its start flag set, so callers set
    /// it before the window opens.
    /// </summary>
    public ActivitiesWnd.ActivitiesWndStatus _defaultOpenTab = ActivitiesWnd.ActivitiesWndStatus.eAWS_INITIAL;
    private string _openerWnd = null;
    /// <summary>
    /// The activity types that may get a tab, each stored as both key and value. _InitDBDic refills
    /// it on every open and OnOpen uses it as a filter.
    /// </summary>
    private Dictionary<ActivitiesWnd.ActivitiesWndStatus, ActivitiesWnd.ActivitiesWndStatus> _dbDic = new Dictionary<ActivitiesWnd.ActivitiesWndStatus, ActivitiesWnd.ActivitiesWndStatus>();

    #region Get

    //获得实例句柄  
    private static ShoppingMallWnd instance = null;
    /// <summary>
    /// Holds the first instance whose OnOpen ran; later opens leave it as it is.
    /// </summary>
    public static ShoppingMallWnd Instance
    {
        get { return instance; }
    }

    #endregion

    #region 重载

    protected override void OnOpen()
    {
        // Must come before the activity loop below, which filters on _dbDic.
        _InitDBDic();

        // Hides the map window while the shop is up, but only when it is open and active in the
        // hierarchy.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);
        }
        if (instance == null)
        {
            instance = this;
        }
        AddReference();                                         //添加组件引用
        AddEventListener();                                     //添加事件监听
        AttachUICamera();                                       //关联节点到相机

        // Paired with ResetCullingMask at the very end of OnClose.
        GameApp.GetScenesManager().SetCullingMask();

        // Cleared so a reopen does not add IDs twice. The activities are sorted by
        // SortActsByOrderId first, so tab order follows that sort.
        _list.Clear();
        DBActivitiesBaseData.Instance().SortActsByOrderId();
        DBActivitiesBaseData.ActInfo info;
        int tabIndex = 0;
        ActivitiesWnd.ActivitiesWndStatus initTabType = ActivitiesWnd.ActivitiesWndStatus.eAWS_INITIAL;
        int initID = 0;
        // An activity gets a tab only when its type is in _dbDic, IsActiveStart accepts it, its
        // actOrder is not zero and IsActExpire rejects it. Skipped activities do not advance
        // tabIndex.
        for (int i = 0; i < DBActivitiesBaseData.Instance().CurrentActs.Count; ++i)
        {
            info = DBActivitiesBaseData.Instance().CurrentActs[i];
            if (!_dbDic.ContainsKey((ActivitiesWnd.ActivitiesWndStatus)info.actType))
            {
                continue;
            }

            if (!DBActivitiesManager.Instance().IsActiveStart(info))
            {
                continue;
            }
            if (info.actOrder == 0 || DBActivitiesManager.Instance().IsActExpire(info))
            {
                continue;
            }
            _list.Add(info.actID);

            int iconIndex = info.actType;
            // Limited packages use icon 253. Every other type uses its own type number, so type 7
            // would give the sprite name "ActIcon7".
            switch (info.actType)
            {
                case (int)ActivitiesWnd.ActivitiesWndStatus.eAWS_LIMIT_PACKAGE:
                    iconIndex = 253;
                    break;
                default:
                    iconIndex = info.actType;
                    break;
            }

            bool isBstart = false;
            isBstart = _defaultOpenTab == (ActivitiesWnd.ActivitiesWndStatus)info.actType ? true : false;
            
            bool hasNew = false;
            // A tab is flagged new only when the activity has a non-zero config version that
            // differs from the global one. A version of 0 never flags it.
            if (info.ActConfigVersion != 0)
            {
                if (DBActivitiesBaseData.Instance().ActConfigVersion != info.ActConfigVersion)
                {
                    hasNew = true;
                }
            }
            frameWndComp.AddTab(info.actID, tabIndex, info.actName, "ActIcon" + iconIndex, isBstart, info.IsTimeLimit, hasNew);
            
            ++tabIndex;

            // Keeps the first listed activity. initID is what GoToWnd falls back to when no listed
            // activity reports enabled.
            if (initTabType == ActivitiesWnd.ActivitiesWndStatus.eAWS_INITIAL)
            {
                initTabType = (ActivitiesWnd.ActivitiesWndStatus)info.actType;
            }
            if (initID == 0)
            {
                initID = info.actID;
            }
        }

        //first show
        frameWndComp.SetDiamondNum(GameApp.GetMainRole().DiamondNum);
        frameWndComp.SetGoldNum(GameApp.GetMainRole().Gold);

        // The button bar is made anew on each open and destroyed in OnClose. Its local z is then
        // set to -1.
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        Vector3 pos = btnGroup.transform.localPosition;
        pos.z = -1f;
        btnGroup.transform.localPosition = pos;
        btnGroup.SetDraggable(false);
        // Slot 0 is the charge button and slot 4 the back button.
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "44", "YuanBao", new UIEventListener.VoidDelegate(OnChargeButtonClicked), 24, 1f);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", new UIEventListener.VoidDelegate(OnExitButtonClicked), 24, 1f);

        NGUITools.SetActive(frameWndComp.gameObject, true);

        // On success, type is the value TryGetEnable left in its argument and index is that tab's
        // position. If the third listed activity is the first enabled one, index is 2 and tab 2
        // gets focus.
        int type = 0;
        int index = 0;
        if (_TryGetFirstEnable(ref type,ref index))
        {
            GoToWnd(type);
            frameWndComp.Focus(index);
        }
        else
        {
            // If no tab was added, initID stays 0 and GoToWnd shows nothing: either the lookup
            // fails, or 0 equals the reset _curentWnd.
            GoToWnd(initID);
        }

        // 注册代理
        _RegDelegate();

        GameApp.GetAudioManager().PlayBackgroundMusic("Slots");
    }


    /// <summary>
    /// Scans _list in tab order and stops at the first ID for which TryGetEnable returns true.
    /// Because t is passed by ref, type gets what TryGetEnable leaves there, which may differ from
    /// the listed ID. On false, type and index keep their incoming values.
    /// </summary>
    bool _TryGetFirstEnable(ref int type,ref int index)
    {
        for (int i = 0; i < _list.Count;++i )
        {
            int t = _list[i];
            if (DBActivitiesBaseData.Instance().TryGetEnable(ref t))
            {
                type = t;
                index = i;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Undoes OnOpen: delegates first, then components, music, button bar and selection, and the
    /// culling mask last after base.OnClose.
    /// </summary>
    protected override void OnClose()
    {
        // 解除注册代理
        _RemoveDelegate();

        // The limited-box field is kept while the other three are set to null, so the next
        // AddReference looks up and initialises only those three again.
        if (_limitedEditionBoxWndComp != null)
        {
            _limitedEditionBoxWndComp.SetVisible(false);
        }
        if (_vipGiftComponent != null)
        {
            _vipGiftComponent.SetVisible(false);
            _vipGiftComponent = null;
        }
        if (_moonLightTreasureCom != null)
        {
            _moonLightTreasureCom.SetVisible(false);
            _moonLightTreasureCom = null;
        }
        if (_propStoroeComp != null)
        {
            _propStoroeComp.SetVisible(false);
            _propStoroeComp = null;
        }

        GameApp.GetAudioManager().PlayBackgroundMusic("MainScence");

        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
        // Reset so the first GoToWnd after a reopen is never taken as a repeat of the old
        // selection.
        _curentWnd = 0;

        GameApp.GetMainRole().LocalPlayerMail.OnUnReadChange = null;  //当离开商城界面时，红点消除
        
        string closedWnd = sLastOpenWndName;

        base.OnClose();	

        GameApp.GetScenesManager().ResetCullingMask();
    }

    public override void Update()
    {
        // Refreshes the state of every activity on each Update call while this window is updated.
        DBActivitiesBaseData.Instance().UpdateAllActState();
    }

    /// <summary>
    /// The music follows visibility: "Slots" while active, "MainScence" while hidden.
    /// </summary>
    public override void SetActive(bool bActive)
    {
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

    #region 顶部金钱显示
    /// <summary>
    /// Each += here needs the matching -= in _RemoveDelegate. Opening twice without closing would
    /// register the handlers twice.
    /// </summary>
    private void _RegDelegate()
    {
        GameApp.GetMainRole().OnGoldChanged += this._SetGoldLabel;
        GameApp.GetMainRole().OntDiamondNumChanged += this._SetDiamondNumLabel;
    }

    private void _RemoveDelegate()
    {
        GameApp.GetMainRole().OnGoldChanged -= this._SetGoldLabel;
        GameApp.GetMainRole().OntDiamondNumChanged -= this._SetDiamondNumLabel;
    }

    private void _SetGoldLabel(int num)
    {
        frameWndComp.SetGoldNum(num);
    }

    private void _SetDiamondNumLabel(int num)
    {
        frameWndComp.SetDiamondNum(num);
    }
    #endregion

    #endregion

    #region 类成员方法

    //添加引用
    void AddReference()
    {
        // Each lookup runs only while its field is null, so Init and the hook wiring run once per
        // found component. Fields set to null in OnClose are looked up and initialised again on
        // the next open.
        if (null == frameWndComp)
        {
            frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<ShoppingMallFrameWndComponent>();
            frameWndComp.Init();
        }
        
        if (null == gameActsWndComp)
        {
            gameActsWndComp = WndRootGameobject.transform.Find("GameActivitiesWnd").GetComponent<GameActivitiesComponent>();
        }
        if (null == _limitedEditionBoxWndComp)
        {
            _limitedEditionBoxWndComp = WndRootGameobject.transform.Find("LimitedEditionBoxComp").GetComponent<LimitedEditionBoxComponent>();
            _limitedEditionBoxWndComp.Init();

            // The components call these hooks to open recharge, to show the shop around their icon
            // popups, and through OnClick to preview a card ID. The VIP component gets no OnClick.
            _limitedEditionBoxWndComp.DeleOpenRecharge = _OpenRechargeWnd2;
            _limitedEditionBoxWndComp.DeleHiddenForIconOpen = _hideWhenIconShow;
            _limitedEditionBoxWndComp.DeleShowForIconClose = _showWhenIconHidden;
            _limitedEditionBoxWndComp.OnClick = _ClickPreview;
        }
        if (_vipGiftComponent == null)
        {
            _vipGiftComponent = WndRootGameobject.transform.Find("VipGiftComp").GetComponent<VipGiftComponent>();
            _vipGiftComponent.Init();
            _vipGiftComponent.DeleOpenRecharge = _OpenRechargeWnd2;
            _vipGiftComponent.DeleHiddenForIconOpen = _hideWhenIconShow;
            _vipGiftComponent.DeleShowForIconClose = _showWhenIconHidden;
        }
        if (_moonLightTreasureCom == null)
        {
            _moonLightTreasureCom = WndRootGameobject.transform.Find("MoonLightTreasureComp").GetComponent<MoonLightTreasureComponent>();
            _moonLightTreasureCom.Init();
            _moonLightTreasureCom.DeleOpenRecharge = _OpenRechargeWnd2;
            _moonLightTreasureCom.DeleHiddenForIconOpen = _hideWhenIconShow;
            _moonLightTreasureCom.DeleShowForIconClose = _showWhenIconHidden;
            _moonLightTreasureCom.OnClick = _ClickPreview;
        }
        if (null == _propStoroeComp)
        {
            _propStoroeComp = WndRootGameobject.transform.Find("PropStoreComp").GetComponent<PropStoreComponent>();
            _propStoroeComp.Init();
            _propStoroeComp.DeleOpenRecharge = _OpenRechargeWnd2;
            _propStoroeComp.DeleHiddenForIconOpen = _hideWhenIconShow;
            _propStoroeComp.DeleShowForIconClose = _showWhenIconHidden;
            _propStoroeComp.OnClick = _ClickPreview;
        }
    }
    //添加事件监听
    void AddEventListener()
    {
    }

    //关联节点到相机
    void AttachUICamera()
    {
    }

    #endregion

    /// <summary>
    /// Looks up the activity and returns early if it is unknown or already selected. Otherwise it
    /// hides every component and activates the one that matches the activity type. eAWS_BugCard and
    /// any unmatched type return right after HideAllWnd, so no content is shown and the title and
    /// selection stay as they were.
    /// </summary>
    public void GoToWnd(int actID)
    {
        DBActivitiesBaseData.ActInfo info = new DBActivitiesBaseData.ActInfo();
        if (DBActivitiesBaseData.Instance().TryGetActInfo(actID, ref info) == false)
        {
            return;
        }

        ActivitiesWnd.ActivitiesWndStatus type = (ActivitiesWnd.ActivitiesWndStatus)info.actType;
        if (actID == _curentWnd)
        {
            return;
        }
        MonoBehaviour wndToActive = null;

        HideAllWnd();
        switch (type)
        {
            case ActivitiesWnd.ActivitiesWndStatus.eAWS_GAME_ACTIVITYS:
                {
                    wndToActive = gameActsWndComp;
                    NGUITools.SetActive(wndToActive.gameObject, true);
                }
                break;
            case ActivitiesWnd.ActivitiesWndStatus.eAWS_LIMIT_PACKAGE:
                {
                    wndToActive = _limitedEditionBoxWndComp;
                    NGUITools.SetActive(wndToActive.gameObject, true);
                    _limitedEditionBoxWndComp.SetVisible(true);
                }
                break;
            case ActivitiesWnd.ActivitiesWndStatus.eAWS_VipGift:
                {
                    wndToActive = _vipGiftComponent;
                    NGUITools.SetActive(wndToActive.gameObject, true);
                    _vipGiftComponent.SetVisible(true);
                }
                break;
            case ActivitiesWnd.ActivitiesWndStatus.eAWS_MoonLightTreasure:
                {
                    wndToActive = _moonLightTreasureCom;
                    NGUITools.SetActive(wndToActive.gameObject, true);
                    _moonLightTreasureCom.SetVisible(true);
                }
                break;
            case ActivitiesWnd.ActivitiesWndStatus.eAWS_PropStore:
                {
                    wndToActive = _propStoroeComp;
                    NGUITools.SetActive(wndToActive.gameObject, true);
                    // The prop store is the only component that gets the activity ID, and it gets
                    // it before SetVisible.
                    _propStoroeComp.SetData(actID);
                    _propStoroeComp.SetVisible(true);
                }
                break;
            case ActivitiesWnd.ActivitiesWndStatus.eAWS_BugCard:
                {
                }
                return;
            default:
                return;
        }
        
        frameWndComp.SetTitle(type);

        NGUITools.SetActive(wndToActive.gameObject, true);

        // Deselects the previous tab, stores the new ID, then selects it. On the first switch
        // after opening, the deselected ID is 0.
        frameWndComp.Selelct(_curentWnd, false);
        _curentWnd = actID;
        frameWndComp.Selelct(_curentWnd, true);
    }

    /// <summary>
    /// Needs AddReference to have filled all five fields. Each component is hidden through
    /// SetVisible and also by deactivating its GameObject; the game-activities one is only
    /// deactivated.
    /// </summary>
    private void HideAllWnd()
    {
        NGUITools.SetActive(gameActsWndComp.gameObject, false);

        _limitedEditionBoxWndComp.SetVisible(false);
        NGUITools.SetActive(_limitedEditionBoxWndComp.gameObject, false);

        _vipGiftComponent.SetVisible(false);
        NGUITools.SetActive(_vipGiftComponent.gameObject, false);

        _moonLightTreasureCom.SetVisible(false);
        NGUITools.SetActive(_moonLightTreasureCom.gameObject, false);

        _propStoroeComp.SetVisible(false);
        NGUITools.SetActive(_propStoroeComp.gameObject, false);
    }

    //跳转至充值界面
    private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        // If recharge is already open it is only reactivated and keeps its current type. Otherwise
        // it opens with this window's opener as its opener and then gets the type.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", OpenerWndName, true);
            IOSRechargeWnd iosRechargeWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            iosRechargeWnd.SetType(type);
        }
    }

    private void _OpenRechargeWnd2(IOSRechargeWnd.RechargeType type)
    {
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            // Same steps as _OpenRechargeWnd, except that the recharge window's opener is always
            // "ShoppingMallWnd".
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "ShoppingMallWnd", true);
            IOSRechargeWnd iosRechargeWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            iosRechargeWnd.SetType(type);
        }
    }
    #region 底部按钮响应

    /// <summary>
    /// Goes through _DeleCloseWin, which records the opener in sLastOpenWndName and opens recharge
    /// without hiding this window.
    /// </summary>
    private void OnChargeButtonClicked(GameObject go)
    {
        _DeleCloseWin();
    }

    private void _OpenWin()
    {
        // Picks the window to bring back: the opener, else the last opened window, else "HUDWnd".
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            _SetWndActive(OpenerWndName);
        }
        else
        {
            if (!string.IsNullOrEmpty(sLastOpenWndName))
            {
                _SetWndActive(sLastOpenWndName);
            }
            else
            {
                _SetWndActive("HUDWnd");
            }
        }
    }

    private void _SetWndActive(string winName)
    {
        // Reactivates the named window if it is open, otherwise opens it. An empty name does
        // nothing.
        if (!string.IsNullOrEmpty(winName))
        {
            if (GameApp.GetUIManager().GetWnd(winName).IsOpen())
            {
                GameApp.GetUIManager().GetWnd(winName).SetActive(true);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(winName, true);
            }
        }
    }

    private void SetHUDWndAndPushMapWndActive(bool b)
    {
        // With an opener, b applies only if the opener is open; a closed opener is opened whatever
        // b is. Without an opener, HUDWnd is handled the same way when it was the last window;
        // otherwise MenuWnd is touched only if it is already open.
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            if (GameApp.GetUIManager().GetWnd(OpenerWndName).IsOpen())
            {
                GameApp.GetUIManager().GetWnd(OpenerWndName).SetActive(b);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(OpenerWndName, true);
            }
        }
        else
        {
            if (sLastOpenWndName == "HUDWnd")
            {
                if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                {
                    GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(b);
                }
                else
                {
                    GameApp.GetUIManager().OpenWnd("HUDWnd", true);
                }
            }
            else
            {
                if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
                {
                    if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
                    {
                        GameApp.GetUIManager().GetWnd("MenuWnd").SetActive(b);
                    }
                    else
                    {
                        GameApp.GetUIManager().OpenWnd("MenuWnd", true);
                    }
                }
            }
        }
    }

    //退出
    private void OnExitButtonClicked(GameObject go)
    {
        // The exit checks run in order and the first match returns. First JiFengChangeWnd when it
        // is open and was the last window, then an open VIPWnd, then an open ExploreWnd, then the
        // opener, then the fallbacks.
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
            // This branch leaves sLastOpenWndName as "MenuWnd", while the other branches clear it.
            sLastOpenWndName = "MenuWnd";
            return;
        }
        if (GameApp.GetUIManager().GetWnd("ExploreWnd").IsOpen())
        {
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
        
        // Openers named PushMapWnd or HUDWnd are left out here and go through the fallback below.
        if (!string.IsNullOrEmpty(OpenerWndName) && OpenerWndName != "PushMapWnd" && OpenerWndName != "HUDWnd")
        {
            _SetWndActive(OpenerWndName);
            CloseWnd();
        }
        else
        {
            if (sLastOpenWndName != "MenuWnd")
            {
                // When the map or HUD window is open but inactive in the hierarchy, this window
                // closes through CloseWndOnlyForDelay instead of CloseWnd.
                if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
                {
                    GameApp.GetUIManager().CloseWndOnlyForDelay("ShoppingMallWnd");
                }
                else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
                {
                    GameApp.GetUIManager().CloseWndOnlyForDelay("ShoppingMallWnd");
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
            sLastOpenWndName = string.Empty;
        }
        
    }
    #endregion

    #region Delegate
    private void _hideWhenIconShow()
    {
        // Sets this window active and reactivates ShopWnd if it is open. _showWhenIconHidden runs
        // the same steps.
        SetActive(true);
        if (GameApp.GetUIManager().GetWnd("ShopWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ShopWnd").SetActive(true);
        }
    }

    private void _showWhenIconHidden()
    {
        SetActive(true);
        if (GameApp.GetUIManager().GetWnd("ShopWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ShopWnd").SetActive(true);
        }
    }

    private void _OpenRechargeWin()
    {
        sLastOpenWndName = this.OpenerWndName;              //记住它，界面打开跳回它的选界面
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);          //跳到充值
        SetActive(false);
    }
    /// <summary>
    /// Records the opener, opens recharge with "ShoppingMallWnd" as its opener, then hides this
    /// window.
    /// </summary>
    private void _OpenRechargeWnd2()
    {
        sLastOpenWndName = this.OpenerWndName;              //记住它，界面打开跳回它的选界面
        _OpenRechargeWnd2(IOSRechargeWnd.RechargeType.IOSRecharge);          //跳到充值
        SetActive(false);
    }

    private void _DeleCloseWin()
    {
        sLastOpenWndName = this.OpenerWndName;              //记住它，界面打开跳回它的选界面
        // Unlike _OpenRechargeWnd2, this leaves the shop window active.
        _OpenRechargeWnd();          //跳到充值
    }

    private void _DeleOpenRechargeWnd()
    {
        // When the opener is the recharge window itself, this window closes first and recharge is
        // then reactivated. Otherwise recharge opens and this window is hidden.
        string wnd = OpenerWndName;
        if (!string.IsNullOrEmpty(wnd))
        {
            if (wnd == "IOSRechargeWnd")
            {
                this.CloseWnd();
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

    private void _OpenRechargeWnd()
    {
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }

    private void _ClickPreview(uint cardID)
    {
        // Opens the preview for the card ID and passes "ShoppingMallWnd" as all three strings to
        // InitWndStr.
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true);
        PreviewWnd wnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        wnd.PreviewDBInit((int)cardID, false);
        wnd.InitWndStr("ShoppingMallWnd", "ShoppingMallWnd", "ShoppingMallWnd");
    }
    #endregion


    #region 控制器接口

    public void SetOpener(string openerWnd)
    {
        // A null or empty name leaves the stored opener as it was.
        if (!string.IsNullOrEmpty(openerWnd))
        {
            _openerWnd = openerWnd;
        }
    }
    #endregion

    void _InitDBDic()
    {
        // The four types added here are the only ones OnOpen gives tabs to.
        _dbDic.Clear();

        _AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_LIMIT_PACKAGE);
        _AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_VipGift);
        _AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_MoonLightTreasure);
        _AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus.eAWS_PropStore);
    }

    void _AddActiveToDic(ActivitiesWnd.ActivitiesWndStatus type)
    {
        // Uses the indexer, so adding a type twice only overwrites the entry.
        _dbDic[type] = type;
    }
}
