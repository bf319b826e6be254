/*
 * Builds a scrolling list of every ShiLianLevelData, sorted by Order, with one ShiLianPreviewUnit
 * per level placed under the panel's ListParent. A level is drawn as open and made clickable when
 * its base level's star count reaches LevelStar. Clicking an open row closes this window and opens
 * SaoDangWnd with that level's data. Other levels are drawn locked, with the requirement shown in
 * red. StartIndex picks the row the scroll panel is moved to. Buying mop-up count runs a price
 * lookup, then a recharge or confirm dialog, then a network request, then a WaitingWnd callback
 * that refreshes the count label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the inspector references that ShiLianPreviewWnd reads and fills in.
/// </summary>
public class ShiLianPreviewPanel : MonoBehaviour
{
    public GameObject ShiLianUnitPrefab;
    public GameObject ListParent;
    public GameObject buyButton;
    public GameObject buyApButton;
    public UILabel NowShiLianTime;

    public GameObject goSaoDangCiShu;
    public GameObject goApArea;
    public UILabel lblAp;

    void OnDestory() {
        ShiLianUnitPrefab = null;
        ListParent = null;
        buyButton = null;
        buyApButton = null;
        NowShiLianTime = null;

    }
}

/// <summary>
/// One list row; it keeps its level ID and data so OpenShiLian can read them from the clicked
/// object.
/// </summary>
public class ShiLianPreviewUnit : MonoBehaviour
{
    public  int ID;
    public ShiLianLevelData ShiLianLevelData;
    public UISprite IconSpr;
    public UILabel LevelNameUILocal;
    public UILabel LevelOpenState;
    public UISprite BackSpr;

    public GameObject goShiLianCiShu;
    public UILabel lblShiLianCiShu;
    /// <summary>
    /// Text ID is 20570 + State, so State 0 reads entry 20570 and State 1 reads 20571; any non-zero
    /// State also gets the red prefix and the other background sprite.
    /// </summary>
    public void SetState(int LevelID, int State = 0)
    {
        ID = LevelID;
        LevelDBData levelDBData = DBManager.GetDBLevel().GetLevelDBDataByLocationID(LevelID);
        IconSpr.atlas = DBManager.GetDBMap().IconList.GetComponent<UIAtlas>();
        IconSpr.spriteName = levelDBData.Icon;
        LevelNameUILocal.text = GameApp.GetLocalization().GetText("LevelNameLocal", levelDBData.ID);
        if (State == 0)
        {
            LevelOpenState.text = GameApp.GetLocalization().GetText("UILocal", 20570 + State);
            BackSpr.spriteName = "fangxinglanseanniu(9)";
        }
        else
        {
            LevelOpenState.text = FontMgr.FontColor_Red + GameApp.GetLocalization().GetText("UILocal", 20570 + State);
            BackSpr.spriteName = "fangxinglanseanniuquse(9)";
        }
    }

    public void SetState(ShiLianLevelData slData, int State = 0)
    {
        // ID is LevelBasicID minus 500000; for example 500012 gives 12.
        ID = slData.LevelBasicID - 500000;
        ShiLianLevelData = slData;
        IconSpr.atlas = DBManager.GetDBMap().IconList.GetComponent<UIAtlas>();
        IconSpr.spriteName = slData.Icon;
        LevelNameUILocal.text = slData.Title;
        // Used only by the locked branch, to name the base level whose stars are required.
        string strDefaultLevelName = GameApp.GetLocalization().GetText("LevelNameLocal", slData.LevelBasicID);
        if (State == 0)
        {
            LevelOpenState.text = GameApp.GetLocalization().GetText("UILocal", 20570 + State);
            // An open row hides the state text and shows the remaining tries instead.
            LevelOpenState.enabled = false;

            goShiLianCiShu.SetActive(true);
            ShilianInfo info = MiscData.Instance().GetShiLianInfo(slData.ID);
            // Remaining tries are Times minus m_uTimes; for example 5 allowed and 2 used shows 3
            // and 5 through format text 10418.
            int restCount = (int)(slData.Times - info.m_uTimes);

            lblShiLianCiShu.text = string.Format(GameApp.GetLocalization().GetText("UILocal","10418"), restCount, slData.Times);

            BackSpr.spriteName = "fangxinglanseanniu(9)";
        }
        else
        {
            // A locked row shows text 10417, filled with the base level name and the required star
            // count, prefixed in red.
            LevelOpenState.text = FontMgr.FontColor_Red + string.Format(GameApp.GetLocalization().GetText("UILocal", "10417"), strDefaultLevelName, slData.LevelStar);
            LevelOpenState.enabled = true;
            goShiLianCiShu.SetActive(false);
            BackSpr.spriteName = "fangxinglanseanniuquse(9)";
        }
        // This runs after both branches, so every row ends with the DaAnNiu background.
        BackSpr.spriteName = "DaAnNiu";
    }
}
public class ShiLianPreviewWnd : BaseWnd
{
    /// <summary>
    /// Row to scroll to; -1 means none has been chosen, and OnOpen then picks one. The value
    /// persists between openings unless CloseThis resets it.
    /// </summary>
    public int StartIndex = -1;
    private List<int> otherLineLi = new List<int>();
    /// <summary>
    /// All level data sorted by Order; row positions and StartIndex are indexes into this list.
    /// </summary>
    private List<ShiLianLevelData> otherLineLevelDataLi = new List<ShiLianLevelData>();
    private ShiLianPreviewPanel myShiLianPreviewPanel;
    private ButtonGroup btnSet;
    private GameObject QieHuanChuangGuanObj;
    protected override void OnOpen()
    {
        // Clearing first stops a reopen from appending every level a second time.
        otherLineLi.Clear();
        otherLineLevelDataLi.Clear();
        Transform Anchor = WndRootGameobject.transform.Find("Anchor-Center");
        Anchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        myShiLianPreviewPanel = WndRootGameobject.GetComponentInChildren<ShiLianPreviewPanel>();
        QieHuanChuangGuanObj = WndRootGameobject.transform.Find("Anchor-Center/TitlePanel/ChuangGuan").gameObject;

        // Shown against a fixed maximum of 5, the same limit that buyMopCount checks.
        myShiLianPreviewPanel.NowShiLianTime.text = GameApp.GetMainRole().m_mopUpCount.ToString() + "/" + 5;
        myShiLianPreviewPanel.buyButton.SetActive(false);
        myShiLianPreviewPanel.goSaoDangCiShu.SetActive(false);
        myShiLianPreviewPanel.goApArea.SetActive(true);
        // AP above MaxAP is coloured blue, with the NGUI tag [-] ending the colour before the
        // slash; otherwise the whole text is white.
        if (GameApp.GetMainRole().AP > GameApp.GetMainRole().MaxAP)
        { 
                    myShiLianPreviewPanel.lblAp.text = FontMgr.FontColor_Blue
                + GameApp.GetMainRole().AP + "[-]" + "/" + GameApp.GetMainRole().MaxAP;
        }
        else
        {
            myShiLianPreviewPanel.lblAp.text = FontMgr.FontColor_White
                + GameApp.GetMainRole().AP + "/" + GameApp.GetMainRole().MaxAP;
        }

        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", new UIEventListener.VoidDelegate(CloseThis), 24, 1);

        UIEventListener.Get(myShiLianPreviewPanel.buyButton).onClick += new UIEventListener.VoidDelegate(buyMopCount);
        UIEventListener.Get(myShiLianPreviewPanel.buyApButton).onClick += new UIEventListener.VoidDelegate(BuyApAreaClicked);
        UIEventListener.Get(myShiLianPreviewPanel.goApArea).onClick += new UIEventListener.VoidDelegate(BuyApAreaClicked);

        UIEventListener.Get(QieHuanChuangGuanObj).onClick = QieHuanChuangGuan;

        // Collects every level through the enumerator callback, then sorts ascending by Order, so
        // rows follow Order rather than enumeration order.
        DBManager.GetDBShiLian().EnumerateShiLianLevelData((id, lData) =>
        {
            otherLineLevelDataLi.Add(lData);
        });

        otherLineLevelDataLi.Sort((a, b) => { return a.Order.CompareTo(b.Order); });

        foreach (ShiLianLevelData lData in otherLineLevelDataLi )
        {
            GameObject ShiLianObj = NGUITools.AddChild(myShiLianPreviewPanel.ListParent, myShiLianPreviewPanel.ShiLianUnitPrefab);

            ShiLianObj.name = lData.ID.ToString();

            // A row is open only when its base level has a record and its star count reaches
            // LevelStar; only open rows get the OpenShiLian click handler.
            if (LevelData.Instance().GetDataByID(lData.LevelBasicID) != null)
            {
                if (LevelData.Instance().GetDataByID(lData.LevelBasicID).GetStarNum() >= lData.LevelStar)
                {
                    ShiLianObj.GetComponent<ShiLianPreviewUnit>().SetState(lData, 0);

                    UIEventListener.Get(ShiLianObj).onClick += new UIEventListener.VoidDelegate(OpenShiLian);
                }
                else
                {
                    ShiLianObj.GetComponent<ShiLianPreviewUnit>().SetState(lData, 1);
                }
            }
            else
            {
                ShiLianObj.GetComponent<ShiLianPreviewUnit>().SetState(lData, 1);
            }
        }
        // The loop does not stop at the first match, so the last open level in Order wins; for
        // example rows 0–3 open and row 4 locked gives StartIndex 3.
        if (StartIndex == -1)
        {
            foreach (ShiLianLevelData lData in otherLineLevelDataLi)
            {
                if (LevelData.Instance().GetDataByID(lData.LevelBasicID) != null && LevelData.Instance().GetDataByID(lData.LevelBasicID).GetStarNum() >= lData.LevelStar)
                {
                    StartIndex = otherLineLevelDataLi.IndexOf(lData);
                }
            }
        }
        MainRole mr = GameApp.GetMainRole();
        // Scrolling applies only above role level 10. Position and clip shift by 106 per row in
        // opposite directions; for example StartIndex 2 gives y 382 and clip y -418.
        if (StartIndex != -1 && mr.Level > 10)
        {
            myShiLianPreviewPanel.ListParent.transform.parent.localPosition = new Vector3(0, 170 + 106 * (StartIndex), -1);
            (myShiLianPreviewPanel.ListParent.transform.parent.GetComponent<UIPanel>()).clipRange = new Vector4(-72, -206 + -106 * StartIndex, 818, 504);
        }
        // Resets isNewOpenShiLian on ZhandouWnd every time this window opens.
        ZhandouWnd myZhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
        myZhandouWnd.isNewOpenShiLian = false;
    }

    /// <summary>
    /// 定位到试炼ID
    /// </summary>
    /// <param name="shiLianLevelId"></param>
    public void FocusToShiLianLevel(int shiLianLevelId) {
        // StartIndex moves only when the level is unlocked; otherwise the existing StartIndex is
        // used. IndexOf searches the list OnOpen built, so call this after OnOpen; it yields -1
        // when the level is absent.
        ShiLianLevelData slData=  DBManager.GetDBShiLian().GetShiLianLevelDataById(shiLianLevelId);
        if (slData != null && LevelData.Instance().GetDataByID(slData.LevelBasicID) != null)
        {
            if (LevelData.Instance().GetDataByID(slData.LevelBasicID).GetStarNum() >= slData.LevelStar) {
                StartIndex=otherLineLevelDataLi.IndexOf(slData);
            }

            if (StartIndex != -1)
            {
                myShiLianPreviewPanel.ListParent.transform.parent.localPosition = new Vector3(0, 170 + 106 * (StartIndex), -1);
                (myShiLianPreviewPanel.ListParent.transform.parent.GetComponent<UIPanel>()).clipRange = new Vector4(-72, -206 + -106 * StartIndex, 818, 504);
            }
        }
    }

    private void QieHuanChuangGuan(GameObject go)
    {
        // Closes this window and shows ZhandouWnd, reactivating it if already open instead of
        // opening it again.
        CloseWnd();
        ZhandouWnd myZhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
        if (myZhandouWnd.IsOpen()) { myZhandouWnd.SetActive(true); }
        else GameApp.GetUIManager().OpenWnd("ZhandouWnd", false, true, eUILayer.MaxLayer);
    }
    void OpenShiLian(GameObject go)
    {
        // The row's handler is removed first, so a second click on the same row does nothing.
        UIEventListener.Get(go).onClick -= new UIEventListener.VoidDelegate(OpenShiLian);
        
        // Proceeds only when SaoDangWnd is not open: it is opened, then given this window's name
        // as FromScene and the clicked row's level data.
        if (!GameApp.GetUIManager().GetWnd("SaoDangWnd").IsOpen())
        {
            CloseWnd();
            GameApp.GetUIManager().OpenWnd("SaoDangWnd", true, true, eUILayer.MaxLayer);
            SaoDangWnd myWnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
            myWnd.FromScene = "ShiLianPreviewWnd";
            myWnd.SetSaoDangInfo(go.GetComponent<ShiLianPreviewUnit>().ShiLianLevelData);    
        // Because StartIndex is no longer -1, the next OnOpen skips its own search and scrolls to
        // this value.
        StartIndex = go.GetComponent<ShiLianPreviewUnit>().ShiLianLevelData.ID - 1;
        }
    }
    protected override void OnClose()
    {
        // Drops the group on close so OnOpen creates a new one next time.
        if ( btnSet ) DestroyImmediate( btnSet );
        btnSet = null;
    }
    private void CloseThis( GameObject go )
    {
        // Resetting StartIndex makes the next OnOpen choose the last open level again.
        StartIndex = -1;
        CloseWnd();
        ZhandouWnd myZhandouWnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
        // Back also closes ZhandouWnd if it is open, re-shows HUDWnd if it is open, and restores
        // the opener window, clearing OpenerWndName so this happens only once.
        if (myZhandouWnd.IsOpen())
        {
            myZhandouWnd.CloseThis(myZhandouWnd.WndRootGameobject.gameObject);
        }


        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
        }

        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            SetWndActive(OpenerWndName);
            OpenerWndName = string.Empty;
        }


    }
    /// <summary>
    /// Reactivates an already open window or opens it; an empty name does nothing.
    /// </summary>
    private void SetWndActive(string winName)
    {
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

    void BuyApAreaClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
    }

    void buyMopCount(GameObject go)
    {
        // At exactly 5 mop-ups, notification 28120 is shown and nothing is bought.
        if (GameApp.GetMainRole().m_mopUpCount == 5)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28120", true, null);
            return;
        }
        string descriptionZuanshiMsg;
        int needMoney=0;
        // The price is looked up by the number of the next purchase: with 2 already bought, key 3
        // is used; a key missing from the table falls back to HighBuyMopPrice.
        if (DBManager.GetDBSaoDang().GetbuySaoDangDic().ContainsKey((int)GameApp.GetMainRole().Buy_mopup_count + 1))
        {
            needMoney = DBManager.GetDBSaoDang().GetbuySaoDangDic()[(int)GameApp.GetMainRole().Buy_mopup_count+1];
        }
        else
        {
            needMoney = DBManager.GetDBSaoDang().HighBuyMopPrice;
        }
        
        // Too few diamonds opens the recharge prompt with this window's close, show and hide
        // callbacks instead of the confirm box.
        if (needMoney > GameApp.GetMainRole().DiamondNum)
        {
            GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
            return;
        }
        // The message is text 28127, then the price, then text 28128; confirming calls
        // ComfirmSendBuyMopCount.
        descriptionZuanshiMsg = GameApp.GetLocalization().GetText("UILocal", 28127) + needMoney + GameApp.GetLocalization().GetText("UILocal", 28128);
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(ComfirmSendBuyMopCount, null, descriptionZuanshiMsg, string.Empty, "1", "2");
    }

    private void _OpenRechargeWnd2(IOSRechargeWnd.RechargeType type)
    {
        Debuger.Log("_OpenRechargeWnd:"+OpenerWndName);
        // An already open IOSRechargeWnd is only reactivated; SetType is called only on a newly
        // opened one.
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "ShiLianPreviewWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd myIOSRechargeWnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            myIOSRechargeWnd.SetType(type);
        }
    }

    private void _CloseWin()
    {
        Debuger.Log("_OpenRechargeWnd:" + OpenerWndName);
        // Hands this window's opener on through sLastOpenWndName, then opens recharge and hides
        // this window.
        BaseWnd.sLastOpenWndName = OpenerWndName;
        _OpenRechargeWnd2(IOSRechargeWnd.RechargeType.IOSRecharge);

        //隐藏本窗口
        SetActive(false);
    }
    /// <summary>
    /// Passed to PopRechargeWnd together with _showWhenIconHidden; the pair toggles this window's
    /// visibility.
    /// </summary>
    private void _hideWhenIconShow()
    {
        SetActive(false);
    }
    private void _showWhenIconHidden()
    {
        SetActive(true);
    }
    private void ComfirmSendBuyMopCount()
    {
        // Sends the purchase request and shows WaitingWnd; buyMopCountRespone completes the
        // exchange.
        GameApp.GetNetManager().SendGSReqBuyMopUpCount();
        WaitingWnd myWaittingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
    public void buyMopCountRespone(uint msgNote)
    {
        // A response that arrives while this window is closed is ignored.
        if (!IsOpen())
        {
            return;
        }

        Debuger.Log(msgNote+"msgNote");
       
        WaitingWnd myWaittingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // ReciveBuy is registered as WaitingWnd's callback before OnReceiveClose is called; if
        // WaitingWnd is already closed, the label is not refreshed.
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            myWaittingWnd.SetCallback(new WaitingWnd.WaitingCallback(ReciveBuy));
            myWaittingWnd.OnReceiveClose();
        }
    }
    public void ReciveBuy() 
    {
        // Uses the same fixed maximum of 5 as OnOpen.
        myShiLianPreviewPanel.NowShiLianTime.text = GameApp.GetMainRole().m_mopUpCount + "/5";
    }
}
