/*
 * Hosts the exchange window, which has two panels (chip exchange and mystery shop) and a shared
 * frame of tabs and buttons. On open it binds its child components, hides PushMapWnd and HUDWnd if
 * they are open, builds the frame buttons and shows the panel named by curentWnd; on close it
 * reverses these steps and clears the ChipCardData callbacks. A chip exchange runs from a frame
 * slot 0 click, to the chip component's confirmation, to RequestExchange with a waiting window,
 * which _OnExchange closes when ChipCardData reports the result. curentWnd is shared: tabs change
 * it through SetCurrPanel, and the frame's return button resets it through the static Instance.
 */
using UnityEngine;

public class LevelRewardWnd : BaseWnd
{
    private ChipExchangeComponent chipExchangeWndComp;
    private ExchangeFrameWndComponent frameWndComp;
    private GameObject _showedComp;
    private GameObject _chipObjRoot;
    private MysteryShopComponent _shopComp;
    public ExchangeCHIPStatus ChipStatus = ExchangeCHIPStatus.eCWS_Ren;
    private ExchangeWndStatus curentWnd = ExchangeWndStatus.eCWS_CHIP;
    private static int wantOpenWnd = -1;
    /// <summary>
    /// Set on every open and not cleared on close, so it still refers to this window after it
    /// closes.
    /// </summary>
    public static LevelRewardWnd Instance;
    public ExchangeFrameWndComponent FrameWndComp { get { return frameWndComp; } }

