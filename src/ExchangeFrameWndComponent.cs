/*
 * Drives the tab strip and the shared button row of the exchange window. The tab objects are wired
 * to OnTabSelected, which handles the chip and shop tabs: it relabels and reconfigures the buttons
 * and tells LevelRewardWnd which panel to show. InitRightBtns must run before SetCurrTab,
 * SetButton, SetExchangeButtonEnabled or any tab selection, because those paths dereference
 * _buttonGroup, which InitRightBtns creates and DestroyButtonGroup clears. The owning window
 * assigns ExchangeButtonOnClick and DeleRecharge, and this component only forwards clicks to them.
 * The title label shows the localized text of the selected tab's child Label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExchangeFrameWndComponent : MonoBehaviour
{
    public delegate void ExchangeAbled(bool isEnable);
    public delegate void VoidChange();
    public GameObject HandChipTab;//卡牌兑换  
    public GameObject HandStarTab;//星星兑换  
    public GameObject HandShopTab;//神秘商店  

    public UILabel lblTitle;

    public ExchangeFrameWndComponent.ExchangeAbled OnEnabledChanged;
    public ExchangeFrameWndComponent.VoidChange ExchangeButtonOnClick;

    /// <summary>
    /// When true (the default), Start hides all three tab objects and shows lblTitle instead; when
    /// false the tabs show and the title label is disabled, so exactly one of the two is visible.
    /// </summary>
    public bool isTitleMode = true;
    /// <summary>
    /// Created lazily by InitRightBtns as a child of this object and destroyed by
    /// DestroyButtonGroup; it is null before the first InitRightBtns and after each destroy.
    /// </summary>
    private ButtonGroup _buttonGroup;
    /// <summary>
    /// Invoked by the slot 1 click handler; LevelRewardWnd assigns its recharge-window opener here.
    /// </summary>
    public UIDelegate.VoidDelegate DeleRecharge;
    /// <summary>
    /// Rebuilt by _SetButtonList on every AddEventListener call with only the chip and shop tabs;
    /// _SetCurrTab compares a list position with the integer value of the requested state.
    /// </summary>
    private List<GameObject> _buttonList = new List<GameObject>();

    void Start()
    {
        AddEventListener();
        HandChipTab.SetActive(!isTitleMode);
        HandStarTab.SetActive(!isTitleMode);
        HandShopTab.SetActive(!isTitleMode);
        lblTitle.enabled = isTitleMode;
    }

    /// <summary>
    /// Assigning onSelect replaces any earlier handler rather than adding one, so the repeated call
    /// from SetCurrTab does not stack callbacks. HandStarTab may be null here, but _SetButtonList
    /// needs HandChipTab and HandShopTab assigned.
    /// </summary>
    private void AddEventListener()
    {
        if (this.HandChipTab != null)
        {
            UIEventListener.Get(this.HandChipTab).onSelect = OnTabSelected;
        }

        if (this.HandStarTab != null)
        {
            UIEventListener.Get(this.HandStarTab).onSelect = OnTabSelected;
        }
        if (this.HandShopTab != null)
        {
            UIEventListener.Get(this.HandShopTab).onSelect = OnTabSelected;
        }
        _SetButtonList();
    }

    /// <summary>
    /// For the chip and shop states, the first loop pass checks the matching tab's checkbox, sets
    /// the title and returns. Only other states reach the index comparison, which checks the entry
    /// whose position equals the state's integer and unchecks the rest. Example: with the two list
    /// entries, a state whose integer is 1 checks HandShopTab and unchecks HandChipTab. With an
    /// empty _buttonList nothing is checked and the title is unchanged.
    /// </summary>
    private void _SetCurrTab(ExchangeWndStatus type)
    {
        int index = (int)type;

        for (int i = 0; i < _buttonList.Count; ++i)
        {
            var cb = _buttonList[i].GetComponentInChildren<UICheckbox>();
            if (type == ExchangeWndStatus.eCWS_CHIP)
            {
                cb = this.HandChipTab.GetComponentInChildren<UICheckbox>();
                cb.isChecked = true;
                // The title comes from the UILocalize filename and key on the tab's child named
                // Label, so it matches the tab's own caption.
                var loc = this.HandChipTab.transform.Find("Label").GetComponent<UILocalize>();

                lblTitle.text = GameApp.GetLocalization().GetText(loc.filename, loc.key);
                return;
            }
            if (type == ExchangeWndStatus.eCWS_SHOP)
            {
                cb = this.HandShopTab.GetComponentInChildren<UICheckbox>();
                cb.isChecked = true;
                var loc = this.HandShopTab.transform.Find("Label").GetComponent<UILocalize>();
                lblTitle.text = GameApp.GetLocalization().GetText(loc.filename, loc.key);
                return;
            }
            if (index == i)
            {

                cb.isChecked = true;
            }
            else
            {
                cb.isChecked = false;
            }

        }
    }

    /// <summary>
    /// Public entry used by LevelRewardWnd on open. AddEventListener must come first: its checkbox
    /// reset (chip checked) would otherwise overwrite the state applied by _SetCurrTab. The last
    /// two calls then set slots 0 and 2 and show or hide slot 1.
    /// </summary>
    public void SetCurrTab(ExchangeWndStatus type)
    {
        AddEventListener();
        _SetCurrTab(type);
        _SetFirstButton(type);
        _ShowSecondButton(type);
    }

    /// <summary>
    /// Acts only when a tab becomes selected; deselect events are ignored. A selected HandStarTab
    /// matches neither branch and changes nothing.
    /// </summary>
    private void OnTabSelected(GameObject go, bool active)
    {
        LevelRewardWnd _levelRewardWnd = GameApp.GetUIManager().GetWnd("LevelRewardWnd") as LevelRewardWnd;
        if (active)
        {
            if (go == this.HandChipTab)
            {
                _SetFirstButton(ExchangeWndStatus.eCWS_CHIP);
                _ShowSecondButton(ExchangeWndStatus.eCWS_CHIP);
                // SetCurrPanel stores the state and swaps panels if the window is open or opening,
                // otherwise it opens the window.
                _levelRewardWnd.SetCurrPanel(ExchangeWndStatus.eCWS_CHIP);
                var loc = this.HandChipTab.transform.Find("Label").GetComponent<UILocalize>();
                lblTitle.text = GameApp.GetLocalization().GetText(loc.filename, loc.key);

            }
            else if (go == this.HandShopTab)
            {
                _SetFirstButton(ExchangeWndStatus.eCWS_SHOP);
                _ShowSecondButton(ExchangeWndStatus.eCWS_SHOP);
                _levelRewardWnd.SetCurrPanel(ExchangeWndStatus.eCWS_SHOP);
                var loc = this.HandShopTab.transform.Find("Label").GetComponent<UILocalize>();
                lblTitle.text = GameApp.GetLocalization().GetText(loc.filename, loc.key);

            }
        }

    }


    private void _CloseWaitingWnd()
    {
        var watingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;

        if (watingWnd.IsOpen())
        {
            watingWnd.CloseWnd();
        }
    }

    private void _ReqMysticalShopItem()
    {
        GameApp.GetNetManager().ReqMysticalShopItem();
    }

    private void _ActiveButton(GameObject go)
    {
        var cb = go.GetComponentInChildren<UICheckbox>();
        cb.isChecked = true;
    }

    private void _DisActiveButton(GameObject go)
    {
        var cb = go.GetComponentInChildren<UICheckbox>();
        cb.isChecked = false;
    }

    /// <summary>
    /// LevelRewardWnd calls this whenever the chip item selection changes. True returns slot 0 to
    /// its normal state, and false disables it.
    /// </summary>
    public void SetExchangeButtonEnabled(bool isEnabled)
    {
        _EnableExchangeButton(isEnabled);
    }


    /// <summary>
    /// The group is created once and reused on later calls. The -0.1 z shift is applied only at
    /// creation, so repeated calls do not accumulate it. Slots 0, 1, 2 and 4 are reassigned on
    /// every call, and slot 3 is not touched.
    /// </summary>
    public void InitRightBtns()
    {
        if (null == _buttonGroup)
        {
            _buttonGroup = NGUITools.AddChild(this.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            _buttonGroup.transform.position += new Vector3(0, 0, -0.1f);
        }
        _buttonGroup.SetDraggable(false);
        // Slot 0 forwards to ExchangeButtonOnClick, slot 1 to DeleRecharge, slot 4 closes the
        // window and slot 2 starts card splitting; _SetFirstButton later swaps slot 0's text and
        // icon per tab.
        _buttonGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "68", "QueDing", _ChipExchangeOnClick, 24f, 1f);
        _buttonGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "44", "YuanBao", this.OnChargeButtonClicked, 24f, 1f);
        _buttonGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", _OnReturnBtnClicked, 24f, 1f);
        _buttonGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "28130", "JiangHun", OpenCardSpite, 22F, 1f);
        _buttonGroup.GetButtonByPos(0).SetClickedSound("0");
        _buttonGroup.GetButtonByPos(4).SetClickedSound("1");
    }
    /// <summary>
    /// Does nothing when no recharge handler has been assigned.
    /// </summary>
    void OnChargeButtonClicked(GameObject go)
    {
        if (this.DeleRecharge != null)
        {
            this.DeleRecharge();
        }
    }

    private void _EnableExchangeButton(bool isactive)
    {
        if (isactive)
        {
            _buttonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
        }
        else
        {
            _buttonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
        }
    }

    /// <summary>
    /// Updates only slots 0 and 2, leaving the checkboxes, title and slot 1 as they are, unlike
    /// SetCurrTab.
    /// </summary>
    public void SetButton(ExchangeWndStatus type)
    {
        _SetFirstButton(type);

    }

    /// <summary>
    /// Shop state: slot 0 is forced back to normal, its text and icon are swapped, and slot 2 is
    /// shown as normal. Chip state: slot 0's text and icon change but its enabled state is kept, so
    /// a disable from SetExchangeButtonEnabled persists, and slot 2 is hidden. Other states change
    /// nothing.
    /// </summary>
    private void _SetFirstButton(ExchangeWndStatus type)
    {
        switch (type)
        {
            case ExchangeWndStatus.eCWS_SHOP:
                _buttonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                _buttonGroup.GetButtonByPos(0).SetButtonText("62");
                _buttonGroup.GetButtonByPos(0).SetButtonIcon("LingQu");
                _buttonGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                break;
            case ExchangeWndStatus.eCWS_CHIP:
                _buttonGroup.GetButtonByPos(0).SetButtonText("68");
                _buttonGroup.GetButtonByPos(0).SetButtonIcon("QuanBuTiJiao");
                _buttonGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Slot 1 is shown only for the shop state and hidden for chip; any other state leaves it as it
    /// was.
    /// </summary>
    private void _ShowSecondButton(ExchangeWndStatus type)
    {
        switch (type)
        {
            case ExchangeWndStatus.eCWS_SHOP:
                _ShowRechargeButton(true);
                break;
            case ExchangeWndStatus.eCWS_CHIP:
                _ShowRechargeButton(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Toggles the whole slot 0 object, not its button state as _EnableExchangeButton does.
    /// </summary>
    private void _ShowExhangeButton(bool isactive)
    {
        NGUITools.SetActive(_buttonGroup.GetButtonByPos(0).gameObject, isactive);
    }

    private void _ShowRechargeButton(bool isactive)
    {

        NGUITools.SetActive(_buttonGroup.GetButtonByPos(1).gameObject, isactive);
    }

    /// <summary>
    /// Slot 0 handler; does nothing if no listener is assigned.
    /// </summary>
    private void _ChipExchangeOnClick(GameObject go)
    {
        if (ExchangeButtonOnClick != null)
        {
            ExchangeButtonOnClick();
        }
    }


    /// <summary>
    /// Resets the window's stored state to chip before closing, so the next open of LevelRewardWnd
    /// starts on the chip panel. Reading LevelRewardWnd.Instance requires that window to have been
    /// opened at least once.
    /// </summary>
    private void _OnReturnBtnClicked(GameObject go)
    {
        LevelRewardWnd.Instance.CurentWnd = ExchangeWndStatus.eCWS_CHIP;
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("LevelRewardWnd");
            return;
        }
        else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("LevelRewardWnd");
            return;
        }
        GameApp.GetUIManager().CloseWndOnlyForDelay("LevelRewardWnd");
    }

    /// <summary>
    /// Needs a live group: the button group must exist, so this runs only after InitRightBtns and
    /// not twice in a row. Clearing the field lets the next InitRightBtns build a fresh group.
    /// </summary>
    public void DestroyButtonGroup()
    {
        NGUITools.Destroy(_buttonGroup.gameObject);
        _buttonGroup = null;
    }

    /// <summary>
    /// The list order fixes the index mapping used by _SetCurrTab: position 0 is the chip tab and
    /// position 1 is the shop tab. The checkboxes are also reset so that chip is selected.
    /// </summary>
    private void _SetButtonList()
    {
        _buttonList.Clear();
        _buttonList.Add(this.HandChipTab);
        _buttonList.Add(this.HandShopTab);
        this.HandChipTab.GetComponent<UICheckbox>().isChecked = true;
        this.HandShopTab.GetComponent<UICheckbox>().isChecked = false;
    }

    /// <summary>
    /// Slot 2 handler. A newbie whose level is below the level required by system-open entry 14
    /// gets that entry's notify message instead. Otherwise CardSplitWnd and the sort settings are
    /// prepared and the card collection is scanned. If no card qualifies, a notice is shown and
    /// this window stays open.
    /// </summary>
    private void OpenCardSpite(GameObject go)
    {
        if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(14).PlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(14).LocalID.ToString(), true);
        }
        else
        {
            CardSplitWnd split = GameApp.GetUIManager().GetWnd("CardSplitWnd") as CardSplitWnd;
            split.fromWnd = "LevelRewardWnd";
            sortText.CurrentRace = 0;
            sortText.CurrentRank = 0;
            sortText.CurrentOther = 2;
            // Only the count of this list is read below.
            List<ulong> splittableCards = new List<ulong>();
            foreach (KeyValuePair<ulong, Pet> pair in CardData.Instance().GetCardDic())
            {
                Pet pet = pair.Value;
                // A card qualifies only when it has DB data, is level 1, is not in a group, has
                // rank 4 or higher, has second and third skill IDs that are not the string "0",
                // and has none of the three listed IDs. Example: a rank 5, level 1 card outside
                // any group with skills "12" and "34" qualifies; the same card at level 2 does
                // not.
                if (pet.DBData != null && pet.Level == 1 && !pet.isInGroupData() && pet.DBData.Rank >= 4
                    && !pet.DBData.Skill2ID.Equals("0") && !pet.DBData.Skill3ID.Equals("0")
                    && pet.DBData.ID != 101501 && pet.DBData.ID != 101410 && pet.DBData.ID != 101308)
                {
                    splittableCards.Add(pair.Key);
                }
            }
            if (splittableCards.Count == 0)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd("237", true);
                return;
            }

            SelectCardWnd select = GameApp.GetUIManager().GetWnd("SelectCardWnd") as SelectCardWnd;
            if (select != null)
            {
                select.SetSelectType(SelectCardPanel.SelectCardType.FenJie);

                // If SelectCardWnd is already open, only its select type changes and this window
                // stays open.
                if (select.IsClose())
                {
                    GameApp.GetUIManager().CloseWnd( "LevelRewardWnd");
                    GameApp.GetUIManager().OpenWnd("SelectCardWnd");
                }
            }

        }
    }
}
