/*
 * Drives a card-draw panel whose static fields hold prices, the countdown, the pool ID lists and
 * the level thresholds; GetBaseDate fills them and ChouJiangVip also reads them. Init wires the
 * buttons and paints labels from those statics. Each buy handler checks diamonds, gold or tickets
 * before sending a draw request tagged with a type number. ChouJiangWnd forwards the server answer
 * to ResponeAward, which refreshes the labels and, for types 1 and 2 only, animates the rewarded
 * cards in over the mengban overlay. A click on that overlay, enabled once the animation ends,
 * flies the cards away and restores the panel; FixedUpdate meanwhile runs the one-draw countdown.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChouJiangNormal : MonoBehaviour
{
    public GameObject buyOneButton;
    public GameObject buyTenButton;
    public UILabel timeDesLabel;
    public UILabel introLable;
    public static string introText = string.Empty;
    public GameObject VipFrame;
    public GameObject myFrame;
    public UILabel buyOnePriceLabel;
    /// <summary>
    /// Diamond prices for the type 1 and type 2 draws; both stay 0 until GetBaseDate runs.
    /// </summary>
    public static uint buyOnePrice = 0;
    public UILabel buyTenPriceLabel;
    public static uint buyTenPrice = 0;
    /// <summary>
    /// Server-sent progress count; setInfoTex shows how many draws remain to the next multiple of
    /// 10, and ChouJiangWnd.ResponeAward updates it after type 1 and 2 draws.
    /// </summary>
    public static uint remainGoalTime = 0;

    public static System.Collections.Generic.List<uint> normalDBID = new System.Collections.Generic.List<uint>();
    public static System.Collections.Generic.List<uint> tenDBIDS = new System.Collections.Generic.List<uint>();
    /// <summary>
    /// Seconds left on the one-draw countdown, reduced in FixedUpdate; while it is above 0
    /// buyNormalCard demands the diamond price, and at 0 the request goes out with no diamond
    /// check.
    /// </summary>
    public static float freeDesTimeSecond = 0;
    /// <summary>
    /// Draw type sent to the server: 1 and 2 for the diamond buttons, 4 and 5 for the gold buttons;
    /// ChouJiangVip uses 3.
    /// </summary>
    private uint sendType = 0;
    /// <summary>
    /// Set by Init and cleared in OnDestroy; ChouJiangWnd uses it to find this panel and forward
    /// draw results.
    /// </summary>
    static public ChouJiangNormal Instance = null;
    private ButtonGroup btnSet;
    public UILabel yuanbaoLabel;


    /// <summary>
    /// Player and VIP levels that must both be reached to reveal the extra buttons in Init;
    /// ChouJiangVip.buyVipCard checks them too.
    /// </summary>
    public static uint forbitPlayerLevel = 0;
    public static uint forbitVipLevel = 0;
    public GameObject fakeDianJiangButton;
    public GameObject RealZhiZunDianJiangButton;
    public UILabel upTitleLabel;
    public GameObject ShenMiButton;

    /// <summary>
    /// Gold costs for types 4 and 5; these defaults hold until GetBaseDate replaces them.
    /// </summary>
    public static uint OneJinBiCost = 1;
    public static uint TenJinBiCost = 10;

    public GameObject yici;
    public GameObject shici;

    /// <summary>
    /// Overlay shown during the card animation; its click handler is attached only by EndAni.
    /// </summary>
    public GameObject mengban;
    public GameObject SheXian;
    public GameObject prefabRole;
    public GameObject TitlePanel;

    public UILabel JinBiNumLabel_;
    public UILabel NowHaveChouKaTicket_;
    public UILabel ShowOneJinBiCostTicket_;
    public UILabel ShowOneJinBiCost_;
    public UILabel ShowTenJinBiCost_;
    public UILabel RemainJinbiGeSuiPian_;
    public GameObject JingBiOneButton;
    public GameObject JinBiTenButton;


    /// <summary>
    /// Handlers are cleared here so a re-created panel reusing these buttons does not keep stale
    /// ones.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(buyOneButton).onClick = null;
        UIEventListener.Get(buyTenButton).onClick = null;
        UIEventListener.Get(JingBiOneButton).onClick = null;
        UIEventListener.Get(JinBiTenButton).onClick = null;
        Instance = null;
    }
    /// <summary>
    /// Must run after GetBaseDate has filled the statics, because the labels and the level check
    /// read them.
    /// </summary>
    public void Init()
    {
        Instance = this;

        // Created only on the first call, so repeated Init calls reuse one button group instead of
        // stacking new ones.
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

		btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "28551", "FanHui", CloseThis, 24.0f, 1f);

        prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;

        JinBiSerInit();

        // These use =, so an extra Init call replaces the handler and one click sends one
        // request. The two below use = as well.
        UIEventListener.Get(buyOneButton).onClick = buyNormalCard;
        UIEventListener.Get(buyTenButton).onClick = buyTenCard;
        UIEventListener.Get(JingBiOneButton).onClick = buyJinBiNormalCard;
        UIEventListener.Get(JinBiTenButton).onClick = buyJinBiTenCard;


        UIEventListener.Get(RealZhiZunDianJiangButton).onClick = ChangeVip;
        UIEventListener.Get(ShenMiButton).onClick = ChangeVip;


        yuanbaoLabel.text = GameApp.GetMainRole().DiamondNum.ToString();

        setInfoTex();
        // Both thresholds must be met; if either falls short the buttons keep their scene state.
        // With both thresholds still 0, every player passes.
        if (GameApp.GetMainRole().Level >= forbitPlayerLevel && GameApp.GetMainRole().VIPLevel >= forbitVipLevel)
        {
            upTitleLabel.gameObject.SetActive(false);
            fakeDianJiangButton.SetActive(true);
            RealZhiZunDianJiangButton.SetActive(true);
            ShenMiButton.SetActive(true);
        }
    }

    /// <summary>
    /// Paints the gold, ticket and price labels from the main role and the statics; ResponeAward
    /// calls it again so the counts follow each draw.
    /// </summary>
    void JinBiSerInit()
    {
        JinBiNumLabel_.text = GameApp.GetMainRole().Gold.ToString();
        NowHaveChouKaTicket_.text = GameApp.GetLocalization().GetText("UILocal",  28571) + GameApp.GetMainRole().m_drawCardTicketGold.ToString();
        // Shows draws left to the next multiple of 10: a count of 23 gives 10 - 3 = 7, and a count
        // of 20 gives 10, so the value runs from 1 to 10.
        RemainJinbiGeSuiPian_.text = string.Format(GameApp.GetLocalization().GetText("UILocal", 28574), 10 - GameApp.GetMainRole().m_goldDrawCardCount%10);
        ShowOneJinBiCost_.text = "X" + OneJinBiCost;
        ShowTenJinBiCost_.text = "X" + TenJinBiCost;
        buyOnePriceLabel.text = "X" + buyOnePrice.ToString();
        buyTenPriceLabel.text = "X" + buyTenPrice.ToString();
        // With at least one ticket the ticket label replaces the gold cost group, matching
        // buyJinBiNormalCard, where a ticket can stand in for gold.
        if (GameApp.GetMainRole().m_drawCardTicketGold > 0)
        {
            ShowOneJinBiCostTicket_.gameObject.SetActive(true);
            ShowOneJinBiCost_.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            ShowOneJinBiCostTicket_.gameObject.SetActive(false);
            ShowOneJinBiCost_.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Detaches itself first so a second click during the fly-out starts nothing, then moves each
    /// card to the same corner point, each 0.1 s after the one before.
    /// </summary>
    void CloseMengBan(GameObject go)
    {
        UIEventListener.Get(mengban).onClick -= CloseMengBan;
        SheXian.SetActive(false);
        CardTemplateControl[] CardTemplateControlArray = gameObject.GetComponentsInChildren<CardTemplateControl>();
        for (int i = 0; i < CardTemplateControlArray.Length; i++)
        {
            GameApp.GetAudioManager().PlayUIAudio("64", 0.1f * i);
            // Only the last card, which starts latest and has the same duration, carries the
            // callback, so CancelMengBan runs once after every card has arrived.
            if (i == CardTemplateControlArray.Length - 1)
            {
                iTween.MoveTo(CardTemplateControlArray[i].gameObject, iTween.Hash("position", new Vector3(680, 480, -50), "time", 0.38f, "isLocal", true, "delay", 0.1f * i, "oncomplete", "CancelMengBan", "oncompletetarget", gameObject));
            }
            else
            {
                iTween.MoveTo(CardTemplateControlArray[i].gameObject, iTween.Hash("position", new Vector3(680, 480, -50), "time", 0.38f, "isLocal", true, "delay", 0.1f * i));
            }
        }
    }
    /// <summary>
    /// iTween calls this by name on this GameObject. DestroyImmediate removes the cards at once so
    /// none is left among the children, then the title and frame come back.
    /// </summary>
    void CancelMengBan()
    {
        CardTemplateControl[] CardTemplateControlArray = gameObject.GetComponentsInChildren<CardTemplateControl>();
        foreach (var myItem in CardTemplateControlArray)
        {
            DestroyImmediate(myItem.gameObject);
        }
        mengban.SetActive(false);
        TitlePanel.SetActive(true);
        myFrame.SetActive(true);
    }
    /// <summary>
    /// Runs ChouJiangVip.Init only while no instance is registered; ChouJiangVip.OnDestroy clears
    /// Instance, so a new VIP panel gets initialized again.
    /// </summary>
    private void ChangeVip(GameObject go)
    {
        myFrame.SetActive(false);
        VipFrame.SetActive(true);
        if (ChouJiangVip.Instance == null)
        {
            ChouJiangVip.Instance = VipFrame.GetComponent<ChouJiangVip>();
            ChouJiangVip.Instance.Init();
        }
    }
    void PrviewThisCard(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("PreviewWnd").IsOpen() == false)
        {
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
            PreviewWnd.mInstance.SetDBPetLevel(1);
            PreviewWnd.mInstance.PreviewDBInit(go.GetComponent<CardTemplateControl>().myPet.DBData.ID, false);
            PreviewWnd mPreviewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
            mPreviewWnd.InitWndStr(string.Empty, string.Empty, string.Empty);
        }
    }
    /// <summary>
    /// Empties the pool lists, leaving them for GetBaseDate to refill.
    /// </summary>
    void CloseThis(GameObject go)
    {
        normalDBID.Clear();
        tenDBIDS.Clear();
        if (GameApp.GetUIManager().GetWnd("ChouJiangWnd").IsOpen())
        {
            // When the HUD counts as open but its root is inactive, as getBaseData leaves it, the
            // window closes through CloseWndOnlyForDelay instead of CloseWnd.
            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy == false)
            {
                GameApp.GetUIManager().CloseWndOnlyForDelay("ChouJiangWnd");
            }
            else
            {
                GameApp.GetUIManager().CloseWnd("ChouJiangWnd");
            }
        }
    }



    /// <summary>
    /// Stores server configuration in the statics of this class and of ChouJiangVip. The lists are
    /// copied with AddRange, so later changes to the caller's lists don't carry over. VipDBID needs
    /// at least one ID because its first entry becomes VipOneShowID.
    /// </summary>
    public static void GetBaseDate(uint thisbuyOnePrice, uint thisbuyTenPrice, uint thisBuyVipPrice, uint TimeDes, uint RemainTime, string thisIntroText, string thisVipIntroText,
        System.Collections.Generic.List<uint> OneDBID, System.Collections.Generic.List<uint> TenDBID, System.Collections.Generic.List<uint> VipDBID, uint playerLevel, uint VipLevel, uint oneJiBiCost, uint tenJiBiCost)
    {
        buyOnePrice = thisbuyOnePrice;
        buyTenPrice = thisbuyTenPrice;
        ChouJiangVip.buyVipPrice = thisBuyVipPrice;
        remainGoalTime = RemainTime;
        freeDesTimeSecond = TimeDes;
        introText = thisIntroText;
        // The membership panel gets its own intro text.
        ChouJiangVip.introText = thisVipIntroText;
        normalDBID.Clear();
        normalDBID.AddRange(OneDBID);
        tenDBIDS.Clear();
        tenDBIDS.AddRange(TenDBID);
        ChouJiangVip.VipsDBID.Clear();
        ChouJiangVip.VipsDBID.AddRange(VipDBID);
        ChouJiangVip.VipOneShowID = VipDBID[0];
        forbitPlayerLevel = playerLevel;
        forbitVipLevel = VipLevel;
        OneJinBiCost = oneJiBiCost;
        TenJinBiCost = tenJiBiCost;
    }
    void buyNormalCard(GameObject go)
    {
        // The diamond check applies only while the countdown runs; once freeDesTimeSecond is 0,
        // the type 1 request is sent whatever the diamond balance.
        if (GameApp.GetMainRole().DiamondNum < buyOnePrice && freeDesTimeSecond > 0)
        {
            PopRechargeWnd();
            return;
        }
        sendType = (uint)1;
        SendChouKaType();
    }
    void buyTenCard(GameObject go)
    {
        if (GameApp.GetMainRole().DiamondNum < buyTenPrice)
        {
            PopRechargeWnd();
            return;
        }
        sendType = (uint)2;
        SendChouKaType();
    }
    void buyJinBiNormalCard(GameObject go)
    {
        // Blocked only when gold is short and no ticket is left, so gold 0 with one ticket still
        // sends the request; the ten-draw handler below ignores tickets.
        if (GameApp.GetMainRole().Gold < OneJinBiCost && GameApp.GetMainRole().m_drawCardTicketGold <= 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("360", true);
            return;
        }
        sendType = (uint)4;
        SendChouKaType();
    }
    void buyJinBiTenCard(GameObject go)
    {
        if (GameApp.GetMainRole().Gold < TenJinBiCost)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("360", true);
            return;
        }
        sendType = (uint)5;
        SendChouKaType();
    }

    void SendChouKaType()
    {
        GameApp.GetNetManager().SendTReqMyDrawCard(sendType);
    }
    /// <summary>
    /// ChouJiangWnd.ResponeAward calls this after storing the new countdown and goal count, so
    /// setInfoTex reads fresh values. Types 3, 4 and 5 stop after the label refresh because
    /// ChouJiangWnd shows those rewards in its own window.
    /// </summary>
    public void ResponeAward(System.Collections.Generic.List<DBRewardRuleItemData> myAward, uint thisType)
    {
        setInfoTex();
        JinBiSerInit();
        yuanbaoLabel.text = GameApp.GetMainRole().DiamondNum.ToString();
        buyOnePriceLabel.text = "X" + buyOnePrice.ToString();
        if (thisType == (uint)3 || thisType == (uint)4 || thisType == (uint)5)
            return;
        // CancelMengBan reverses these four steps.
        SheXian.SetActive(true);
        mengban.SetActive(true);
        TitlePanel.SetActive(false);
        myFrame.SetActive(false);
        if (myAward.Count == 1)
        {
            GameObject newCardTemplate = NGUITools.AddChild(gameObject, prefabRole);
            // The first parameter of each reward is taken as the pet ID for its card.
            Pet myPet = new Pet(myAward[0].paramList[0], 0);
            newCardTemplate.GetComponent<CardTemplateControl>().CardInit(false, false, 0.05f, myPet);
            newCardTemplate.transform.localPosition = new Vector3(0, 0, -50);
            GameApp.GetAudioManager().PlayUIAudio("65");
            // A single card is enlarged to 1.5 in the centre, and EndAni arms the overlay click
            // after the 0.3 s tween.
            iTween.ScaleTo(newCardTemplate, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1), "time", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutExpo, "delay", 0, "oncomplete", "EndAni", "oncompletetarget", gameObject));
        }
        else
        {
            for (int i = 0; i < myAward.Count; i++)
            {
                GameObject newCardTemplate = NGUITools.AddChild(gameObject, prefabRole);
                Pet myPet = new Pet(myAward[i].paramList[0], 0);
                newCardTemplate.GetComponent<CardTemplateControl>().CardInit(false, false, 0.05f, myPet);
                newCardTemplate.transform.localPosition = new Vector3(0, -160, -38);
                iTween.ScaleTo(newCardTemplate, iTween.Hash("scale", new Vector3(1f, 1f, 1), "time", 0.3f, "isLocal", true, "easetype", iTween.EaseType.easeOutExpo, "delay", (0.1f * i)));
                GameApp.GetAudioManager().PlayUIAudio("7", (0.1f * i + 0.3f));
                // Five cards per row, 100 apart across and 200 apart down: i = 0 lands at (-200,
                // 100), i = 4 at (200, 100), i = 5 at (-200, -100) and i = 9 at (200, -100). Each
                // card starts moving 0.3 s after its own scale-in begins.
                if (i == myAward.Count - 1)
                {
                    iTween.MoveTo(newCardTemplate, iTween.Hash("position", new Vector3(i % 5 * 100 - 200, (i / 5) * -200 + 100, -50), "time", 0.3f, "isLocal", true, "delay", 0.1f * i + 0.3f, "oncomplete", "EndAni", "oncompletetarget", gameObject));
                }
                else
                {
                    iTween.MoveTo(newCardTemplate, iTween.Hash("position", new Vector3(i % 5 * 100 - 200, (i / 5) * -200 + 100, -50), "time", 0.3f, "isLocal", true, "delay", 0.1f * i + 0.3f));
                }
            }
        }
    }
    /// <summary>
    /// Until this runs the overlay ignores clicks, so cards can't be dismissed mid-animation;
    /// CloseMengBan removes the handler again.
    /// </summary>
    private void EndAni()
    {
        UIEventListener.Get(mengban).onClick += CloseMengBan;
    }
    /// <summary>
    /// The countdown is static but only advances while this component is active; inside
    /// FixedUpdate, Time.deltaTime returns the fixed step, so it follows scaled game time.
    /// </summary>
    void FixedUpdate()
    {
        if (freeDesTimeSecond > 0)
        {
            freeDesTimeSecond -= Time.deltaTime;
            // The seconds are truncated and formatted as hh:mm:ss, so 3725.4 shows 01:02:05.
            timeDesLabel.text = FontMgr.FontColor_Green + new System.TimeSpan(0, 0, (int)freeDesTimeSecond).ToString()
                    + FontMgr.FontColor_White + GameApp.GetLocalization().GetText("UILocal", 28391);
        }
        else
        {
            // Clamps a negative overshoot to 0. This branch runs on every step once the countdown
            // is over, so it overwrites the "X" price text written by JinBiSerInit and
            // ResponeAward.
            freeDesTimeSecond = 0;
            buyOnePriceLabel.text = GameApp.GetLocalization().GetText("UILocal", 28388);
            timeDesLabel.text = GameApp.GetLocalization().GetText("UILocal", 28531);
        }
    }
    /// <summary>
    /// An already open recharge window is reactivated; SetType is called only when the window is
    /// freshly opened.
    /// </summary>
    void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        Debuger.Log("_OpenRechargeWnd:");
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd mIOSRechargeWnd = (GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd);
            mIOSRechargeWnd.SetType(type);
        }
    }

    public void SetChongZhi(GameObject go)
    {
        _OpenRechargeWin();
    }

    void _OpenRechargeWin()
    {
        _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
    }
    public void PopRechargeWnd()
    {
        GameApp.GetUIManager().PopRechargeWnd(_OpenRechargeWin, null, null);
    }

    //设置介绍文字
    private void setInfoTex() {
        // Below 10 a fixed text is shown; otherwise the gap to the next multiple of 10 is shown,
        // so 14 gives 10 - 4 = 6 and 20 gives 10.
        if (remainGoalTime < 10) {
            introLable.text = FontMgr.FontColor_Blue + GameApp.GetLocalization().GetText("UILocal", 28532);
        }
        else {
            introLable.text = FontMgr.FontColor_Blue + GameApp.GetLocalization().GetText("UILocal", 28392)
            + FontMgr.FontColor_White + (10 - remainGoalTime % 10) + FontMgr.FontColor_Blue + GameApp.GetLocalization().GetText("UILocal", 28393);  
        }
    }
}
