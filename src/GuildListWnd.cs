/*
 * Shows a paged list of guild cards in which the player selects a guild to apply to it or cancel
 * an application, view its details, or open the guild-founding window. OnOpen builds the button
 * group, resolves the UI references once and wires the focus and click callbacks, in that order.
 * Each user action shows a waiting indicator and sends a network request. Public methods let other
 * code clear and fill the card list, set the page counters, switch to search-result mode and
 * adjust the selected card's application count, reached through the static Instance. Shared state
 * is the selected card, the page counters and the search-mode flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildListWnd : BaseWnd
{
	// ------------------------------------------------------------
	private ButtonGroup btnGroup;
	/// <summary>
	/// Hidden template card that AddGuildNameCard clones for each guild; it is never shown itself.
	/// </summary>
	private GuildNameCard guildNameCardTemplate;

	private UIGrid gridGuildNameCardList;
	/// <summary>
	/// Component on the card grid that reports focus and unfocus of cards; AddEventListener routes
	/// these to OnItemFocused and OnItemCanceledFocus.
	/// </summary>
	private FocusOnTarget focusControl;

	private GameObject goApplyNumInfo;
	private UILabel lblMaxApplyNum;
	private UILabel lblCurrentRemainApplyNum;

	private UILabel lblTotalPageNum;
	private UILabel lblCurrentPageNum;

	private UIInput inputSearchKey;
	private GameObject goBtnSearch;
	private GameObject goBtnPrevPage;
	private GameObject goBtnNextPage;

	/// <summary>
	/// Set only by SetPageNum and used to work out the page number for the previous and next
	/// requests; it stays 0 until the first SetPageNum call.
	/// </summary>
	private uint currentPageNum = 0;
	private uint totalPageNum = 0;

	/// <summary>
	/// True after SetSearchResultMode and false after SetPageNum; while true, both paging buttons
	/// reload page 1 instead of paging.
	/// </summary>
	private bool isSearchResultMode = false;

	/// <summary>
	/// The focused card, used by apply, detail, AddApplyNum and ReduceApplyNum; it is cleared on
	/// open and on exit, so those actions do nothing until a card is focused.
	/// </summary>
	private GuildNameCard selectedGuild = null;

	/// <summary>
	/// Every card created by AddGuildNameCard, kept so ClearGuildList can destroy them.
	/// </summary>
	private List<GuildNameCard> guildList = new List<GuildNameCard>();

	// ------------------------------------------------------------
	override protected void OnOpen()
	{
		// The button group is created fresh on each open and destroyed in OnClose. Left and
		// MidLeft start disabled because they act on a selected guild, and OnItemFocused enables
		// them.
		btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
		btnGroup.SetDraggable(false);
		btnGroup.SetButton(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left, ButtonGroup.ButtonColor.eBC_RED, "10", "ShenQingHaoYou", OnApplyGuildButtonClicked,24,1.1f,false);
		btnGroup.SetButton(ButtonGroup.eButtonGroupBtnPos.eBGBP_MidLeft, ButtonGroup.ButtonColor.eBC_YELLOW, "10034", "ChaKanJiLu", OnGuildDetailButtonClicked);
		btnGroup.SetButton(ButtonGroup.eButtonGroupBtnPos.eBGBP_Mid, ButtonGroup.ButtonColor.eBC_YELLOW, "10281", "ChaKanXinXi", OnGuildFoundButtonClicked);
		btnGroup.SetButton(ButtonGroup.eButtonGroupBtnPos.eBGBP_Right, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked);
		btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
		btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_MidLeft).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);

		// Only the first opened window is stored, so later opens keep the existing Instance.
		if (instance == null)
			instance = this;

		// This must run before AddEventListener and SetApplyNum, which use the grid's focus
		// control, the buttons and the labels it finds.
		AddReference();

		AddEventListener();

		AttachUICamera();
		SetApplyNum();

		selectedGuild = null;

		//  隐藏社区功能选择窗口
		if (GameApp.GetUIManager().GetWnd("SocialSelectWnd").IsOpen())
			GameApp.GetUIManager().GetWnd("SocialSelectWnd").SetActive(false);

		// 如果 已是帮会成员 不显示 申请和查看信息
		if (GuildData.Instance().IsGuildMember) {
			// Members also never get the Left button re-enabled, because OnItemFocused checks
			// membership too.
			btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Mid).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			goApplyNumInfo.SetActive(false);
		}
	}
	// ------------------------------------------------------------
	override protected void OnClose()
	{
		NGUITools.Destroy(btnGroup.gameObject);
		btnGroup = null;

		// Restores the social selection window that OnOpen hid while it is open.
		if (GameApp.GetUIManager().GetWnd("SocialSelectWnd").IsOpen())
			GameApp.GetUIManager().GetWnd("SocialSelectWnd").SetActive(true);
	}
	// ------------------------------------------------------------
	void AddReference() {
		// Each lookup runs only while the field is empty by Unity's null check, so references
		// survive reopening. A path that doesn't match the window hierarchy makes Find return
		// null, and the following GetComponent call then throws.
		if (!guildNameCardTemplate) 	{
			guildNameCardTemplate = WndRootGameobject.transform.Find("GuildNameCard").GetComponent<GuildNameCard>();
			guildNameCardTemplate.gameObject.SetActive(false);
		}

		if (!gridGuildNameCardList) {
			gridGuildNameCardList = WndRootGameobject.transform.Find("Anchor-Center/ApplyPanel/ApplyList").GetComponent<UIGrid>();
			focusControl = gridGuildNameCardList.GetComponent<FocusOnTarget>();
		}

		if (!goApplyNumInfo) {
			goApplyNumInfo = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/ApplyInfo").gameObject;
		}

		if (!lblMaxApplyNum) {
			lblMaxApplyNum = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/ApplyInfo/ApplyMaxNum").GetComponent<UILabel>();
		}

		if (!lblCurrentRemainApplyNum) {
			lblCurrentRemainApplyNum = WndRootGameobject.transform.Find("Anchor-Top/TitleBar/ApplyInfo/ApplyNum").GetComponent<UILabel>();
		}

		if (!lblTotalPageNum) {
			lblTotalPageNum = WndRootGameobject.transform.Find("Anchor-Center/Navigation/TotalPageNum").GetComponent<UILabel>();
		}

		if (!lblCurrentPageNum) {
			lblCurrentPageNum = WndRootGameobject.transform.Find("Anchor-Center/Navigation/CurrentPageNum").GetComponent<UILabel>();
		}

		if (!inputSearchKey) {
			inputSearchKey = WndRootGameobject.transform.Find("Anchor-Center/InputBar/InputField").GetComponent<UIInput>();
		}

		if (!goBtnSearch) {
			goBtnSearch = WndRootGameobject.transform.Find("Anchor-Center/InputBar/ButtonSearch").gameObject;
		}

		if (!goBtnPrevPage) {
			goBtnPrevPage = WndRootGameobject.transform.Find("Anchor-Center/Navigation/PrevPageButton").gameObject;
		}

		if (!goBtnNextPage) {
			goBtnNextPage = WndRootGameobject.transform.Find("Anchor-Center/Navigation/NextPageButton").gameObject;
		}
	}
	// ------------------------------------------------------------
	void AddEventListener() {
		focusControl.OnItemFocused = OnItemFocused;
		focusControl.OnItemCancelFocused = OnItemCanceledFocus;

		UIEventListener.Get(goBtnSearch).onClick = onSearchButtonClicked;
		UIEventListener.Get(goBtnPrevPage).onClick = OnPrevPageButtonClicked;
		UIEventListener.Get(goBtnNextPage).onClick = OnNextPageButtonClicked;
	}
	// ------------------------------------------------------------
	void AttachUICamera() {

	}
	// ------------------------------------------------------------
	public void SetApplyNum() {
		if (lblMaxApplyNum) {
			lblMaxApplyNum.text = DBManager.GetDBGuild().GuildApplyNum.ToString();
		}

		if (lblCurrentRemainApplyNum) {
			// Remaining applications are the configured limit minus the current count; for
			// example, a limit of 5 with 2 applied shows 3.
			lblCurrentRemainApplyNum.text = (DBManager.GetDBGuild().GuildApplyNum - GuildData.Instance().CurrentApplyGuildCount).ToString();
		}
	}
	// ------------------------------------------------------------
	public void SetPageNum(uint currentPage, uint totalPage) {
		// Storing both values lets the paging buttons check bounds and compute the next page
		// number.
		currentPageNum = currentPage;
		totalPageNum = totalPage;

		if (lblCurrentPageNum) {
			lblCurrentPageNum.text = currentPage.ToString();
		}

		if (lblTotalPageNum) {
			lblTotalPageNum.text = totalPage.ToString();
		}

		isSearchResultMode = false;
	}
	// ------------------------------------------------------------
	public void SetSearchResultMode() {
		// Search results are shown as one page; only the labels change, and currentPageNum and
		// totalPageNum keep their old values.
		lblCurrentPageNum.text = "1";
		lblTotalPageNum.text = "1";

		isSearchResultMode = true;
	}
	// ------------------------------------------------------------
	public void AddGuildNameCard(int sortId, GuildSimpleInfoMsg guildSimpleInfo) {
		// A new card is cloned from the template under the grid, and the template's inactive state
		// is then undone.
		GuildNameCard guildNameCard = 
			NGUITools.AddChild(gridGuildNameCardList.gameObject, guildNameCardTemplate.gameObject).GetComponent<GuildNameCard>();
		guildNameCard.gameObject.SetActive(true);
		// The sort id is zero-padded to nine digits, so 42 becomes "000000042" and ordering cards
		// by name matches numeric order.
		guildNameCard.name = sortId.ToString("d9");

		guildNameCard.Init(guildSimpleInfo); 
		// The grid is re-laid after every add so that each new card takes its place at once.
		gridGuildNameCardList.Reposition();

		guildList.Add(guildNameCard);
	}
	// ------------------------------------------------------------
	public void AddApplyNum() {
		if (selectedGuild) {
			// The card's application count goes up by one locally and is marked as applying. The
			// Left button's text and icon are then chosen from m_status, the same choice
			// OnItemFocused makes.
			selectedGuild.UpdateApplyNum((ushort)(selectedGuild.GuildInfo.m_currentApplyUserCount + 1));
			selectedGuild.SetApplyState((byte)UserGuildInfoMsg.eApplyStatus.EAS_IsApplying);
			selectedGuild.Refresh();

			btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetButtonText(selectedGuild.GuildInfo.m_status == 2 ? "10395" : "10");
			btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetButtonIcon(selectedGuild.GuildInfo.m_status == 2 ? "JuJue" : "ShenQingHaoYou");
		}
	}
	// ------------------------------------------------------------
	public void ReduceApplyNum() {
		if (selectedGuild) {
			// This mirrors AddApplyNum: the count drops by one and the state is set back to not
			// applying.
			selectedGuild.UpdateApplyNum((ushort)(selectedGuild.GuildInfo.m_currentApplyUserCount - 1));
			selectedGuild.SetApplyState((byte)UserGuildInfoMsg.eApplyStatus.EAS_Not);
			selectedGuild.Refresh();

			btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetButtonText(selectedGuild.GuildInfo.m_status == 2 ? "10395" : "10");
			btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetButtonIcon(selectedGuild.GuildInfo.m_status == 2 ? "JuJue" : "ShenQingHaoYou");
		}
	}

	// ------------------------------------------------------------
	private void onSearchButtonClicked(GameObject go) {

		// An empty search key shows a notice and sends no request.
		if (string.IsNullOrEmpty(inputSearchKey.text)) {
			GameApp.GetUIManager().PopNotifyMessageWnd("318");
			return;
		}

		CommonFunc.SimplyWaiting(true);

		GameApp.GetNetManager().SendReqSearchGuild_GS(inputSearchKey.text);
	}
	// ------------------------------------------------------------
	private void OnPrevPageButtonClicked(GameObject go) {
		// In search mode both paging buttons leave the search by asking for page 1.
		if (isSearchResultMode) {
			RefreshGuildList();
		}
		else {
			// A page below 2 means page 1, or 0 before any SetPageNum call, so there is no
			// previous page.
			if (currentPageNum < 2) {
				GameApp.GetUIManager().PopNotifyMessageWnd("254");
				return;
			}
			CommonFunc.SimplyWaiting(true);

			GameApp.GetNetManager().SendReqGetGuildList_GS(currentPageNum - 1);
		}
	}
	// ------------------------------------------------------------
	private void OnNextPageButtonClicked(GameObject go) {
		if (isSearchResultMode) {
			RefreshGuildList();
		}
		else {
			// Only exact equality stops paging; for example, current 3 of total 3 shows the
			// notice, while current 2 requests page 3.
			if (currentPageNum == totalPageNum) {
				GameApp.GetUIManager().PopNotifyMessageWnd("255");
				return;
			}
			CommonFunc.SimplyWaiting(true);

			GameApp.GetNetManager().SendReqGetGuildList_GS(currentPageNum + 1);
		}
	}
	// ------------------------------------------------------------
	private void OnApplyGuildButtonClicked(GameObject go) {
		if (selectedGuild) {
			// A guild with status 2 gets a cancel request carrying the user and guild ids; any
			// other status gets a join request.
			if (selectedGuild.GuildInfo.m_status == 2)	{
				CommonFunc.SimplyWaiting(true);

				GameApp.GetNetManager().SendReqCancelApplyJoinGuild_GS(GameApp.GetMainRole().UserID, selectedGuild.GuildInfo.m_ID);
			}
			else {
				CommonFunc.SimplyWaiting(true);

				GameApp.GetNetManager().SendReqApplyJoinGuild_GS(selectedGuild.GuildInfo.m_ID);
			}
		}
	}
	// ------------------------------------------------------------
	private void OnGuildDetailButtonClicked(GameObject go) {
		if (selectedGuild) {
			CommonFunc.SimplyWaiting(true);
			GameApp.GetNetManager().SendReqGetGuildDetail_GS(selectedGuild.GuildInfo.m_ID);
		}
	}
	// ------------------------------------------------------------
	private void OnGuildFoundButtonClicked(GameObject go) {
		// A player below the server's level limit sees a notice with that limit formatted in, and
		// the founding window stays closed.
		if (GameApp.GetMainRole().Level < GuildData.Instance().FoundGuildLevelLimitFromServer) {
			GameApp.GetUIManager().PopNotifyMessageWnd(string.Format(GameApp.GetLocalization().GetText("TipsLocal"	, "260"), GuildData.Instance().FoundGuildLevelLimitFromServer));
			return;
		}

		GameApp.GetUIManager().OpenWnd("GuildFoundWnd", true, true, eUILayer.MaxLayer);
	}
	// ------------------------------------------------------------
	private void OnExitButtonClicked(GameObject go) {
		// Clearing the selection before the delayed close leaves no stale target for the button
		// callbacks.
		selectedGuild = null;
		CloseWndOnlyForDelay();
	}
	// ------------------------------------------------------------
	private void OnItemFocused(GameObject item) {
		// The focused card gets the highlighted background, and OnItemCanceledFocus swaps it back.
		UISprite sprite = item.transform.Find("Background").GetComponent<UISprite>();
		sprite.spriteName = "LiTiDiBanXuanZhongTai";

		GuildNameCard guildNameCard = item.GetComponent<GuildNameCard>();

		// Focusing the card that is already selected acts as a click on the detail button.
		if (selectedGuild == guildNameCard) {
			OnGuildDetailButtonClicked(null);
		}
		else {
			selectedGuild = guildNameCard;

			// A focused item without a GuildNameCard leaves the selection null and the buttons
			// unchanged.
			if (null != selectedGuild) {
				if (!GuildData.Instance().IsGuildMember) {
					btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
					btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetButtonText(selectedGuild.GuildInfo.m_status == 2 ? "10395" : "10");
					btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_Left).SetButtonIcon(selectedGuild.GuildInfo.m_status == 2 ? "JuJue" : "ShenQingHaoYou");
				}

				btnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.eBGBP_MidLeft).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
			}
		}
	}
	// ------------------------------------------------------------
	private void OnItemCanceledFocus(GameObject item) {
		UISprite sprite = item.transform.Find("Background").GetComponent<UISprite>();
		sprite.spriteName = "LiTiDiBan";
	}
	// ------------------------------------------------------------
	/// <summary>
	/// 强制刷新
	/// </summary>
	private void RefreshGuildList() {
		// The list request for page 1 brings the window back to normal paging.
		CommonFunc.SimplyWaiting(true);
		GameApp.GetNetManager().SendReqGetGuildList_GS(1);
	}
	// ------------------------------------------------------------
	public void ClearGuildList() {
		for (int i = 0; i < guildList.Count; ++i) {
			// Entries already destroyed are skipped by Unity's null check before the list is
			// emptied.
			if (guildList[i]) {
				NGUITools.Destroy(guildList[i].gameObject);
				guildList[i] = null;
			}
		}

		guildList.Clear();
	}


	// ------------------------------------------------------------
	private static GuildListWnd instance = null;
	/// <summary>
	/// Returns the window stored by the first OnOpen, or null before any window has opened.
	/// </summary>
	public static GuildListWnd Instance
	{
		get { return instance; }
	}
}
