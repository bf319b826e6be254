/*
 * Shows a grid of limited-package offers built from the package config list and reacts to purchase
 * results sent through the role-side package manager. Init caches the grid, the description label
 * and the hidden item prefab; Start then clones one row template per config entry and stores it in
 * _dic by package id. SetVisible subscribes to the manager's callback, change and success events
 * once while visible, and unsubscribes on hide. Each time the panel becomes visible it reloads the
 * description text. Row clicks are forwarded through OnClick, and row reward-view requests open
 * the reward window.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitedEditionBoxComponent : MonoBehaviour
{
    public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
    public UIDelegate.VoidDelegate DeleShowForIconClose;
    public UIDelegate.VoidDelegate DeleOpenRecharge;
    public delegate void UintDelegate(uint id);
    public UintDelegate OnClick;

    /// <summary>
    /// Counts active subscriptions; SetVisible keeps it at 0 or 1 so repeated show calls never add
    /// the same handlers twice.
    /// </summary>
    private int _regCount;
    private UIGrid _grid;

    private GameObject _itemPrefareObj;

    /// <summary>
    /// Maps package id to its cloned row; _OnChanged walks it to redraw every row. A duplicate id
    /// in the config replaces the entry, so the older clone stays in the grid but is no longer
    /// refreshed.
    /// </summary>
    private Dictionary<uint,LimitedEditionBoxTemplate> _dic = new Dictionary<uint,LimitedEditionBoxTemplate>();

    private UILabel _descLabel;

    public void Init()
    {
        _grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _itemPrefareObj = transform.Find("Anchor-Center/LimitedEditionBoxTemplate").gameObject;
        // The prefab stays hidden so only its clones appear in the grid; _AddItem activates each
        // clone.
        NGUITools.SetActive(_itemPrefareObj,false);
        AddReference();
    }

    void Start()
    {
        // _Bind uses _grid and _itemPrefareObj, which only Init sets, so Init must have run before
        // Unity calls Start.
        _Bind();
    }

    public void RegDelegate()
    {
        RoleLimitPackageConfManager.Instance().OnCallBack += _CallBack;
        RoleLimitPackageConfManager.Instance().OnChanged += _OnChanged;
        RoleLimitPackageConfManager.Instance().OnSuccess += _ShowSuccessMessage;
    }

    public void RemoveDelegate()
    {
        RoleLimitPackageConfManager.Instance().OnCallBack -= _CallBack;
        RoleLimitPackageConfManager.Instance().OnChanged -= _OnChanged;
        RoleLimitPackageConfManager.Instance().OnSuccess -= _ShowSuccessMessage;
    }

    void _CloseWaitingWnd()
    {
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsOpen())
        {
            waitingWnd.CloseWnd();
        }
    }

    void _OnClick(uint id)
    {
        if (null != OnClick)
        {
            OnClick(id);
        }
    }

    void _OnChanged(uint num)
    {
        // The count passed in is ignored; every row redraws because each template rereads the
        // allowed and bought counts from the managers.
        foreach (var item in _dic.Values)
        {
            item.Reflesh();
        }
    }
    void _ShowSuccessMessage(uint type)
    {
        _CloseWaitingWnd();
        string message = GameApp.GetLocalization().GetText("UILocal", "50268");  //领取了奖励
        DBLimitPackageBodyConf awardData = new DBLimitPackageBodyConf();
        // The reward window opens only when the package id from the event is found in the config
        // list; otherwise just the waiting window closes.
        if (_TryGetRewards(type, ref awardData))
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd");
            ActiveRewardWnd.Instance.Show(message,awardData.AwardList, ActiveRewardWnd.WinStyle.Red);
        }
    }

    bool _TryGetRewards(uint type, ref DBLimitPackageBodyConf awardData)
    {
        // Linear search over a fresh copy of the config list; the first entry whose id equals type
        // wins. Example: with ids 1, 2, 3 and type 3, the match is found at i = 2.
        List<DBLimitPackageBodyConf> packageConfs = new List<DBLimitPackageBodyConf>();
        DBLimitPackageConfManager.Instance().TryGetList(ref packageConfs);
        for (int i = 0; i < packageConfs.Count; i++)
        {
            DBLimitPackageBodyConf packageConf = packageConfs[i];
            if (packageConf.id == type)
            {
                awardData = packageConf;
                return true;
            }
        }
        return false;
    }

    void _hideWhenIconShow()
    {
        if (null != DeleHiddenForIconOpen)
        {
            DeleHiddenForIconOpen();       
        }
    }

    void _showWhenIconHidden()
    {
        if (null != DeleShowForIconClose)
        {
           DeleShowForIconClose();
        }
    }

    void _CloseWin()
    {
        if (null != DeleOpenRecharge)
        {
            DeleOpenRecharge();
        }
    }

    /// <summary>
    /// Handles the server status for a buy request. One status opens the recharge window with the
    /// three visibility delegates as its callbacks; every other status, including unknown ones
    /// through default, picks a localized message key.
    /// </summary>
    void _CallBack(uint status)
    {
        _CloseWaitingWnd();
        string message = string.Empty;
        switch (status)
        {
            case 11:
                GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
                break;
            case 107:
                message = GameApp.GetLocalization().GetText("UILocal", "50204");//此礼包不存在
                break;
            case 108:
                message = GameApp.GetLocalization().GetText("UILocal", "50205");//等级不够
                break;
            case 109:
                message = GameApp.GetLocalization().GetText("UILocal", "50206");//vip等级不够
                break;
            case 110:
                message = GameApp.GetLocalization().GetText("UILocal", "50207");//没有在时间内
                break;
            case 98:
                message = GameApp.GetLocalization().GetText("UILocal", "50208");//次数已满
                break;
            case 111:
                message = GameApp.GetLocalization().GetText("UILocal", "50209");//需要周卡用户
                break;
            case 112:
                message = GameApp.GetLocalization().GetText("UILocal", "50210");//需要月卡用户
                break;
            case 113:
                message = GameApp.GetLocalization().GetText("UILocal", "50211");
                break;
            case 251:
                message = GameApp.GetLocalization().GetText("UILocal", "50523");//需要迷你周卡用户
                break;
            default:
                message = GameApp.GetLocalization().GetText("UILocal", "50212");//购买礼包失败
                break;
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(message, true, null);
    }

    void _Bind()
    {
        List<DBLimitPackageBodyConf> packageConfs = new List<DBLimitPackageBodyConf>();
        DBLimitPackageConfManager.Instance().TryGetList(ref packageConfs);
        for (int i = 0; i < packageConfs.Count; i++)
        {
            _AddItem(packageConfs[i]);
        }
    }

    void _AddItem(DBLimitPackageBodyConf data)
    {
        // Each row is a clone parented to the grid. Init must run before SetData, because
        // SetData's redraw uses the labels that Init looks up.
        GameObject child = NGUITools.AddChild(_grid.gameObject, _itemPrefareObj);
        LimitedEditionBoxTemplate template = child.GetComponent<LimitedEditionBoxTemplate>();
        template.Init();
        template.OnShow = _ViewInfo;
        template.OnClick = _OnClick;
        NGUITools.SetActive(template.gameObject, true);
        // The grid is repositioned after every add, so with n config entries the layout runs n
        // times.
        _grid.Reposition();
        _dic[data.id] = template;
        _dic[data.id].SetData(data);
    }


    void _ViewInfo(DBLimitPackageBodyConf data)
    {
        _ShowMessage(data);
    }

    /// <summary>
    /// Opens the reward window over the shopping mall window and shows the package's looked-up name
    /// and award list through ShowWithNoMusic rather than Show.
    /// </summary>
    public void _ShowMessage(DBLimitPackageBodyConf data)
    {
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ShoppingMallWnd");
        string name = DBLimitPackageConfManager.Instance().GetItemName(data.id);
        ActiveRewardWnd.Instance.ShowWithNoMusic(name, data.AwardList, ActiveRewardWnd.WinStyle.Red);
    }

    void AddReference()
    {

    }

    void _SetText()
    {
        // The description comes from the activity base data for the limited-package activity type.
        DBActivitiesBaseData.ActInfo info = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_LIMIT_PACKAGE);
        _descLabel.text = info.actDesc;
    }

    public void SetVisible(bool isVisible)
    {
        // Only a 0→1 change on show and a 1→0 change on hide alter subscriptions. A second show,
        // or a hide while already hidden, leaves them as they are.
        if (isVisible && 0 == _regCount)
        {
            RegDelegate();
            _regCount++;
        }
        else if (!isVisible && 1 == _regCount)
        {
            RemoveDelegate();
            _regCount--;
        }

        if (isVisible)
        {
            _SetText();
        }
    }
}
