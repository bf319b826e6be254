/*
 * Shows the player's own and friends' boxes as a focusable list, with one EventBoxItem per box
 * UUID in mBoxDic. Refresh empties the list, resets the expected counts to -1 and sends three list
 * requests. AddBox fills mBoxDic as replies arrive, and SetSelfBoxNums and SetFriendBoxNums give
 * the expected totals. Each Update rebuilds the shared button group and runs queued change-to-gold
 * and show-card events. It then asks for item data five items per frame until all expected items
 * are refreshed or time runs out, closes the waiting window and creates missing item objects.
 * Server replies reach items by matching UUID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanelBox : BaseUIPanel
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened panel; other code reaches the panel
	/// through it.
	/// </summary>
	public static UIPanelBox Instance = null;
	
	public GameObject ListParent;
	public GameObject GridObject;
	
	private UIGrid mGrid = null;
	private FocusOnTarget mFocusCtrl = null;
	
	private GameObject mItemPrefab = null;
	/// <summary>
	/// Vertical step used to push each newly created item down in RequestItemData; with a grid
	/// cellHeight of 160 it is 0.5, so the third created item moves down by 1.0.
	/// </summary>
	private float mCellHeight = 0.0f;
	
	private GameObject mSelectedItem = null;
	
	private Dictionary<ulong, EventBoxItem> mBoxDic = new Dictionary<ulong, EventBoxItem>();
	private bool mbAllItemsInited = false;
	private float mRequestTimer = 0.0f;
	
	/// <summary>
	/// Both counts start at -1, meaning not yet known; RequestItemData asks nothing until both are
	/// zero or more, and Refresh puts them back to -1.
	/// </summary>
	private int mSelfBoxNums = -1;
	private int mFriendBoxNums = -1;
	
	/// <summary>
	/// Boxes that will not appear in mBoxDic, such as duplicates skipped by AddBox; subtracted from
	/// the own plus friend total to get the number of items RequestItemData waits for.
	/// </summary>
	private int mFiltedItemNums = 0;
	
	private ButtonGroup mBtnGroup = null;
	/// <summary>
	/// While true, UpdateBtnGroup reapplies every button setting on each Update; Refresh sets it
	/// true and this class never clears it.
	/// </summary>
	private bool mbRefreshBtnGroup = true;
	
	/// <summary>
	/// Queued events: change-to-gold events are processed on every Update, and show-card events
	/// stay until ClearShowCardEvent empties the list.
	/// </summary>
	private List<ChangeToGoldEvent> mChangeToGoldEvents = new List<ChangeToGoldEvent>();
	private List<ShowCardEvent> mShowCardEvents = new List<ShowCardEvent>();
	
	void Awake()
	{
		Instance = this;
		mItemPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/BoxTemplate") as GameObject;
	}
	
	void Start()
	{
		// FocusOnTarget reports focus changes on list items; without it no item can become
		// selected and the check-info button stays disabled.
		mFocusCtrl = ListParent.GetComponent<FocusOnTarget>();
		if (mFocusCtrl != null)
		{
			mFocusCtrl.OnItemFocused = OnItemFocused;
			mFocusCtrl.OnItemCancelFocused = OnItemCanceledFocus;
		}
		
		mGrid = GridObject.GetComponent<UIGrid>();
		mGrid.sorted = true;
		mCellHeight = mGrid.cellHeight / 320f;
	}
	
	private void OnItemFocused(GameObject item)
	{
		UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
		// Marks the focused row by swapping its background sprite; OnItemCanceledFocus swaps it
		// back.
		bg.spriteName = "xuanzhongdiban";
		
		// Stored before GetSelectedItem is called, because that lookup reads mSelectedItem rather
		// than the argument.
		mSelectedItem = item;
		
		EventBoxItem boxItem = GetSelectedItem();
		if (boxItem != null)
		{
			boxItem.SetSelected(true);
		}
	}
	
	private void OnItemCanceledFocus(GameObject item)
	{
		UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
		bg.spriteName = "gongyongdiban";
		
		// mSelectedItem is not cleared here, so this deselects whichever item was last focused,
		// and GetSelectedItem keeps returning it afterwards.
		EventBoxItem boxItem = GetSelectedItem();
		if (boxItem != null)
		{
			boxItem.SetSelected(false);
		}
	}
	
	private EventBoxItem GetSelectedItem()
	{
		// Object names carry the box UUID after a 17-character prefix, so 17 prefix characters
		// followed by 12345 look up box 12345. Shorter names and UUIDs absent from mBoxDic give
		// null, and a non-numeric suffix makes ulong.Parse throw.
		if (mSelectedItem != null && mSelectedItem.name.Length > 17)
		{
			ulong boxUUID = ulong.Parse(mSelectedItem.name.Substring(17, mSelectedItem.name.Length - 17));
			EventBoxItem boxItem = null;
			if (mBoxDic.TryGetValue(boxUUID, out boxItem))
			{
				return boxItem;
			}
		}
		
		return null;
	}
	
	public void SetSelfBoxNums(int selfBoxNums)
	{
		mSelfBoxNums = selfBoxNums;
	}
	
	public void SetFriendBoxNums(int friendBoxNums)
	{
		mFriendBoxNums = friendBoxNums;
	}
	
	private void UpdateItemsData()
	{
		foreach (EventBoxItem boxItem in mBoxDic.Values)
		{
			boxItem.Update();
		}
	}
	
	public void IncFiltedItems()
	{
		mFiltedItemNums++;
	}
	
	private void RequestItemData()
	{
		// Once all items are set up, no more requests are sent and the timer stops growing.
		if (mbAllItemsInited)
		{
			return;
		}
		
		if (mSelfBoxNums >= 0 && mFriendBoxNums >= 0)
		{
			// alRequest counts items not asked in this pass, both those asked earlier and those
			// left over by the five-per-frame cap.
			int alRequest = 0;
			int maxRequest = 5;
			int curRequest = 0;
			foreach (EventBoxItem boxItem in mBoxDic.Values)
			{
				if (!boxItem.IsDataAsked() && curRequest < maxRequest)
				{
					boxItem.AskData();
					curRequest ++;
				}
				else
				{
					alRequest++;
				}
			}
			
			// Expected items are own plus friend boxes minus filtered ones. With 3 own, 4 friend
			// and 1 filtered, 6 are expected: six new items give alRequest 1 on the first frame, 5
			// on the second and 6 on the third, when refresh status is checked.
			if (alRequest >= (mSelfBoxNums + mFriendBoxNums - mFiltedItemNums))
			{
				int dataInited = 0;
				foreach (EventBoxItem boxItem in mBoxDic.Values)
				{
					if (boxItem.IsRefreshed())
					{
						dataInited ++;
					}
				}
				
				// Finishes when all expected items report refreshed, or when mRequestTimer has
				// passed mRequestTimeOut, so a missing reply cannot keep the waiting window open
				// for good.
				if (dataInited >= (mSelfBoxNums + mFriendBoxNums - mFiltedItemNums) || mRequestTimer > mRequestTimeOut)
				{
					WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
					waitingWnd.CloseWnd();
					mbAllItemsInited = true;
					
					int offset = 0;
					// Items that still lack a GameObject get one cloned from the box template and
					// are stacked downward by offset; the grid then repositions them all.
					foreach (EventBoxItem boxItem in mBoxDic.Values)
					{
						if (boxItem.IsNull())
						{
							GameObject objectTemplate = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/BoxTemplate") as GameObject;
							if (mFocusCtrl != null && mFocusCtrl.gameObject != null)
							{
								GameObject newItem = NGUITools.AddChild(mFocusCtrl.gameObject, objectTemplate);
								newItem.transform.position -= new Vector3(0, mCellHeight * offset, 0);
								boxItem.SetObject(newItem);
							}
							offset++;
						}
						else
						{
							boxItem.Update();
						}
					}
					
					if (mGrid != null)
					{
						mGrid.Reposition();
					}
				}
			}
		}
		
		// Counts time from the first call after Refresh, including frames before both counts
		// arrive.
		mRequestTimer += Time.deltaTime;
	}
	
	public void AddBox(ulong boxID, byte boxState, byte helpState, byte type, bool bFromFriend)
	{
		// A UUID already in the list is dropped and counted as filtered, so the expected total
		// shrinks to match.
		if (mBoxDic.ContainsKey(boxID))
		{
			IncFiltedItems();
			return;
		}
		
		EventBoxItem newItem = new EventBoxItem();
		// The item is given CheckBoxHelperInfo, the focus control and the grid, so it can open
		// helper info and place itself in the list.
		newItem.Init(boxID, boxState, helpState, type, bFromFriend,
		             CheckBoxHelperInfo, mFocusCtrl, mGrid);
		mBoxDic.Add(boxID, newItem);
		Debuger.Log("====================================== Add new Box into the list with state: " + boxID + ", BoxState: " + (EventBoxState)boxState + ", HelpState: " + (EventBoxHelpState)helpState + ", Type: " + type + ", FromFriend: " + bFromFriend);
	}
	
	/// <summary>
	/// Runs after the explore flow ends and opens the box info window; NewBoxMonUI chooses between
	/// BoxInfoWnd and BoxMonInfoWnd opened on the box tab.
	/// </summary>
	private void _OnChangeFinished()
	{
		if (GameApp.Instance().NewBoxMonUI)
		{
			GameApp.GetUIManager().OpenWnd("BoxInfoWnd", true, true, eUILayer.MaxLayer);
		}
		else
		{
			GameApp.GetUIManager().OpenWnd("BoxMonInfoWnd", true, true, eUILayer.MaxLayer);
			UIBoxMonInfo.Instance.SetTab(BoxMonInfoTab.eBox);
		}
	}
	
	private void ChangeToGoldCallback()
	{
		// Closes every window and goes to the login scene, tagged as a silver-to-gold change.
		GameApp.GetUIManager().CloseAllWnd();
		GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eSilverToGold);
	}
	
	private void ChangeToGoldBox()
	{
		// With the explore window open, all windows are reset to just that window and the explore
		// info is told to run _OnChangeFinished; otherwise the explore view is shown and
		// ChangeToGoldCallback runs afterwards.
		if (GameApp.GetUIManager().GetWnd("ExploreWnd").IsOpen())
		{
			GameApp.GetUIManager().CloseAllWnd();
			GameApp.GetUIManager().OpenWnd("ExploreWnd", true, true, eUILayer.MaxLayer);
			
			ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
			exploreScene.GetExploreInfo().Param = ExploreParam.eSilverToGold;
			exploreScene.GetExploreInfo().EventCallback = _OnChangeFinished;
		}
		else
		{
			ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
			exploreScene.ShowExplore(ChangeToGoldCallback);
		}
	}
	
	public void AddChangeToGoldEvent()
	{
		// Wraps ChangeToGoldBox; UpdateChangeEvents calls Process on every queued event each
		// frame.
		ChangeToGoldEvent evt = new ChangeToGoldEvent(ChangeToGoldBox);
		mChangeToGoldEvents.Add(evt);
	}
	
	public void BoxReward(TAckMsgExploreReward reward)
	{
		Debuger.Log("=============================== Reward type:" + reward.uMsgType);
		EventBoxItem boxItem = null;
		// Server replies are routed by UUID; a reward for a box not in mBoxDic is ignored, as are
		// the help, info and countdown replies below.
		if (mBoxDic.TryGetValue(reward.unBoxOrMonsterUUID, out boxItem))
		{
			boxItem.Reward();
		}
	}
	
	public void AddShowCardEvent(int rewardCardNums)
	{
		// Zero or negative counts queue nothing, so an apply-all that earned no cards opens no
		// card window.
		if (rewardCardNums > 0)
		{
			Debuger.Log("=========================================$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$ Add Card Show Event with: " + rewardCardNums);
			ShowCardEvent evt = new ShowCardEvent(rewardCardNums, ShowCardEventSource.eBox);
			mShowCardEvents.Add(evt);
		}
	}
	
	public void BoxHelp(TAckMsgJoinHelperList help)
	{
		EventBoxItem boxItem = null;
		if (mBoxDic.TryGetValue(help.unBoxOrMonsterUUID, out boxItem))
		{
			boxItem.JoinHelp();
		}
	}
	
	public override void Refresh()
	{
		// Items are told to remove themselves before the dictionary is cleared.
		foreach (EventBoxItem boxItem in mBoxDic.Values)
		{
			if (boxItem != null)
			{
				boxItem.Remove();
			}
		}
		
		mBoxDic.Clear();
		
		// Counts go back to -1 so RequestItemData waits for the new list replies before asking for
		// item data.
		mSelfBoxNums = -1;
		mFriendBoxNums = -1;
		
		mbAllItemsInited = false;
		mRequestTimer = 0.0f;
		
		mSelectedItem = null;
		
		mFiltedItemNums = 0;
		
		GameApp.GetNetManager().SendReqGetHelperBoxList();
		GameApp.GetNetManager().SendReqGetFriendBoxList();
		GameApp.GetNetManager().SendReqMsgGetAllBoxCountdown();
		
		mbRefreshBtnGroup = true;
		
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		// Opened only if currently closed; RequestItemData closes it once all items are ready or
		// the timer runs out.
		if (waitingWnd.IsClose())
		{
			waitingWnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}
	
	void Update()
	{
		UpdateBtnGroup();
		UpdateChangeEvents();
		UpdateShowCardEvents();
		
		// RequestItemData runs before UpdateItemsData, so objects created this frame are updated
		// at once; removals are handled last.
		RequestItemData();
		UpdateItemsData();
		UpdateRemoveItems();
	}
	
	private void UpdateRemoveItems()
	{
		// Stops after the first item whose Remove succeeds, so at most one removed item is handled
		// per frame.
		foreach (EventBoxItem boxItem in mBoxDic.Values)
		{
			if (boxItem != null && boxItem.IsRemoved())
			{
				bool bRemoved = boxItem.Remove();
				if (bRemoved)
				{
					return;
				}
			}
		}
	}
	
	private void UpdateBtnGroup()
	{
		if (mbRefreshBtnGroup)
		{
			if (mBtnGroup == null)
			{
				// The button group belongs to BoxMonInfoWnd and is also configured by other
				// panels, so every setting is reapplied here; it is looked up only until found.
				BoxMonInfoWnd boxMonInfoWnd = GameApp.GetUIManager().GetWnd("BoxMonInfoWnd") as BoxMonInfoWnd;
				if (boxMonInfoWnd != null)
				{
					mBtnGroup = boxMonInfoWnd.GetButtonGroup();
				}
			}
			
			if (mBtnGroup != null)
			{
				// Position 1 is help-all, enabled only when some item can be helped; button texts
				// are passed as localization ids.
				mBtnGroup.GetButtonByPos(1).SetButtonIcon("TianJiaHaoYou");
				mBtnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
				mBtnGroup.GetButtonByPos(1).SetButtonText("30408");
				mBtnGroup.GetButtonByPos(1).SetClickedEventListener(OnHelpAllBtnClicked);
				
				if (HasItemsToHelp())
				{
					mBtnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				}
				else
				{
					mBtnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				}
				
				// Position 2 is apply-all, enabled only when some item can be applied.
				mBtnGroup.GetButtonByPos(2).SetButtonIcon("QuanBuTiJiao");
				mBtnGroup.GetButtonByPos(2).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
				mBtnGroup.GetButtonByPos(2).SetButtonText("30409");
				mBtnGroup.GetButtonByPos(2).SetClickedEventListener(OnApplyAllBtnClicked);
				
				if (HasItemsToApply())
				{
					mBtnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				}
				else
				{
					mBtnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				}
				
				mBtnGroup.GetButtonByPos(3).SetButtonIcon("ChaKanXinXi");
				mBtnGroup.GetButtonByPos(3).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
				mBtnGroup.GetButtonByPos(3).SetButtonText("30410");
				mBtnGroup.GetButtonByPos(3).SetClickedEventListener(OnCheckInfoBtnClicked);
				
				// Check-info needs a focused item that still maps to a box in mBoxDic.
				if (mBoxDic.Count > 0 && GetSelectedItem() != null)
				{
					mBtnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
				}
				else
				{
					mBtnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
				}
				
				mBtnGroup.GetButtonByPos(4).SetButtonIcon("FanHui");
				mBtnGroup.GetButtonByPos(4).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
				mBtnGroup.GetButtonByPos(4).SetButtonText("30015");
				mBtnGroup.GetButtonByPos(4).SetClickedEventListener(UIBoxMonInfo.Instance.OnReturnBtnClicked);
				
				// Position 0 is not used by this panel and is hidden.
				mBtnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
			}
		}
	}
	
	private void UpdateChangeEvents()
	{
		for (int i = 0; i < mChangeToGoldEvents.Count; ++i)
		{
			mChangeToGoldEvents[i].Process();
		}
	}
	
	private void UpdateShowCardEvents()
	{
		if (mShowCardEvents.Count > 0)
		{
			for (int i = 0; i < mShowCardEvents.Count; ++i)
			{
				// Each event's ProcessCard yields card library ids, and every id becomes a
				// CardShowParam with all three flags false.
				List<CardShowParam> cards = new List<CardShowParam>();
				List<uint> cardLibIDs = mShowCardEvents[i].ProcessCard();
				if (cardLibIDs != null && cardLibIDs.Count > 0)
				{
					for (int j = 0; j < cardLibIDs.Count; ++j)
					{
						cards.Add(new CardShowParam(cardLibIDs[j], false, false, false));
					}
				}
				
				if (cards.Count > 0)
				{
					CardShowParam[] cardParams = new CardShowParam[cards.Count];
					for (int j = 0; j < cards.Count; ++j)
					{
						cardParams[j] = cards[j];
					}
					// An event with cards opens ShowCardWnd and fills it, while an event with no
					// cards opens nothing; events stay queued until ClearShowCardEvent.
					GameApp.GetUIManager().OpenWnd("ShowCardWnd", true, true, eUILayer.MaxLayer);
					ShowCardWnd cardWnd = GameApp.GetUIManager().GetWnd("ShowCardWnd") as ShowCardWnd;
					if (cardWnd != null)
					{
						cardWnd.InitCards(cardParams, new Vector3(0.5f, 0.0f, 0.0f), true, null);
					}
				}
			}
		}
	}
	
	public void ClearShowCardEvent()
	{
		mShowCardEvents.Clear();
	}
	
	public void UpdateItemBasicInfo(TAckMsgGetBoxOrMonsterInfo boxInfo)
	{
		EventBoxItem boxItem = null;
		if (mBoxDic.TryGetValue(boxInfo.unBoxOrMonsterUUID, out boxItem))
		{
			boxItem.UpdateBasicInfo(boxInfo);
		}
	}
	
	public void RefreshBoxCountdown(TBoxCountdown boxContdown)
	{
		Debuger.Log("=============================================== Refresh box count down with: " + boxContdown.unBoxUUID + ", " + boxContdown.unCountdown);
		EventBoxItem boxItem = null;
		if (mBoxDic.TryGetValue(boxContdown.unBoxUUID, out boxItem))
		{
			boxItem.RefreshCountDown(boxContdown.unCountdown);
			Debuger.Log("=============================================== Refresh box count down with: " + boxContdown);
		}
	}
	
	public int GetBoxNums()
	{
		return mBoxDic.Count;
	}
	
	private bool HasItemsToHelp()
	{
		int numHelp = 0;
		foreach (EventBoxItem boxItem in mBoxDic.Values)
		{
			if (boxItem != null)
			{
				// CanHelp returns a count rather than a flag; any positive total enables the
				// help-all button.
				numHelp += boxItem.CanHelp();
			}
		}
		
		return numHelp > 0;
	}
	
	private bool HasItemsToApply()
	{
		int numApply = 0;
		foreach (EventBoxItem boxItem in mBoxDic.Values)
		{
			if (boxItem != null)
			{
				// Same summing as HasItemsToHelp, using CanApply.
				numApply += boxItem.CanApply();
			}
		}
		
		return numApply > 0;
	}
	
	private void OnHelpAllBtnClicked(GameObject go)
	{
		int askNums = 0;
		foreach (EventBoxItem boxItem in mBoxDic.Values)
		{
			// Help returns a number per item; one tip is shown for the whole batch if the sum is
			// positive.
			askNums += boxItem.Help();
		}
		
		if (askNums > 0)
		{
			string tipText = GameApp.GetLocalization().GetText("UILocal", 30308);
			GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);
		}
	}
	
	private void OnApplyAllBtnClicked(GameObject go)
	{
		int rewardCards = 0;
		foreach (EventBoxItem boxItem in mBoxDic.Values)
		{
			// Apply(true) returns each item's reward cards, and all of them are shown through one
			// show-card event.
			rewardCards += boxItem.Apply(true);
		}
		
		AddShowCardEvent(rewardCards);
	}
	
	private void CheckBoxHelperInfo()
	{
		// Shared by the check-info button and by each item through Init; opens the helper window
		// for the selected box and fills it only when the item has box data.
		EventBoxItem boxItem = GetSelectedItem();
		if (boxItem != null)
		{
			GameApp.GetUIManager().OpenWnd("BoxMonHelperWnd", true, true, eUILayer.MaxLayer);
			if (boxItem.GetBox() != null)
			{
				UIPanelAtkHlp.Instance.Init(boxItem.GetBox());
			}
		}
	}
	
	private void OnCheckInfoBtnClicked(GameObject go)
	{
		CheckBoxHelperInfo();
	}
}
