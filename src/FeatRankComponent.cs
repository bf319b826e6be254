/*
 * Shows the feat ranking list and the player's own rank, rebuilding one row per entry from
 * SFeatRankInfoManager whenever that manager reports fresh data. Reflesh runs Init once to find
 * the child widgets, and Init must come before SetVisible(true), because showing the rank uses
 * those widgets. SetVisible subscribes to the manager's events when shown and unsubscribes when
 * hidden. ReqeustList opens a waiting window and sends a request; the manager's OnInited event
 * runs _initData, which closes that window and rebuilds the rows. Rank and claim state go out to
 * listeners through OnTypeChange and OnChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FeatRankComponent : MonoBehaviour
{
    /// <summary>
    /// Rows currently in the grid, in the same order as the manager's list; _initData discards and
    /// rebuilds them all.
    /// </summary>
    private List<FeatRankItemTemplate> _list = new List<FeatRankItemTemplate>();

    /// <summary>
    /// Subscription counter kept at 0 or 1, so repeated SetVisible calls with the same value
    /// neither subscribe twice nor remove handlers that were never added.
    /// </summary>
    private int _regCount;
    private bool _isInited;

    private UILabel _rankLabel;
    private GameObject _noRacord;
    private GameObject _haveRecord;

    private UIGrid _grid;
    private UIDraggablePanel _panel;
    private GameObject _itemPrefareObj;

    /// <summary>
    /// Row whose player ReqeustPlayerInfo opens; null only while the list is empty.
    /// </summary>
    private FeatRankItemTemplate _selectItem;
    public UILabel WinTitleLabel;
    private UILabel _conditionLabel;
    private int _type;
    /// <summary>
    /// OnTypeChange receives the manager's RankFlag after every rebuild of the list.
    /// </summary>
    public delegate void ByteDelegate(byte type);
    public ByteDelegate OnTypeChange;
    public delegate void UIntDelegate(UInt32 data);
    /// <summary>
    /// OnChanged receives 1 when IsEnabledGot is true and 0 otherwise, each time a rank is shown.
    /// </summary>
    public UIntDelegate OnChanged;

    /// <summary>
    /// 排行榜开启、关闭
    /// </summary>
    /// <param name="isVisible"></param>
    public void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            // Shows the manager's cached rank at once, before any new data arrives.
            _SetRank(SFeatRankInfoManager.Instance().CurrRank);
        }

        if (isVisible && _regCount == 0)
        {
            RegDelegate();
            ++_regCount;
        }
        else if (!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            --_regCount;
        }
    }

    public void Init()
    {
        _grid = transform.Find("Panel/MainGrid").GetComponent<UIGrid>();
        _panel = transform.Find("Panel").GetComponent<UIDraggablePanel>();
        _itemPrefareObj = transform.Find("Template").gameObject;
        _haveRecord = transform.Find("FeatInfo/HaveRank").gameObject;
        _noRacord = transform.Find("FeatInfo/NoRank").gameObject;
        _rankLabel = transform.Find("FeatInfo/HaveRank/RankLabel").GetComponent <UILabel>();
        _conditionLabel = transform.Find("FeatInfo/HaveRank/Label").GetComponent<UILabel>();
        _initData();
        _SetWinTitle();
        _SetConditionText();
    }

    /// <summary>
    /// 绑定委托
    /// </summary>
    public void RegDelegate()
    {
        SFeatRankInfoManager.Instance().OnInited += _initData;
        SFeatRankInfoManager.Instance().OnCurrRankChanged += _OnRankChanged;
        SFeatRankInfoManager.Instance().OnChartChanged += _SetCharLevel;
    }

    /// <summary>
    /// 向服务器请求数据
    /// </summary>
    public void ReqeustList(byte type)
    {
        // Sends only while no waiting window is open, so a second call during a pending request is
        // dropped; _initData closes the window when the answer arrives.
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().SendReqGetFeatRank(type);
        }
    }

    public void ReqeustList()
    {
        // Asks for the other board: a RankFlag of 0 requests type 1, and any other value requests
        // type 0.
        if (SFeatRankInfoManager.Instance().RankFlag == 0)
        {
            ReqeustList(1);
        }
        else
        {
            ReqeustList(0);
        }
    }

    private void _OnRankChanged(uint rank)
    {
        _SetRank(rank);
    }

    /// <summary>
    /// 移除委托
    /// </summary>
    public void RemoveDelegate()
    {
        SFeatRankInfoManager.Instance().OnInited -= _initData;
        SFeatRankInfoManager.Instance().OnCurrRankChanged -= _OnRankChanged;
        SFeatRankInfoManager.Instance().OnChartChanged -= _SetCharLevel;
    }

    /// <summary>
    /// 打开人物面板
    /// </summary>
    public void ReqeustPlayerInfo()
    {
        Debuger.Log("ReqeustPlayerInfo");
        // Nothing to open while no row is selected, for example when the list is empty.
        if (_selectItem == null)
        {
            return;
        }

        bool isSelf = GameApp.GetMainRole().UserID == _selectItem.Data.userID;

        // Hides the ranking window, then opens the character window for the selected row's user,
        // flagged as self when the IDs match.
        GameApp.GetUIManager().GetWnd("FeatRankWnd").SetActive(false);
        GameApp.GetUIManager().OpenWnd("CharInfoWnd", "FeatRankWnd", true, true, eUILayer.MaxLayer);
        UICharInfo.Instance.Init(isSelf, _selectItem.Data.userID, _selectItem.Data.userName, 0, "FeatRankWnd");
    }

    private void _CloseWaitingWnd()
    {
        var waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsOpen())
        {
            waitingWnd.CloseWnd();
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void _initData()
    {
        // Closes the waiting window opened by ReqeustList, because this method is the handler for
        // the manager's OnInited answer.
        _CloseWaitingWnd();
        _Reposition();
        int selectIndex = -1;
        _selectItem = null;
        // Destroys the old rows from last to first, then clears the list, so each index in _list
        // matches the same index in tipData below.
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }

        _list.Clear();
        var tipData = new List<SFeatRankInfo>();
        SFeatRankInfoManager.Instance().TryList(ref tipData);

        // The template stays active while it is being cloned so the clones start active, and it is
        // deactivated afterwards so it never shows in the grid.
        NGUITools.SetActive(_itemPrefareObj, true);

        // _AddItem selects the first row while nothing is selected. The first entry therefore
        // stays selected unless the player's own entry is found; that entry then takes the
        // selection, and selectIndex records its index for scrolling.
        for (int i = 0; i < tipData.Count; i++)
        {
            //移动到本人
            _AddItem(tipData[i]);
            if (tipData[i].userID == GameApp.GetMainRole().UserID)
            {
                selectIndex = i;
                if (_selectItem)
                {
                    _selectItem.SetSelected(false);
                }
                // _list[i] is the row just added for tipData[i], since both lists start empty and
                // grow together.
                _selectItem = _list[i];
                _selectItem.SetSelected(true);
            }
        }
        NGUITools.SetActive(_itemPrefareObj, false);

        _SetRank((UInt16)SFeatRankInfoManager.Instance().CurrRank);
        _SetButtonText();
        // Scrolls to the player's own row, or to the top when that row is absent.
        _SetPos(selectIndex);
    }

    private void _SetPos(int index)
    {
        // A -1 from _initData means the player's own entry was not found, so the view stays at the
        // first row.
        if (index < 0)
        {
            index = 0;
        }
        // An empty grid has nothing to focus on.
        if (_grid.transform.childCount > 0)
        {
            _Focus(index);
        }
    }

//自动聚焦的方法
    private void _Focus(int index)
    {
        //设置图片位置
        var panelPos = _panel.panel.transform.localPosition;

        // Moves the panel up by index rows while moving its clip centre down by the same amount,
        // which scrolls the view. Example: cellHeight 80 and index 4 raise the panel y by 320 and
        // lower the clip y by 320. The offsets add to the current position, which _initData resets
        // through _Reposition first.
        var panelClip = _panel.panel.clipRange;
        _panel.panel.transform.localPosition = panelPos + new Vector3(0, (_grid.cellHeight) * index, 0);
        _panel.panel.clipRange = panelClip + new Vector4(0, -(index) * _grid.cellHeight, 0, 0);
        return;
    }

    private void _Reposition()
    {
        // Puts the draggable panel back at its start and lays out the grid before the rows are
        // rebuilt.
        _panel.ResetPosition();
        _grid.Reposition();
    }

    private void _SetButtonText()
    {
        if (OnTypeChange != null)
        {
            OnTypeChange(SFeatRankInfoManager.Instance().RankFlag);
        }
    }

    private void _SetRank(UInt32 rank)
    {
        // A rank of 0 means no record: the NoRank group shows and HaveRank hides, although the
        // label still receives "0".
        NGUITools.SetActive(_haveRecord.gameObject, rank != 0);
        NGUITools.SetActive(_noRacord.gameObject, rank == 0);
        // Every rank update also re-sends the claim state through OnChanged.
        _SetEnableTag();
        _rankLabel.text = rank.ToString();
    }

    /// <summary>
    /// 列表中选中了item
    /// </summary>
    /// <param name="go"></param>
    private void _OnItemSelected(GameObject go)
    {
        Debuger.Log("_OnItemSelected:");
        // Clears the highlight on the previous row before highlighting the clicked one.
        if (_selectItem)
        {
            _selectItem.SetSelected(false);
        }
        _selectItem = go.GetComponent<FeatRankItemTemplate>();
        _selectItem.SetSelected(true);
    }

    private void _SetWinTitle()
    {
        // Cleared first, so the title stays empty if the lookup in _SetCharLevel fails.
        WinTitleLabel.text = string.Empty;
        _SetCharLevel(SFeatRankInfoManager.Instance().CharID);
    }

    private void _SetCharLevel(ushort charID)
    {
        // A chart ID of 0 falls back to reward group 1. When a lookup fails, the title keeps its
        // previous text.
        if (charID == 0)
        {
            var dd = new DBFeatChartRewardGroupData();
            if (DBManager.GetDBFeatChartReward().TryGetData(1, ref dd))
            {
                var key = dd.NameID.ToString();
                var txt = GameApp.GetLocalization().GetText("UILocal", key);
                WinTitleLabel.text = txt;
            }
        }
        else
        {
            var dd = new DBFeatChartRewardGroupData();
            if (DBManager.GetDBFeatChartReward().TryGetData(charID, ref dd))
            {
                var key = dd.NameID.ToString();
                var txt = GameApp.GetLocalization().GetText("UILocal", key);
                WinTitleLabel.text = txt;
            }
        }
    }

    private void _SetConditionText()
    {
        Debuger.Log("_SetConditionText0:" + SFeatRankInfoManager.Instance().CharID);
        var title = string.Empty;
        var condition = string.Empty;
        var tips = string.Empty;
        // Only the condition text is used; the title and tips are discarded, and the label stays
        // unchanged if the lookup fails.
        if (DBManager.GetDBFeatChartReward().TryGetBordTitle(SFeatRankInfoManager.Instance().CharID, ref title, ref condition, ref tips))
        {
            _conditionLabel.text = condition;
        }
    }

    /// <summary>
    /// 设置按钮亮灭
    /// </summary>
    private void _SetEnableTag()
    {
        var enable = SFeatRankInfoManager.Instance().IsEnabledGot();
        if (OnChanged != null)
        {
            OnChanged((uint)(enable == true ? 1 : 0));
        }
    }

    private void _AddItem(SFeatRankInfo data)
    {
        var container = _grid.gameObject;
        var itemObj = NGUITools.AddChild(container, _itemPrefareObj);
        // Names the row after featRank padded with zeros to 24 digits, e.g. 12 becomes 22 zeros
        // followed by "12", so ordering the names as text matches numeric order.
        itemObj.name = data.featRank.ToString("D24");
        var tempComponet = itemObj.GetComponent<FeatRankItemTemplate>();
        // Activated before Init so the child lookups run on an active object, then set to match
        // the grid's own active state.
        tempComponet.gameObject.SetActive(true);
        tempComponet.Init();
        tempComponet.SetData(data);
        UIEventListener.Get(itemObj).onClick = _OnItemSelected;
        tempComponet.gameObject.SetActive(container.activeSelf);
        _list.Add(tempComponet);
        if (_selectItem == null)
        {
            _selectItem = tempComponet;
            _selectItem.SetSelected(true);
        }
        // Lays the grid out again after each added row.
        _grid.Reposition();
    }

    /// <summary>
    /// 界面刷新
    /// </summary>
    public void Reflesh()
    {
        // Init runs on the first call only; later calls do nothing.
        if (!_isInited)
        {
            Init();
            _isInited = true;
        }
    }
}
