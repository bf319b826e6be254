/*
 * Lists feat rewards read from the feat reward table, one FeatTemplateControl per row cloned from
 * a hidden template, and lets the player claim the selected one. Refresh runs Init once, which
 * builds the rows, shows only rows whose level is reached, selects the first unclaimed row and
 * sets click handlers. Position 0 of the shared button group sends a claim request for the
 * selection and opens the waiting window. The RoleFeatRewardData callbacks hooked by RegDelegate
 * close that window, refresh rows and, on success, animate the claimed row. TryList separately
 * works out whether any reward is claimable and tells UIBoxMonInfo.
 */
using UnityEngine;
using System.Collections.Generic;



public class UIPanelFeatReward : BaseUIPanel
{
    public static UIPanelFeatReward Instance=null;

    /// <summary>
    /// Raised on each item click with whether the clicked reward can be claimed.
    /// </summary>
    public delegate void BoolDelegate(bool isActive);
    public BoolDelegate ItemSelected;

	private ButtonGroup mBtnGroup = null;
    /// <summary>
    /// Static flag: 1 when some reward is claimable, otherwise 0; set by _TryList and _hasEnable.
    /// </summary>
    public static int EnableNum = 0;

    private UIGrid _grid=null;
    private GameObject _itemPrefareObj;
    private bool _isInited = false;
    private FeatTemplateControl _selectItem = null;
    /// <summary>
    /// Item whose claim animation is running; kept apart from _selectItem so the right row is
    /// refreshed when the animation ends, even if the selection changed.
    /// </summary>
    private FeatTemplateControl _rotatingItem = null;
	private bool mbRefreshBtnGroup = true;

    private UILabel _featRewardLabel;
    private UISprite _gotTag;
    private List<FeatTemplateControl> _list = new List<FeatTemplateControl>();

    public void TryList()
    {
        _TryList(RoleFeatRewardData.Instance().GetFeatReward());
    }

    private void _TryList(uint reward)
    {
        // _hasEnable already sets EnableNum to 1 on success; the 0 case is set only here.
        bool active = _hasEnable(reward);
        if (active)
        {
            EnableNum = 1;
        }
        else
        {
            EnableNum = 0;
        }
        UIBoxMonInfo.Instance.SetEnableChanged(active);
    }


    private bool _hasEnable(uint reward)
    {
         // A reward is claimable when its player level is reached, its feat need is at most the
         // current feat value and its ID is not yet obtained. At level 20 with feat value 150, an
         // unobtained row needing level 10 and feat 100 returns true; a failed table read returns
         // false.
         List<DBFeatRewardData> rewardList=new List<DBFeatRewardData>();
         if (DBManager.GetDBFeatReward().TryList(ref rewardList))
         {
             for (int i = 0; i < rewardList.Count; i++)
             {
                 if (rewardList[i].PlayerLevel <= GameApp.GetMainRole().Level
                     && rewardList[i].FeatNeed <= reward
                     && !RoleFeatRewardData.Instance().IsExists(rewardList[i].ID))
                 {
                     EnableNum = 1;
                     return true;
                 }
             }
         }
         return false;
    }
    
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// mbRefreshBtnGroup is never cleared in this class, so the button group is reapplied every
    /// frame.
    /// </summary>
    void Update()
    {
        UpdateBtnGroup();
    }

    public override void Refresh()
    {
        // Rows are built only once; later refreshes only reapply the buttons.
        if (!_isInited)
        {
            Init();
        }

        UpdateBtnGroup();
    }

    private void _intiTestData()
    {
        RoleFeatRewardData.Instance().OnObtain(1);
    }

    public void Init()
    {
        // These child paths must exist under the panel, or the lookups throw.
        _grid = transform.Find("Anchor-Center/ItemPanel/ItemList").GetComponent<UIGrid>();
        _itemPrefareObj = transform.Find("FeatItemTemplate").gameObject;
        _featRewardLabel = transform.Find("Anchor-TopRight/StatusBar/FeatNumLabel").GetComponent<UILabel>();

        _initData();

        _ShowTitle();
        // The template is hidden after the rows are cloned from it, so only the clones show in the
        // grid.
        NGUITools.SetActive(_itemPrefareObj, false);
        _isInited = true;
    }

    public void RegDelegate()
    {
        // RegDelegate and RemoveDelegate must be paired, because each RegDelegate call adds
        // another handler to the multicast delegates.
        RoleFeatRewardData.Instance().OnInited+=_OnFeatRewardInited;
        RoleFeatRewardData.Instance().OnItemObtain += _OnItemObtain;
        RoleFeatRewardData.Instance().OnErrorDelegate += _OnError;
    }

