/*
 * Shows the window for topping up action points, either by using a restore potion or by buying AP
 * with diamonds, and refreshes the countdown to the next automatic regain every frame. OnOpen
 * finds the child widgets, wires the clicks, reads the role's data and registers an error handler,
 * in that order; ResetInfo gathers the numbers and SetInfo both caches them and writes the labels.
 * The click handlers check the cached counts and the role's live AP and diamonds, then send an
 * add-AP request to the game server. A diamond shortage leads to a recharge prompt and, from
 * there, to the recharge window. On close, the AP shown by the level and battle windows is
 * refreshed.
 */
using System;
using UnityEngine;

/// <summary>
/// 增加一个购买体力的窗口
/// </summary>
public class APRegainWnd  : BaseWnd
{
    private UILabel lblPotionNum;
    private UILabel lblPotionDescription;
    
    private UILabel lblRestoreInfo;
    private UILabel lblRestoreDescription;
    private UILabel lblRestoreCost;
    private GameObject goBtnUsePotion;
    private GameObject goBtnUseRestore;
    private UILabel lblTips;
    private UILabel hasDiamondNum;
    private UIButton btnExit;

    private GameObject goBackground;

    /// <summary>
    /// Only the first window that opens sets this; later OnOpen calls leave it unchanged.
    /// </summary>
    static private APRegainWnd instance= null;
    static public APRegainWnd Instance { get { return instance; } }
    /// <summary>
    /// Snapshot written by SetInfo; the click handlers test these values, not fresh role data, so
    /// they stay as they were until ResetInfo or SetInfo runs again.
    /// </summary>
    private int tPotionNum;
    private int tPotionEffect;
    private int tRestoreTimes; 
    private int tRestoreEffect;
    private int tRestoreCost;
    
    protected override void OnOpen()
    {
        if( instance == null )
            instance = this;
        // References must be found before listeners are added and before ResetInfo writes the
        // labels, because both skip any widget that is still null.
        AddReference();
        AddEventListener();
        ResetInfo();
        _RegDelegate();
    }

    public override void Update()
    {
        // Runs every frame so the minutes-and-seconds countdown in the tips label keeps ticking.
        UpdateTipsCountDown();
    }

    void _RegDelegate()
    {
        // Plain assignment, so this replaces whatever handler MiscData held before; _OnError later
        // shows the recharge prompt.
        MiscData.Instance().OnError = _OnError;
    }

    void AddReference()
    {
        // Each lookup runs only while its field is null, so reopening the window reuses the
        // references already found.
        if (null == lblPotionNum)
            lblPotionNum = WndRootGameobject.transform.Find("Anchor-Center/ApRestorePotion/InfoNumText").GetComponent<UILabel>();

        if (null == lblPotionDescription)
            lblPotionDescription = WndRootGameobject.transform.Find("Anchor-Center/ApRestorePotion/Description").GetComponent<UILabel>();

        if (null == lblRestoreInfo)
            lblRestoreInfo = WndRootGameobject.transform.Find("Anchor-Center/ApRestore/InfoText").GetComponent<UILabel>();

        if (null == lblRestoreDescription)
            lblRestoreDescription = WndRootGameobject.transform.Find("Anchor-Center/ApRestore/Description").GetComponent<UILabel>();

        if (null == lblRestoreCost)
            lblRestoreCost = WndRootGameobject.transform.Find("Anchor-Center/ApRestore/BtuttonUse/LabelNum").GetComponent<UILabel>();

        if (null == goBtnUsePotion)
            goBtnUsePotion = WndRootGameobject.transform.Find("Anchor-Center/ApRestorePotion/BtuttonUse").gameObject;

        if (null == goBtnUseRestore)
            goBtnUseRestore = WndRootGameobject.transform.Find("Anchor-Center/ApRestore/BtuttonUse").gameObject;

        if (null == lblTips)
            lblTips = WndRootGameobject.transform.Find("Anchor-Center/Tips").GetComponent<UILabel>();

        if (null == btnExit)
            btnExit = WndRootGameobject.transform.Find("Anchor-Right/Buttons/ButtonQuit").GetComponent<UIButton>();

        if (null == goBackground)
            goBackground = WndRootGameobject.transform.Find("Anchor-Center/Background").gameObject;
        if (null == hasDiamondNum)
           hasDiamondNum = WndRootGameobject.transform.Find("Anchor-Center/LabelHasDiamond").GetComponent<UILabel>();
    }