    /// <summary>
    /// AddReference must run first because every later line uses the components it looks up.
    /// InitRightBtns must precede SetCurrTab, because SetCurrTab reconfigures the buttons that
    /// InitRightBtns creates.
    /// </summary>
    protected override void OnOpen()
    {
        Instance = this;
        AddReference();
        //打开状态二级界面隐藏
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);
        }
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
        }
        frameWndComp.InitRightBtns();
        frameWndComp.SetCurrTab(curentWnd);
        SetCurrPanel(curentWnd);
        // These callbacks are assigned, not added, so each open replaces the previous handlers.
        ChipCardData.Instance().OnChange = _OnExchange;
        chipExchangeWndComp.OnConfirm = _reqeustExchangeConfirm;
        _shopComp.OnConfirm = _reqeustMystericaBuylConfirm;
        _shopComp.DeleHiddenForIconOpen = _hideWhenIconShow;
        _shopComp.DeleShowForIconClose = _showWhenIconHidden;
    }

    /// <summary>
    /// PushMapWnd and HUDWnd are re-shown only if they are still open. Destroying the frame's
    /// button group makes the next open rebuild it.
    /// </summary>
    protected override void OnClose()
    {

        if (_shopComp != null)
        {
            _shopComp.SetVisible(false);
        }
        if (chipExchangeWndComp != null)
        {
            chipExchangeWndComp.SetActive(false);
        }

        chipExchangeWndComp.OnConfirm = null;
        frameWndComp.DestroyButtonGroup();

        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
        }
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }
        ChipCardData.Instance().OnChange = null;
        ChipCardData.Instance().OnLoaded = null;
    }

    /// <summary>
    /// The order is mirrored: when showing, the base window activates before the current panel;
    /// when hiding, the panel is hidden before the base window.
    /// </summary>
    public override void SetActive(bool active)
    {
        if (active)
        {
            base.SetActive(active);
            _SetActive(active);
        }
        else
        {
            _SetActive(active);
            base.SetActive(active);
        }
    }

    /// <summary>
    /// Touches only the panel named by curentWnd; the other panel keeps the state _PanelDisplay
    /// last gave it.
    /// </summary>
    private void _SetActive(bool active)
    {
        switch (curentWnd)
        {
            case ExchangeWndStatus.eCWS_CHIP:

                if (chipExchangeWndComp != null)
                {
                    chipExchangeWndComp.SetActive(active);
                }
                break;

            case ExchangeWndStatus.eCWS_SHOP:

                if (_shopComp != null)
                {
                    _shopComp.SetVisible(active);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Runs on every open. The frame is looked up again and a new ChipExchangeComponent is added to
    /// the ChipRewardWnd object each time, while the shop component is fetched and initialized only
    /// on the first open.
    /// </summary>
    private void AddReference()
    {
        frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<ExchangeFrameWndComponent>();
        frameWndComp.DeleRecharge = _OpenRechargeWnd;

        chipExchangeWndComp = WndRootGameobject.transform.Find("ChipRewardWnd").gameObject.AddComponent<ChipExchangeComponent>();
        frameWndComp.ExchangeButtonOnClick = _ReqeustExchange;
        _showedComp = _chipObjRoot;
        // Selection changes in the chip panel enable or disable frame slot 0.
        chipExchangeWndComp.ItemSelected = _ChipItemSelectedChanged;

        if (_shopComp == null)
        {
            _shopComp = WndRootGameobject.transform.Find("Shop").GetComponent<MysteryShopComponent>();
            _shopComp.Init();
            _shopComp.DeleOpenRecharge = _DeleCloseWin;
            _shopComp.OnShowCard = _ClickPreview;
        }

    }

    /// <summary>
    /// Used as the shop's recharge hook: it opens the recharge window, then hides this window
    /// through SetActive rather than closing it.
    /// </summary>
    private void _DeleCloseWin()
    {
        _OpenRechargeWnd();
        SetActive(false);
    }

    /// <summary>
    /// When the window is closed it is opened through the UI manager instead, whose OnOpen calls
    /// SetCurrPanel again while opening and so reaches the display branch.
    /// </summary>
    public void SetCurrPanel(ExchangeWndStatus type)
    {
        // The state is stored first so that, on the closed path, OnOpen reads it.
        curentWnd = type;
        if (IsOpen() || IsOpening())
        {
            _PanelDisplay();
            _SetCollectionFrameDisplay(curentWnd);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("LevelRewardWnd");
        }
    }

    private void _SetCollectionFrameDisplay(ExchangeWndStatus type)
    {
    }

    /// <summary>
    /// Shows the panel that matches curentWnd and hides the other; any other state hides both. The
    /// chip component is initialized lazily the first time its panel is shown. _shopComp must be
    /// non-null here because it is used outside the null check.
    /// </summary>
    private void _PanelDisplay()
    {
        if (curentWnd == ExchangeWndStatus.eCWS_CHIP)
        {
            if (null != chipExchangeWndComp && !chipExchangeWndComp.IsInited())
            {
                chipExchangeWndComp.Init();
            }
            chipExchangeWndComp.SetActive(true);
        }
        else if (null != chipExchangeWndComp)
        {
            chipExchangeWndComp.SetActive(false);
        }
        if (curentWnd == ExchangeWndStatus.eCWS_SHOP)
        {
            if (null != _shopComp)
            {
                NGUITools.SetActive(_shopComp.gameObject, true);
            }
            _shopComp.SetVisible(true);
        }
        else
        {
            _shopComp.SetVisible(false);
            NGUITools.SetActive(_shopComp.gameObject, false);
        }


    }

    /// <summary>
    /// Setting this changes nothing on screen; it only decides which panel the next SetCurrPanel,
    /// SetActive or open shows.
    /// </summary>
    public ExchangeWndStatus CurentWnd
    {
        get { return curentWnd; }
        set { curentWnd = value; }
    }

    private void _reqeustMystericaBuylConfirm()
    {
        _shopComp.RequestBuy();
    }

    /// <summary>
    /// Runs from the chip component's confirmation; the waiting window opened here is closed by
    /// _OnExchange.
    /// </summary>
    private void _reqeustExchangeConfirm()
    {
        chipExchangeWndComp.RequestExchange();
        _OpenWatingWnd();
    }

    /// <summary>
    /// For chip, confirmation is asked first; for shop, the purchase is requested at once.
    /// </summary>
    private void _ReqeustExchange()
    {
        if (CurentWnd == ExchangeWndStatus.eCWS_CHIP)
        {
            chipExchangeWndComp.PopupConfirm();
        }
        else if (curentWnd == ExchangeWndStatus.eCWS_SHOP)
        {
            _shopComp.RequestBuy();
        }
    }

    private void _ChipItemSelectedChanged(bool isActive)
    {
        frameWndComp.SetExchangeButtonEnabled(isActive);
    }

    /// <summary>
    /// The waiting window is closed before the chip component handles the result.
    /// </summary>
    private void _OnExchange(bool status)
    {
        _CloseWatingWnd();
        chipExchangeWndComp.OnExchangeCallBack(status);
    }

    /// <summary>
    /// Ignored until the first open has created the chip component.
    /// </summary>
    public void ImitateCard(uint cardid)
    {
        if (chipExchangeWndComp != null)
        {
            chipExchangeWndComp.ImitateCard(cardid);
        }
    }

    /// <summary>
    /// Does nothing if the waiting window is already open; otherwise bSpecial is set before
    /// OpenWnd.
    /// </summary>
    private void _OpenWatingWnd()
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            var watingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            watingWnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd" );
        }
    }

    private void _CloseWatingWnd()
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd" );
        }
    }

    /// <summary>
    /// The card ID is cast to int, and this window's name is passed for all three window-name
    /// arguments.
    /// </summary>
    private void _ClickPreview(uint cardID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd" );
        PreviewWnd _previewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        _previewWnd.PreviewDBInit(((int)cardID), false);
        _previewWnd.InitWndStr("LevelRewardWnd", "LevelRewardWnd", "LevelRewardWnd");
    }

    /// <summary>
    /// Shows this window and hides an open ShopWnd; _showWhenIconHidden does the reverse.
    /// </summary>
    private void _hideWhenIconShow()
    {
        SetActive(true);
        if (GameApp.GetUIManager().GetWnd("ShopWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ShopWnd").SetActive(false);
        }
    }

    private void _showWhenIconHidden()
    {

        SetActive(false);

        if (GameApp.GetUIManager().GetWnd("ShopWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ShopWnd").SetActive(true);
        }
    }

    /// <summary>
    /// A closed recharge window is opened with this window's name and given the type. An already
    /// open one is only re-shown and keeps its earlier type.
    /// </summary>
    void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen() == false)
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "LevelRewardWnd");
            IOSRechargeWnd _iosRechargeWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            _iosRechargeWnd.SetType(type);
        }
        else
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
    }

    void _OpenRechargeWnd()
    {
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }
}
