/*
 * Shows the level-up rewards in pages of three, claims the selected one, and refreshes after the
 * claim result comes back. Init finds the child widgets and sets the starting page;
 * SetVisible(true) subscribes once to the success and error events of RoleLevelUpReward and
 * rebuilds the page. _Bind rebuilds the grid for _currGroup: an entry with exactly three awards
 * uses the item template, and any other entry uses the card template. Each entry also sets one of
 * the three progress bars. A claim request opens WaitingWnd, and the success or error callback
 * closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUPRewardComp : MonoBehaviour

{
    List<LevelUpRewardTemp> _list = new List<LevelUpRewardTemp>();
    List<LevelUpCardRewardTemp> _cardlst = new List<LevelUpCardRewardTemp>();
    /// <summary>
    /// Counts the event subscriptions (0 or 1), so repeated SetVisible calls never subscribe or
    /// unsubscribe twice.
    /// </summary>
    int _regCount = 0;
    /// <summary>
    /// Zero-based page index; each page holds three rewards.
    /// </summary>
    int _currGroup = 0;
    List<LevelUpRewardItemProcess> _processList = new List<LevelUpRewardItemProcess>();
    LevelUpRewardTemp _selectedItem = null;
    LevelUpCardRewardTemp _iCardObj = null;
    public UIDelegate.BoolDelegate OnButtonStateChanged = null;
    GameObject _itemPrefab = null;
    GameObject _cardPrefab = null;
    UIGrid _grid = null;
    GameObject _leftBtn = null;
    GameObject _rightBtn = null;
    /// <summary>
    /// The process bars must be collected before any _Bind, because _Bind reads _processList by
    /// index; the page is chosen here but only drawn when SetVisible(true) calls _Bind.
    /// </summary>
    public void Init()
    {
        _grid = this.transform.Find("Panel/Grid").GetComponent<UIGrid>();
        _itemPrefab = this.transform.Find("ItemTemplate").gameObject;
        NGUITools.SetActive(_itemPrefab, false);
        _cardPrefab = this.transform.Find("CardTemplate").gameObject;
        NGUITools.SetActive(_cardPrefab, false);
        _leftBtn = this.transform.Find("LeftButton").gameObject;
        _rightBtn = this.transform.Find("RightButton").gameObject;
        UIEventListener.Get(_leftBtn).onClick = _LeftBtnOnClick;
        UIEventListener.Get(_rightBtn).onClick = _RightBtnOnClick;
        _InitProcessItems();
        _SetCurrGroup();
    }

    /// <summary>
    /// Does nothing until _SetItemSelected has stored an entry; _Destroy clears that selection on
    /// every rebuild.
    /// </summary>
    public void Request()
    {
        if (_selectedItem == null) { return; }

        _RequestGetReward();
    }

    void _RequestGetReward()
    {
        // While WaitingWnd is open, a claim is already in flight, so a second click sends nothing;
        // the window stays open until _OnSuccess or _OnError closes it.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            byte id = (byte)_selectedItem.Data.Level;
            GameApp.GetNetManager().SendReqDoActLevelAward(id);
        }
    }


    public void SetVisible(bool isVisible)
    {
        if (isVisible && _regCount == 0)
        {
            ++_regCount;
            _RegDelegate();
        }
        else if (!isVisible && _regCount == 1)
        {
            --_regCount;
            _RemoveDelegate();
        }

        if (isVisible)
        { _Bind(); }
    }

    void _Reflesh()
    {
        for (int i = 0; i < _list.Count; ++i)
        {
            _list[i].Reflesh();
        }
    }

    /// <summary>
    /// The grid is rebuilt only when the page index is inside the group list; if the group lookup
    /// fails, the left button keeps its old state.
    /// </summary>
    void _Bind()
    {
        List<DBLevelGroupRewardData> grList = new List<DBLevelGroupRewardData>();
        if (DBManager.GetDBLevelReward().TryGetDBLevelGroupRewardData(ref grList, 3))
        {
            if (grList.Count > _currGroup)
            {
                _Destroy();
                DBLevelGroupRewardData gData = grList[_currGroup];
                // Each progress bar covers the levels after the previous reward's level up to this
                // reward's level, so prevLevel is carried forward through the loop.
                ushort prevLevel = gData.PrevLevel;
                for (int j = 0; j < gData.Data.Count; j++)
                {
                    int awardCount = gData.Data[j].Awards.Count;
                    if (awardCount == 3)
                    {
                        _AddItems(gData.Data[j]);
                    }
                    else
                    {
                        _AddCards(gData.Data[j]);
                    }
                    _processList[j].SetData(prevLevel, gData.Data[j]);
                    prevLevel = gData.Data[j].Level;
                }
            }
            _leftBtn.gameObject.SetActive(_currGroup > 0);
        }
        List<DBLevelRewardData> levelRewards = new List<DBLevelRewardData>();
        if (DBManager.GetDBLevelReward().TryGetList(ref levelRewards))
        {
            // With 7 rewards, (7 - 1) / 3 = 2, so pages are 0, 1 and 2, and the right button shows
            // only on pages 0 and 1.
            if (_currGroup < (levelRewards.Count - 1) / 3)
            {
                _rightBtn.gameObject.SetActive(true);
            }
            else
            {
                _rightBtn.gameObject.SetActive(false);
            }
        }
        _grid.Reposition();

    }

    bool _IsGotAll(List<DBLevelRewardData> levelRewards)
    {
        for (int i = 0; i < levelRewards.Count; ++i)
        {
            ushort key = levelRewards[i].Level;
            if (!RoleLevelUpReward.Instance().IsGot(key))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Copies one page of rewards into rList, using the 1-based bounds from _TryGetFromAndTo.
    /// Example: 7 rewards, group 1 gives start 4 and end 6, so it copies indices 3 to 5. An empty
    /// list, or one shorter than group * size, adds nothing and still returns true.
    /// </summary>
    bool _TryGetList(List<DBLevelRewardData> levelRewards, int group, ref List<DBLevelRewardData> rList)
    {
        int size = 3;
        if (levelRewards.Count == 0) { return true; }
        if (levelRewards.Count < group * size) { return true; }
        int start = 0;
        int end = 0;
        if (_TryGetFromAndTo(levelRewards.Count, group, size, out start, out end))
        { 
            //因为数组下标是从0开始的,start和end是从1开始的
            for (int i = start - 1; i < end; ++i)
            {
                DBLevelRewardData data = levelRewards[i];
                rList.Add(data);
            }
        }
        return true;
    }

    /// <summary>
    /// PreviewWnd is opened with LevelUpRewardWnd as the window to return to, then given the card
    /// to show.
    /// </summary>
    void _ClickPreview(uint cardID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", "LevelUpRewardWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd wnd =(GameApp.GetUIManager().GetWnd("PreviewWnd")) as PreviewWnd;
        wnd.PreviewDBInit((int)cardID, false);
        wnd.InitWndStr("LevelUpRewardWnd", "LevelUpRewardWnd", "LevelUpRewardWnd");
    }

    void _LeftBtnOnClick(GameObject go)
    {
        _currGroup--;
        if (_currGroup < 0) { _currGroup = 0; }
        _Bind();
    }
    /// <summary>
    /// Uses the same last-page test as _Bind, so the page never moves past the last one; _Bind runs
    /// even when the page did not change.
    /// </summary>
    void _RightBtnOnClick(GameObject go)
    {
        int newGroup = _currGroup + 1;
        List<DBLevelRewardData> levelRewards = new List<DBLevelRewardData>();
        if (DBManager.GetDBLevelReward().TryGetList(ref levelRewards))
        {
            if (_currGroup < (levelRewards.Count - 1) / 3)
            {
                _currGroup = newGroup;
            }
        }
        _Bind();
    }

    /// <summary>
    /// Jumps to the page of the first unclaimed reward; for example, if index 4 is the first
    /// unclaimed, the page is 4 / 3 = 1. If the list lookup fails, _currGroup keeps its value.
    /// </summary>
    void _SetCurrGroup()
    {
        List<DBLevelRewardData> levelRewards = new List<DBLevelRewardData>();
        if (DBManager.GetDBLevelReward().TryGetList(ref levelRewards))
        {
            for (int i = 0; i < levelRewards.Count; ++i)
            {
                ushort key = levelRewards[i].Level;
                if (!RoleLevelUpReward.Instance().IsGot(key))
                {
                    _currGroup = i / 3;
                    return;
                }
            }

            if (levelRewards.Count == 0)
            {
                _currGroup = 0;
            }
            else//如果全部领取完毕
            {
                _currGroup = (levelRewards.Count - 1) / 3;
            }

        }
    }

    /// <summary>
    /// Returns 1-based inclusive bounds, each clamped to total, and always returns true. Example:
    /// total 7, groupID 2, size 3 gives 7 and 9, and 9 is clamped to 7.
    /// </summary>
    bool _TryGetFromAndTo(int total, int groupID, int size, out int start, out int end)
    {
        int to = (groupID * size) + 1;
        int totalTo = (groupID + 1) * size;
        if (to > total)
        {
            to = total;
        }
        if (totalTo > total)
        {
            totalTo = total;
        }
        start = to;
        end = totalTo;
        return true;
    }


    void _ShowSuccessMessage(ushort key)
    {
        DBLevelRewardData data = new DBLevelRewardData();
        if (DBManager.GetDBLevelReward().TryGetData(key, ref data))
        {
            GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "LevelUpRewardWnd", true, true, eUILayer.MaxLayer);
            string msg = GameApp.GetLocalization().GetText("UILocal", "50268");
            ActiveRewardWnd.Instance.Show(msg, data.Awards, ActiveRewardWnd.WinStyle.Blue);
        }
    }

    /// <summary>
    /// Recomputes the page before rebinding, so claiming the last open reward of a page moves the
    /// view to the page that holds the next unclaimed one.
    /// </summary>
    void _OnSuccess(ushort key)
    {
        _CloseWaitingWnd();
        _ShowSuccessMessage(key);
        _SetCurrGroup();
        _Bind();
    }

    /// <summary>
    /// Known status codes map to their own localized messages; any other status falls back to a
    /// generic message.
    /// </summary>
    void _OnError(uint status)
    {
        _CloseWaitingWnd();
        Debuger.Log("_CallBack:" + status);
        string des = string.Empty;
        switch (status)
        {
            case 184:
                des = GameApp.GetLocalization().GetText("UILocal", "50467");
                break;
            case 185:
                des = GameApp.GetLocalization().GetText("UILocal", "50468");
                break;
            case 117:
                des = GameApp.GetLocalization().GetText("UILocal", "50469");
                break;
            default:
                des = GameApp.GetLocalization().GetText("UILocal", "50229");
                break;
        }
        
        GameApp.GetUIManager().PopNotifyMessageWnd(des);
    }

    void _CloseWaitingWnd()
    {
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsOpen())
        {
            wnd.CloseWnd();
        }
    }

    void _RegDelegate()
    {
        RoleLevelUpReward.Instance().OnSuccess += new UIDelegate.Uint16Delegate(_OnSuccess);
        RoleLevelUpReward.Instance().OnError += new UIDelegate.UintDelegate(_OnError);
    }

    /// <summary>
    /// Removing with a new delegate instance works because C# delegate equality compares the target
    /// object and the method.
    /// </summary>
    void _RemoveDelegate()
    {
        RoleLevelUpReward.Instance().OnSuccess -= new UIDelegate.Uint16Delegate(_OnSuccess);
        RoleLevelUpReward.Instance().OnError -= new UIDelegate.UintDelegate(_OnError);
    }

    void _SetItemSelected(GameObject go)
    {
        if (_selectedItem != null)
        {
        }
        _selectedItem = go.GetComponent<LevelUpRewardTemp>();
    }

    void _AddItems(DBLevelRewardData data)
    {
        GameObject rScrollView = NGUITools.AddChild(_grid.gameObject, _itemPrefab);
        LevelUpRewardTemp counter = rScrollView.GetComponent<LevelUpRewardTemp>();
        counter.gameObject.SetActive(true);
        counter.Init();
        // The name is the level padded to three digits, for example level 5 becomes "005".
        counter.name = data.Level.ToString("D3");

        counter.OnClick = _ClickPreview;
        counter.SetData(data);
        _list.Add(counter);
    }

    void _AddCards(DBLevelRewardData data)
    {
        GameObject rScrollView = NGUITools.AddChild(_grid.gameObject, _cardPrefab);
        LevelUpCardRewardTemp mCounter = rScrollView.GetComponent<LevelUpCardRewardTemp>();
        mCounter.gameObject.SetActive(true);
        mCounter.Init();
        mCounter.name = data.Level.ToString("D3");

        mCounter.OnClick = _ClickPreview;
        mCounter.SetData(data);
        _cardlst.Add(mCounter);
    }
    /// <summary>
    /// Removes all entries that the last _Bind made and drops the selection, which Request depends
    /// on.
    /// </summary>
    void _Destroy()
    {
        for (int i = _list.Count - 1; i >= 0; --i)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }
        _list.Clear();
        for (int i = _cardlst.Count - 1; i >= 0; --i)
        {
            NGUITools.Destroy(_cardlst[i].gameObject);
        }
        _cardlst.Clear();
        _selectedItem = null;
        if (_iCardObj != null)
        {
            NGUITools.Destroy(_iCardObj.gameObject);
        }
    }

    /// <summary>
    /// Expects children VIPExpBar/Group1 to Group3; these three bars are reused on every page.
    /// </summary>
    void _InitProcessItems()
    {
        for (int i = 1; i <= 3; ++i)
        {
            string loc = "VIPExpBar/Group" + i;
            LevelUpRewardItemProcess lip = this.transform.Find(loc).GetComponent<LevelUpRewardItemProcess>();
            lip.Init();
            _processList.Add(lip);
        }
    }
}