    void AddEventListener()
    {
        if (null != btnExit)
            UIEventListener.Get(btnExit.gameObject).onClick += OnBtnExitClicked;

        if (null != goBtnUsePotion)
            UIEventListener.Get(goBtnUsePotion).onClick += OnBtnPotionUseClicked;

        if (null != goBtnUseRestore)
            UIEventListener.Get(goBtnUseRestore).onClick += OnBtnRestoreUseClicked;

        if (null != goBackground)
            UIEventListener.Get(goBackground).onClick += OnBtnExitClicked;
    }

    public void ResetInfo()
    {
        // Purchases left today are the VIP-level limit minus purchases already made: for example,
        // a limit of 5 with 2 paid gives 3, and the price is looked up for purchase number 3.
        int allCanBuyTimesThisDay = DBManager.GetDBFileMerge().GetApBuyLimitByVIPLevel((int)GameApp.GetMainRole().VIPLevel);
        allCanBuyTimesThisDay -= (int)GameApp.GetMainRole().ApPaidNum;//还能买几次
        int priceForNextBuyTime = DBManager.GetDBFileMerge().GetApPriceByBuyTime((int)GameApp.GetMainRole().ApPaidNum+1);//下一次购买体力所花的钱
        Debuger.Log("Remain pay num update to:" + allCanBuyTimesThisDay);
        Debuger.Log("Ap diamond cost update to : " + priceForNextBuyTime);
        
        int apPotionRepair = 0;
        int apDiamondRepair = 0;
        // Both restore amounts come from localized text; if a string does not parse, TryParse
        // leaves the value at 0.
        int.TryParse(GameApp.GetLocalization().GetText("UILocal", "10449"), out apPotionRepair);
        int.TryParse(GameApp.GetLocalization().GetText("UILocal", "10450"), out apDiamondRepair);
    SetInfo(
            (int)GameApp.GetMainRole().ApRestorePotionNum, 
            apPotionRepair,
            allCanBuyTimesThisDay,
            apDiamondRepair, 
            priceForNextBuyTime,
            GameApp.GetMainRole().DiamondNum);
    }

    public void SetInfo( int potionNum, int potionEffect, int restoreTimes, int restoreEffect, int restoreCost,int hasDiamond)
    {
        tPotionNum = potionNum;
        tPotionEffect = potionEffect;
        tRestoreTimes = restoreTimes;
        tRestoreEffect = restoreEffect;
        tRestoreCost = restoreCost;

        SetPotionNum(potionNum);
        SetPotionEffectNumDesc(potionEffect);
        SetRestoreTimeRemainInfo(restoreTimes);
        SetRestoreEffectNumDesc(restoreEffect);
        SetRestoreCostInfo(restoreCost);
        SetHasDiamondNum(hasDiamond);
        // The countdown is written straight away so the tip is correct before the next Update.
        UpdateTipsCountDown();
    }

    public void SetPotionNum(int newNum)
    {
        SetLabelContent(lblPotionNum, newNum.ToString());
    }

    public void SetPotionEffectNumDesc(int apAdd)
    {
        // The template text has its placeholder param1 replaced by the AP amount; the diamond
        // restore text below uses the same template.
        SetLabelContent(lblPotionDescription, GameApp.GetLocalization().GetText("UILocal", "10021").Replace("param1", apAdd.ToString()));
    }

    public void SetRestoreTimeRemainInfo(int timesRemain)
    {
        SetLabelContent(lblRestoreInfo, GameApp.GetLocalization().GetText("UILocal", "10022").Replace("param1", timesRemain.ToString()));
    }

    public void SetRestoreEffectNumDesc(int apAdd)
    {
        SetLabelContent(lblRestoreDescription, GameApp.GetLocalization().GetText("UILocal", "10021").Replace("param1", apAdd.ToString()));
    }

    public void SetRestoreCostInfo(int restoreCost)
    {
        SetLabelContent(lblRestoreCost, restoreCost.ToString());
    }