    public void RemoveDelegate()
    {
        RoleFeatRewardData.Instance().OnInited -= _OnFeatRewardInited;
        RoleFeatRewardData.Instance().OnItemObtain -= _OnItemObtain;
        RoleFeatRewardData.Instance().OnErrorDelegate -= _OnError;
    }

    public bool IsInited()
    {
        return _isInited;
    }

    private void _initData()
    {
        List<DBFeatRewardData> rewardList=new List<DBFeatRewardData>();
        // The TryList result is not checked; a failed read leaves the list empty and no rows are
        // added.
        DBManager.GetDBFeatReward().TryList(ref rewardList);
        for (int i=0;i<rewardList.Count;i++)
        {
            _AddItem(rewardList[i]);
        }
        // Visibility and selection need all rows, and click handlers are set last so claimed rows
        // stay unclickable.
        _CheckVisible();
        _InitSelected();

        _SetGoted();
    }

    private bool _TryGetSelected(ref int index)
    {
        // Returns the first unclaimed row in table order, even if it is hidden by level.
        for(int i=0;i<_list.Count;i++)
        {
            if (!_list[i].IsGot())
            {
                index = i;
                return true;
            }   
        }
        return false;
    }

    private void _TrySetSelectItem()
    {
        // An existing selection is kept; a new one is picked only when nothing is selected.
        if (_selectItem == null)
        {
            int index=0;
            if(_TryGetSelected(ref index))
            {
                _selectItem = _list[index];
            }
        }
    }

    private void _OpenWatingWnd()
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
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

    private void _InitSelected()
    {
        // The get button follows the selected row: it is enabled only if that row can be claimed,
        // and disabled when no row is selected.
        _TrySetSelectItem();
        if (_selectItem != null)
        {
            _SetGetButtonEnabled(_selectItem.IsEnableGet());
            _selectItem.SetSelected(true);
        }
        else
        {
            _SetGetButtonEnabled(false);
        }
    }

