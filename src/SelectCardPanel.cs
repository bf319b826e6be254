/*
 * Shows a scrollable list of the player's cards for one of three modes and hands the picked card
 * to a follow-up window. Initialize filters CardData into allPet by mode, and SortInit sorts that
 * list and passes it to SelectRole. SelectRole clears the old cards and queues the new ones, which
 * Update then spawns three at a time. Card clicks go through SelectSingle, which tracks
 * selectedPlayer and refreshes the view built by SetPet.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SelectCardPanel : MonoBehaviour {
	public enum SelectCardType{
		ALL,
		FenJie,
		HuanYuan,
	}
	List<Pet> allPet = new List<Pet>();
	List<CardTemplateControl> allListCard = new List<CardTemplateControl>();
	public static SelectCardPanel Instance;
	public GameObject goBackButton;
	public GameObject YesButton;
	
	private GameObject prefabRole;
	public GameObject ListParent;
	CardTemplateControl SingleCardTemplate;
	CardTemplateControl BasicCardTemplate;
	
	public GameObject sortRace;
	public GameObject sortRank;
	public GameObject sortOther;
	GameObject showSingle;
	GameObject ShowSinglePrefab;
	public static ulong TempID = 0;
	public Transform DisappearObj;
	public GameObject AlreadyInBattleButton;
	bool isAlreadyBattle = false;
	private ButtonGroup mBtnSet;
	private SelectCardType mSelectCardType;
	UILabel mLabelTitle;
    /// <summary>
    /// Network id of the chosen card; 0 means nothing is chosen, and OnSelectCard rejects that with
    /// a tip.
    /// </summary>
    ulong selectedPlayer;
	private void Awake()
	{
		Instance = this;
		Transform tTransTitle = transform.Find("SelectRolePanel/choseNumText/choseText");
		if( null != tTransTitle )
		{
			mLabelTitle = tTransTitle.GetComponent<UILabel>();
		}
		// The button group is added under the panel's parent. Its left button confirms and its
		// right button closes, through the same handlers as YesButton and goBackButton.
		mBtnSet = NGUITools.AddChild(this.gameObject.transform.parent.gameObject,GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
		if(null != mBtnSet)
		{
			mBtnSet.SetDraggable( false );
			mBtnSet.SetButton(ButtonGroup.eButtonGroupBtnPos.LEFT_POS,ButtonGroup.ButtonColor.eBC_RED, "59", "QueDing", OnSelectCard);
			mBtnSet.SetButton(ButtonGroup.eButtonGroupBtnPos.RIGHT_POS,ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", CloseThisWnd);
			
		}
		ShowSinglePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;
		prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
	}
	public void Initialize( SelectCardType type )
	{
		mSelectCardType = type;
		// Detaches Preview from UIGetPet's event; this panel's previews come from the view
		// subscribed in SetPet.
		if(UIGetPet.Instance)
			UIGetPet.Instance.OnClickPreview -= Preview;
		UIEventListener.Get(goBackButton).onClick = CloseThisWnd;
		UIEventListener.Get(YesButton).onClick = OnSelectCard;
		UIEventListener.Get(sortRace).onClick = sortRaceOpen;
		UIEventListener.Get(sortRank).onClick = sortRankOpen;
		UIEventListener.Get(sortOther).onClick = sortOtherOpen;
		if( mSelectCardType == SelectCardType.ALL )
		{
			foreach (var kv in CardData.Instance().GetCardDic())
			{
				if(kv.Value.DBData != null)
				{
						allPet.Add(kv.Value);
				}

			}
		}
		else if( mSelectCardType == SelectCardType.HuanYuan )
		{
			foreach (var kv in CardData.Instance().GetCardDic())
			{
				if(kv.Value.DBData != null)
				{
					// HuanYuan keeps cards at level 10 or above that are not in group data, so a
					// level 9 card is left out.
					if( kv.Value.Level>=10 && !kv.Value.isInGroupData() )
					{
						allPet.Add(kv.Value);
					}
				}
			}
			if(null != mLabelTitle)
				mLabelTitle.text = GameApp.GetLocalization().GetText("UILocal",60105);
		}
		else if( mSelectCardType == SelectCardType.FenJie )
		{
			foreach (var kv in CardData.Instance().GetCardDic())
			{
				if(kv.Value.DBData != null)
				{
					// FenJie keeps cards outside group data with rank 4 or above whose second and
					// third skill ids are both non-zero.
					if( !kv.Value.isInGroupData() &&kv.Value.DBData.Rank>=4 &&
				            kv.Value.DBData.Skill2ID.ToString() != "0" && kv.Value.DBData.Skill3ID.ToString() != "0")
					{
						allPet.Add(kv.Value);
					}
				}
			}
			if(null != mLabelTitle)
				mLabelTitle.text = GameApp.GetLocalization().GetText("UILocal",60104);
		}
		 
		SortInit();
	}
	/// <summary>
	/// The three sort buttons differ only in the index they pass, 0, 1 or 2, and each names
	/// SelectCardWnd as the caller. A SortWnd that is already open is re-initialised rather than
	/// opened again.
	/// </summary>
	private void sortRaceOpen(GameObject go)
	{
		if(GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
		{
			SortWnd.mInstance.sortWndInit(0,"SelectCardWnd");
			return;
		}
		GameApp.GetUIManager().OpenWnd("SortWnd",true,false,eUILayer.MaxLayer);
		SortWnd.mInstance.sortWndInit(0,"SelectCardWnd");
		
	}
	private void sortRankOpen(GameObject go)
	{
		if(GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
		{
			SortWnd.mInstance.sortWndInit(1,"SelectCardWnd");
			return;
		}
		GameApp.GetUIManager().OpenWnd("SortWnd",true,false,eUILayer.MaxLayer);
		SortWnd.mInstance.sortWndInit(1,"SelectCardWnd");
	}
	private void sortOtherOpen ( GameObject go)
	{
		if(GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
		{
			SortWnd.mInstance.sortWndInit(2,"SelectCardWnd");
			return;
		}
		GameApp.GetUIManager().OpenWnd("SortWnd",true,false,eUILayer.MaxLayer);
		SortWnd.mInstance.sortWndInit(2,"SelectCardWnd");
	}
	void CloseThisWnd(GameObject go){
		CardSplitWnd wnd = GameApp.GetUIManager().GetWnd("CardSplitWnd") as CardSplitWnd;
		// CardSplitWnd's fromWnd decides how this closes, in every mode. When it is
		// LevelRewardWnd, that window is reopened and fromWnd is cleared so the next close takes
		// the normal path. Otherwise the HUD is re-activated and the culling mask is reset.
		if( wnd.fromWnd != "LevelRewardWnd")
		{
			GameApp.GetUIManager().CloseWnd("RenWuWnd");
			GameApp.GetUIManager().CloseWnd("SelectCardWnd");
			if(GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen()){
				GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
			}
			GameApp.GetScenesManager().ResetCullingMask();
		}
		else
		{
			GameApp.GetUIManager().CloseWnd("RenWuWnd");
			GameApp.GetUIManager().CloseWnd("SelectCardWnd");
			
			GameApp.GetUIManager().OpenWnd(wnd.fromWnd,true,true,eUILayer.MaxLayer);
			wnd.fromWnd = string.Empty;
		}
	}
	void OnSelectCard(GameObject go){
		// With no card chosen, a localized tip is shown and nothing closes.
		if(selectedPlayer>0)
		{
			GameApp.GetUIManager().CloseWnd("RenWuWnd");
			GameApp.GetUIManager().CloseWnd("SelectCardWnd");
			if(mSelectCardType == SelectCardType.HuanYuan)
			{
				CardRestoreWnd wnd = GameApp.GetUIManager().GetWnd("CardRestoreWnd") as CardRestoreWnd;
				if( null != wnd )
				{
					// The id is set before OpenWnd, so the target window has it when it opens. In
					// ALL mode both windows close and nothing else opens.
					wnd.SelectedPlayer = selectedPlayer;
				}
				GameApp.GetUIManager().OpenWnd("CardRestoreWnd",true,true,eUILayer.MaxLayer);
			}
			else if (mSelectCardType == SelectCardType.FenJie)
			{
				CardSplitWnd wnd = GameApp.GetUIManager().GetWnd("CardSplitWnd") as CardSplitWnd;
				if( null != wnd )
				{
					wnd.SelectedPlayer = selectedPlayer;
				}
				GameApp.GetUIManager().OpenWnd("CardSplitWnd",true,true,eUILayer.MaxLayer);
			}
		}
		else
		{
			string tipText = GameApp.GetLocalization().GetText("UILocal","60109");
			GameApp.GetUIManager().PopNotifyMessageWnd(tipText,true,null);
		}
		
		
	}
	/// <summary>
	/// Clears the static Instance and TempID so a later panel starts fresh.
	/// </summary>
	void OnDestroy(){
		Instance = null;
		allPet.Clear();
		TempID = 0;
		if(mBtnSet)
		{
			mBtnSet = null;
		}
		if (showSingle != null)
				showSingle = null;
		prefabRole = null;
		SingleCardTemplate = null;
		BasicCardTemplate = null;
		foreach(CardTemplateControl card in allListCard)
		{
			if(card !=null)
			{
				DestroyImmediate(card);
			}
		}
		allListCard.Clear();
	}
	/// <summary>
	/// Rebuilds the list from pets. The old cards are destroyed at once, and the new ones are
	/// created a few per frame by Update.
	/// </summary>
	public void SelectRole(List<Pet> pets)
	{
		if(allListCard.Count > 0)
		{
			foreach (CardTemplateControl card in allListCard)
			{
				DestroyImmediate(card.gameObject);
			}
			allListCard.Clear();
		}

		// The previous choice survives only if its card is in the new list; otherwise it resets to
		// 0. FenJie then defaults to the first pet, while the other modes are left with nothing
		// chosen.
		bool isHave = false;
		foreach(Pet pet in pets)
		{
			if(pet.m_NetObjectID == selectedPlayer)
			{
				isHave = true;
			}
		}
		if(!isHave)
			selectedPlayer = 0;
		if(selectedPlayer != 0)
		{
			SetPet(selectedPlayer);
		}else{
			if(mSelectCardType==SelectCardType.FenJie && pets.Count>0)
			{
				selectedPlayer = pets[0].m_NetObjectID;
			}
		}
		
		ListParent.GetComponent<UIGrid>().Reposition();
		ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
		// Queues the pets for Update instead of spawning them here; resetting indexPlus and
		// TimeTipCount restarts the timed batches from the first pet.
		InitPet.Clear();
		InitPet.AddRange(pets);
		InitSingleRoleSw = true;
		indexPlus = 0;
		TimeTipCount = 0;
	}
	
	/// <summary>
	/// Clicking the chosen card again clears the choice. Clicking another card unmarks the previous
	/// one and marks this one with state 1 and TempBigger(1.1f).
	/// </summary>
	void SelectSingle(GameObject go){
		GameApp.GetAudioManager().PlayUIAudio("4", 0f);
		if(BasicCardTemplate != null)
			BasicCardTemplate.TempBigger(1f);
		if(selectedPlayer == go.GetComponent<CardTemplateControl>().CardId)
		{
			selectedPlayer = 0;
			go.GetComponent<CardTemplateControl>().setState(0);
		}
		else
		{
			if(SingleCardTemplate != null)
			{
				SingleCardTemplate.setState(0);
				SingleCardTemplate.TempBigger(1f);
			}
			selectedPlayer = go.GetComponent<CardTemplateControl>().CardId;
			SingleCardTemplate = go.GetComponent<CardTemplateControl>();
			SingleCardTemplate.setState(1);
			SingleCardTemplate.TempBigger(1.1f);
			
		}
		// This runs in both branches, so after a deselect the detail view still shows the last
		// chosen card.
		SetPet(SingleCardTemplate.CardId);
	}
	
	/// <summary>
	/// Refreshes the three sort labels from sortText's current indices first; an empty allPet
	/// leaves the existing list untouched.
	/// </summary>
	public void SortInit(){
		sortRace.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
		sortRank.GetComponentInChildren<UILabel>().text = sortText.GetStarStr()[sortText.CurrentRank];
		sortOther.GetComponentInChildren<UILabel>().text = sortText.GetOtherStr()[sortText.CurrentOther];
		if(allPet.Count > 0){
			if(isAlreadyBattle){
				if(allPet.Count==0) return;
				List<Pet> newlist = new List<Pet>();
				foreach(Pet p in allPet){
					if(p.m_iBattledLocation>0)
					{
						newlist.Add(p);
					}
				}
				SelectRole(sortText.totleSort(newlist));
			}else{
			SelectRole(sortText.totleSort(allPet));
			}
		}
	}
	/// <summary>
	/// Builds the detail view once, at a fixed position, and subscribes Preview only on that
	/// creation. Later calls just reload the view without adding the handler again.
	/// </summary>
	void SetPet(ulong PetID)
	{
		if(showSingle == null){
			showSingle = NGUITools.AddChild(this.gameObject, ShowSinglePrefab);
		    showSingle.GetComponent<ZuDuiGetPet>().getPet(PetID,0);
			showSingle.transform.localPosition = new Vector3(-365f,-286f,0);
			showSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
		}else{
			showSingle.GetComponent<ZuDuiGetPet>().getPet(PetID,0);
		}
	}
	void Preview(ulong ID)
	{
		GameApp.GetUIManager().OpenWnd("PreviewWnd",true,true,eUILayer.MaxLayer);
		PreviewWnd.mInstance.PreviewWndInit(ID);
		PreviewWnd.mInstance.InitWndStr(string.Empty,string.Empty,"SelectCardWnd");
	}
	bool InitSingleRoleSw = false;
	float TimeTipCount;
	int indexPlus;
	void Update()
	{
		if(InitSingleRoleSw)
		{
			TimeTipCount+=Time.deltaTime;
			// Batch k starts at indexPlus 3k and waits until more than 0.03k seconds have
			// accumulated. With 10 pets, batches run after 0, 0.03, 0.06 and 0.09 seconds, and
			// indexPlus reaches 12, which ends the build.
			if(TimeTipCount > (float)(indexPlus * 0.01f))
			{
				//每帧循环
				for(int i = 0;i<3;i++)
				{
					if(indexPlus+i<InitPet.Count){
						GameObject cardObj = NGUITools.AddChild(ListParent,prefabRole);
						cardObj.GetComponent<CardTemplateControl>().CardInit(true,true,1f,InitPet[indexPlus+i],true);
						cardObj.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj,2,false,0.4f);
						UIEventListener.Get(cardObj).onClick = SelectSingle;
						
						// Cards in group data get state 2. A card matching selectedPlayer then
						// gets state 1 and becomes SingleCardTemplate, with the detail view
						// loaded.
						if(InitPet[indexPlus+i].isInGroupData()){
							cardObj.GetComponent<CardTemplateControl>().setState(2);
						}
						if(selectedPlayer == InitPet[indexPlus+i].m_NetObjectID){
							SingleCardTemplate = cardObj.GetComponent<CardTemplateControl>() ;
							SingleCardTemplate.setState(1);
							SingleCardTemplate.TempBigger(1.1f);
							SetPet(SingleCardTemplate.CardId);
						}
						allListCard.Add(cardObj.GetComponent<CardTemplateControl>());
					}
				}
				indexPlus+=3;
				ListParent.GetComponent<UIGrid>().Reposition();
				//第一个默认选中
				if(BasicCardTemplate == null){
					if(selectedPlayer == 0 && ListParent.GetComponentsInChildren<CardTemplateControl>().Length>0){
						BasicCardTemplate = ListParent.GetComponentsInChildren<CardTemplateControl>()[0];
						BasicCardTemplate.transform.localScale = new Vector3(1.1f,1.1f,1);
						SetPet(BasicCardTemplate.CardId);
					}else
					if(ListParent.GetComponentsInChildren<CardTemplateControl>().Length>0 && ListParent.GetComponentsInChildren<CardTemplateControl>()[0].CardId == selectedPlayer){
						BasicCardTemplate = ListParent.GetComponentsInChildren<CardTemplateControl>()[0];
						BasicCardTemplate.transform.localScale = new Vector3(1.1f,1.1f,1);
						SetPet(BasicCardTemplate.CardId);
					}
				}
				// After the last batch, an empty list destroys the detail view. Otherwise the drag
				// panel is clamped and the batch state is reset.
				if(indexPlus>=InitPet.Count){
					if(allListCard.Count==0)
					{
						if(showSingle != null)
							DestroyImmediate(showSingle);
						return;
					}
					ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
					InitSingleRoleSw=false;
					indexPlus = 0;
					TimeTipCount = 0;
				}
			}
		}
	}
	List<Pet> InitPet = new List<Pet>();
}