    public void SetHasDiamondNum(int hasNum)
    {
        SetLabelContent(hasDiamondNum, hasNum.ToString());
    }

    public void UpdateTipsCountDown()
    {
        TimeSpan remainTime = GetTimeToNextApAutoRegain();
        // Only the Minutes and Seconds parts are shown, each padded to two digits.
        SetLabelContent(lblTips, GameApp.GetLocalization().GetText("UILocal", "10023").Replace("param1", remainTime.Minutes.ToString("d2")).Replace("param2", remainTime.Seconds.ToString("d2")));
    }

    private TimeSpan GetTimeToNextApAutoRegain()
    {
        DateTime currentTime = GlobalSetting.ServerTime;
        int APRestore_Second = 6;//分钟为单位
        // AP regains at every sixth minute of the clock. At 12:14:20, 14/6 = 2, then (2+1)*6 = 18,
        // and 18-14 = 4 minutes remain.
        int remainTime = (currentTime.Minute / APRestore_Second + 1) * APRestore_Second - currentTime.Minute;
    // One minute is moved into seconds: 3 minutes and 60-20 = 40 seconds gives 3:40. At second 0
    // the 60 seconds carry over, so TimeSpan normalizes 5:60 to 6:00.
    return new TimeSpan(0, remainTime-1, 60-currentTime.Second);
    }

    private void SetLabelContent( UILabel label, string content )
    {
        // Lets all the setters run even when a widget was not found.
        if (null != label)
            label.text = content;
    }

    private void OnBtnExitClicked( GameObject go )
    {
         GameApp.GetUIManager().CloseWnd(this. GetType().Name);
    }

    private void OnBtnPotionUseClicked( GameObject go )
    {
          // The full-AP check comes before the potion count, so a player with full AP and no
          // potions sees message 16.
          if (GameApp.GetMainRole().AP >= GameApp.GetMainRole().MaxAP)
          {
              GameApp.GetUIManager().PopNotifyMessageWnd("16", true);
              return;
          }
          if (tPotionNum < 1)
          {
              GameApp.GetUIManager().PopNotifyMessageWnd("40", true);
              return;
          }
        // Request code 2 selects the potion; the labels change only when ResetInfo or SetInfo is
        // called again.
        GameApp.GetNetManager().SendReqAddAp_GS(2);
    }

    private void OnBtnRestoreUseClicked( GameObject go )
    {
        // The checks run in order: purchases left, then full AP, then diamonds. Only when all pass
        // is the request sent.
        if ( tRestoreTimes < 1)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("41", true);//今天买满了
            return;
        }
        if (GameApp.GetMainRole().AP >= GameApp.GetMainRole().MaxAP)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("17", true);//已经满了
              return;
        }
        if (GameApp.GetMainRole().DiamondNum<tRestoreCost)
        {
            // The window closes first, and then the recharge prompt appears in its place.
            CloseWnd();
            _OnError();
            return;
        }
        // Request code 3 selects the diamond purchase; the waiting window is shown on the top
        // layer unless it is already open.
        GameApp.GetNetManager().SendReqAddAp_GS(3);
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true, eUILayer.MaxLayer);            
        }
    }

    void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        Debuger.Log("_OpenRechargeWnd:");
        // An open recharge window is only reactivated, and its type is set only when it is opened
        // fresh, with this window named as its opener.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "APRegainWnd",  true, true,
                                                         eUILayer.MaxLayer);
            var wnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            wnd.SetType(type);
        }
    }

    void _OnError()
    {
         GameApp.GetUIManager().PopRechargeWnd(GotoRechargeWnd, null, null);
    }

    /// <summary>
    /// 去充值
    /// </summary>
    private void GotoRechargeWnd()
    {
        // Stores this window's name before the recharge window opens.
        sLastOpenWndName = typeof(APRegainWnd).Name;
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }

    protected override void OnClose()
    {
        // Both windows are fetched and checked with IsOpen, and their AP display is refreshed only
        // while they are open.
        LevelWnd lw = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
        if (lw.IsOpen())
        {
            lw.RefreshAp();
        }
        ZhandouWnd zw = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
        if (zw.IsOpen())
        {
            zw.RefreashAp();
        }
    }
}
