/*
 * Shows a shop grid built from the product IDs in the static willShowIDLi. Each ID becomes a
 * ShenQiUnit cloned from a template, showing its cost and reward. The player selects one unit,
 * then buys it with the dream-land coin balance (m_DLCoin) or pays DiamondNum to refresh the list.
 * Every buy or refresh sends a request through the net manager and opens WaitingWnd. The static
 * TimeStepLi holds server hours when a free refresh is due: OpenHuanJingShop drops hours already
 * reached, and Update sends one refresh when the current hour is listed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
using ProtoBuf.Meta;

public class ShenQiShopWnd : BaseWnd
{
    public GameObject prefabShenQi;
    public GameObject ParentPrefab;
    public UILabel NowHuanJingBiNum_;
    public UILabel ShuaXingCostNum_;
    public UILabel RemainTime_;
    /// <summary>
    /// Static, so the value survives between openings; OnOpen writes it into the cost label and
    /// GoFresh compares it with DiamondNum.
    /// </summary>
    public static uint ShuaXingCost = 0;

    /// <summary>
    /// Used as the remaining-time hour only when TimeStepLi is empty; for example 8 is shown as
    /// "8:00:00".
    /// </summary>
    public static uint TheFirtTime;
    /// <summary>
    /// Product IDs that InitAll looks up in DBPackage.HuanJingProductDic; an ID missing from that
    /// dictionary produces no item.
    /// </summary>
    public static  List<uint> willShowIDLi = new List<uint> { };
    /// <summary>
    /// Server hours of pending free refreshes; the first entry is shown as the remaining time, and
    /// Update removes each hour once it has fired.
    /// </summary>
    public static List<uint> TimeStepLi = new List<uint> { };

    /// <summary>
    /// The single selected unit; it is null until an item is clicked, and GoBuy does nothing while
    /// it is null.
    /// </summary>
    public ShenQiUnit nowShenQiUnit;
    private ButtonGroup btnSet;
    protected override void OnOpen()
    {
        prefabShenQi = WndRootGameobject.transform.Find("ShenQiWndPanel/SingleRewardTemplate").gameObject;
        ParentPrefab = WndRootGameobject.transform.Find("ShenQiWndPanel/BigPanel/GridPanel").gameObject;
        NowHuanJingBiNum_ = WndRootGameobject.transform.Find("TitlePanel/NumApLbl").GetComponent<UILabel>();
        ShuaXingCostNum_ = WndRootGameobject.transform.Find("TitlePanel/CostLbl").GetComponent<UILabel>();
        RemainTime_ = WndRootGameobject.transform.Find("TitlePanel/TimeLbl").GetComponent<UILabel>();
      
        NowHuanJingBiNum_.text = DreamLandData.Instance().DreamlandInfo.m_DLCoin.ToString();
        ShuaXingCostNum_.text = ShuaXingCost.ToString();
        if (TimeStepLi.Count > 0)
        {
            // Example: TimeStepLi {18, 21} shows "18:00:00".
            RemainTime_.text = TimeStepLi[0] + ":00:00";
        }
        else
        {
            RemainTime_.text = TheFirtTime + ":00:00";
        }
        // The group is created only when no reference is held; OnBeforeClose clears the reference,
        // so the next open creates a new group.
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(WndRootGameobject.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            
            btnSet.SetDraggable( false );
        }
        // Button slots 0, 1 and 4 are bound to buy, paid refresh and close.
        btnSet.SetButton( 0, ButtonGroup.ButtonColor.eBC_GRAY, "20055", "YuanBao", new UIEventListener.VoidDelegate( GoBuy ), 24, 1 );
        btnSet.SetButton( 1, ButtonGroup.ButtonColor.eBC_GRAY, "20060", "ShuaXin", new UIEventListener.VoidDelegate( GoFresh ), 24, 1 );
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "28551", "FanHui", new UIEventListener.VoidDelegate(CloseThis), 24, 1);
        InitAll();
    }

    public void GoBuy(GameObject go)
    {
        if (nowShenQiUnit != null)
        {
            // Compares the coin balance with the selected product's Cost; a balance that is too
            // low shows notification 355 and sends nothing.
            if (DreamLandData.Instance().DreamlandInfo.m_DLCoin < nowShenQiUnit.myProduct.Cost)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("355", true, null);
            }
            else
            {
                GameApp.GetNetManager().SendReqBuyDreamlandShopMsg((uint)nowShenQiUnit.myProduct.GoodID);
                // WaitingWnd is opened only if it is not already open, so repeated clicks do not
                // open it again.
                if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
                {
                    GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
                }
            }
        }
    }
    public void GoFresh(GameObject go)
    {
        // The paid refresh is checked against DiamondNum, not the coin balance, and passes 2; the
        // free refresh paths all pass 1.
        if (GameApp.GetMainRole().DiamondNum >= ShuaXingCost)
        {
            GameApp.GetNetManager().SendReqFreshDreamlandShopMsg(2);
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }
        else
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("358", true, null);
        }
    }
    public void CloseThis(GameObject go)
    {
        CloseWnd();
    }
    protected override void OnBeforeClose()
    {
        // Destroys every built product item, so the next InitAll starts from an empty grid instead
        // of adding duplicates.
        ShenQiUnit[] SQUList = WndRootGameobject.transform.GetComponentsInChildren<ShenQiUnit>();
        foreach (ShenQiUnit nowSQU in SQUList)
        {
            DestroyImmediate(nowSQU.gameObject);
        }
        if (btnSet != null)
        {
            btnSet = null;
        }
    }
    public void InitAll()
    {
        Debuger.Log(willShowIDLi.Count + "willShowIDLi.Count");
        // willShowIDLi holds uint values; each is converted to int here to match the dictionary
        // key.
        foreach (int singleID in willShowIDLi)
        {
            if (DBPackage.HuanJingProductDic.ContainsKey(singleID))
            {
                Debuger.Log(singleID + "singleID");
                GameObject ShenQiObj = NGUITools.AddChild(ParentPrefab, prefabShenQi);
                ShenQiObj.GetComponent<ShenQiUnit>().initData(DBPackage.HuanJingProductDic[singleID]);
                ShenQiObj.GetComponent<BlueRewardItemControl>().Init();
                ShenQiObj.GetComponent<BlueRewardItemControl>().SetData(DBPackage.HuanJingProductDic[singleID].myReward);
                // Assigning instead of adding keeps exactly one click handler on each item.
                UIEventListener.Get(ShenQiObj).onClick = SelectShenQi;
            }
        }
    }

    public void SelectShenQi(GameObject go)
    {
        // Clears the highlight on the previous selection so only one item appears selected.
        if (nowShenQiUnit != null)
        {
            nowShenQiUnit.showSelect(false);
        }
        nowShenQiUnit = go.GetComponent<ShenQiUnit>();
        nowShenQiUnit.showSelect(true);
    }

    public void GetDataWillOpen()
   {
               // When the window is already open, it is closed first so OnBeforeClose and OnOpen
               // run again and rebuild the grid from the current statics.
               if (IsClose())
        {
            GameApp.GetUIManager().OpenWnd("ShenQiShopWnd", true, true, eUILayer.MaxLayer);
            
        }
        else
        {
            this.CloseThis(this.WndRootGameobject);
            GameApp.GetUIManager().OpenWnd("ShenQiShopWnd", true, true, eUILayer.MaxLayer);
        }
   }

    public void ShowAward(DBRewardRuleItemData showRward)
    {
        List<DBRewardRuleItemData> ShowList_ = new List<DBRewardRuleItemData>();
            ShowList_.Add(showRward);
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
        string strContent = GameApp.GetLocalization().GetText("UILocal", 50268);

        ActiveRewardWnd.Instance.Show(strContent, ShowList_, ActiveRewardWnd.WinStyle.Blue);
        // Clicking the reward window's Blue/Zhezhao object also triggers GoFreeFresh, which sends
        // a free refresh request.
        UIEventListener.Get(ActiveRewardWnd.Instance.WndRootGameobject.transform.Find("Blue/Zhezhao").gameObject).onClick+=new UIEventListener.VoidDelegate(GoFreeFresh);
        NowHuanJingBiNum_.text = DreamLandData.Instance().DreamlandInfo.m_DLCoin.ToString();
    }
    public void GoFreeFresh(GameObject go)
    {
        GameApp.GetNetManager().SendReqFreshDreamlandShopMsg(1);
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
    public override void Update()
    {
        // Polled every frame. Example: TimeStepLi {12, 18} at server hour 12 sends one refresh and
        // leaves {18}, so each listed hour fires only once.
        if (TimeStepLi.Contains((uint)GlobalSetting.ServerTime.Hour))
        {
            Debuger.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
            GameApp.GetNetManager().SendReqFreshDreamlandShopMsg(1);
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
            TimeStepLi.Remove((uint)GlobalSetting.ServerTime.Hour);
        }
    }
    public void OpenHuanJingShop()
    {
        List<uint> TimeStepLiCopy = new List<uint> { };
        // Keeps only hours later than the current server hour; for example {6, 12, 18} at hour 12
        // becomes {18}, because hour 12 itself is dropped as well.
        for (int AlreadyPast = 0; AlreadyPast < TimeStepLi.Count; AlreadyPast++)
        {
            if (TimeStepLi[AlreadyPast] > GlobalSetting.ServerTime.Hour)
            {
                Debuger.Log("delete" + TimeStepLi[AlreadyPast]);
                TimeStepLiCopy.Add(TimeStepLi[AlreadyPast]);
            }
        }
        // Clear followed by AddRange rebuilds the shared static list in place.
        TimeStepLi.Clear();
        TimeStepLi.AddRange(TimeStepLiCopy);
        Debuger.Log(TimeStepLi.Count + "ShenQiShopWnd.TimeStepLi");
        // Opening the shop always begins with a free refresh request.
        GameApp.GetNetManager().SendReqFreshDreamlandShopMsg(1);
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
}


/// <summary>
/// One product item in the grid: it holds its product, shows its cost, swaps a selection sprite,
/// and pops an item tip when its box is clicked.
/// </summary>
public class ShenQiUnit : MonoBehaviour
{
    public UILabel CostNum_ ;
    public UISprite SelectSpr;

    public DBHuanJingProduct myProduct;

    public GameObject myBox;
    public void initData(DBHuanJingProduct mySend)
    {
        myProduct = mySend;
        CostNum_.text = myProduct.Cost.ToString();
        UIEventListener.Get(myBox).onClick = ShowThisTips;
    }

    public void showSelect(bool isShow)
    {
        if (isShow)
        {
            SelectSpr.spriteName = "LiTiDiBanXuanZhongTai";
        }
        else
        {
            SelectSpr.spriteName = "LiTiDiBan";
        }
    }
    public void ShowThisTips(GameObject go)
    {
        // The tip uses the reward's type and the first entry of paramList, so paramList must not
        // be empty.
        DBManager.GetDBPackage().PopItemTip(myProduct.myReward.type, myProduct.myReward.paramList[0]);
    }
}
