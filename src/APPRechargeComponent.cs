/*
 * Drives a recharge panel. It loads purchasable entries from the recharge table into item widgets,
 * fills the reward icons and the week and month card templates, shows gold and diamond counts, and
 * turns a buy click into a platform recharge request. Init must run first, because it caches every
 * child widget the other methods write to. SetVisible ties subscription to role and recharge
 * events to visibility, and those events call back into the same refresh steps that Init used.
 * Which reward area shows depends on whether the main role has charged RMB.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class APPRechargeComponent : MonoBehaviour {
    /// <summary>
    /// Counts active event subscriptions; SetVisible keeps it at 0 or 1 so handlers are never added
    /// twice.
    /// </summary>
    private int _regCount = 0;

    public List<AppRechargeItem> ItemList = new List<AppRechargeItem>();
    public List<APPRechargeRewardItem> RewardList = new List<APPRechargeRewardItem>();

    /// <summary>
    /// Filled by _InitData in table order; position i binds to ItemList[i], so ItemList must have
    /// at least as many entries.
    /// </summary>
    private List<IOSRechargeItemData> _itemDataList = new List<IOSRechargeItemData>();
    private VIPProcessItem _processItem;
    private GameObject _rewardRefe;
    private UILabel _goldLabel;
    private UILabel _moneyLabel;
    private AppRechargeItem _selectedItem;

    private GameObject _RewardsObj;
    private GameObject _RewardsCards;

    public ObjDelegate WinClose;
    private AppRechargeCardsTemplate _weekVip;
    private AppRechargeCardsTemplate _monthVip;

    private IOSRechargeWnd.RechargeType _type;

    /// <summary>
    /// Order matters here: data is loaded before items are bound, and both card templates run Init
    /// before _BindCardsData, because their SetData writes to labels that Init looks up.
    /// </summary>
    public void Init()
    {
        _InitData();
        _BindItem();

        _rewardRefe = transform.Find("RewardItemTemplate").gameObject;

        _RewardsObj = transform.Find("RewardBaner").gameObject;
        _RewardsCards = transform.Find("RewardCards").gameObject;

        _weekVip = transform.Find("RewardCards/eGroup/Rewards/WeekCardTemplate").GetComponent<AppRechargeCardsTemplate>();
        _monthVip = transform.Find("RewardCards/eGroup/Rewards/MonthCardTemplate").GetComponent<AppRechargeCardsTemplate>();

        _processItem = transform.Find("Baner").GetComponent<VIPProcessItem>();
        _processItem.Init();

        _weekVip.Init();
        _monthVip.Init();

        _processItem.Reflesh();

        _BindCardsData();

        _updateMoneyAndGold();

        _SetRechargeIcons();

        // Chooses the reward banner or the card area for the current charge state.
        _SetEnabled(0);
    }

    /// <summary>
    /// Subscribes on the first visible call and unsubscribes on the first hidden call; for example
    /// true, true, false gives one add and one remove. Each show also re-evaluates the reward area
    /// and rebinds items, so badges reflect purchases made while the panel was hidden.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        if (isVisible && _regCount == 0)
        {
            RegDelegate();
            _regCount += 1;
        }
        else if (!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            _regCount -= 1;
        }

        if (isVisible)
        {
            _SetEnabled(0);
            _BindItem();
        }
    }

    public void RegDelegate()
    {
        RoleRecharge.Instance().OnErrorDelegate += _ReBind;
        RoleFirstCharge.Instance().OnChange += _SetEnabled;
        RoleFirstCharge.Instance().OnCallBack += _SetEnabled;
        GameApp.GetMainRole().OnNeedDiamondForNextVIPLevelChanged += _OnNeedDiamondForNextVIPLevelChanged; ;
    }

    public void RemoveDelegate()
    {
        RoleRecharge.Instance().OnErrorDelegate -= _ReBind;
        RoleFirstCharge.Instance().OnChange -= _SetEnabled;
        RoleFirstCharge.Instance().OnCallBack -= _SetEnabled;
        GameApp.GetMainRole().OnNeedDiamondForNextVIPLevelChanged -= _OnNeedDiamondForNextVIPLevelChanged;
    }

    /// <summary>
    /// index is 1-based as received: values 1 to 6 map to list slots 0 to 5, and any other value is
    /// ignored. Index 1 restores slot 0 from its stored data.
    /// </summary>
    private void _ReBind(ushort index)
    {
        if (index > 0 && index <= 6)
        {
            var item = ItemList[index - 1];
            var itemdata = _itemDataList[index - 1];
            item.SetItem(itemdata);
        }
    }

    /// <summary>
    /// A diamond change can alter the counts, icons, charge state and VIP progress, so all four are
    /// refreshed together.
    /// </summary>
    private void _OnNeedDiamondForNextVIPLevelChanged(int num)
    {
        _updateMoneyAndGold();
        _SetRechargeIcons();
        _SetEnabled(0);
        _processItem.Reflesh();
    }

    #region bind data to item
    /// <summary>
    /// Init is re-run on each item as part of every bind, and the buy callback is assigned rather
    /// than added, so repeated binds leave a single handler.
    /// </summary>
    private void _BindItem()
    {
        for (int i = 0; i < _itemDataList.Count; ++i)
        {
            var item = ItemList[i];
            item.Init();

            var data = _itemDataList[i];
            item.SetItem(data);

            item.OnBuyRequest = _RequestBuy;

        }
    }

    /// <summary>
    /// Table key 2 feeds the month template and key 1 the week template; when a lookup fails, that
    /// template keeps whatever it showed before.
    /// </summary>
    private void _BindCardsData()
    {
        var monthCardData = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData(2, ref monthCardData))
        {
            _monthVip.SetData(monthCardData);
        }

        var weekCardData = new DBMonthCardItemData();
        if (DBMonthCard.Instance().TryGetData(1, ref weekCardData))
        {
            _weekVip.SetData(weekCardData);
        }
    }

    /// <summary>
    /// Card clicks are forwarded to whoever set WinClose; with no subscriber the click does
    /// nothing.
    /// </summary>
    private void _CardOnClick(GameObject go)
    {
        if (WinClose != null)
        {
            WinClose(go);
        }
    }

    #endregion

    /// <summary>
    /// Plain assignment to onClick, so calling this each time the card area is shown does not stack
    /// handlers.
    /// </summary>
    private void BindEvent()
    {
        UIEventListener.Get(_weekVip.gameObject).onClick = _CardOnClick;
        UIEventListener.Get(_monthVip.gameObject).onClick = _CardOnClick;
    }



    /// <summary>
    /// The status argument is not read. The choice depends only on IsChargedRMB: the banner shows
    /// before any RMB charge and the cards show after it.
    /// </summary>
    private void _SetEnabled(byte status)
    {
        var isRMB = GameApp.GetMainRole().IsChargedRMB();
        NGUITools.SetActive(_RewardsObj, !isRMB);
        NGUITools.SetActive(_RewardsCards, isRMB);

        if (isRMB)
        {
            BindEvent();
        }
    }

    /// <summary>
    /// Items are rebound as well, because their three-times badge depends on purchase state.
    /// </summary>
    public void UpdateYuanBao(int iYuanBao)
    {
        SetLabelContent(_moneyLabel, iYuanBao.ToString());
        _BindItem();
    }

    /// <summary>
    /// Opens the preview window at the top layer and hands it the card ID as an int; the three
    /// strings passed to InitWndStr all name the recharge window.
    /// </summary>
    private void _ClickPreview(uint cardID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        var wnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        wnd.PreviewDBInit((int)cardID);
        wnd.InitWndStr("IOSRechargeWnd",
            "IOSRechargeWnd",
            "IOSRechargeWnd");
    }

    /// <summary>
    /// Replaces the template found in Init and keeps it hidden so it is not shown itself.
    /// </summary>
    public void SetRewardTemplate(GameObject itemPrefab)
    {
        _rewardRefe = itemPrefab;
        _rewardRefe.SetActive(false);
    }


    /// <summary>
    /// Icon entries go to RewardList slots in list order, so RewardList must hold at least as many
    /// slots as the table returns.
    /// </summary>
    private void _SetRechargeIcons()
    {
        List<DBRechargeIconData> list = new List<DBRechargeIconData>();
        DBManager.GetDBRecharge().TryGetIconList(ref list);

        for (int i = 0; i < list.Count; ++i)
        {
            AddRechargeIcon(list[i], i);
        }
    }

    public void AddRechargeIcon(DBRechargeIconData data, int index)
    {

        RewardList[index].Init();
        RewardList[index].SetData(data);

        RewardList[index].OnClick = _ClickPreview;

    }

    public void SetRechargeRewardsDescription()
    {
        _SetRechargeRewards();
    }

    #region yuanbao&gold
    /// <summary>
    /// Labels receive the raw numbers; a label never supplied through SetGoldLabel or SetMoneyLabel
    /// is skipped by SetLabelContent.
    /// </summary>
    private void _updateMoneyAndGold()
    {
        string sGold = GameApp.GetLocalization().GetText("UILocal", 50004);
        int iTemp = GameApp.GetMainRole().Gold != 0 ? GameApp.GetMainRole().Gold : 0;
        sGold = string.Format(sGold, iTemp);
        SetLabelContent(_goldLabel, GameApp.GetMainRole().Gold.ToString());


        string sMoney = GameApp.GetLocalization().GetText("UILocal", 50005);
        int iTemp_ = GameApp.GetMainRole().DiamondNum != 0 ? GameApp.GetMainRole().DiamondNum : 0;
        sMoney = string.Format(sMoney, iTemp_);
        SetLabelContent(_moneyLabel, GameApp.GetMainRole().DiamondNum.ToString());
    }
    private void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }

    public void SetGoldLabel(UILabel label)
    {
        _goldLabel = label;
    }

    public void SetMoneyLabel(UILabel label)
    {
        _moneyLabel = label;
    }
    #endregion


    private void _SetRechargeRewards()
    {
        _updateMoneyAndGold();
    }

    #region rmb and rmb item data
    /// <summary>
    /// Reloads from the table and rebinds. _InitData clears the list first, so repeated calls do
    /// not duplicate entries.
    /// </summary>
    public void SetType(IOSRechargeWnd.RechargeType type)
    {
        _type = type;
        _InitData();
        _BindItem();
    }

    private void _InitData()
    {
        _itemDataList.Clear();

        List<DBRecharegeData> list = new List<DBRecharegeData>();

        if (DBManager.GetDBRecharge().TryGetMoneyList(ref list))
        {
            for (int i = 0; i < list.Count; ++i)
            {
                var title = GameApp.GetLocalization().GetText("UILocal", list[i].localID);
                var price = list[i].RMB;
                var recharge = list[i];
                
                var data = new IOSRechargeItemData((int)recharge.Index, price.ToString(), recharge.Diamond.ToString(), recharge.plus.ToString(), title, recharge.Icon);
                _itemDataList.Add(data);
            }
        }
    }

    /// <summary>
    /// Sends one pipe-separated string in this order: server id, server name, user id, role id,
    /// role name, item index. For item index 3 the string ends in "|3".
    /// </summary>
    private void _RequestBuy(IOSRechargeItemData data)
    {
        string serverId = LoginWnd.Instance.selectedServer.ToString();
        string serverName = DBManager.GetDBServer().GetServerNameByServerType((uint)LoginWnd.Instance.selectedServer);
        string userId = GameApp.Instance().UserID.ToString();
        string roleId = GameApp.GetMainRole().UserID.ToString();
        string roleName = GameApp.GetMainRole().PlayerName.ToString();
        string itemID = data.Index.ToString();


        String RechargeStr = serverId + "|" + serverName + "|" + userId + "|" + roleId + "|" + roleName + "|" + itemID;
        GameApp.GetMobAndroidMgr().Recharge(RechargeStr);
    }
    #endregion

    public delegate void ObjDelegate(GameObject go);
}
