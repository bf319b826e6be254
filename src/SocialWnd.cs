/*
 * Runs a social window with three modes: the friend list, player search and recommendations, and
 * incoming friend applications. Five shared bottom buttons change their icon, text and action with
 * the mode. Player rows are made from one name-card prefab under a grid, kept in playerList, and
 * the row last focused through FocusOnTarget is the one that single-item actions act on. A
 * single-item action sends a request, stores the row's index in deletingInfoIndex and raises a
 * busy flag. The public Finish methods later read that index to show a tip and tween the row away,
 * and the tween's finish handler removes the row and clears isAnimating. Update mirrors SocialData
 * counts into the title and a button badge every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocialWnd : BaseWnd
{
	private UILabel lblTitle;
	private UILabel lblFriendNumInfoTag;
	private UILabel lblFriendNum;
	private UILabel lblFriendNumMax;
	private UILabel lblSeparator;
	private ButtonGroup btnSet;
	private GameObject goSearchBar;
	private UIInput inputField;
	private UIDraggablePanel dragPanel;
	private GameObject focusTarget;
	private UIGrid playerListGrid;
	private FocusOnTarget focusControl;
	private NotifyLabelCtrl applicationCountNotify;
	private UISprite sprtBgFull;
	private UISprite sprtBgSearch;

	/// <summary>
	/// The mode decides what each button does. AddNewFriend, AddSearchResult and AddApplication
	/// each add nothing unless the mode matches their own list.
	/// </summary>
	public enum SocialWndStatus
	{
		eSWS_FRIEND_LIST = 0,
		eSWS_SEARCH_LIST = 1,
		sSWS_APPLICATION = 2,
	}

	/// <summary>
	/// Changed only by ChangeStatus, after the layout for the new mode is applied. Its default
	/// value, 0, is the friend-list mode.
	/// </summary>
	private SocialWnd.SocialWndStatus currentState;

	private GameObject friendItemPrefab;
	private GameObject playerListRoot;
	/// <summary>
	/// Rows in creation order. deletingInfoIndex indexes into this list, so the list must keep the
	/// same rows and order between a request and its Finish call.
	/// </summary>
	private List<SocialWnd.PlayerItemData> playerList = new List<SocialWnd.PlayerItemData>();

	/// <summary>
	/// Set when a row gains focus but not cleared when focus is cancelled. Actions find it in
	/// playerList by reference; if it is no longer there, the lookup gives -1 and the action does
	/// nothing.
	/// </summary>
	private GameObject lastFocusedPlayerItem;
	/// <summary>
	/// Busy flags raised by the request methods here and cleared through their public properties or
	/// on open; OnButton4 refuses to leave a mode while any of them is set.
	/// </summary>
	private bool isSearching;
	private bool isInviting;
	private bool isProcessingApplication;
	private bool isDeletingFriend;
	/// <summary>
	/// True from a Finish method starting a row animation until OnPlayerInfoItemFadeOut ends it.
	/// Single-item actions check it so a second row cannot start moving meanwhile.
	/// </summary>
	private bool isAnimating;
	private bool isFriendListLoaded;
	/// <summary>
	/// Once true, RefreshButtonsState keeps button 0 disabled in search mode even when rows exist;
	/// SetApplyAllButton is the only place that changes it.
	/// </summary>
	private bool isSearchResultApplied;
	private bool isLastFriendFightWin;
	private string lastFoughtFriendName;

	/// <summary>
	/// Row index shared by invite, delete friend, agree and reject; -1 until the first of these
	/// records a focused row.
	/// </summary>
	private int deletingInfoIndex = -1;

	/// <summary>
	/// Pairs a row's GameObject with its name card, so the id and name can be read without looking
	/// up the component again.
	/// </summary>
	private struct PlayerItemData
	{
		public GameObject go;
		public NameCardControl nameCard;
	}

	/// <summary>
	/// Set by OnOpen only while still null, so the first opened window stays the one returned by
	/// Instance.
	/// </summary>
	private static SocialWnd instance = null;

	public SocialWnd.SocialWndStatus CurrentState
	{
		get
		{
			return this.currentState;
		}
	}

	public bool IsSearching
	{
		get
		{
			return this.isSearching;
		}
		set
		{
			this.isSearching = value;
		}
	}

	public bool IsInviting
	{
		get
		{
			return this.isInviting;
		}
		set
		{
			this.isInviting = value;
		}
	}

	public bool IsProcessingApplication
	{
		get
		{
			return this.isProcessingApplication;
		}
		set
		{
			this.isProcessingApplication = value;
		}
	}

	public bool IsDeletingFriend
	{
		get
		{
			return this.isDeletingFriend;
		}
		set
		{
			this.isDeletingFriend = value;
		}
	}

	public bool IsFriendListLoaded
	{
		get
		{
			return this.isFriendListLoaded;
		}
		set
		{
			this.isFriendListLoaded = value;
		}
	}

	public bool IsLastFriendFightWin
	{
		get
		{
			return this.isLastFriendFightWin;
		}
	}

	public string LastFoughtFriendName
	{
		get
		{
			return this.lastFoughtFriendName;
		}
		set
		{
			this.lastFoughtFriendName = value;
		}
	}

	public static SocialWnd Instance
	{
		get
		{
			return SocialWnd.instance;
		}
	}

	/// <summary>
	/// Hides SocialSelectWnd while this window is open; OnClose shows it again. AddReference must
	/// run before AddEventListener, because the listener setup checks goSearchBar and focusControl,
	/// which AddReference fills; in the other order nothing would be attached on the first open.
	/// </summary>
	protected override void OnOpen()
	{
		if (SocialWnd.instance == null)
		{
			SocialWnd.instance = this;
		}
		this.AttachUICamera();
		this.AddReference();
		this.AddEventListener();
		this.isAnimating = false;
		this.isSearching = false;
		this.isInviting = false;
		this.isProcessingApplication = false;
		this.isDeletingFriend = false;
		if (GameApp.GetUIManager().GetWnd("SocialSelectWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("SocialSelectWnd").SetActive(false);
		}
	}

	/// <summary>
	/// The friend count is recomputed every frame from complete SocialData entries, so it replaces
	/// any value another call wrote into the label. The badge on button 1 is shown only in
	/// friend-list mode with at least one unchecked application; for example, 3 unchecked
	/// applications show 3.
	/// </summary>
	public override void Update()
	{
		this.SetFriendNum(SocialData.Instance.FriendList.FindAll((SocialData.PlayerInfo friend) => friend.isComplete).Count);
		NGUITools.SetActive(this.applicationCountNotify.gameObject, this.currentState == SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST && SocialData.Instance.UncheckedApplicationCount > 0);
		this.applicationCountNotify.SetNotify(SocialData.Instance.UncheckedApplicationCount);
	}

	/// <summary>
	/// Destroying and nulling the button group makes the next AddReference build a fresh one. The
	/// other cached references are kept, since they are looked up only while null.
	/// </summary>
	protected override void OnClose()
	{
		NGUITools.Destroy(this.btnSet.gameObject);
		this.btnSet = null;
		if (GameApp.GetUIManager().GetWnd("SocialSelectWnd").IsOpen())
		{
			GameApp.GetUIManager().GetWnd("SocialSelectWnd").SetActive(true);
		}
	}

	private void AttachUICamera()
	{
		this.SetUICameraForAnchor("Anchor-Center");
		this.SetUICameraForAnchor("Anchor-Top");
	}

	/// <summary>
	/// The search click handler is added with +=, while the focus callbacks are assigned with =,
	/// which replaces any earlier pair.
	/// </summary>
	private void AddEventListener()
	{
		if (null != this.goSearchBar)
		{
			UIEventListener.Get(this.goSearchBar.transform.Find("ButtonSearch").gameObject).onClick += new UIEventListener.VoidDelegate(this.OnSearchButtonClicked);
		}
		if (null != this.focusControl)
		{
			this.focusControl.OnItemFocused = new FocusOnTarget.OnFocusChange(this.OnItemFocused);
			this.focusControl.OnItemCancelFocused = new FocusOnTarget.OnFocusChange(this.OnItemCanceledFocus);
		}
	}

	/// <summary>
	/// Each lookup runs only while its field is null, so the paths are resolved once per instance.
	/// The five buttons are set up again on every open, even when the group already existed.
	/// </summary>
	private void AddReference()
	{
		if (null == this.lblTitle)
		{
			this.lblTitle = this.WndRootGameobject.transform.Find("Anchor-Top/TitleBar/Title").GetComponent<UILabel>();
		}
		if (null == this.lblFriendNumInfoTag)
		{
			this.lblFriendNumInfoTag = this.WndRootGameobject.transform.Find("Anchor-Top/TitleBar/FriendInfo/FriendInfoTag").GetComponent<UILabel>();
		}
		if (null == this.lblFriendNum)
		{
			this.lblFriendNum = this.WndRootGameobject.transform.Find("Anchor-Top/TitleBar/FriendInfo/FriendNum").GetComponent<UILabel>();
		}
		if (null == this.lblSeparator)
		{
			this.lblSeparator = this.WndRootGameobject.transform.Find("Anchor-Top/TitleBar/FriendInfo/Separator").GetComponent<UILabel>();
		}
		if (null == this.lblFriendNumMax)
		{
			this.lblFriendNumMax = this.WndRootGameobject.transform.Find("Anchor-Top/TitleBar/FriendInfo/FriendMaxNum").GetComponent<UILabel>();
		}
		if (null == this.dragPanel)
		{
			this.dragPanel = this.WndRootGameobject.transform.Find("Anchor-Center/PlayersPanel").GetComponent<UIDraggablePanel>();
		}
		if (null == this.focusTarget)
		{
			this.focusTarget = this.WndRootGameobject.transform.Find("Anchor-Center/Focus").gameObject;
		}
		if (null == this.playerListGrid)
		{
			this.playerListGrid = this.WndRootGameobject.transform.Find("Anchor-Center/PlayersPanel/PlayersList").GetComponent<UIGrid>();
		}
		if (null == this.focusControl)
		{
			this.focusControl = this.WndRootGameobject.transform.Find("Anchor-Center/PlayersPanel/PlayersList").GetComponent<FocusOnTarget>();
		}
		if (!this.sprtBgFull)
		{
			this.sprtBgFull = this.WndRootGameobject.transform.Find("Anchor-Center/Background3").GetComponent<UISprite>();
		}
		if (!this.sprtBgSearch)
		{
			this.sprtBgSearch = this.WndRootGameobject.transform.Find("Anchor-Center/Background2").GetComponent<UISprite>();
		}
		if (null == this.btnSet)
		{
			this.btnSet = NGUITools.AddChild(this.WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
			this.btnSet.SetDraggable(false);
		}
		this.btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "5", "SheJiao", new UIEventListener.VoidDelegate(this.OnButton0Clicked), 24f, 1.1f, false);
		this.btnSet.SetButton(1, ButtonGroup.ButtonColor.eBC_RED, "5", "SheJiao", new UIEventListener.VoidDelegate(this.OnButton1Clicked), 24f, 1f, true);
		this.btnSet.SetButton(2, ButtonGroup.ButtonColor.eBC_RED, "5", "SheJiao", new UIEventListener.VoidDelegate(this.OnButton2Clicked), 24f, 1f, false);
		this.btnSet.SetButton(3, ButtonGroup.ButtonColor.eBC_RED, "5", "SheJiao", new UIEventListener.VoidDelegate(this.OnButton3Clicked), 24f, 1f, false);
		this.btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_RED, "5", "SheJiao", new UIEventListener.VoidDelegate(this.OnButton4Clicked), 24f, 1f, false);
		// The badge label belongs to button position 1, the button that opens the applications
		// list from friend-list mode.
		this.applicationCountNotify = this.btnSet.GetButtonByPos(1).notifyLabel;
		this.applicationCountNotify.Init(0, null);
		if (null == this.friendItemPrefab)
		{
			this.friendItemPrefab = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/SocialWnd/NameCard") as GameObject);
		}
		if (null == this.playerListRoot)
		{
			this.playerListRoot = this.WndRootGameobject.transform.Find("Anchor-Center/PlayersPanel/PlayersList").gameObject;
		}
		if (null == this.goSearchBar)
		{
			this.goSearchBar = this.WndRootGameobject.transform.Find("Anchor-Center/InputBar").gameObject;
		}
		if (null == this.inputField)
		{
			this.inputField = this.goSearchBar.transform.Find("InputField").GetComponent<UIInput>();
		}
	}

	/// <summary>
	/// True while any request, search, invite or row animation is pending; only OnButton4 consults
	/// it.
	/// </summary>
	private bool IsProcesingSomething()
	{
		return this.isSearching || this.isInviting || this.isProcessingApplication || this.isDeletingFriend || this.isAnimating;
	}

	/// <summary>
	/// Leaving the friend list, ChangeStatus must run before LoadRandomSearchResults, because
	/// AddSearchResult adds rows only in search mode.
	/// </summary>
	private void OnButton0Clicked(GameObject go)
	{
		switch (this.currentState)
		{
		case SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST:
			this.ClearPlayerList();
			this.ChangeStatus(SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST);
			this.LoadRandomSearchResults();
			break;
		case SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST:
			this.ApplyForAllSearchResults();
			break;
		case SocialWnd.SocialWndStatus.sSWS_APPLICATION:
			this.AgreeCurrentApplication();
			break;
		}
	}

	/// <summary>
	/// In application mode this button is hidden and the switch has no case for it.
	/// </summary>
	private void OnButton1Clicked(GameObject go)
	{
		switch (this.currentState)
		{
		case SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST:
			this.ClearPlayerList();
			this.ChangeStatus(SocialWnd.SocialWndStatus.sSWS_APPLICATION);
			this.LoadApplications();
			break;
		case SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST:
			this.ApplyForFriend();
			break;
		}
	}

	private void OnButton2Clicked(GameObject go)
	{
		switch (this.currentState)
		{
		case SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST:
			this.DeleteCurrentFriend();
			break;
		case SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST:
			// A refresh while an invite is pending would clear the rows that deletingInfoIndex
			// points into.
			if (!this.isInviting)
			{
				this.RefreshRandomSearchResults();
			}
			break;
		case SocialWnd.SocialWndStatus.sSWS_APPLICATION:
			this.DeleteCurrentApplication();
			break;
		}
	}

	private void OnButton3Clicked(GameObject go)
	{
		switch (this.currentState)
		{
		case SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST:
		{
			// Finds the focused row's index; for example, with three rows and the second focused,
			// the index is 1.
			int focusedIndex = -1;
			for (int i = 0; i < this.playerList.Count; i++)
			{
				if (this.lastFocusedPlayerItem == this.playerList[i].go)
				{
					focusedIndex = i;
					break;
				}
			}
			if (focusedIndex == -1)
			{
				break;
			}
			// The name is stored for later fight-result code, and the friend's id goes into the
			// fight request. A waiting window is opened only if it is not already up.
			SocialWnd.Instance.LastFoughtFriendName = this.playerList[focusedIndex].nameCard.PlayerName;
			GameApp.GetNetManager().SendReqMsgPVE_GS(0u, 0u, enGameFightType.GAME_FIGHT_TYPE_FRIEND, this.playerList[focusedIndex].nameCard.PlayerId, BattleType.eFightFriend);
			GameApp.GetReplayManager().BattlePreAppearUIOtherName = this.playerList[focusedIndex].nameCard.PlayerName;
			if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
			{
				GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			}
			break;
		}
		case SocialWnd.SocialWndStatus.sSWS_APPLICATION:
			this.DeleteAllApplications();
			break;
		}
	}

	/// <summary>
	/// Back or close, blocked while anything is pending. In friend-list mode, stopping the button
	/// group's coroutines ends a running LoadFriendsListCoroutine before the window closes.
	/// </summary>
	private void OnButton4Clicked(GameObject go)
	{
		if (this.IsProcesingSomething())
		{
			return;
		}
		switch (this.currentState)
		{
		case SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST:
			this.btnSet.StopAllCoroutines();
			this.ClearPlayerList();
			GameApp.GetUIManager().CloseWndOnlyForDelay("SocialWnd");
			break;
		case SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST:
		case SocialWnd.SocialWndStatus.sSWS_APPLICATION:
			// Must come before ChangeStatus: SetApplyAllButton acts only while still in search
			// mode, and here it resets isSearchResultApplied to false.
			this.SetApplyAllButton(true);
			this.ClearPlayerList();
			this.ChangeStatus(SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST);
			this.LoadFriendsList();
			break;
		}
	}

	/// <summary>
	/// Records the fight result, tells the waiting window that the reply arrived, and registers
	/// CallBackRightReport to run from it.
	/// </summary>
	public void OnFightReportReceive(bool battleResult)
	{
		this.isLastFriendFightWin = battleResult;
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		waitingWnd.OnReceiveClose();
		waitingWnd.SetCallback(new WaitingWnd.WaitingCallback(this.CallBackRightReport));
	}

	private void CallBackRightReport()
	{
		// Unity's integer Random.Range excludes its upper bound; for example, a maximum map id of
		// 10 picks an id from 1 to 9. A missing level entry means no scene change.
		LevelDBData levelDBDataBymapID = DBManager.GetDBLevel().GetLevelDBDataBymapID(UnityEngine.Random.Range(1, LevelData.Instance().GetMaxMapID()));
		if (levelDBDataBymapID != null)
		{
			BattleScene battleScene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
			battleScene.GoSubScene(levelDBDataBymapID.SceneName);
		}
	}

	/// <summary>
	/// Rejects the search while a search or invite is pending, when the input is empty, or when it
	/// equals the player's own name; each rejection pops a tip. isSearching stays set until other
	/// code clears it.
	/// </summary>
	private void OnSearchButtonClicked(GameObject go)
	{
		if (this.isSearching || this.isInviting)
		{
			return;
		}
		if (string.IsNullOrEmpty(this.inputField.text))
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "10", string.Empty, "3");
			return;
		}
		if (this.inputField.text.Equals(GameApp.GetMainRole().PlayerName))
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "38", string.Empty, "3");
			return;
		}
		this.ClearPlayerList();
		this.isSearching = true;
		GameApp.GetNetManager().SendReqSearchFriendByName_GS(this.inputField.text);
		this.SetApplyAllButton(true);
	}

	/// <summary>
	/// Swaps the row background to its focused sprite and records the row as the action target.
	/// </summary>
	private void OnItemFocused(GameObject item)
	{
		UISprite background = item.transform.Find("Background").GetComponent<UISprite>();
		background.spriteName = "LiTiDiBanXuanZhongTai";
		this.lastFocusedPlayerItem = item;
	}

	/// <summary>
	/// Restores the plain background but leaves lastFocusedPlayerItem pointing at this row.
	/// </summary>
	private void OnItemCanceledFocus(GameObject item)
	{
		UISprite background = item.transform.Find("Background").GetComponent<UISprite>();
		background.spriteName = "LiTiDiBan";
	}

	/// <summary>
	/// Sends every listed player's id in list order in one multi-player request with the value 1.
	/// AgreeAllApplications and DeleteAllApplications send the same request with 2 and 3. Does
	/// nothing with no rows or after apply-all was confirmed.
	/// </summary>
	private void ApplyForAllSearchResults()
	{
		if (this.playerList.Count == 0 || this.isSearchResultApplied)
		{
			return;
		}
		List<uint> playerIds = new List<uint>();
		for (int i = 0; i < this.playerList.Count; i++)
		{
			playerIds.Add(this.playerList[i].nameCard.PlayerId);
		}
		GameApp.GetNetManager().SendReqOperMultiFriend_GS(1, playerIds);
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waitingWnd.IsClose())
		{
			waitingWnd.bSpecial = false;
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}

	/// <summary>
	/// After apply-all succeeds, marks the recommendations as checked in SocialData and disables
	/// button 0 through SetApplyAllButton.
	/// </summary>
	public void ConfirmApplyForAllSearchResults()
	{
		GameApp.GetUIManager().PopNotifyMessageWnd("9", true, null);
		SocialData.Instance.CheckAllRecommeded();
		this.SetApplyAllButton(false);
	}

	/// <summary>
	/// Ignored outside search mode. For example, isActive false sets isSearchResultApplied to true
	/// and disables button 0; true re-enables it and clears the flag.
	/// </summary>
	private void SetApplyAllButton(bool isActive)
	{
		if (this.currentState != SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST)
		{
			return;
		}
		this.isSearchResultApplied = !isActive;
		this.btnSet.GetButtonByPos(0).SetState((!isActive) ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
	}

	/// <summary>
	/// Sends an invite for the focused row and stores its index for FinishInviteFriend; nothing is
	/// sent if no listed row is focused.
	/// </summary>
	private void ApplyForFriend()
	{
		if (this.isInviting || this.isAnimating)
		{
			Debuger.Log("Is inviting or animating.");
			return;
		}
		int focusedIndex = -1;
		for (int i = 0; i < this.playerList.Count; i++)
		{
			if (this.lastFocusedPlayerItem == this.playerList[i].go)
			{
				focusedIndex = i;
				break;
			}
		}
		if (focusedIndex != -1)
		{
			GameApp.GetNetManager().SendReqInviteFriend_GS(this.playerList[focusedIndex].nameCard.PlayerId);
			Debuger.Log("++++++++++++++++++++++++++++++Req player:" + this.playerList[focusedIndex].nameCard.PlayerId);
			this.isInviting = true;
			this.deletingInfoIndex = focusedIndex;
		}
		else
		{
			Debuger.Log("---------------404,List Count :" + this.playerList.Count);
		}
	}

	/// <summary>
	/// Puts the first info item's text into the tip in place of "param1". It sets isAnimating
	/// before starting the slide-out, so no other row action can start until the fade finishes.
	/// </summary>
	public void FinishInviteFriend()
	{
		this.isAnimating = true;
		string tipText = GameApp.GetLocalization().GetText("TipsLocal", "13").Replace("param1", this.playerList[this.deletingInfoIndex].nameCard.infoItems[0].content.text);
		GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);
		this.DeleteLastFocusedItem();
	}

	/// <summary>
	/// Runs when a row's tween ends. Auto focus is turned back on and the focus control adjusts
	/// before the entry at deletingInfoIndex is removed and its object destroyed. In search mode,
	/// removing the last row fetches a new set of recommendations.
	/// </summary>
	private void OnPlayerInfoItemFadeOut(UITweener tween)
	{
		this.focusControl.isAutoFocus = true;
		this.focusControl.AdjustAfterMissingItem();
		this.playerList.RemoveAt(this.deletingInfoIndex);
		NGUITools.Destroy(tween.gameObject);
		if (this.currentState == SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST && this.playerList.Count == 0)
		{
			this.RefreshRandomSearchResults();
		}
		this.isAnimating = false;
	}

	/// <summary>
	/// Rebuilds the title, labels, backgrounds and all five buttons for the new mode. The NGUI clip
	/// range is (center x, center y, width, height). The friend and application layouts use center
	/// -160 and height 512, so top 96 and bottom -416. Search uses -192 and 452, so top 34 and
	/// bottom -418: the list loses about 62 units at the top for the search bar, and the focus
	/// target moves from y 140 to 76 to match.
	/// </summary>
	public void ChangeStatus(SocialWnd.SocialWndStatus newState)
	{
		switch (newState)
		{
		case SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST:
			this.lblTitle.text = GameApp.GetLocalization().GetText("UILocal", 10074);
			this.lblFriendNumInfoTag.enabled = true;
			this.lblFriendNum.enabled = true;
			this.lblSeparator.enabled = true;
			this.lblFriendNumMax.enabled = true;
			NGUITools.SetActive(this.goSearchBar, false);
			this.sprtBgSearch.enabled = false;
			this.sprtBgFull.enabled = true;
			this.btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
			this.btnSet.GetButtonByPos(0).SetButtonIcon("TianJiaHaoYou");
			this.btnSet.GetButtonByPos(0).SetButtonText("5");
			this.btnSet.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
			this.btnSet.GetButtonByPos(1).SetButtonIcon("ShenQingHaoYou");
			this.btnSet.GetButtonByPos(1).SetButtonText("6");
			this.btnSet.GetButtonByPos(1).SetFontSize(20f);
			this.btnSet.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
			this.btnSet.GetButtonByPos(2).SetButtonIcon("JuJue");
			this.btnSet.GetButtonByPos(2).SetButtonText("7");
			this.btnSet.GetButtonByPos(2).SetFontSize(20f);
			this.btnSet.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(3).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
			this.btnSet.GetButtonByPos(3).SetButtonIcon("JingJi");
			this.btnSet.GetButtonByPos(3).SetButtonText("41");
			this.btnSet.GetButtonByPos(3).SetFontSize(20f);
			this.btnSet.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(4).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
			this.btnSet.GetButtonByPos(4).SetButtonIcon("FanHui");
			this.btnSet.GetButtonByPos(4).SetButtonText("8");
			Vector4 clipRange = this.dragPanel.panel.clipRange;
			clipRange.y = -160f;
			clipRange.w = 512f;
			this.dragPanel.panel.clipRange = clipRange;
			this.focusTarget.transform.localPosition = new Vector3(-73f, 140f, 0f);
			this.dragPanel.transform.localPosition = new Vector3(-73f, 126f, -1f);
			break;
		case SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST:
			this.lblTitle.text = GameApp.GetLocalization().GetText("UILocal", 10077);
			NGUITools.SetActive(this.goSearchBar, true);
			this.sprtBgSearch.enabled = true;
			this.sprtBgFull.enabled = false;
			this.lblFriendNumInfoTag.enabled = true;
			this.lblFriendNum.enabled = true;
			this.lblSeparator.enabled = true;
			this.lblFriendNumMax.enabled = true;
			this.btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
			this.btnSet.GetButtonByPos(0).SetButtonIcon("QuanBuShenQing");
			this.btnSet.GetButtonByPos(0).SetButtonText("9");
			this.btnSet.GetButtonByPos(0).SetFontSize(20f);
			this.btnSet.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
			this.btnSet.GetButtonByPos(1).SetButtonIcon("ShenQingHaoYou");
			this.btnSet.GetButtonByPos(1).SetButtonText("10");
			this.btnSet.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
			this.btnSet.GetButtonByPos(2).SetButtonIcon("ShuaXin");
			this.btnSet.GetButtonByPos(2).SetButtonText("11");
			this.btnSet.GetButtonByPos(2).SetFontSize(20f);
			this.btnSet.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			this.btnSet.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(4).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
			this.btnSet.GetButtonByPos(4).SetButtonIcon("FanHui");
			this.btnSet.GetButtonByPos(4).SetButtonText("8");
			clipRange = this.dragPanel.panel.clipRange;
			clipRange.y = -192f;
			clipRange.w = 452f;
			this.dragPanel.panel.clipRange = clipRange;
			this.focusTarget.transform.localPosition = new Vector3(-73f, 76f, 0f);
			this.dragPanel.transform.localPosition = new Vector3(-73f, 126f, -1f);
			break;
		case SocialWnd.SocialWndStatus.sSWS_APPLICATION:
			this.lblTitle.text = GameApp.GetLocalization().GetText("UILocal", 10079);
			this.lblFriendNumInfoTag.enabled = true;
			this.lblFriendNum.enabled = true;
			this.lblSeparator.enabled = true;
			this.lblFriendNumMax.enabled = true;
			NGUITools.SetActive(this.goSearchBar, false);
			this.sprtBgSearch.enabled = false;
			this.sprtBgFull.enabled = true;
			this.btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
			this.btnSet.GetButtonByPos(0).SetButtonIcon("QueDing");
			this.btnSet.GetButtonByPos(0).SetButtonText("12");
			this.btnSet.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			this.btnSet.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
			this.btnSet.GetButtonByPos(2).SetButtonIcon("JuJue");
			this.btnSet.GetButtonByPos(2).SetButtonText("24");
			this.btnSet.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(3).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
			this.btnSet.GetButtonByPos(3).SetButtonIcon("JuJue");
			this.btnSet.GetButtonByPos(3).SetButtonText("26");
			this.btnSet.GetButtonByPos(3).SetFontSize(20f);
			this.btnSet.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			this.btnSet.GetButtonByPos(4).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
			this.btnSet.GetButtonByPos(4).SetButtonIcon("FanHui");
			this.btnSet.GetButtonByPos(4).SetButtonText("8");
			clipRange = this.dragPanel.panel.clipRange;
			clipRange.y = -160f;
			clipRange.w = 512f;
			this.dragPanel.panel.clipRange = clipRange;
			this.focusTarget.transform.localPosition = new Vector3(-73f, 140f, 0f);
			this.dragPanel.transform.localPosition = new Vector3(-73f, 126f, -1f);
			// Opening the applications list calls SocialData.CheckApplicationCount.
			SocialData.Instance.CheckApplicationCount();
			break;
		default:
			// An unknown mode changes neither the layout nor currentState.
			return;
		}
		// The mode is stored only after the layout is applied; RefreshButtonsState then disables
		// buttons that have no rows to act on.
		this.currentState = newState;
		this.RefreshButtonsState();
	}

	public void SetFriendNum(int friendNum)
	{
		this.SetLabelContent(this.lblFriendNum, friendNum.ToString());
	}

	public void SetFriendMaxNum(int friendMaxNum)
	{
		this.SetLabelContent(this.lblFriendNumMax, friendMaxNum.ToString());
	}

	/// <summary>
	/// Adds rows only in friend-list mode and after the list is flagged as loaded, skipping
	/// incomplete entries. After the loop, i equals the whole list count, and Update writes the
	/// count of complete entries into the label on the next frame.
	/// </summary>
	public void LoadFriendsList()
	{
		if (this.currentState == SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST && this.isFriendListLoaded)
		{
			List<SocialData.PlayerInfo> friendList = SocialData.Instance.FriendList;
			int i;
			for (i = 0; i < friendList.Count; i++)
			{
				if (friendList[i].isComplete)
				{
					this.AddNewFriend(friendList[i].playerId, friendList[i].captainId, friendList[i].userName, friendList[i].vipLevel, friendList[i].playerLevel, friendList[i].lastLoginTime, friendList[i].captainLevel, friendList[i].friendNum, friendList[i].friendNumMax, friendList[i].isOnline);
				}
			}
			this.SetFriendNum(i);
		}
		this.RefreshButtonsState();
	}

	/// <summary>
	/// The coroutine runs on the button group, which is why OnButton4's StopAllCoroutines can end
	/// it.
	/// </summary>
	public void LoadFriendsListOneByOne()
	{
		this.btnSet.StartCoroutine(this.LoadFriendsListCoroutine());
	}

	/// <summary>
	/// Adds one complete friend per frame and waits while the focus control is pressed or focusing,
	/// so rows are not inserted during a drag or focus move. The SocialData list is read again on
	/// each pass, so entries added meanwhile are picked up.
	/// </summary>
	private IEnumerator LoadFriendsListCoroutine()
	{
		if (this.currentState == SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST && this.isFriendListLoaded)
		{
			List<SocialData.PlayerInfo> pList = SocialData.Instance.FriendList;
			int i = 0;
			while (i < pList.Count)
			{
				if (pList[i].isComplete)
				{
					while (this.focusControl.IsPressed || this.focusControl.IsFocusing)
					{
						yield return null;
					}
					this.AddNewFriend(pList[i].playerId, pList[i].captainId, pList[i].userName, pList[i].vipLevel, pList[i].playerLevel, pList[i].lastLoginTime, pList[i].captainLevel, pList[i].friendNum, pList[i].friendNumMax, pList[i].isOnline);
					yield return null;
				}
				i++;
			}
			this.SetFriendNum(i);
		}
		this.RefreshButtonsState();
	}

	public void AddNewFriend(uint playerId, uint captainId, string playerName, byte vipLevel, uint playerLevel, DateTime lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, bool isOnline)
	{
		SocialWnd.PlayerItemData item = default(SocialWnd.PlayerItemData);
		if (this.currentState == SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST)
		{
			item.go = NGUITools.AddChild(this.playerListRoot, this.friendItemPrefab);
			// The row object is named "0" plus the name for online players and "1" plus the name
			// for offline ones.
			string name = ((!isOnline) ? "1" : "0") + playerName;
			item.go.name = name;
			item.nameCard = item.go.GetComponent<NameCardControl>();
			item.nameCard.Init();
			item.nameCard.ChangeMode(NameCardControl.NameCardMode.eNCM_NORMAL);
			DBPetData petData = DBManager.GetDBPet().GetPetData((int)captainId);
			// Without a pet entry for the captain id, the card gets a null icon.
			Texture icon = (petData != null) ? (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + petData.Card) as Texture) : null;
			item.nameCard.SetFriendInfo(playerId, captainId, icon, captainLevel, playerName, vipLevel, (int)playerLevel, (int)friendNum, (int)friendNumMax, lastLoginTime, isOnline);
			this.playerList.Add(item);
			this.playerListGrid.Reposition();
		}
	}

	/// <summary>
	/// Stores the focused row's index before showing the confirmation, because ConfirmDeleteFriend
	/// reads it only once the player presses OK.
	/// </summary>
	private void DeleteCurrentFriend()
	{
		if (this.isDeletingFriend || this.isAnimating)
		{
			return;
		}
		int focusedIndex = -1;
		for (int i = 0; i < this.playerList.Count; i++)
		{
			if (this.lastFocusedPlayerItem == this.playerList[i].go)
			{
				focusedIndex = i;
				break;
			}
		}
		if (focusedIndex != -1)
		{
			this.deletingInfoIndex = focusedIndex;
			GameApp.GetUIManager().PopOkCancelMsgBoxWnd(new OkCancelMsgBoxWnd.VoidDelegate(this.ConfirmDeleteFriend), null, GameApp.GetLocalization().GetText("TipsLocal", "61").Replace("param1", this.playerList[this.deletingInfoIndex].nameCard.PlayerName), string.Empty, "62", "63");
		}
	}

	private void ConfirmDeleteFriend()
	{
		GameApp.GetNetManager().SendReqDelFriend_GS(this.playerList[this.deletingInfoIndex].nameCard.PlayerId);
		this.isDeletingFriend = true;
	}

	/// <summary>
	/// The tip text and record removal read the row before it is animated away;
	/// DeleteLastFocusedItem runs as the tip window's callback.
	/// </summary>
	public void FinishDeleteFriend()
	{
		string tipText = GameApp.GetLocalization().GetText("TipsLocal", "64").Replace("param1", this.playerList[this.deletingInfoIndex].nameCard.PlayerName);
		SocialData.Instance.RemoveFriendRecord(this.playerList[this.deletingInfoIndex].nameCard.PlayerId);
		this.isAnimating = true;
		GameApp.GetUIManager().PopTouchTipsWnd(new TouchTipsWnd.VoidDelegate(this.DeleteLastFocusedItem), tipText, string.Empty, "3");
	}

	/// <summary>
	/// Clearing the cached recommendations makes LoadRandomSearchResults take its request branch,
	/// then the search-mode clip layout is applied again.
	/// </summary>
	public void RefreshRandomSearchResults()
	{
		this.ClearPlayerList();
		SocialData.Instance.ClearRecommendList();
		this.LoadRandomSearchResults();
		Vector4 clipRange = this.dragPanel.panel.clipRange;
		clipRange.y = -192f;
		clipRange.w = 452f;
		this.dragPanel.panel.clipRange = clipRange;
		this.focusTarget.transform.localPosition = new Vector3(-73f, 76f, 0f);
		this.dragPanel.transform.localPosition = new Vector3(-73f, 126f, -1f);
	}

	/// <summary>
	/// With no cached recommendations, it requests new ones and opens the waiting window. Otherwise
	/// it builds rows from the cache and enables apply-all only if some recommendations are still
	/// unchecked.
	/// </summary>
	public void LoadRandomSearchResults()
	{
		if (SocialData.Instance.RecommendList.Count == 0)
		{
			GameApp.GetNetManager().SendReqRecommendFriend_GS();
			this.SetApplyAllButton(true);
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if (waitingWnd.IsClose())
			{
				waitingWnd.bSpecial = true;
				GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			}
		}
		else
		{
			for (int i = 0; i < SocialData.Instance.RecommendList.Count; i++)
			{
				SocialData.PlayerInfo playerInfo = SocialData.Instance.RecommendList[i];
				this.AddSearchResult(playerInfo.playerId, playerInfo.captainId, playerInfo.userName, playerInfo.vipLevel, playerInfo.playerLevel, playerInfo.lastLoginTime, playerInfo.captainLevel, playerInfo.friendNum, playerInfo.friendNumMax, playerInfo.isOnline);
			}
			this.SetApplyAllButton(SocialData.Instance.UncheckedRecommendCount > 0);
		}
		this.RefreshButtonsState();
	}

	/// <summary>
	/// For each mode, the buttons that act on rows are disabled while the list is empty. In search
	/// mode, apply-all also stays disabled once applied.
	/// </summary>
	public void RefreshButtonsState()
	{
		switch (this.currentState)
		{
		case SocialWnd.SocialWndStatus.eSWS_FRIEND_LIST:
			if (this.playerList.Count == 0)
			{
				this.btnSet.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				this.btnSet.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
			}
			else
			{
				this.btnSet.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				this.btnSet.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			}
			break;
		case SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST:
			if (this.playerList.Count == 0)
			{
				this.btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				this.btnSet.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
			}
			else
			{
				this.btnSet.GetButtonByPos(0).SetState((!this.isSearchResultApplied) ? ButtonGroup.ButtonStatus.eBS_NORMAL : ButtonGroup.ButtonStatus.eBS_DISABLED);
				this.btnSet.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			}
			break;
		case SocialWnd.SocialWndStatus.sSWS_APPLICATION:
			if (this.playerList.Count == 0)
			{
				this.btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				this.btnSet.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				this.btnSet.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
			}
			else
			{
				this.btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				this.btnSet.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				this.btnSet.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			}
			break;
		}
	}

	/// <summary>
	/// Converts a seconds value to local time through SocialData before building the row.
	/// </summary>
	public void AddSearchResult(uint playerId, uint captainId, string playerName, byte vipLevel, uint playerLevel, uint lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, bool isOnline)
	{
		this.AddSearchResult(playerId, captainId, playerName, vipLevel, playerLevel, SocialData.SecondsToLocalTime(lastLoginTime), captainLevel, friendNum, friendNumMax, isOnline);
	}

	public void AddSearchResult(uint playerId, uint captainId, string playerName, byte vipLevel, uint playerLevel, DateTime lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, bool isOnline)
	{
		SocialWnd.PlayerItemData item = default(SocialWnd.PlayerItemData);
		if (this.currentState == SocialWnd.SocialWndStatus.eSWS_SEARCH_LIST)
		{
			item.go = NGUITools.AddChild(this.playerListRoot, this.friendItemPrefab);
			item.go.name = playerName;
			item.nameCard = item.go.GetComponent<NameCardControl>();
			item.nameCard.Init();
			item.nameCard.ChangeMode(NameCardControl.NameCardMode.eNCM_SEARCH_RESULT);
			DBPetData petData = DBManager.GetDBPet().GetPetData((int)captainId);
			Texture icon = (petData != null) ? (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + petData.Card) as Texture) : null;
			item.nameCard.SetSeachResultInfo(playerId, captainId, icon, captainLevel, playerName, vipLevel, (int)playerLevel, (int)friendNum, (int)friendNumMax, lastLoginTime, isOnline);
			this.playerList.Add(item);
			this.playerListGrid.Reposition();
			this.RefreshButtonsState();
		}
	}

	/// <summary>
	/// Has no mode check of its own; AddApplication ignores the call outside application mode.
	/// </summary>
	public void LoadApplications()
	{
		List<SocialData.PlayerInfo> applicationList = SocialData.Instance.ApplicationList;
		for (int i = 0; i < applicationList.Count; i++)
		{
			if (applicationList[i].isComplete)
			{
				this.AddApplication(applicationList[i].playerId, applicationList[i].captainId, applicationList[i].userName, applicationList[i].vipLevel, applicationList[i].playerLevel, applicationList[i].lastLoginTime, applicationList[i].captainLevel, applicationList[i].friendNum, applicationList[i].friendNumMax, applicationList[i].isOnline);
			}
		}
		this.RefreshButtonsState();
	}

	public void AddApplication(uint playerId, uint captainId, string playerName, byte vipLevel, uint playerLevel, DateTime lastLoginTime, byte captainLevel, uint friendNum, uint friendNumMax, bool isOnline)
	{
		SocialWnd.PlayerItemData item = default(SocialWnd.PlayerItemData);
		if (this.currentState == SocialWnd.SocialWndStatus.sSWS_APPLICATION)
		{
			item.go = NGUITools.AddChild(this.playerListRoot, this.friendItemPrefab);
			item.go.name = playerName;
			item.nameCard = item.go.GetComponent<NameCardControl>();
			item.nameCard.Init();
			item.nameCard.ChangeMode(NameCardControl.NameCardMode.eNCM_APPLICATION);
			DBPetData petData = DBManager.GetDBPet().GetPetData((int)captainId);
			Texture icon = (petData != null) ? (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + petData.Card) as Texture) : null;
			item.nameCard.SetApplicationInfo(playerId, captainId, icon, captainLevel, playerName, vipLevel, (int)playerLevel, (int)friendNum, (int)friendNumMax, lastLoginTime, isOnline);
			this.playerList.Add(item);
			this.playerListGrid.Reposition();
		}
	}

	private void AgreeAllApplications()
	{
		if (this.playerList.Count == 0)
		{
			return;
		}
		List<uint> playerIds = new List<uint>();
		for (int i = 0; i < this.playerList.Count; i++)
		{
			playerIds.Add(this.playerList[i].nameCard.PlayerId);
		}
		GameApp.GetNetManager().SendReqOperMultiFriend_GS(2, playerIds);
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waitingWnd.IsClose())
		{
			waitingWnd.bSpecial = false;
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}

	/// <summary>
	/// Rebuilds the application rows from SocialData after the agree-all reply.
	/// </summary>
	public void FinishAgreeAllApplications()
	{
		this.ClearPlayerList();
		this.LoadApplications();
	}

	/// <summary>
	/// Opens the waiting window before sending the request, then stores the row index for
	/// FinishAgreeCurrentApplication.
	/// </summary>
	private void AgreeCurrentApplication()
	{
		if (this.isProcessingApplication || this.isAnimating)
		{
			return;
		}
		int focusedIndex = -1;
		for (int i = 0; i < this.playerList.Count; i++)
		{
			if (this.lastFocusedPlayerItem == this.playerList[i].go)
			{
				focusedIndex = i;
				break;
			}
		}
		if (focusedIndex != -1)
		{
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if (waitingWnd.IsClose())
			{
				waitingWnd.bSpecial = true;
				GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			}
			GameApp.GetNetManager().SendReqAgreeAddFriend_GS(this.playerList[focusedIndex].nameCard.PlayerId);
			this.isProcessingApplication = true;
			this.deletingInfoIndex = focusedIndex;
		}
	}

	/// <summary>
	/// Records the friendship in SocialData and flies the row toward the separator label instead of
	/// sliding it away.
	/// </summary>
	public void FinishAgreeCurrentApplication()
	{
		string tipText = GameApp.GetLocalization().GetText("TipsLocal", "14").Replace("param1", this.playerList[this.deletingInfoIndex].nameCard.infoItems[0].content.text);
		SocialData.Instance.MakeFriend(this.playerList[this.deletingInfoIndex].nameCard.PlayerId);
		this.isAnimating = true;
		GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);
		this.MoveLastFocusedItem();
	}

	private void DeleteAllApplications()
	{
		if (this.playerList.Count == 0)
		{
			return;
		}
		List<uint> playerIds = new List<uint>();
		for (int i = 0; i < this.playerList.Count; i++)
		{
			playerIds.Add(this.playerList[i].nameCard.PlayerId);
		}
		GameApp.GetNetManager().SendReqOperMultiFriend_GS(3, playerIds);
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (waitingWnd.IsClose())
		{
			waitingWnd.bSpecial = false;
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}

	/// <summary>
	/// Clears both the rows and SocialData's application list.
	/// </summary>
	public void FinishDeleteAllApplications()
	{
		this.ClearPlayerList();
		SocialData.Instance.ClearApplicationList();
	}

	/// <summary>
	/// Sends a reject request for the focused row and stores its index for
	/// FinishDeleteCurrentApplication.
	/// </summary>
	private void DeleteCurrentApplication()
	{
		if (this.isProcessingApplication || this.isAnimating)
		{
			return;
		}
		int focusedIndex = -1;
		for (int i = 0; i < this.playerList.Count; i++)
		{
			if (this.lastFocusedPlayerItem == this.playerList[i].go)
			{
				focusedIndex = i;
				break;
			}
		}
		if (focusedIndex != -1)
		{
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			if (waitingWnd.IsClose())
			{
				waitingWnd.bSpecial = true;
				GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			}
			GameApp.GetNetManager().SendReqRejectFriend_GS(this.playerList[focusedIndex].nameCard.PlayerId);
			this.isProcessingApplication = true;
			this.deletingInfoIndex = focusedIndex;
		}
	}

	/// <summary>
	/// Starts the row removal only when the tip's callback runs. The record is removed through the
	/// row still present at deletingInfoIndex.
	/// </summary>
	public void FinishDeleteCurrentApplication()
	{
		this.isAnimating = true;
		GameApp.GetUIManager().PopTouchTipsWnd(new TouchTipsWnd.VoidDelegate(this.DeleteLastFocusedItem), "12", string.Empty, "3");
		SocialData.Instance.RemoveApplicationRecord(this.playerList[this.deletingInfoIndex].nameCard.PlayerId);
	}

	private void DeleteLastFocusedItem()
	{
		this.DeleteItemAndAdjust(this.playerList[this.deletingInfoIndex].go);
	}

	/// <summary>
	/// Slides the row 800 units left while fading it to alpha 0 over 0.2 s; for example, a row at x
	/// -73 ends at x -873. Auto focus stays off until OnPlayerInfoItemFadeOut, so focus does not
	/// jump during the tween.
	/// </summary>
	private void DeleteItemAndAdjust(GameObject go)
	{
		Vector3 localPosition = go.transform.localPosition;
		localPosition.x -= 800f;
		this.focusControl.MissingItemPosition = go.transform.localPosition;
		TweenPosition.Begin(go, 0.2f, localPosition);
		TweenAlpha.Begin(go, 0.2f, 0f).onFinished = new UITweener.OnFinished(this.OnPlayerInfoItemFadeOut);
		this.focusControl.isAutoFocus = false;
		this.RefreshButtonsState();
	}

	private void MoveLastFocusedItem()
	{
		this.MoveItemAndAdjust(this.playerList[this.deletingInfoIndex].go);
	}

	private void MoveItemAndAdjust(GameObject go)
	{
		this.focusControl.MissingItemPosition = go.transform.localPosition;
		// The separator's world position is converted into the row parent's local space, so the
		// row shrinks to zero toward the friend count in 0.1 s.
		TweenPosition.Begin(go, 0.1f, go.transform.parent.InverseTransformPoint(this.lblSeparator.transform.position));
		TweenScale.Begin(go, 0.1f, Vector3.zero).onFinished = new UITweener.OnFinished(this.OnPlayerInfoItemFadeOut);
		this.focusControl.isAutoFocus = false;
	}

	/// <summary>
	/// Destroys every row, then empties the list. lastFocusedPlayerItem and deletingInfoIndex are
	/// left unchanged.
	/// </summary>
	public void ClearPlayerList()
	{
		for (int i = 0; i < this.playerList.Count; i++)
		{
			NGUITools.Destroy(this.playerList[i].go);
		}
		this.playerList.Clear();
	}

	private void SetLabelContent(UILabel label, string content)
	{
		if (null != label)
		{
			label.text = content;
		}
	}

	/// <summary>
	/// Points an anchor at the UI manager's camera; a missing child or missing UIAnchor is skipped.
	/// </summary>
	private void SetUICameraForAnchor(string anchorObjectName)
	{
		Transform anchorTransform = this.WndRootGameobject.transform.Find(anchorObjectName);
		if (null != anchorTransform)
		{
			UIAnchor anchor = anchorTransform.GetComponent<UIAnchor>();
			if (null != anchor)
			{
				anchor.uiCamera = GameApp.GetUIManager().GetUICamera();
			}
		}
	}
}
