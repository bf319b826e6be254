/*
 * Shows the card collection handbook for one race at a time. It fills a grid with one card per
 * collection entry of that race, counts owned cards for each race to drive two animated progress
 * bars, and previews the selected card. Start wires the sift button, binds anchors to the UI
 * camera, records the grid parent's default position and does the first load. LoadCardSet rebuilds
 * the grid; SiftCardComponent calls it with a race, and each load ends by selecting the
 * smallest-ID card through OnCardSelected. InitRightBtns and DestroyButtonGroup manage a
 * ButtonGroup holding the glory and back buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class HandbookWndComponent : MonoBehaviour {
	/// <summary>
	/// Values are compared with the Race field of collection data and used as indexes into
	/// arrRaceCurrent and arrRaceMax, where slot 0 holds the total across all races.
	/// </summary>
	public enum CardType {
	    CT_NONE = 0,
	    CT_HUMAN = 1,
	    CT_MONSTER = 4,
	    CT_IMMORTAL = 2,
	    CT_BUDDHA = 3,
    }
	
	public UIGrid cardSet;
    private Vector3 _cardPanelDefaultPos;
	public UIDraggablePanel cardPanel;
	public GameObject goPreviewArea;
	public GameObject siftBtn;
	public GameObject previewSlot;
	public GameObject goGloryInfo;
	public GameObject fullLevelObj;	
	public UILabel lblCardState;
	public UILabel lblGlory;
	public UILabel lblCategoryProgressNum;
	public UILabel lblTotalProgressNum;
	public UISlider categoryProgress;
	public UISlider totalProgress;
	public UILabel lblCategoryTag;
	public UILabel lblCurrCategoryTag;
	public UILabel lblCurrCategoryTag2;
	
	private GameObject goSingleCardPrefab;
	private GameObject selectedCard;
	private ZuDuiGetPet previewPet;
	private CardType currentType;
	/// <summary>
	/// Owned counts per race: index 0 sums every race and indexes 1 to 4 follow CardType, so Race
	/// values must fit the five slots.
	/// </summary>
	private int[] arrRaceCurrent = new int[5];
	/// <summary>
	/// Total entries per race, laid out like arrRaceCurrent and filled in the same loop.
	/// </summary>
	private int[] arrRaceMax = new int[5];
	private SiftCardComponent siftPanel;
	private ButtonGroup _buttonGroup;
	
	void Start() {
		AddEventListener();
        AttachUICamera();
        // Captured once before the first load, so every later LoadCardSet can put the scrolled
        // grid back where it started.
        _cardPanelDefaultPos = cardSet.transform.parent.localPosition;
		UpdateCardSet();
	}
	
	void AddReference() {
		if(goSingleCardPrefab == null) {
			// The card template is a child of the CollectionWnd root, found by name once and
			// reused for every clone.
			goSingleCardPrefab = GameApp.GetUIManager().GetWnd("CollectionWnd").WndRootGameobject.transform.Find("SingleCollectionCard").gameObject;
		}
		if(siftPanel == null) {
			siftPanel = GetComponentInChildren<SiftCardComponent>();
			// The sift popup starts hidden and is shown only by the sift button.
			siftPanel.gameObject.SetActive(false);
		}
	}
	
	void AddEventListener() {
		UIEventListener.Get(siftBtn).onClick = _OnSiftCardBtnClick;
	}
	
	void AttachUICamera() {
		SetUICameraForAnchor("Anchor-Center");
		SetUICameraForAnchor("Anchor-Right");
	}
	
	// called by its parents user for update itself
	public void UpdateCardSet() {
		// 默认打开的图鉴页是人界
		if(currentType == CardType.CT_NONE) {
			// CT_NONE is the field's default, so the first update opens the human set; later
			// updates reload the set chosen last.
			currentType = CardType.CT_HUMAN;
		}
		LoadCardSet(currentType);
	}
	
	// Load one card set indicated by cardType
	public void LoadCardSet(CardType type) {
		AddReference();
        cardSet.transform.parent.localPosition = _cardPanelDefaultPos;   //将卡片的位置放置到默认的0，0位置
        var panel = cardSet.transform.parent.GetComponent<UIPanel>();
        // Only the clip centre's y goes back to the default; its x and size are kept.
        panel.clipRange = new Vector4(panel.clipRange.x, _cardPanelDefaultPos.y, panel.clipRange.z, panel.clipRange.w);
		currentType = type;
		// 统计信息重置
		for(int i = 0; i < arrRaceCurrent.Length; i++) {
			// Counts restart from zero because the loop below adds every entry again.
			arrRaceCurrent[i] = 0;
			arrRaceMax[i] = 0;
		}
		// 默认获得最大等级的卡片
		int maxCardLevel = int.MaxValue;
		// maxCardLevel tracks the smallest ID seen, starting at int.MaxValue so the first matching
		// card always wins; firstCardItem is that card.
		SingleCollectionCard firstCardItem = null;
		ClearCardSet();
		
		// 先把所有卡片复制到其中, 再控制其中各个卡片的状态有所不同
		Dictionary<int, CardCollectionData> cardSets = DBManager.GetDBCardCollection().GetCardCollectionDBData();
		// Every entry is counted into the totals, but only entries whose Race equals the chosen
		// type get a card object.
		foreach(var set in cardSets) {
            bool haveHad = true;
            int cardLevel = CollectionData.Instance.GetPlayerCardLevel((uint)set.Value.ID);    // 等级
            // A level of -1 marks an unowned card; any other value counts as owned.
            if (cardLevel == -1)
                haveHad = false;                                                              // 是否拥有
            else
                haveHad = true;
            cardLevel = 1;

			// 数量统计
			++arrRaceMax[set.Value.Race];
			// Slot 0 counts every entry regardless of race and feeds the total progress bar.
			++arrRaceMax[0];
			if(haveHad) {
				++arrRaceCurrent[set.Value.Race];
				++arrRaceCurrent[0];
			}
			// 卡片的增加
			if((int)currentType == set.Value.Race && goSingleCardPrefab != null) {
				//先把单个Card的模板激活
				goSingleCardPrefab.SetActive(true);
				// The template is switched on only for the clone, so the copy comes out active
				// while the template itself stays hidden.
				SingleCollectionCard collectionItem = NGUITools.AddChild(cardSet.gameObject, goSingleCardPrefab).GetComponent<SingleCollectionCard>();
				goSingleCardPrefab.SetActive(false);
				// 得到之前的卡片状态，增加卡片
				collectionItem.SetCard((uint)set.Value.CardId, 1, haveHad);
				
				// 名字等级id
				collectionItem.name = set.Value.ID.ToString("d12");
				
				// 设置初始的展示的物体
				if(set.Value.ID < maxCardLevel) {
					maxCardLevel = set.Value.ID;
					firstCardItem = collectionItem;
				}
				
				UIEventListener.Get(collectionItem.gameObject).onClick += OnCardSelected;
			}
		}
		
		// 由于位置可能发生了改变，需要调整
		ResetCardSetPanel();
		// Lays out the freshly added cards after the panel offset has been zeroed.
		cardSet.Reposition();
		
		// 播放为改变进度条数值的动画
		PlayIncreaseProgressAnim(currentType);
		
		// Null when no entry has the chosen race; then nothing is selected and the preview keeps
		// what it showed.
		if(null != firstCardItem) {
			// 展开最小ID的卡片
			OnCardSelected(firstCardItem.gameObject);
		}
	}
	
	// 清除当前卡片集,摧毁gameObject
	void ClearCardSet() {
		// Children are copied out first, so the destroy loop does not depend on childCount or
		// child order while objects are being removed.
		GameObject[] goArray = new GameObject[cardSet.transform.childCount];
		
		for(int i = 0; i < cardSet.transform.childCount; i++) {
			goArray[i] = cardSet.transform.GetChild(i).gameObject;
		}
		
		for(int i = 0; i < goArray.Length; i++) {
			NGUITools.Destroy(goArray[i]);
		}
	}
	
	// 由于位置的修改，需要调整
	void ResetCardSetPanel() {
		if(null != cardPanel) {
			cardPanel.transform.localPosition = Vector3.zero;
			Vector4 v = cardPanel.panel.clipRange;
			v.x = 0;
			v.y = 0;
			cardPanel.panel.clipRange = v;
		}
	}
	
	// 播放的进度状态增加效果
	void PlayIncreaseProgressAnim(CardType type) {
		// Tag text IDs are a base plus the type value, e.g. CT_MONSTER (4) reads entries 40024 and
		// 40034.
		SetLabelContent(lblCategoryTag, GameApp.GetLocalization().GetText("UILocal",40020 + (int)type));
		SetLabelContent(lblCurrCategoryTag, GameApp.GetLocalization().GetText("UILocal",40030 + (int)type));
		SetLabelContent(lblCurrCategoryTag2, GameApp.GetLocalization().GetText("UILocal",40017));
		// Tweens a value from 0 to 1 over 1.5 seconds, calling OnIncreasingProgress each frame and
		// OnIncreaseFinish at the end.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f,
			"time", 1.5f, "easetype", iTween.EaseType.linear,
			"onupdatetarget", gameObject, "onupdate", "OnIncreasingProgress",
			"oncompletetarget", gameObject, "oncomplete", "OnIncreaseFinish"));
	}
	
	/// <summary>
	/// Scales both ratios by the tween value. For example, 3 owned of 12 gives 0.25, so at value
	/// 0.5 the bar reads 0.125 and the label reads "12%", because the cast truncates 12.5.
	/// </summary>
	void OnIncreasingProgress(float value) {
		float categoryRatio = (float)arrRaceCurrent[(int)currentType] / (float)arrRaceMax[(int)currentType];
		float totalRatio = (float)arrRaceCurrent[0] / (float)arrRaceMax[0];
		categoryProgress.sliderValue = value * categoryRatio;
		totalProgress.sliderValue = value * totalRatio;
		lblCategoryProgressNum.text = (int)(value * categoryRatio * 100) + "%";
		lblTotalProgressNum.text = (int)(value * totalRatio * 100) + "%";
	}
	
	/// <summary>
	/// Sets the exact final ratios, since the last update call may not land on value 1.
	/// </summary>
	void OnIncreaseFinish() {
		float categoryRatio = (float)arrRaceCurrent[(int)currentType] / (float)arrRaceMax[(int)currentType];
		float totalRatio = (float)arrRaceCurrent[0] / (float)arrRaceMax[0];
		categoryProgress.sliderValue = categoryRatio;
		totalProgress.sliderValue = totalRatio;
		lblCategoryProgressNum.text = (int)(categoryRatio * 100) + "%";
		lblTotalProgressNum.text = (int)(totalRatio * 100) + "%";
	}

    public void InitRightBtns()
    {
        if (null == _buttonGroup)
        {
            _buttonGroup =
                NGUITools.AddChild(gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
			// Shifts the group slightly along z so it sits in front of the handbook.
			_buttonGroup.transform.position += new Vector3(0, 0, -0.1f);
        }

		//--默认没启用技能按钮
        _buttonGroup.SetDraggable(false);
        // Uses positions 0 and 4; ButtonGroup gives position 4 the back-button click sound.
        _buttonGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "40011", "ChenJiu", null, 24, 1.0f);//--荣耀
        _buttonGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", null, 24, 1.0f);//--返回

        _buttonGroup.GetButtonByPos(0).SetClickedEventListener(_OnGloryBtnClicked);
        _buttonGroup.GetButtonByPos(4).SetClickedEventListener(_OnReturnBtnClicked);
        // The glory button is built and wired but hidden right away.
        _buttonGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
    }

    private void _OnSkillViewBtnClicked(GameObject go)
    {
    }

    private void _OnGloryBtnClicked(GameObject go)
    {
        var win = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
        if (win != null) win.SetCurrPanel(CollectionWnd.CollectionWndStatus.eCWS_GLORY_REWARD);   // 打开Wnd
    }
	
	void _OnReturnBtnClicked(GameObject go)
	{
		// The group is destroyed before the window exits.
		DestroyButtonGroup();
		var win = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
		if(win != null) win.OnBtnExitClicked(gameObject);
	}

    public void DestroyButtonGroup()
    {
        // Expects InitRightBtns to have run; clearing the field lets a later InitRightBtns build a
        // new group.
        NGUITools.Destroy(_buttonGroup.gameObject);
        _buttonGroup = null;
    }
	
	void _OnSiftCardBtnClick(GameObject go)
	{
		siftPanel.gameObject.SetActive(true);
		// Passing this wires the popup's race buttons to LoadCardSet on this component.
		siftPanel.SetParent(this);
	}
	
	
	// Process events on card items. Such as OnCardSelected
	void OnCardSelected(GameObject go) {
		// Clicking the selected card again does nothing, so the tween and the preview are not
		// redone.
		if(go == selectedCard) {
			return;
		}
		
		// Grows the new card to 1.1 over 0.2 seconds and shrinks the previous one back to normal
		// size.
		TweenScale.Begin(go, 0.2f, new Vector3(1.1f, 1.1f, 1.1f));
		
		if(null != selectedCard) {
			TweenScale.Begin(selectedCard, 0.2f, Vector3.one);
		}
		selectedCard = go;
		
		// 默认生成ZuDuiGetPet组件为单个图鉴详细显示
		if(null == previewPet) {
			// 面板上还没有模型预览
			GameObject singleobj = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;
			// The preview object is created once under previewSlot and reused for every later
			// selection.
			previewPet = NGUITools.AddChild(previewSlot, singleobj).GetComponent<ZuDuiGetPet>();
			NGUITools.SetActive(previewPet.bakLong.gameObject, false);
		}
		
		SingleCollectionCard collection = go.GetComponent<SingleCollectionCard>();
		previewPet.GetPetByDBID((int)collection.CardId, 225, 340, 200);
		// Plain assignment replaces the previous handler, so repeated selections leave a single
		// handler.
		UIEventListener.Get(previewPet.choseStar_Button).onClick = OnPreviewButtonClicked;
		
		// Glory info appears only for owned cards, showing the entry's fame value in gold.
		if(collection.HaveHad) {
			// 设定相关信息数值
			NGUITools.SetActive(goGloryInfo, true);
	 		CardCollectionData data = DBManager.GetDBCardCollection().GetCardCollectionDataByCardId((int)collection.CardId);
			// 荣耀值
			fullLevelObj.SetActive(false);
			SetLabelContent(lblGlory, FontMgr.FontColor_Gold + data.Fame);
		} else {
			NGUITools.SetActive(goGloryInfo, false);
		} 
	}
	
	
	
	void OnPreviewButtonClicked(GameObject go) {
		// Does nothing until a card has been selected.
		if(null != selectedCard) {
			SingleCollectionCard card = selectedCard.GetComponent<SingleCollectionCard>();
			
			// 打开预览窗口
			GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
			
			PreviewWnd.mInstance.SetDBPetLevel((int)card.CardLevel);
			PreviewWnd.mInstance.PreviewDBInit((int)card.CardId, false);	
			PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "CollectionWnd");
			
			// 隐藏Wnd里面的组件
            var wnd = GameApp.GetUIManager().GetWnd("CollectionWnd");
            // The whole CollectionWnd root is hidden while the preview window is open; the close
            // callback below re-shows the preview area.
            wnd.WndRootGameobject.SetActive(false);

			// 隐藏预览区
			NGUITools.SetActive(goPreviewArea, false);
			// 设定回掉事件，显示原界面
			PreviewWnd.mInstance.OnPreviewWndClosed = delegate() {
				NGUITools.SetActive(goPreviewArea, true);
			};
		}
	}
	
    // Wnd内的的SceneUI需要绑定一下UICamera
    private void SetUICameraForAnchor(string anchorObjectName)
	{
		// 绑定cameraUI
        Transform anchorTransform = this.transform.Find(anchorObjectName);
		if(null != anchorTransform)
		{
			UIAnchor anchor = anchorTransform.GetComponent<UIAnchor>();
			if(null != anchor)
			{
				// Anchors under this object get the UI manager's camera; a missing anchor or
				// component is skipped.
				anchor.uiCamera = GameApp.GetUIManager().GetUICamera();
			}
		}
	}
	
	// Set UILabel text
	private void SetLabelContent(UILabel label, string content) {
		// Null labels are ignored, so optional labels can be left unassigned.
		if(null != label) {
			label.text = content;
		}
	}
}
