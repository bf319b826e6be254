/*
 * Drives the feat reward panel. It builds one FeatTemplateControl per reward-table row under a
 * grid, shows only tiers whose level is reached, tracks a single selected item, and sends claim
 * requests to the net manager. Replies arrive as events on RoleFeatRewardData and
 * SFeatRankInfoManager, which SetVisible subscribes on show and unsubscribes on hide. The handlers
 * close the waiting window, refresh claimed state and pop notices. Init must run before
 * SetVisible(true), because the handlers and the selection code use the UI references and the item
 * list that Init fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class FeatProcessComponent : MonoBehaviour
{
    public delegate void ObjDelegate(GameObject go);

    public delegate void BoolDelegate(bool isActive);

    public ObjDelegate OnRankClick;

    public ObjDelegate OnShopClick;

    /// <summary>
    /// Receives whether the item just tapped can be claimed, raised from _OnItemSelected.
    /// </summary>
    public BoolDelegate ItemSelected;

    /// <summary>
    /// Receives whether the current selection can be claimed, pushed every frame from Update and
    /// after each selection change.
    /// </summary>
    public BoolDelegate ButtonStatusChanged;

    public BoolDelegate TabTagStatusChanged;

    /// <summary>
    /// Rewards the role can claim now, filled by _AddItem. It runs parallel to
    /// FeatTemplateControlli, so the same index means the same reward in both lists. _OnItemObtain
    /// removes one pair at a time, and _OnItemAllObtain clears both.
    /// </summary>
    public List<DBFeatRewardData> RewardDatali = new List<DBFeatRewardData>();

    public List<FeatTemplateControl> FeatTemplateControlli = new List<FeatTemplateControl>();

    /// <summary>
    /// Holds 0 or 1 and counts how often the handlers are subscribed. Repeated SetVisible(true)
    /// calls therefore never add duplicate subscriptions, and SetVisible(false) only unsubscribes
    /// after a subscribe.
    /// </summary>
    private int _regCount;

    private ButtonGroup mBtnGroup;

    /// <summary>
    /// Panel position and clip range captured once by _SavePos. _SetView always offsets from these,
    /// so scrolling to a row is absolute rather than cumulative.
    /// </summary>
    private Vector3 _startPos = new Vector3(0f, 0f, 0f);

    private Vector4 _startRange = new Vector4(0f, 0f, 0f, 0f);

    private UILabel _featNumLabel;

    private UILabel _feadLevelLabel;

    private UILabel _teamLabel;

    private UISprite _featSprite;

    private UIDraggablePanel _mDrag;

    private UIGrid _grid;

    /// <summary>
    /// Hidden child used as the template that _AddItem clones once per reward row.
    /// </summary>
    private GameObject _itemPrefareObj;

    private bool _isInited;

    /// <summary>
    /// The one highlighted item, or null when none is selected. _TrySetSelectItem only picks a new
    /// one while this is null.
    /// </summary>
    private FeatTemplateControl _selectItem;

    /// <summary>
    /// Item whose claim animation is playing. _OnItemObtain sets it and _OnPlayAnimiFinished clears
    /// it.
    /// </summary>
    private FeatTemplateControl _rotatingItem;

    /// <summary>
    /// Every created item in reward-table order. _TryGetSelected and _SetView rely on these
    /// indexes.
    /// </summary>
    private List<FeatTemplateControl> _list = new List<FeatTemplateControl>();

    private GameObject _rankBtn;

    private GameObject _shopBtn;

    private GameObject _ableTag;

    /// <summary>
    /// On show, this subscribes, restores the selection, refreshes the rank-button tag and the
    /// claim button, and may pop the rank reward. On hide, it only unsubscribes.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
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
            _InitSelected();
            _SetEnableTag();
            UpdateBtnGroup();
            _PopRankReward();
        }
        // When nothing is claimable and the max map ID is at least 8, the parent window greys its
        // claim-all button, the same check _initData makes.
        if (isVisible && RewardDatali.Count == 0 && LevelData.Instance().GetMaxMapID() >= 8)
        {
            Debuger.Log("&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&GetMaxMapIDGetMaxMapIDGetMaxMapID");
            MonstersInfoWnd.Instance.setAllGetButtonGrey();
        }
    }

    /// <summary>
    /// The rank reward counts as claimable only when MaxLevelID is above 500401 and the rank
    /// manager reports it as obtainable.
    /// </summary>
    private bool _IsEnableRankReward()
    {
        if (LevelData.Instance().MaxLevelID <= 500401)
        {
            return false;
        }
        return SFeatRankInfoManager.Instance().IsEnabledGot();
    }

    /// <summary>
    /// The popup listing the reward opens before the claim is sent, so the player sees it while the
    /// request is pending.
    /// </summary>
    private void _PopRankReward()
    {
        Debuger.Log("_PopRankReward:");
        if (_IsEnableRankReward())
        {
            Debuger.Log("_IsEnableRankReward:");
            _ShowSuccessMessage();
            _RequestGetRankReward();
        }
    }

    public void _RequestGetRankReward()
    {
        // A request is sent only when no waiting window is open, which keeps one request in
        // flight. _OnRewardError closes the window when OnGotReward fires.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqDrawFeatRankRewardYesterday();
        }
    }

    private void _ShowSuccessMessage()
    {
        DBFeatChartRewardData data = new DBFeatChartRewardData();
        // The reward row is looked up by the current rank and then by its reward rule. If no row
        // matches the rank, no popup opens.
        if (DBManager.GetDBFeatChartReward().TryGetDataOnRank((int)SFeatRankInfoManager.Instance().Rank, ref data))
        {
            Debuger.Log("Rank:" + SFeatRankInfoManager.Instance().Rank);
            Debuger.Log("RewardRuleID:" + data.RewardRuleID);
            DBRewardRuleData rewardData = new DBRewardRuleData();
            DBManager.GetDBRewardRule().TryGetData(data.RewardRuleID, ref rewardData);
            GameApp.GetUIManager().OpenWnd("PopRewardWnd", "MonstersInfoWnd", true, true, eUILayer.MaxLayer);
            string titlestr = GameApp.GetLocalization().GetText("UILocal", "50496");
            string infostr = GameApp.GetLocalization().GetText("UILocal", "50497");
            // The localized text is a format string that receives the rank as its first argument.
            infostr = string.Format(infostr, SFeatRankInfoManager.Instance().Rank);
            PopRewardWnd.Instance.Show(titlestr, infostr, rewardData.ruleList);
        }
    }

    private void _CloseWaitingWnd()
    {
        WaitingWnd waitingWnd = (WaitingWnd)GameApp.GetUIManager().GetWnd("WaitingWnd");
        if (waitingWnd.IsOpen())
        {
            waitingWnd.CloseWnd();
        }
    }

    /// <summary>
    /// Pushes the claim-button state every frame, so listeners see IsEnableGet changes that raise
    /// no event.
    /// </summary>
    private void Update()
    {
        UpdateBtnGroup();
    }

    /// <summary>
    /// Sends a claim for the selected item without opening a waiting window; with no selection
    /// nothing is sent. _ReqeustGet is the variant that opens the window first.
    /// </summary>
    public void RequestGet()
    {
        Debuger.Log("RequestGet:_type:");
        if (_selectItem != null)
        {
            GameApp.GetNetManager().SendReqGetFeatRewardItem(_selectItem.Data.ID);
        }
    }

    /// <summary>
    /// With nothing claimable a notice pops and no request is sent. Otherwise the waiting window
    /// opens, and the reply comes through onKeyGetEvent into _OnItemAllObtain.
    /// </summary>
    public void RequestAllGetReat()
    {
        if (RewardDatali.Count == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("29256", true, null);
        }
        else
        {
            _OpenWatingWnd();
            Debuger.Log("RequestAllGetReatRequestAllGetReatRequestAllGetReatRequestAllGetReatRequestAllGetReat");
            GameApp.GetNetManager().SendGetAllFeatReward();
        }
    }

    public void Init()
    {
        Debuger.Log("FeatProcessComponent:Init");
        // These child paths are fixed. If a child is missing, Find returns null and the
        // GetComponent call throws a NullReferenceException.
        _grid = base.transform.Find("ItemPanel/ItemList").GetComponent<UIGrid>();
        _mDrag = base.transform.Find("ItemPanel").GetComponent<UIDraggablePanel>();
        _featNumLabel = base.transform.Find("FeatInfo/LabelGroup/FeatNum/Label").GetComponent<UILabel>();
        _feadLevelLabel = base.transform.Find("FeatInfo/LabelGroup/Level/Label").GetComponent<UILabel>();
        _teamLabel = base.transform.Find("FeatInfo/LabelGroup/Team/Label").GetComponent<UILabel>();
        _featSprite = base.transform.Find("FeatInfo/LabelGroup/FeatNum/FeatSprite").GetComponent<UISprite>();
        _rankBtn = base.transform.Find("FeatInfo/RankBtn").gameObject;
        _shopBtn = base.transform.Find("FeatInfo/ShopBtn").gameObject;
        _ableTag = _rankBtn.transform.Find("NotifyLabel").gameObject;
        UIEventListener.Get(_rankBtn).onClick = _RankOnClick;
        UIEventListener.Get(_shopBtn).onClick = _ShopOnClick;
        // The template is looked up and hidden only once, so it never appears as a list entry
        // itself.
        if (null == _itemPrefareObj)
        {
            _itemPrefareObj = base.transform.Find("FeatItemTemplate").gameObject;
            NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        }
        // _SavePos must come before _initData, because _initData reaches _SetView through
        // _InitSelected, and _SetView offsets from the saved start values.
        _SavePos();
        _initData();
        _SetText();
        _isInited = true;
    }

    /// <summary>
    /// Each += here has a matching -= in RemoveDelegate. Calling either one directly bypasses the
    /// _regCount guard in SetVisible.
    /// </summary>
    public void RegDelegate()
    {
        Debuger.Log("RegDelegate");
        RoleFeatRewardData.Instance().OnInited += _OnFeatRewardInited;
        RoleFeatRewardData.Instance().OnItemObtain += _OnItemObtain;
        RoleFeatRewardData.Instance().OnErrorDelegate += _OnError;
        SFeatRankInfoManager.Instance().OnChartChanged += _SetCharLevel;
        SFeatRankInfoManager.Instance().OnCurrRankChanged += _SetTeamLevel;
        RoleFeatRewardData.Instance().OnFeatRewardChanged += _SetFeatNum;
        SFeatRankInfoManager.Instance().OnGotReward += _OnRewardError;
        RoleFeatRewardData.Instance().onKeyGetEvent += _OnItemAllObtain;
    }

    public void RemoveDelegate()
    {
        RoleFeatRewardData.Instance().OnInited -= _OnFeatRewardInited;
        RoleFeatRewardData.Instance().OnItemObtain -= _OnItemObtain;
        RoleFeatRewardData.Instance().OnErrorDelegate -= _OnError;
        SFeatRankInfoManager.Instance().OnChartChanged -= _SetCharLevel;
        SFeatRankInfoManager.Instance().OnCurrRankChanged -= _SetTeamLevel;
        RoleFeatRewardData.Instance().OnFeatRewardChanged -= _SetFeatNum;
        SFeatRankInfoManager.Instance().OnGotReward -= _OnRewardError;
        RoleFeatRewardData.Instance().onKeyGetEvent -= _OnItemAllObtain;
    }

    /// <summary>
    /// Handler for OnGotReward; it only closes the waiting window opened by _RequestGetRankReward.
    /// </summary>
    private void _OnRewardError(ushort data)
    {
        _CloseWaitingWnd();
        Debuger.Log("_OnError:" + data);
    }

    private void _RankOnClick(GameObject go)
    {
        Debuger.Log("_RankOnClick");
        // MonstersInfoWnd is hidden before the rank window opens on top of it. _ShopOnClick does
        // the same for the shop window.
        if (GameApp.GetUIManager().GetWnd("MonstersInfoWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MonstersInfoWnd").SetActive(false);
        }
        GameApp.GetUIManager().OpenWnd("FeatRankWnd", true, true, eUILayer.MaxLayer);
    }

    private void _ShopOnClick(GameObject go)
    {
        Debuger.Log("_ShopOnClick");
        if (GameApp.GetUIManager().GetWnd("MonstersInfoWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MonstersInfoWnd").SetActive(false);
        }
        GameApp.GetUIManager().OpenWnd("FeatShopWnd", true, true, eUILayer.MaxLayer);
    }

    /// <summary>
    /// Fills the labels with current values. The same setters are also subscribed as event
    /// handlers, so the labels update later without calling this again.
    /// </summary>
    private void _SetText()
    {
        _SetFeatNum(RoleFeatRewardData.Instance().GetFeatReward());
        _SetTeamLevel(SFeatRankInfoManager.Instance().CurrRank);
        _SetCharLevel(SFeatRankInfoManager.Instance().CharID);
    }

    private void _SetFeatNum(uint featNum)
    {
        _featNumLabel.text = featNum.ToString();
        _SetFeatIconPos();
    }

    private void _SetTeamLevel(uint rank)
    {
        _teamLabel.text = rank.ToString();
    }

    private void _SetCharLevel(ushort charID)
    {
        // A charID of 0 falls back to chart row 1 for the level name. If a lookup fails, the label
        // keeps its old text.
        if (charID == 0)
        {
            DBFeatChartRewardGroupData data = new DBFeatChartRewardGroupData();
            if (DBManager.GetDBFeatChartReward().TryGetData(1, ref data))
            {
                string index = data.NameID.ToString();
                string localText = GameApp.GetLocalization().GetText("UILocal", index);
                _feadLevelLabel.text = localText;
            }
        }
        else
        {
            DBFeatChartRewardGroupData data = new DBFeatChartRewardGroupData();
            if (DBManager.GetDBFeatChartReward().TryGetData(charID, ref data))
            {
                string index = data.NameID.ToString();
                string localText = GameApp.GetLocalization().GetText("UILocal", index);
                _feadLevelLabel.text = localText;
            }
        }
        _SetEnableTag();
    }

    public bool IsInited()
    {
        return _isInited;
    }

    /// <summary>
    /// Places the feat icon just right of the number label. Example: relativeSize.x 3 and scale 20
    /// give a half width of 30, so with the label at x 0 and an icon scale of 16, the icon moves to
    /// x 0 + 31 + 16 = 47.
    /// </summary>
    private void _SetFeatIconPos()
    {
        float halfLabelWidth = _featNumLabel.relativeSize.x * _featNumLabel.transform.localScale.x / 2f;
        _featSprite.transform.localPosition = new Vector3(_featNumLabel.transform.localPosition.x + (halfLabelWidth + 1f) + _featSprite.transform.localScale.x, _featSprite.transform.localPosition.y, _featSprite.transform.localPosition.z);
    }

    private void _initData()
    {
        // Both claimable lists are cleared first, so a second call rebuilds them from the table
        // rather than appending duplicates.
        RewardDatali.Clear();
        FeatTemplateControlli.Clear();
        // The template is active only while clones are made, then hidden again.
        NGUITools.SetActive(_itemPrefareObj.gameObject, true);
        List<DBFeatRewardData> datali = new List<DBFeatRewardData>();
        DBManager.GetDBFeatReward().TryList(ref datali);
        for (int i = 0; i < datali.Count; i++)
        {
            _AddItem(datali[i]);
        }
        NGUITools.SetActive(_itemPrefareObj.gameObject, false);
        // Order matters: tiers not yet reached are hidden, a selection is chosen among the items,
        // and then the click handlers are set by claimed state.
        _CheckVisible();
        _InitSelected();
        _SetGoted();
        _SetEnableTag();
        if (RewardDatali.Count == 0 && LevelData.Instance().GetMaxMapID() >= 8)
        {
            Debuger.Log("&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&GetMaxMapIDGetMaxMapIDGetMaxMapID");
            MonstersInfoWnd.Instance.setAllGetButtonGrey();
        }
    }

    /// <summary>
    /// Returns the index of the first unclaimed item in table order. When every item is claimed or
    /// the list is empty, it returns false with index 0.
    /// </summary>
    private bool _TryGetSelected(out int index)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (!_list[i].IsGot())
            {
                index = i;
                return true;
            }
        }
        index = 0;
        return false;
    }

    /// <summary>
    /// Example: with items claimed as [yes, no, no], index 1 is the first unclaimed. If its level
    /// is reached it is selected; otherwise index 0, the last claimed tier, is selected instead. At
    /// index 0 the item is selected either way.
    /// </summary>
    private void _TrySetSelectItem()
    {
        if (_selectItem == null)
        {
            int selectIndex = 0;
            if (_TryGetSelected(out selectIndex))
            {
                if (_list[selectIndex].IsLevelArrived())
                {
                    _selectItem = _list[selectIndex];
                }
                else if (selectIndex > 0)
                {
                    _selectItem = _list[selectIndex - 1];
                    selectIndex--;
                }
                else
                {
                    _selectItem = _list[selectIndex];
                }
                // Scrolls the panel so the chosen item's row is at the top of the view.
                _SetView(selectIndex);
            }
        }
    }

    private void _OpenWatingWnd()
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            WaitingWnd waitingWnd = (WaitingWnd)GameApp.GetUIManager().GetWnd("WaitingWnd");
            // bSpecial is set on the window before it opens. The per-item and claim-all requests
            // use this helper, while the rank request opens the window without the flag.
            waitingWnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    private void _CloseWatingWnd()
    {
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
    }

    private void _TrySetEnable(bool active)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].IsEnableGet())
            {
                UIEventListener.Get(_list[i].gameObject).onClick = _OnItemSelected;
            }
            else
            {
                UIEventListener.Get(_list[i].gameObject).onClick = null;
            }
        }
    }

    /// <summary>
    /// Called from many paths. Because _TrySetSelectItem only chooses when nothing is selected, an
    /// existing selection is kept and re-highlighted, and the claim-button state is refreshed
    /// either way.
    /// </summary>
    private void _InitSelected()
    {
        _TrySetSelectItem();
        if (_selectItem != null)
        {
            _selectItem.SetSelected(true);
        }
        UpdateBtnGroup();
    }

    private void _SetGetButtonEnabled(bool active)
    {
        // When mBtnGroup is null, nothing happens; the first button of the group is the claim
        // button that gets enabled or disabled.
        if (mBtnGroup != null)
        {
            if (active)
            {
                mBtnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                mBtnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }
        }
    }

    /// <summary>
    /// Claimed items lose their click handler and unclaimed items get _OnItemSelected, so only
    /// unclaimed tiers can be selected by tapping.
    /// </summary>
    private void _SetGoted()
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].IsGot())
            {
                UIEventListener.Get(_list[i].gameObject).onClick = null;
            }
            else
            {
                UIEventListener.Get(_list[i].gameObject).onClick = _OnItemSelected;
            }
        }
        _SetEnableTag();
    }

    private void _AddItem(DBFeatRewardData data)
    {
        GameObject gridObject = _grid.gameObject;
        GameObject itemObject = NGUITools.AddChild(gridObject, _itemPrefareObj);
        // The object name is the ID zero-padded to three digits, for example ID 7 becomes "007".
        itemObject.name = data.ID.ToString("D3");
        FeatTemplateControl featItem = itemObject.GetComponent<FeatTemplateControl>();
        featItem.gameObject.SetActive(true);
        featItem.Init();
        featItem.SetData(data);
        UIEventListener.Get(itemObject).onClick = _OnItemSelected;
        // The item is set up while active, then matched to the grid's active state.
        featItem.gameObject.SetActive(gridObject.activeSelf);
        featItem.OnAnimiFinished = _OnPlayAnimiFinished;
        featItem.OnClick = _ClickPreview;
        _list.Add(featItem);
        _grid.Reposition();
        // A reward is claimable when the feat total reaches FeatNeed, the reward is not already
        // recorded for the role, and the main role's level reaches PlayerLevel.
        if (RoleFeatRewardData.Instance().GetFeatReward() >= data.FeatNeed && !RoleFeatRewardData.Instance().IsExists(data.ID) && GameApp.GetMainRole().Level >= data.PlayerLevel)
        {
            RewardDatali.Add(data);
            FeatTemplateControlli.Add(featItem);
        }
    }

    private void _ClickPreview(uint cardID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        // The preview shows the card by ID and is given MonstersInfoWnd as the window to return
        // to.
        PreviewWnd previewWnd = (PreviewWnd)((BaseWnd)GameApp.GetUIManager().GetWnd("PreviewWnd"));
        previewWnd.PreviewDBInit((int)cardID, false);
        previewWnd.InitWndStr("MonstersInfoWnd", "MonstersInfoWnd", "MonstersInfoWnd");
    }

    /// <summary>
    /// Moves the highlight from the old item to the tapped one and reports its claimability.
    /// _InitSelected then keeps this non-null selection and only refreshes the button state.
    /// </summary>
    private void _OnItemSelected(GameObject go)
    {
        Debuger.Log("_OnItemSelected:");
        if (_selectItem != null)
        {
            _selectItem.SetSelected(false);
        }
        _selectItem = go.GetComponent<FeatTemplateControl>();
        _selectItem.SetSelected(true);
        if (ItemSelected != null)
        {
            ItemSelected(_selectItem.IsEnableGet());
        }
        _InitSelected();
    }

    /// <summary>
    /// Codes 1 to 4 each map to a localized message; any other code pops a notice with an empty
    /// message.
    /// </summary>
    private void _OnError(ushort data)
    {
        Debuger.Log("_OnError:" + data);
        _CloseWatingWnd();
        string message = string.Empty;
        if (data == 1)
        {
            message = GameApp.GetLocalization().GetText("UILocal", "50095");
        }
        else if (data == 2)
        {
            message = GameApp.GetLocalization().GetText("UILocal", "50096");
        }
        else if (data == 3)
        {
            message = GameApp.GetLocalization().GetText("UILocal", "50097");
        }
        else if (data == 4)
        {
            message = GameApp.GetLocalization().GetText("UILocal", "50110");
            Debuger.Log(message);
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(message, true, null);
    }

    private void UpdateBtnGroup()
    {
        bool isActive = false;
        // Nothing is computed unless a listener is attached. With no selection, the state reported
        // is false.
        if (ButtonStatusChanged != null)
        {
            if (_selectItem == null)
            {
                isActive = false;
            }
            else
            {
                isActive = _selectItem.IsEnableGet();
            }
            ButtonStatusChanged(isActive);
        }
    }

    /// <summary>
    /// Opens the waiting window before sending, and _OnItemObtain closes it when the reply arrives.
    /// With no selection, nothing happens.
    /// </summary>
    private void _ReqeustGet(GameObject go)
    {
        if (_selectItem != null)
        {
            _OpenWatingWnd();
            GameApp.GetNetManager().SendReqGetFeatRewardItem(_selectItem.Data.ID);
            Debuger.Log("SendReqGetFeatRewardItem:" + _selectItem.Data.ID);
        }
    }

    private void _OnFeatRewardChanged(uint featrewardid)
    {
    }

    /// <summary>
    /// Reloads each item's row by its ID, and items whose row is not found keep their old data.
    /// Then visibility, selection and click wiring are refreshed in the same order as _initData.
    /// </summary>
    private void _OnFeatRewardInited()
    {
        DBFeatRewardData data = new DBFeatRewardData();
        for (int i = 0; i < _list.Count; i++)
        {
            if (DBManager.GetDBFeatReward().TryGetData(_list[i].Data.ID, ref data))
            {
                _list[i].SetData(data);
            }
        }
        _CheckVisible();
        _InitSelected();
        _SetGoted();
    }

    /// <summary>
    /// The selected item is the one animated. _OnPlayAnimiFinished later clears it from the
    /// selection when the animation ends.
    /// </summary>
    private void _OnItemObtain(ushort id)
    {
        _CloseWatingWnd();
        if (_selectItem != null)
        {
            _rotatingItem = _selectItem;
            _selectItem.StartRotation();
        }
        _SetGoted();
        DBFeatRewardData data = new DBFeatRewardData();
        if (DBManager.GetDBFeatReward().TryGetData(id, ref data))
        {
            string itemName = _TryGetItemName(id);
            string localText = GameApp.GetLocalization().GetText("UILocal", "50098");
            // The localized format receives the item name and the reward amount. An ID not held by
            // any item gives an empty name.
            localText = string.Format(localText, itemName, data.Num);
            GameApp.GetUIManager().PopNotifyMessageWnd(localText, true, null);
        }
        // 999 marks "not found", and the loop keeps the last match. The same index is removed from
        // both lists so they stay aligned.
        int removeIndex = 999;
        for (int i = 0; i < RewardDatali.Count; i++)
        {
            if (RewardDatali[i].ID == id)
            {
                removeIndex = i;
            }
        }
        if (removeIndex != 999)
        {
            RewardDatali.RemoveAt(removeIndex);
            FeatTemplateControlli.RemoveAt(removeIndex);
        }
    }

    /// <summary>
    /// Merges the claimable rewards by type into one list for the result window. Example: two
    /// entries of a non-card type with Param1 0 and Num 100 and 50 become one entry with paramList
    /// [150]. Entries with a nonzero Param1 store [Param1, Num] and add the Num to paramList[1]
    /// when Param1 matches.
    /// </summary>
    public void _OnItemAllObtain()
    {
        _CloseWatingWnd();
        MonstersInfoWnd.Instance.setAllGetButtonGrey();
        MonstersInfoWnd.Instance._OnFeatAbaleGot(active: false);
        List<DBRewardRuleItemData> mergedRewards = new List<DBRewardRuleItemData>();
        foreach (DBFeatRewardData data in RewardDatali)
        {
            bool isMerged = false;
            foreach (DBRewardRuleItemData item in mergedRewards)
            {
                if (_isCardOrChip(data.RewardType))
                {
                    if (item.type == data.RewardType && item.paramList[0] == data.Param1)
                    {
                        item.paramList[1] = item.paramList[1] + data.Num;
                        isMerged = true;
                        break;
                    }
                }
                else if (item.type == data.RewardType && (data.Param1 == 0 || item.paramList[0] == data.Param1))
                {
                    if (data.Param1 == 0)
                    {
                        item.paramList[0] = item.paramList[0] + data.Num;
                    }
                    else
                    {
                        item.paramList[1] = item.paramList[1] + data.Num;
                    }
                    isMerged = true;
                    break;
                }
            }
            if (!isMerged)
            {
                DBRewardRuleItemData dBRewardRuleItemData = new DBRewardRuleItemData();
                dBRewardRuleItemData.type = (byte)data.RewardType;
                if (data.Param1 == 0)
                {
                    dBRewardRuleItemData.paramList.Add((int)data.Num);
                }
                else
                {
                    dBRewardRuleItemData.paramList.Add((int)data.Param1);
                    dBRewardRuleItemData.paramList.Add((int)data.Num);
                }
                mergedRewards.Add(dBRewardRuleItemData);
            }
        }
        // Each claimed item updates the role's card and chip counts and is shown as claimed. Both
        // lists are cleared only after the window opens, so the merge above sees every reward.
        foreach (FeatTemplateControl featTemplateControli in FeatTemplateControlli)
        {
            RoleFeatRewardData.Instance()._SetChipCardNum(featTemplateControli.Data.ID);
            featTemplateControli.SetGot();
        }
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "FeatRewardWnd", true, true, eUILayer.MaxLayer);
        ActiveRewardWnd.Instance.Show(string.Empty, mergedRewards, ActiveRewardWnd.WinStyle.Blue);
        RewardDatali.Clear();
        FeatTemplateControlli.Clear();
    }

    /// <summary>
    /// Types that _OnItemAllObtain merges only when Param1 matches, summing into paramList[1].
    /// </summary>
    private bool _isCardOrChip(int rewardtype)
    {
        return rewardtype == 10 || rewardtype == 6 || rewardtype == 9;
    }

    private void _OnPlayAnimiFinished()
    {
        // Called after the claim animation; clearing the selection lets _CheckVisible pick the
        // next unclaimed tier, unless another item was selected meanwhile.
        _rotatingItem.Reflesh();
        _rotatingItem.SetSelected(false);
        if (_selectItem == _rotatingItem)
        {
            _selectItem = null;
        }
        _rotatingItem = null;
        _CheckVisible();
    }

    /// <summary>
    /// Returns an empty string when no item has the ID.
    /// </summary>
    private string _TryGetItemName(ushort id)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].Data.ID == id)
            {
                return _list[i].GetRewardName();
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Items show only once their level is reached. Selection is then re-run, and the grid is laid
    /// out again after the active states change.
    /// </summary>
    private void _CheckVisible()
    {
        for (int i = 0; i < _list.Count; i++)
        {
            NGUITools.SetActive(_list[i].gameObject, _list[i].IsLevelArrived());
        }
        _InitSelected();
        if (_grid != null)
        {
            _grid.Reposition();
        }
    }

    private void _Focus(int index)
    {
        Debuger.Log("_Focus:" + index);
    }

    private void _SetEnableTag()
    {
        // The tag on the rank button is hidden in every case, whatever IsEnabledGot returns.
        _ = SFeatRankInfoManager.Instance().IsEnabledGot();
        NGUITools.SetActive(_ableTag, false);
    }

    /// <summary>
    /// Example: index 5 with maxPerLine 2 gives row 2. The panel moves up by 2 × cellHeight while
    /// the clip center moves down by the same amount, so the window stays put and the content
    /// scrolls. A maxPerLine of 0 is treated as one item per row.
    /// </summary>
    private void _SetView(int index)
    {
        int perLine = ((_grid.maxPerLine == 0) ? 1 : _grid.maxPerLine);
        int row = index / perLine;
        _mDrag.panel.transform.localPosition = _startPos + new Vector3(0f, (float)row * _grid.cellHeight, 0f);
        _mDrag.panel.clipRange = _startRange + new Vector4(0f, 0f - (float)row * _grid.cellHeight, 0f, 0f);
    }

    /// <summary>
    /// Captured once from Init, before any _SetView call shifts the panel.
    /// </summary>
    private void _SavePos()
    {
        _startPos = _mDrag.panel.transform.localPosition;
        _startRange = _mDrag.panel.clipRange;
    }
}