    private void _SetGetButtonEnabled(bool active)
    {
        // Does nothing until UpdateBtnGroup has found the button group.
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


    void _SetGoted()
    {
        for (int i =0;i< _list.Count;i++) 
        {
            // Claimed rows lose their click handler, and unclaimed ones get it back.
            if (_list[i].IsGot())
            {
                UIEventListener.Get(_list[i].gameObject).onClick=null;
            }
            else
            {
                UIEventListener.Get(_list[i].gameObject).onClick = _OnItemSelected;
            }
        }
    }

    private void _AddItem(DBFeatRewardData data)
    {
        GameObject gridParent = _grid.gameObject;
        GameObject item = NGUITools.AddChild(gridParent, _itemPrefareObj);
        // Rows are named by reward ID.
        item.name = data.ID.ToString();
        FeatTemplateControl itemControl = item.GetComponent<FeatTemplateControl>();
        // Activated for Init and SetData, then set to match the grid's active state.
        itemControl.gameObject.SetActive(true);
        itemControl.Init();
        itemControl.SetData(data);
        UIEventListener.Get(item).onClick = this._OnItemSelected;
        itemControl.gameObject.SetActive(gridParent.activeSelf);
        // Lets the row tell the panel when its claim animation ends.
        itemControl.OnAnimiFinished = this._OnPlayAnimiFinished;

        _list.Add(itemControl);
        _grid.Reposition();
    }

    private void _OnItemSelected(GameObject go)
    {
        Debuger.Log("_OnItemSelected:");
        // The old row is deselected before the new one is marked; _InitSelected then keeps the new
        // selection because it is not null.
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
        _SetGetButtonEnabled(_selectItem.IsEnableGet());
        _InitSelected();
    }


    private void _OnError(ushort data)
    {
        _CloseWatingWnd();
        string errorMsg = string.Empty;
        // Codes 1 to 3 map to their own texts; any other code shows an empty message.
        if (data == 1)
        {
            errorMsg =GameApp.GetLocalization().GetText("UILocal", "50095");
        }
        else if (data == 2)
        {
            errorMsg = GameApp.GetLocalization().GetText("UILocal", "50096");
        }
        else if (data == 3)
        {
            errorMsg = GameApp.GetLocalization().GetText("UILocal", "50097");
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(errorMsg, true, null);
    }

	private void UpdateBtnGroup()
	{
		if (mbRefreshBtnGroup)
		{
			if (mBtnGroup == null)
			{
				BoxMonInfoWnd boxMonInfoWnd = GameApp.GetUIManager().GetWnd("BoxMonInfoWnd") as BoxMonInfoWnd;
				if (boxMonInfoWnd != null)
				{
					mBtnGroup = boxMonInfoWnd.GetButtonGroup();
				}
			}
			
			if (mBtnGroup != null)
			{
                // Position 0 becomes the claim button and positions 1 to 3 are hidden;
                // _InitSelected then sets position 0 to enabled or disabled.
                mBtnGroup.GetButtonByPos(0).SetButtonIcon("GongJi");
                mBtnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                mBtnGroup.GetButtonByPos(0).SetButtonText("74");
                mBtnGroup.GetButtonByPos(0).SetClickedEventListener(_ReqeustGet);

				mBtnGroup.GetButtonByPos(4).SetButtonIcon("FanHui");
				mBtnGroup.GetButtonByPos(4).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
				mBtnGroup.GetButtonByPos(4).SetButtonText("30015");
				mBtnGroup.GetButtonByPos(4).SetClickedEventListener(UIBoxMonInfo.Instance.OnReturnBtnClicked);

                mBtnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                mBtnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                mBtnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                _InitSelected();
			}
		}
	}

    private void _ReqeustGet(GameObject go)
    {
        // Without a selection nothing is sent; the waiting window is closed by _OnItemObtain or
        // _OnError.
        if (_selectItem != null)
        {
            _OpenWatingWnd();
          
			GameApp.GetNetManager().SendReqGetFeatRewardItem(_selectItem.Data.ID);
        }
    }

    private void _OnFeatRewardChanged(uint featrewardid)
    {

    }

    private void _OnFeatRewardInited()
    {
        // Each row reloads its table data by ID, then visibility, selection and click handlers are
        // redone because obtained states may have changed.
        DBFeatRewardData data=new DBFeatRewardData();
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
    /// The selected item's rotation starts here. When the animation finishes, that item is
    /// refreshed and deselected.
    /// </summary>
    private void _OnItemObtain(ushort id)
    {
        _CloseWatingWnd();

        if (_selectItem != null)
        {
            _rotatingItem = _selectItem;
            _selectItem.StartRotation();
        }
        // Claimed rows stop reacting to clicks before the message appears.
        _SetGoted();
        DBFeatRewardData data = new DBFeatRewardData();
        if (DBManager.GetDBFeatReward().TryGetData(id, ref data))
        {
            // The message uses the row's reward name, which is empty if no row has this ID, and
            // the table's Num; an ID missing from the table shows no message.
            string name = _TryGetItemName(id);
            string format = GameApp.GetLocalization().GetText("UILocal","50098");
            format = string.Format(format, name, data.Num);
            GameApp.GetUIManager().PopNotifyMessageWnd(format, true, null);
        }
    }

    /// <summary>
    /// Assumes the item recorded when the animation started is still there, because _rotatingItem is
    /// used without a null check.
    /// </summary>
    private void _OnPlayAnimiFinished()
    {
        _rotatingItem.Reflesh();
        _rotatingItem.SetSelected(false);
        // Clears the selection only if it is still the animated row, so the _InitSelected inside
        // _CheckVisible picks the next unclaimed row.
        if (_selectItem == _rotatingItem)
        {
            _selectItem = null;
        }
        _rotatingItem = null;
        _CheckVisible();
    }

    private string _TryGetItemName(ushort id)
    {
        // Linear search over the rows by reward ID.
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].Data.ID == id)
            {
                return _list[i].GetRewardName();
            }
        }
        return string.Empty;
    }

    private void _CheckVisible()
    {
        for (int i = 0; i < _list.Count; i++)
        {
            // Rows whose level is not reached are hidden, then selection is rechecked and the grid
            // repositioned.
            NGUITools.SetActive(_list[i].gameObject, _list[i].IsLevelArrived());
        }
        _InitSelected();
        if (_grid != null)
        {
            _grid.Reposition();
        }
    }

    private void _ShowTitle()
    {
        string uiName = GameApp.GetLocalization().GetText("UILocal", 50090+(int)RoleFeatRewardData.Instance().GetFeatReward());
        // The label shows the raw feat value from RoleFeatRewardData.
        _featRewardLabel.text =RoleFeatRewardData.Instance().GetFeatReward().ToString();
    }
}
