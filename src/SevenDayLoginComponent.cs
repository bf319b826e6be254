/*
 * Drives the seven-day login panel. Init caches the grid, the hidden row template and the labels,
 * and SetData sets the activity type. SetVisible(true) attaches handlers to RoleSevenDayLogin
 * events once, then creates or updates one SevenDayLoginTemplate per configured day, read from
 * DBSenveDaynew and keyed by day in _dic. Those events later close the waiting window and either
 * show an error notice, show the reward window for the claimed day, or refresh every row's button.
 * Init must run before SetVisible, because row creation clones the cached template into the cached
 * grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class SevenDayLoginComponent : MonoBehaviour
{
    public delegate void UintDeleGate(uint data);
    public UintDeleGate OnClick;
    /// <summary>
    /// Holds 0 or 1 and records whether the three event handlers are attached, so repeated show or
    /// hide calls never attach them twice or detach them when none are attached.
    /// </summary>
    private int _regCount;
    private UIGrid _grid;
    private GameObject _itemPrefareObj;
    private UILabel _descLabel;
    private UILabel _timeLabel;
    private UILabel _timeCaption;
    private UILabel _moneyLabe;
    private UILabel _moneyCaptionL;
    private UILabel _moenyCaptionR;
    private UISprite _moneySprite;
    private GameObject _goRank;        
    private GameObject _goReward;
    private SevenDayLoginTemplate _rankPopWnd;
    /// <summary>
    /// Day number to row; it lets a later _Bind update existing rows instead of adding duplicates.
    /// </summary>
    private Dictionary<uint, SevenDayLoginTemplate> _dic = new Dictionary<uint, SevenDayLoginTemplate>();
    private int _type;
    #region 初始化  
    public void Init()
    {
        _grid = transform.Find("Anchor-Center/Panel/Grid").GetComponent<UIGrid>();
        _itemPrefareObj = transform.Find("Template").gameObject;
        // Kept inactive so the template itself never appears as a row.
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();     
        _moneyLabe = transform.Find("Anchor-Center/Banner/Text/MoneyLabel").GetComponent<UILabel>();
        _moneyCaptionL = transform.Find("Anchor-Center/Banner/Text/MoneyCaptionL").GetComponent<UILabel>();
        _moenyCaptionR = transform.Find("Anchor-Center/Banner/Text/MoneyCaptionR").GetComponent<UILabel>();
        _moneySprite = transform.Find("Anchor-Center/Banner/Text/MoneySprite").GetComponent<UISprite>();
    }
    #endregion  
    #region 界面绑定部分  
    private void _Bind()
    {
        _BindItem();
    }

    public void RegDelegate()
    {
        RoleSevenDayLogin.Instance().OnError += _CallBack;
        RoleSevenDayLogin.Instance().OnSuccess += _ShowSuccessMessage;
        RoleSevenDayLogin.Instance().OnChanged += _OnChanged;
    }

    public void RemoveDelegate()
    {
        RoleSevenDayLogin.Instance().OnError -= _CallBack;
        RoleSevenDayLogin.Instance().OnSuccess -= _ShowSuccessMessage;
        RoleSevenDayLogin.Instance().OnChanged -= _OnChanged;
    }

    private void _BindItem()
    {
        // The template is active only while rows are cloned, so the clones start active, and it is
        // hidden again afterwards.
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);
        var data = new DB7DayLoginData();
        DBSenveDaynew.Instance().GetData(ref data);
        foreach (var itemData in data.Dic.Values)
        {
            _AddItem(itemData);
        }
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        _SetText();
    }

    private void _Reflesh()
    {
        foreach (var item in _dic.Values)
        {
            item.Reflesh();
        }
    }

    private void _SetText()
    {
        var data = DBActivitiesBaseData.Instance().GetActInfoByActType(_type);
        // The description comes from the activity info for _type, so SetData must have been called
        // before the panel is shown.
        _descLabel.text = data.actDesc;
    }

    private void _AddItem(DB7DayLoginItemData data)
    {
        if (!_dic.ContainsKey((uint)data.Day))
        {
            var go = NGUITools.AddChild(_grid.gameObject, _itemPrefareObj);
            // The day is zero-padded to eight digits, so day 3 becomes 00000003 and the row names
            // sort in the same order as the day numbers.
            go.name = data.Day.ToString("D8");
            var template = go.GetComponent<SevenDayLoginTemplate>();
            template.Init();
            template.SetData(_type, data);
            template.OnClick = _OnClick;
            _grid.Reposition();
            _dic[(uint)data.Day] = template;
        }
        // Runs for new and existing rows alike, so a newly created row receives SetData twice and
        // an existing row is refreshed with the latest table data.
        _dic[(uint)data.Day].SetData(_type, data);
    }

    private void _CloseWaitingWnd()
    {
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    /// <summary>
    /// Any status change refreshes every row's button, whichever day changed.
    /// </summary>
    void _OnChanged(byte day)
    {
        _Reflesh();
    }

    void _CallBack(uint status)
    {
        _CloseWaitingWnd();
        string content = string.Empty;
        // Each result code picks a localized notice; unknown codes fall back to the same text as
        // notreceived.
        switch (status)
        {
            case (uint)gsp_sevendaylogin_result_code_enum.sevendaylogin_error_notreceived:
                content = GameApp.GetLocalization().GetText("UILocal", "50525");
                break;
            case (uint)gsp_sevendaylogin_result_code_enum.sevendaylogin_error_recharged:
                content = GameApp.GetLocalization().GetText("UILocal", "50526");
                break;
            case (uint)gsp_sevendaylogin_result_code_enum.sevendaylogin_error_id:
                content = GameApp.GetLocalization().GetText("UILocal", "50527");
                break;
            case (uint)gsp_sevendaylogin_result_code_enum.sevendaylogin_error_closed:
                content = GameApp.GetLocalization().GetText("UILocal", "50226");
                break;
            case (uint)gsp_sevendaylogin_result_code_enum.sevendaylogin_error_deplete:
                content = GameApp.GetLocalization().GetText("UILocal", "50209");
                break;
            case (uint)gsp_sevendaylogin_result_code_enum.sevendaylogin_error_full:
                content = GameApp.GetLocalization().GetText("UILocal", "50210");
                break;
            default:
                content = GameApp.GetLocalization().GetText("UILocal", "50525");
                break;
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(content, true, null);
    }

    private void _ShowSuccessMessage(byte key)
    {
        _CloseWaitingWnd();
        var data = new DB7DayLoginItemData();
        // The reward window opens only if the claimed day is found in the table. The waiting
        // window is closed either way.
        if (DBSenveDaynew.Instance().TryGetData(key, ref data))
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
            string title = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(title, data.Awards, ActiveRewardWnd.WinStyle.Blue);    
        }       
    }

    private void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }
    #endregion  
    #region 接口部分  
    public void SetVisible(bool isVisible)
    {
        // Showing attaches handlers only when none are attached. Hiding detaches them but leaves
        // the rows in place.
        if (isVisible && _regCount == 0)
        {
            RegDelegate();
            _regCount++;
        }
        else if (!isVisible)
        {
            if (_regCount == 1)
            {
                RemoveDelegate();
                _regCount--;
            }
        }
        if (isVisible)
        {
            // Each show rebinds the rows from the table; existing rows are updated, not
            // duplicated.
            _Bind();
        }
    }

    public void SetData(int type)
    {
        _type = type;
    }

    private void _TestResult()
    {
        RoleSevenDayLogin.Instance().SetData(1, 2);
        RoleSevenDayLogin.Instance().SetData(2, 1);
        RoleSevenDayLogin.Instance().SetData(3, 0);       
    }
    #endregion  
}
