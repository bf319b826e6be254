/*
 * Shows the daily login rewards. It builds one DailySignInItemTemplate row per DBLoginAward entry,
 * and a row's claim button sends a request for that day. SetVisible is the entry point: the first
 * show subscribes to the DBLoginAward and RoleDailySignInData events, a hide unsubscribes, and
 * each show rebinds the rows, resets the scroll panel and scrolls to the first claimable day. A
 * claim opens WaitingWnd and sends ReqDoActLoginAward. The update or data-changed event that
 * follows closes that window, then either rebinds the rows or shows the reward popup. Init must
 * run before SetVisible so the row template and the panel are found.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日登入
/// </summary>
public class DailySignInComponent : MonoBehaviour
{
    public delegate void UintDelegate(uint id);

    public UintDelegate OnClick;

    public UILabel lblMonthRewardTitle;
    public UILabel lblSignTips;
    public GameObject cardPreviewRoot;
    public UIGrid dailyRewardSet;
    public UIDraggablePanel DPanel;

    GameObject goDailyRewardItemPrefab;
    ZuDuiGetPet cardPreview;
    FocusOnTarget _focusOnTarget;
    int currentMonthRewardCardId = 0;

    /// <summary>
    /// A subscription counter that SetVisible keeps at 0 or 1, so the handlers are added at most
    /// once and removed only if they were added.
    /// </summary>
    int _regCount = 0;
    public UIDraggablePanel _dPanel;         // 拖拽panel

    /// <summary>
    /// The scroll panel's position and clip for day index 0; _Focus offsets both by whole cell
    /// heights.
    /// </summary>
    Vector3 _startPos = new Vector3(0, -4.5f, 0);
    Vector4 _startClip = new Vector4(0, 4.9f, 541, 475);


    List<DailySignInItemTemplate> _list = new List<DailySignInItemTemplate>(); 


    void Start()
    {        
        AttachUICamera();
    }

    public void Init()
    {
        AddReference();
        AddEventListener();
    }

    private void AddReference()
    {
        // Guarded so that repeated Init calls do not look up and hide the template again.
        if (null == goDailyRewardItemPrefab)
        {
            goDailyRewardItemPrefab = transform.Find("DailySingInItemTemplateN").gameObject;
            _dPanel = transform.Find("Anchor-Center/SignInRewardPanel").GetComponent<UIDraggablePanel>();
            NGUITools.SetActive(goDailyRewardItemPrefab, false);
        }
    }

    public void RegDelegate()
    {
        DBLoginAward.Instance().OnUpdate += _Bind;
        RoleDailySignInData.Instance().OnUpdate += _Bind;
        RoleDailySignInData.Instance().OnDataChanged += _PopShow;
    }

    public void RemoveDelegate()
    {
        DBLoginAward.Instance().OnUpdate -= _Bind;
        RoleDailySignInData.Instance().OnUpdate -= _Bind;
        RoleDailySignInData.Instance().OnDataChanged -= _PopShow;
    }
    public void LoadDailyRewardInfo()
    {
        // The template is active only while cloning, so the new rows start active.
        NGUITools.SetActive(goDailyRewardItemPrefab, true);

        List<DBLoginAwardData> dList = new List<DBLoginAwardData>();
        DBLoginAward.Instance().GetDataList(ref dList);
        for (int i = 0; i < dList.Count; ++i)
        {
            var data = new RoleDailySignInRewardData();
            data.DayID = (ushort)dList[i].day;
            data.AwardData = dList[i];
            data.Reward = dList[i].ruleList;
            _AddItem(data);
        }

        NGUITools.SetActive(goDailyRewardItemPrefab, false);
    }

    void _CloseWaitingWnd()
    {
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    void _GetReward(ushort day)
    {
        Debuger.Log("_GetReward:" + day);
        var _day = (int)day;
        // The checks run in order: already claimed, then not yet reachable, then send. Each
        // refusal shows a tip and returns without a request.
        if (_isGot(_day))
        {
            var _str = GameApp.GetLocalization().GetText("UILocal", "50171");
            GameApp.GetUIManager().PopTouchTipsWnd(null, _str, string.Empty, "3");
            return;
        }

        // Here the check passes day - 1, so e.g. day 3 is allowed once LoginTime is at least 2.
        if (!_isTimeEnable(day - 1))
        {
            var _str = GameApp.GetLocalization().GetText("UILocal", "50172");
            GameApp.GetUIManager().PopTouchTipsWnd(null, _str, string.Empty, "3");
            return;
        }

        // The open WaitingWnd acts as an in-flight flag: while it is open, further clicks send
        // nothing until _Bind or _PopShow closes it.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            // The day is narrowed to a byte for the request.
            GameApp.GetNetManager().ReqDoActLoginAward((byte)day);
        }
    }

    bool _isGot(int dayID)
    {
        // Days are 1-based in the rows and 0-based in the claimed-reward lookup, e.g. day 1 checks
        // index 0.
        return RoleDailySignInData.Instance().IsGotReward((ushort)(dayID - 1));
    }

    bool _isTimeEnable(int deltaDay)
    {
        return (long)RoleDailySignInData.Instance().LoginTime >= deltaDay;
    }

    void _PopShow(uint index)
    {
        _CloseWaitingWnd();
        int _index = (int)index;
        // The reward window is opened first; its content is filled only when index falls inside
        // the config list.
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
        List<DBLoginAwardData> dList = new List<DBLoginAwardData>();
        DBLoginAward.Instance().GetDataList(ref dList);
        if (dList.Count > (long)index)
        {
            // 获得特别奖励
            var title = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(
                title, dList[_index].ruleList, ActiveRewardWnd.WinStyle.Blue);

        }
    }

    void _Bind()
    {
        _CloseWaitingWnd();
        // The first bind builds the rows and stops there; later binds reuse the existing rows and
        // only push fresh data to them.
        if (_list.Count == 0)
        {
            LoadDailyRewardInfo();
            return;
        }

        List<DBLoginAwardData> dList = new List<DBLoginAwardData>();
        DBLoginAward.Instance().GetDataList(ref dList);
        // Rows and config entries are paired by position, so dList needs at least as many entries
        // as _list.
        for (int i = 0; i < _list.Count; ++i)
        {
            var data = new RoleDailySignInRewardData();
            data.DayID = (ushort)dList[i].day;
            data.AwardData = dList[i];
            data.Reward = dList[i].ruleList;
            _list[i].SetData(data);
        }
    }

    /// <summary>
    /// 显示已领取过的奖励显示
    /// </summary>
    void _ShowGotMessage()
    {
        _CloseWaitingWnd();
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);

        List<DBLoginAwardData> dList = new List<DBLoginAwardData>();
        DBLoginAward.Instance().GetDataList(ref dList);
        if (dList.Count > 0)
        {
            // 获得首次登入
            var title = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(title, dList[0].ruleList, ActiveRewardWnd.WinStyle.Blue);
        }

    }


    void _AddItem(RoleDailySignInRewardData data)
    {
        GameObject go = NGUITools.AddChild(dailyRewardSet.gameObject, goDailyRewardItemPrefab);
        // The name is the day padded to two digits, e.g. day 5 becomes "05".
        go.name = data.DayID.ToString("D2");
        var item = go.GetComponent<DailySignInItemTemplate>();
        item.Init();
        item.SetData(data);
        // Claim clicks come back to _GetReward with the day; icon clicks go out through OnClick.
        item.OnBuy = _GetReward;
        item.OnIconClick = _OnClick;
        dailyRewardSet.Reposition();
        _list.Add(item);
    }

    void _OnClick(uint id)
    {
        if (OnClick != null)
            OnClick(id);
    }

    void AttachUICamera()
    {
        SetUICameraForAnchor("Anchor-Center");
    }

    void AddEventListener()
    {
    }

    void SetUICameraForAnchor(string anchorObjectName)
    {
        Transform anchorTransform = transform.Find(anchorObjectName);

        if (null != anchorTransform)
        {
            UIAnchor uiAnchor = anchorTransform.GetComponent<UIAnchor>();
            if (null != uiAnchor)
            {
                // The anchor needs the UI camera to place itself; a missing anchor object or
                // component leaves things unchanged.
                uiAnchor.uiCamera = GameApp.GetUIManager().GetUICamera();
            }
        }
    }

    void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }

    public void SetVisible(bool isVisible)
    {
        // A first show subscribes and a hide after it unsubscribes; repeating the same value does
        // not change the subscriptions.
        if (isVisible && _regCount == 0)
        {
            RegDelegate();
            _regCount++;
        }
        else if (!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            _regCount--;
        }

        if (isVisible)
        {
            // Binding comes first so the grid lays out the current rows, and focusing comes last
            // so its offset is applied after the panel reset.
            _Bind();
            _Reposition();
            _TryFocus();
        }
    }

    void _TryFocus()
    {
        if(_dPanel == null)
            return;
        if(_dPanel.panel == null)
            return;
        // Focuses the first row whose button is claimable; if none is, the panel stays at its
        // reset position.
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].IsEnable())
            {
                _Focus(i);
                return;
            }
        }
    }

    void _Focus(int index)
    {
        if (_list.Count == 0)
            return;
        // Only indices 0 to Count - 2 move the panel; the last row returns without scrolling.
        if (index < 0 || index >= _list.Count - 1)
            return;
        // The panel moves up by index cells while the clip centre moves down by the same amount.
        // E.g. with cellHeight 100 and index 2, y becomes 195.5 and the clip y becomes -195.1.
        _dPanel.transform.localPosition = _startPos + new Vector3(0, dailyRewardSet.cellHeight * index, 0);
        _dPanel.panel.clipRange = _startClip + new Vector4(0, 0 - index * dailyRewardSet.cellHeight, 0, 0);
    }

    

    void _Destroy()
    {
        for(int i = _list.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }
        _list.Clear();
    }

    void _Reposition()
    {
        // Runs only when the scroll panel and its UIPanel were found.
        if (_dPanel != null && _dPanel.panel != null)
        {
            dailyRewardSet.Reposition();
            _dPanel.ResetPosition();
        }
    }
}
