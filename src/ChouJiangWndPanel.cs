/*
 * Runs a panel where the player opens eggs of the kind picked by ChouJiangText.NiuDanState (0
 * gold, 1 silver, 2 copper) and shows up to five resulting cards in slots. Server data enters
 * through DataInit: the first call after start or a tab switch rebuilds everything through Init
 * and hooks the buttons, and later calls only refresh the race sprites. Tapping an egg sends
 * SendReqOpenEgg. ClickNiuDanRespone then spawns the card in CardUpon, whose tweens end in
 * FlashOut, which counts finished cards in RacePlus. After five cards, ResetCard clears them and
 * requests fresh data. Auto-open mode chains these steps through iTween completion callbacks and
 * speeds up Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChouJiangWndPanel : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the live panel only while it exists.
	/// </summary>
	public static ChouJiangWndPanel Instance;
	/// <summary>
	/// Blocks AutoOpen from starting auto mode while a card is still in flight; ClickNiuDanRespone
	/// clears it and FlashOut, CanNotAllClick and Update set it again.
	/// </summary>
	private bool IsCanAutoOpenEnd = true;
	/// <summary>
	/// Lock against sending a second open request before the reply to the first has been handled;
	/// SingleNiuDanClick clears it and CardUpon, FlashOut, Update or CanNotAllClick reopen it.
	/// </summary>
	private bool canOpenSingleEgg = true;
	/// <summary>
	/// The five race ids of the current tab, copied out of RemamberRaceDate by RaceQieHuan; slot i
	/// of the card row is compared against entry i.
	/// </summary>
	private List<int> NowRaceList = new List<int>();
	private List<GameObject> alreadyCircle = new List<GameObject>();
	/// <summary>
	/// Parallel to alreadyNiuDan: the same index in both lists refers to the same egg slot, so
	/// removals must keep them aligned.
	/// </summary>
	private List<GameObject> alreadyKuang = new List<GameObject>();
	private List<GameObject> alreadyNiuDan = new List<GameObject>();
	/// <summary>
	/// Cards currently shown, at most five in normal use; after each Add its Count is the 1-based
	/// slot number used to index CurrentCardTrans.
	/// </summary>
	private List<GameObject> alreadyPetObj = new List<GameObject>();
	public GameObject yesButton;
	public BoxCollider NaiDanCollider;
	public GameObject GetNiuDanButton;
	public GameObject JiFenDuiHuanButton;
	public GameObject BackButton;
	public GameObject GetCardListParent;
	public GameObject RaceListParent;
	public GameObject JiFengListParent;
	public GameObject NiuDanParent;
	public GameObject[] KuangFlashObj = new GameObject[5];
	public GameObject NiuDanKuangParent;
	public GameObject RaceFlashParent;
	public GameObject CircleFlashParent;

	private UISprite[] AllRaceSpr;
	private UISprite[] allNiuDanTex;
	private UISprite[] AllNiuDanKuang;
	/// <summary>
	/// Filled by GetComponentsInChildren, which includes the parent's own Transform at index 0, so
	/// slot k (1..5) sits at index k and matches alreadyPetObj.Count after an Add.
	/// </summary>
	private Transform[] CurrentCardTrans;
	private FlashSprAni[] RaceFlashSprs;
	private UISprite[] AllJifengStar;
	private UILabel[] AllJiFengLabelPiPei;

	private GameObject NowClickNiuDan;
	/// <summary>
	/// Number of egg slots with no egg; NiuDanGruidInit starts it at the grid size and subtracts
	/// one per filled slot, and each opened egg adds one back.
	/// </summary>
	private int EmptyEgg;

	private bool canAutoOpen;
	/// <summary>
	/// Set by FlashOut when the fifth card lands in auto mode; Update then waits 0.5 s before the
	/// next round, and SingleNiuDanClick ignores taps meanwhile.
	/// </summary>
	private bool ISBegainRestRace;
	private float RestRaceTime;
	/// <summary>
	/// Cards that finished their flight (or were restored by RememberCardInit) in the current round
	/// of five; reaching 5 ends the round.
	/// </summary>
	private int RacePlus;
	public UILabel NiuDanSumLabel;
	public UILabel JiFengSumLabel;

	public UISprite NiuDanSpr;
	public UISprite NiuDanShuSpr;
	public UISprite GetNowHighStarRemianSpr;
	public UISprite GetNowHighStarRemianSprOther;
	public UILabel GetNowJifengLabel;
	private GameObject CardPrefab;

	private int thisTimeJifeng;
	private int tempJiFengSum;
	public GameObject HighRankFlashFlash;
	public GameObject ColliderFlashFlash;
	/// <summary>
	/// The high-rank card currently enlarged in the centre and waiting for a tap; null when none is
	/// shown.
	/// </summary>
	private GameObject NowKaPai;
	public Transform changeTexiao;//转换流水的8字特效位置

	public GameObject[] YeQianButton = new GameObject[3];

	/// <summary>
	/// True from start and after every tab switch until the next DataInit; while true DataInit does
	/// a full Init and ClickNiuDanRespone drops replies.
	/// </summary>
	private bool DataInSwitch = true;
	private bool CanQieHuanSwitch = true;
	/// <summary>
	/// Five entries per tab: tab n uses indices 5n to 5n+4, e.g. silver (1) reads 5..9.
	/// </summary>
	private int[] RemamberRaceDate = new int[15];
	private uint[] RemamberCardData = new uint[15];

	public GameObject shiningCirle;
	public GameObject choujiangTishi1;
	public GameObject choujiangtishi2;
	public GameObject choujiangtishi3;

	private bool RestRaceCanNotClick;
	private float DisTime;
	private int flyScoreSum;
	private List<int> FlyToList = new List<int>();

	/// <summary>
	/// Clears the static Instance so no destroyed panel stays reachable, and drops the cached
	/// component arrays and prefab.
	/// </summary>
	void OnDestroy() {
		Instance = null;
		AllRaceSpr = null;
		allNiuDanTex = null;
		AllNiuDanKuang = null;
		CurrentCardTrans = null;
		RaceFlashSprs = null;
		AllJifengStar = null;
		AllJiFengLabelPiPei = null;
		CardPrefab = null;
	}

	/// <summary>
	/// The arrays are stored by reference, not copied. In switch mode, an enlarged high-rank card
	/// is sent to its slot before Init rebuilds the panel. Otherwise this call follows ResetCard's
	/// data request, and only races change because the cards were already cleared.
	/// </summary>
	public void DataInit(int[] RaceList,uint[] CardList) {
		if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen()) {
			GameApp.GetUIManager().CloseWnd("WaitingWnd");
		}
		RemamberRaceDate = RaceList;
		RemamberCardData = CardList;
		if (DataInSwitch) {
			if (NowKaPai && NowKaPai.GetComponent<CardTemplateControl>().myPet.DBData.Rank > 3) {
				// 2.5 is the end scale of the ScaleTo in CardUpon, so only a card that finished
				// enlarging is dismissed here.
				if (NowKaPai.transform.localScale.x == 2.5f) {
					HighRankActiveStar(gameObject);
				}
			}
			Init();
			// CanAllClick adds handlers with +=; each switch path has already removed them in
			// CanNotAllClick, so they are not doubled.
			CanAllClick();
			DataInSwitch = false;
		} else {
			RaceQieHuan();
		}
		CanQieHuanSwitch = true;
		setNiuDanShinningShow();
		// Continues the auto-open chain once fresh data has arrived, e.g. after the reset that
		// follows a full round.
		if (canAutoOpen) {
			AutoOpenExcute();
		}
	}

	/// <summary>
	/// Hides every slot highlight, then rebuilds the saved cards of the current tab; zero ids are
	/// skipped, so a tab with two saved cards restores two.
	/// </summary>
	private void CardQieHuan() {
		foreach (FlashSprAni a in RaceFlashSprs) {
			a.gameObject.SetActive(false);

		}
		foreach (GameObject g in KuangFlashObj) {
			g.SetActive(false);
		}
		List<uint> tempint = new List<uint>();
		for (int i = ChouJiangText.NiuDanState * 5;i < ChouJiangText.NiuDanState * 5 + 5;i++) {
			if (RemamberCardData[i] != 0) {
				tempint.Add(RemamberCardData[i]);
			}
		}
		RememberCardInit(tempint);
	}
	/// <summary>
	/// Takes the current tab's five races from the saved data and writes them to the race sprites.
	/// </summary>
	private void RaceQieHuan() {
		NowRaceList.Clear();
		for (int i = ChouJiangText.NiuDanState * 5;i < ChouJiangText.NiuDanState * 5 + 5;i++) {
			NowRaceList.Add(RemamberRaceDate[i]);
		}
		GetNewRace(NowRaceList);
	}

	/// <summary>
	/// Caches child components once; the child order under each parent defines the slot and egg
	/// indices used everywhere else.
	/// </summary>
	void Awake() {
		Instance = this;
		AllRaceSpr = RaceListParent.GetComponentsInChildren<UISprite>();
		allNiuDanTex = NiuDanParent.GetComponentsInChildren<UISprite>();
		AllNiuDanKuang = NiuDanKuangParent.GetComponentsInChildren<UISprite>();
		CurrentCardTrans = GetCardListParent.GetComponentsInChildren<Transform>();
		RaceFlashSprs = RaceFlashParent.GetComponentsInChildren<FlashSprAni>();
		AllJifengStar = JiFengListParent.GetComponentsInChildren<UISprite>();
		AllJiFengLabelPiPei = JiFengListParent.GetComponentsInChildren<UILabel>();
		CardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
	}


	// Use this for initialization
	void Start() {
		// Assigned with = rather than +=, so only this handler runs on the back button; the other
		// buttons are hooked later by CanAllClick.
		UIEventListener.Get(BackButton).onClick = Goback;
		ColliderFlashFlash.SetActive(false);
		InitYeQian();
	}

	/// <summary>
	/// Places the changeTexiao effect under the active tab at x = -161, -1 or 157.55 for tabs 0, 1
	/// and 2, the same positions the QieHuan handlers use.
	/// </summary>
	private void InitYeQian() {
		for (int i = 0;i < YeQianButton.Length;i++) {
			YeQianButton[i].GetComponentInChildren<UISprite>().spriteName = "yeQian" + i.ToString() + "(0)";
			if (i == ChouJiangText.NiuDanState) {
				YeQianButton[i].GetComponentInChildren<UISprite>().spriteName = "yeQian" + i.ToString() + "(0)";
			}
		}
		if (ChouJiangText.NiuDanState == 0) {
			changeTexiao.localPosition = new Vector3(-161f,10.05f,-8f);
		}
		if (ChouJiangText.NiuDanState == 1) {
			changeTexiao.localPosition = new Vector3(-1f,10.05f,-8f);
		}
		if (ChouJiangText.NiuDanState == 2) {
			changeTexiao.localPosition = new Vector3(157.55f,10.05f,-8f);
		}
	}

	/// <summary>
	/// Does nothing on the active tab. Otherwise it changes tab, unhooks buttons and resets round
	/// flags, destroys shown cards and requests data with DataInSwitch set, so the reply triggers a
	/// full Init. If auto mode is on, AutoOpen switches it off.
	/// </summary>
	void QieHuanGold(GameObject go) {
		if (ChouJiangText.NiuDanState == 0) {
			return;
		}
		ChouJiangText.NiuDanState = 0;
		YeQianButton[0].GetComponentInChildren<UISprite>().spriteName = "yeQian0(0)";
		YeQianButton[1].GetComponentInChildren<UISprite>().spriteName = "yeQian1(0)";
		YeQianButton[2].GetComponentInChildren<UISprite>().spriteName = "yeQian2(0)";
		changeTexiao.localPosition = new Vector3(-161f,10.05f,-8f);
		CanNotAllClick();
		QieHuanCard();
		DataInSwitch = true;
		GameApp.GetNetManager().SendReqGashaponInfo();
		OpenWaiting();
		if (canAutoOpen) {
			AutoOpen(gameObject);
		}
	}
	/// <summary>
	/// Same sequence as QieHuanGold for tab 1.
	/// </summary>
	void QieHuanSilver(GameObject go) {
		if (ChouJiangText.NiuDanState == 1) {
			return;
		}
		ChouJiangText.NiuDanState = 1;
		YeQianButton[0].GetComponentInChildren<UISprite>().spriteName = "yeQian0(0)";
		YeQianButton[1].GetComponentInChildren<UISprite>().spriteName = "yeQian1(0)";
		YeQianButton[2].GetComponentInChildren<UISprite>().spriteName = "yeQian2(0)";
		changeTexiao.localPosition = new Vector3(-1f,10.05f,-8f);
		CanNotAllClick();
		QieHuanCard();
		DataInSwitch = true;
		GameApp.GetNetManager().SendReqGashaponInfo();
		OpenWaiting();
		if (canAutoOpen) {
			AutoOpen(gameObject);
		}
	}
	/// <summary>
	/// Same sequence as QieHuanGold for tab 2.
	/// </summary>
	void QieHuanCopper(GameObject go) {
		if (ChouJiangText.NiuDanState == 2) {
			return;
		}
		ChouJiangText.NiuDanState = 2;
		YeQianButton[0].GetComponentInChildren<UISprite>().spriteName = "yeQian0(0)";
		YeQianButton[1].GetComponentInChildren<UISprite>().spriteName = "yeQian1(0)";
		YeQianButton[2].GetComponentInChildren<UISprite>().spriteName = "yeQian2(0)";
		changeTexiao.localPosition = new Vector3(157.55f,10.05f,-8f);
		CanNotAllClick();
		QieHuanCard();
		DataInSwitch = true;
		GameApp.GetNetManager().SendReqGashaponInfo();
		OpenWaiting();
		if (canAutoOpen) {
			AutoOpen(gameObject);
		}
	}

	/// <summary>
	/// Stops auto mode, then clears cards and swaps this window for the purchase window of the
	/// current tab.
	/// </summary>
	void GetNiuDan(GameObject go) {
		if (canAutoOpen) {
			AutoOpen(gameObject);
		}
		switch (ChouJiangText.NiuDanState) {
		case 0:
			QieHuanCard();
			GameApp.GetUIManager().CloseWnd("ChouJiangWnd");
			GameApp.GetUIManager().OpenWnd("BuyGoldEggWnd",true,true,eUILayer.MaxLayer);
			break;
		case 1:
			// A new player whose MaxLevelID is below 500405 gets notification "503" instead of the
			// silver purchase window, and the panel stays open.
			if (GameApp.Instance().NewBie && LevelData.Instance().MaxLevelID < 500405u) {
				GameApp.GetUIManager().PopNotifyMessageWnd("503",true,null);
			} else {
				QieHuanCard();
				GameApp.GetUIManager().CloseWnd("ChouJiangWnd");
				GameApp.GetUIManager().OpenWnd("BuySilverEggWnd",true,true,eUILayer.MaxLayer);
			}

			break;
		case 2:
			QieHuanCard();
			GameApp.GetUIManager().CloseWnd("ChouJiangWnd");
			GameApp.GetUIManager().OpenWnd("BuyCopperEggWnd",true,true,eUILayer.MaxLayer);
			break;
		}
	}
	void JifenChange(GameObject go) {
		if (canAutoOpen) {
			AutoOpen(gameObject);
		}
		QieHuanCard();
		GameApp.GetUIManager().CloseWnd("ChouJiangWnd");
		GameApp.GetUIManager().OpenWnd("JiFengChangeWnd",true,true,eUILayer.MaxLayer);
	}
	/// <summary>
	/// When realFromWnd is "QiangHuaWnd", the mark is cleared and QiangHuaWnd and RenWuWnd are
	/// re-shown if open. The close uses CloseWndOnlyForDelay when PushMapWnd or HUDWnd is open but
	/// its root is inactive, and CloseWnd otherwise.
	/// </summary>
	void Goback(GameObject go) {
		ChouJiangWnd chouJiangWnd = GameApp.GetUIManager().GetWnd("ChouJiangWnd") as ChouJiangWnd;
		if (chouJiangWnd.realFromWnd == "QiangHuaWnd") {
			chouJiangWnd.realFromWnd = string.Empty;
			if (GameApp.GetUIManager().GetWnd("QiangHuaWnd").IsOpen()) {
				GameApp.GetUIManager().GetWnd("QiangHuaWnd").SetActive(true);
			}

			if (GameApp.GetUIManager().GetWnd("RenWuWnd").IsOpen()) {
				GameApp.GetUIManager().GetWnd("RenWuWnd").SetActive(true);
			}

		}
		GameApp.GetAudioManager().PlayBackgroundMusic("MainScence");
		if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy) {
			GameApp.GetUIManager().CloseWndOnlyForDelay("ChouJiangWnd");
		} else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy) {
			GameApp.GetUIManager().CloseWndOnlyForDelay("ChouJiangWnd");
		} else {
			GameApp.GetUIManager().CloseWnd("ChouJiangWnd");
		}
		// With auto mode on, AutoOpen turns it off and restores Time.timeScale to 1 as the window
		// goes away.
		if (canAutoOpen) {
			AutoOpen(gameObject);
		}
	}
	/// <summary>
	/// Toggle used both by yesButton and internally to stop auto mode. Any enlarged high-rank card
	/// is first sent to its slot. Switching on needs at least one egg and no card in flight: it
	/// opens the first egg, sets timeScale 1.8, changes the label and enables NaiDanCollider.
	/// </summary>
	void AutoOpen(GameObject go) {
		GuideWnd guideWnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
		if (NowKaPai && NowKaPai.GetComponent<CardTemplateControl>().myPet.DBData.Rank > 3) {
			if (NowKaPai.transform.localScale.x == 2.5f) {
				HighRankActiveStar(gameObject);
			}
		}
		if (canAutoOpen) {
			canAutoOpen = false;
			yesButton.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal",20048);
			NaiDanCollider.enabled = false;
			Time.timeScale = 1f;
		} else {
			if (alreadyNiuDan.Count > 0 && IsCanAutoOpenEnd) {
				// Cleared at once so repeated taps cannot restart the chain before FlashOut
				// reports the card landed.
				IsCanAutoOpenEnd = false;
				canAutoOpen = true;
				SingleNiuDanClick(alreadyNiuDan[0]);
				Time.timeScale = 1.8f;
				yesButton.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal",20054);
				NaiDanCollider.enabled = true;
			}
		}
	}

	/// <summary>
	/// Resets auto mode, egg lists, labels and highlights for the current tab. RaceQieHuan must run
	/// before CardQieHuan because RememberCardInit compares each card with NowRaceList[i].
	/// </summary>
	public void Init() {
		EmptyEgg = 0;
		//=======================进行AutoOpen的设置还原
		canAutoOpen = false;
		yesButton.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal",20048);
		NaiDanCollider.enabled = false;
		NowKaPai = null;
		alreadyNiuDan.Clear();
		alreadyKuang.Clear();
		alreadyCircle.Clear();
		JiFengListParent.GetComponent<JiFengGet>().JiFengInit(ChouJiangText.NiuDanState);
		NiuDanSpr.spriteName = "NiuDan" + ChouJiangText.NiuDanState.ToString();
		NiuDanShuSpr.spriteName = "NiuDanShu" + ChouJiangText.NiuDanState.ToString();
		JiFengSumLabel.text = FontMgr.FontColor_EggGold + GameApp.GetMainRole().EggExchangeScore.ToString();

		foreach (FlashSprAni a in RaceFlashSprs) {
			a.gameObject.SetActive(false);
		}
		foreach (GameObject g in KuangFlashObj) {
			g.SetActive(false);
		}
		// NowKaPai was nulled above, so this only hides the high-rank flash objects and unhooks
		// the collider.
		HighRankActiveStar(gameObject);
		RaceQieHuan();
		CardQieHuan();
		NiuDanGruidInit();
	}

	/// <summary>
	/// Puts every egg slot into the empty look, then fills the first N slots, N being the tab's egg
	/// count; e.g. SilverEgg = 3 hooks slots 0-2 and leaves EmptyEgg at Length - 3.
	/// </summary>
	public void NiuDanGruidInit() {
		EmptyEgg = 0;
		alreadyNiuDan.Clear();
		alreadyKuang.Clear();
		for (int i = 0;i < allNiuDanTex.Length;i++) {
			allNiuDanTex[i].GetComponent<NiuDanTexAni>().SetOffset(1);
			AllNiuDanKuang[i].spriteName = "niudanan02";
			// Removing first means a rebuild never leaves two click handlers on one egg.
			UIEventListener.Get(allNiuDanTex[i].gameObject).onClick -= SingleNiuDanClick;
			EmptyEgg++;
		}
		HighStarCardRemainOpen();
		switch (ChouJiangText.NiuDanState) {
		case 0:
			// Only the gold tab plays audio "73" when the grid is rebuilt.
			GameApp.GetAudioManager().PlayUIAudio("73",0);
			for (int i = 0;i < allNiuDanTex.Length;i++) {
				if (i < GameApp.GetMainRole().GoldEgg) {
					allNiuDanTex[i].GetComponent<NiuDanTexAni>().SetAnimation(0.02f,0.04f);
					AllNiuDanKuang[i].spriteName = "niudan01";
					UIEventListener.Get(allNiuDanTex[i].gameObject).onClick += SingleNiuDanClick;
					EmptyEgg--;
					alreadyNiuDan.Add(allNiuDanTex[i].gameObject);
					alreadyKuang.Add(AllNiuDanKuang[i].gameObject);
				}
			}
			NiuDanSumLabel.text = FontMgr.FontColor_EggGold + GameApp.GetMainRole().GoldEgg.ToString();
			break;
		case 1:
			for (int i = 0;i < allNiuDanTex.Length;i++) {
				if (i < GameApp.GetMainRole().SilverEgg) {
					allNiuDanTex[i].GetComponent<NiuDanTexAni>().SetAnimation(0.02f,0.04f);
					AllNiuDanKuang[i].spriteName = "niudan01";
					UIEventListener.Get(allNiuDanTex[i].gameObject).onClick += SingleNiuDanClick;
					EmptyEgg--;
					alreadyNiuDan.Add(allNiuDanTex[i].gameObject);
					alreadyKuang.Add(AllNiuDanKuang[i].gameObject);
				}
			}
			NiuDanSumLabel.text = FontMgr.FontColor_Silver + GameApp.GetMainRole().SilverEgg.ToString();
			break;
		case 2:
			for (int i = 0;i < allNiuDanTex.Length;i++) {
				if (i < GameApp.GetMainRole().CopperEgg) {
					allNiuDanTex[i].GetComponent<NiuDanTexAni>().SetAnimation(0.02f,0.04f);
					AllNiuDanKuang[i].spriteName = "niudan01";
					UIEventListener.Get(allNiuDanTex[i].gameObject).onClick += SingleNiuDanClick;
					EmptyEgg--;
					alreadyNiuDan.Add(allNiuDanTex[i].gameObject);
					alreadyKuang.Add(AllNiuDanKuang[i].gameObject);
				}
			}
			NiuDanSumLabel.text = FontMgr.FontColor_Copper + GameApp.GetMainRole().CopperEgg.ToString();
			break;
		}


	}
	/// <summary>
	/// Needs newRace to hold at least as many entries as there are race sprites; NowRaceList holds
	/// five.
	/// </summary>
	public void GetNewRace(List<int> newRace) {

		for (int i = 0;i < AllRaceSpr.Length;i++) {
			AllRaceSpr[i].spriteName = "Race" + newRace[i].ToString();
		}
	}
	void UpdateNiuDan() {

	}

	/// <summary>
	/// Ignored during the pause between auto rounds. With five cards shown, the row is cleared
	/// before opening. Returns without a request when the tab has no eggs, otherwise locks,
	/// remembers the egg and asks the server.
	/// </summary>
	private void SingleNiuDanClick(GameObject go) {
		if (ISBegainRestRace) {
			return;
		}

		if (canOpenSingleEgg) {
			if (alreadyPetObj.Count == 5) {
				ResetCard();
			}
			switch (ChouJiangText.NiuDanState) {
			case 0:
				if (GameApp.GetMainRole().GoldEgg <= 0) {
					return;
				}
				break;
			case 1:
				if (GameApp.GetMainRole().SilverEgg <= 0) {
					return;
				}
				break;
			case 2:
				if (GameApp.GetMainRole().CopperEgg <= 0) {
					return;
				}
				break;
			}
			canOpenSingleEgg = false;
			NowClickNiuDan = go;
			GameApp.GetNetManager().SendReqOpenEgg(ChouJiangText.NiuDanState);
			OpenWaiting();
		}
	}

	/// <summary>
	/// bSpecial is set before opening; an already open waiting window is left alone.
	/// </summary>
	private void OpenWaiting() {
		if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen()) {
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			waitingWnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd("WaitingWnd",true,true,eUILayer.MaxLayer);
		}
	}

	/// <summary>
	/// Uses NowClickNiuDan from the click that sent the request. The card is spawned before the egg
	/// is removed. The frame is removed by the index looked up in alreadyNiuDan, so that must
	/// happen before alreadyNiuDan.Remove shifts the list.
	/// </summary>
	public void ClickNiuDanRespone(ulong OpenCardId,int Score) {
		if (DataInSwitch) {
			return;
		}
		setNiuDanShinningShow();
		GameApp.GetAudioManager().PlayUIAudio("62",0);
		IsCanAutoOpenEnd = false;
		NiuDanFlyOut();
		NowClickNiuDan.GetComponent<NiuDanTexAni>().SetOffset(1);
		UIEventListener.Get(NowClickNiuDan).onClick -= SingleNiuDanClick;
		CardUpon(OpenCardId,NowClickNiuDan,Score);
		alreadyKuang[alreadyNiuDan.IndexOf(NowClickNiuDan)].GetComponent<UISprite>().spriteName = "niudanan02";
		alreadyKuang.RemoveAt(alreadyNiuDan.IndexOf(NowClickNiuDan));
		alreadyNiuDan.Remove(NowClickNiuDan);
		EmptyEgg++;
		// When EmptyEgg reaches 14 the grid is rebuilt from the current egg counts.
		if (EmptyEgg == 14) {
			NiuDanGruidInit();
		}
	}

	/// <summary>
	/// Rank 4 below VIP level 7, or any rank above 4, goes to the enlarged centre display and waits
	/// for a tap. Anything else, e.g. rank 4 at VIP 7, flies straight to its slot and ends in
	/// FlashOut. Its ScaleTo completion also calls AutoOpenExcute.
	/// </summary>
	private void CardUpon(ulong ID,GameObject go,int Score) {
		GameObject cardObj = NGUITools.AddChild(GetCardListParent,CardPrefab);
		cardObj.GetComponent<CardTemplateControl>().CardInit(false,false,0.15f,CardData.Instance().GetCardDic()[ID],false);
		cardObj.GetComponent<CardTemplateControl>().SetNoJingJie();
		if (Score > 0) {
			cardObj.GetComponent<CardTemplateControl>().SetHeadStarFadeIn(true);
		} else {
			cardObj.GetComponent<CardTemplateControl>().SetHeadStarFadeIn(false);
		}
		alreadyPetObj.Add(cardObj);
		if (CardData.Instance().GetCardDic()[ID].DBData.Rank == 4&&GameApp.GetMainRole().VIPLevel<7) {
			GameApp.GetAudioManager().PlayUIAudio("65",0);
			NowKaPai = cardObj;
			ColliderFlashFlash.SetActive(true);
			HighRankFlashFlash.SetActive(true);
			cardObj.transform.position = ColliderFlashFlash.transform.position + new Vector3(0,0.13f,0);
			iTween.ScaleTo(cardObj,iTween.Hash("scale",new Vector3(2.5f,2.5f,0.1f),"time",0.25f,"isLocal",true,"oncomplete","HighRankFlashFlashOpen","oncompletetarget",gameObject));
			iTween.RotateBy(cardObj,iTween.Hash("y",1f,"time",0.35f,"isLocal",true));
			iTween.MoveTo(cardObj,iTween.Hash("position",ColliderFlashFlash.transform.position + new Vector3(0,0.13f,0),"time",0.15f,"delay",0.25f,"oncomplete","HighRankColliderOpen","oncompletetarget",gameObject,"oncompleteparams",Score));
			UIEventListener.Get(NowKaPai).onClick = Preview;
		} else if (CardData.Instance().GetCardDic()[ID].DBData.Rank > 4) {
			GameApp.GetAudioManager().PlayUIAudio("65",0);
			NowKaPai = cardObj;
			ColliderFlashFlash.SetActive(true);
			HighRankFlashFlash.SetActive(true);
			cardObj.transform.position = ColliderFlashFlash.transform.position + new Vector3(0,0.13f,0);
			iTween.ScaleTo(cardObj,iTween.Hash("scale",new Vector3(2.5f,2.5f,0.1f),"time",0.25f,"isLocal",true,"oncomplete","HighRankFlashFlashOpen","oncompletetarget",gameObject));
			iTween.RotateBy(cardObj,iTween.Hash("y",1f,"time",0.35f,"isLocal",true));
			iTween.MoveTo(cardObj,iTween.Hash("position",ColliderFlashFlash.transform.position + new Vector3(0,0.13f,0),"time",0.15f,"delay",0.25f,"oncomplete","HighRankColliderOpen","oncompletetarget",gameObject,"oncompleteparams",Score));
			UIEventListener.Get(NowKaPai).onClick = Preview;
		} else {
			cardObj.transform.position = go.transform.position + new Vector3(0,0,-0.5f);
			iTween.ScaleTo(cardObj,iTween.Hash("scale",new Vector3(1,1,0.1f),"time",0.25f,"isLocal",true,"oncomplete","AutoOpenExcute","oncompletetarget",gameObject));
			iTween.RotateBy(cardObj,iTween.Hash("y",1f,"time",0.35f,"isLocal",true));
			SendStarInfo tempDic = new SendStarInfo();
			// Count after the Add, i.e. the 1-based slot number; FlashOut uses Num - 1 for the
			// highlight arrays.
			tempDic.Num = alreadyPetObj.Count;
			tempDic.IndexObj = cardObj;
			iTween.MoveTo(cardObj,iTween.Hash("position",CurrentCardTrans[alreadyPetObj.Count].localPosition,"time",0.25f,"isLocal",true,"delay",0.35f,"oncomplete","FlashOut","oncompletetarget",gameObject,"oncompleteparams",tempDic));
			UIEventListener.Get(cardObj).onClick = Preview;
		}
		// In auto mode with a full row the lock stays on, so the next open waits until the round
		// is reset.
		if (alreadyPetObj.Count >= 5 && canAutoOpen) {
			canOpenSingleEgg = false;
		} else {
			canOpenSingleEgg = true;
		}
		GameApp.GetAudioManager().PlayUIAudio("63",0.2f);
		if (ChouJiangText.NiuDanState == 0 || ChouJiangText.NiuDanState == 1) {
			GetNowJifengLabel.GetComponent<TweenScale>().enabled = true;
			GetNowJifengLabel.GetComponent<TweenScale>().Reset();
		}
		HighStarCardRemainOpen();
		if (Score > 0) {
			JiFengSumLabel.GetComponent<TweenScale>().enabled = true;
			JiFengSumLabel.GetComponent<TweenScale>().Reset();
			// Counts the label from old to new total, e.g. EggExchangeScore 120 and Score 20 count
			// 100 to 120 over 0.15 s through SetJiFengNum.
			tempJiFengSum = (int)GameApp.GetMainRole().EggExchangeScore;
			iTween.ValueTo(gameObject,iTween.Hash("from",tempJiFengSum - Score,"to",tempJiFengSum,"onupdate","SetJiFengNum","time",0.15f));
		}
	}

	/// <summary>
	/// //////////计数///////////////
	/// </summary>
	private void HighStarCardRemainOpen() {
		if (ChouJiangText.NiuDanState == 0) {
			if (GameApp.GetMainRole().m_openHighStarGoldEgg != 0) {
				GetNowHighStarRemianSpr.spriteName = "xiacikaidan";
				GetNowHighStarRemianSpr.MakePixelPerfect();
				GetNowJifengLabel.text = GameApp.GetMainRole().m_openHighStarGoldEgg.ToString();
			} else {
				GetNowHighStarRemianSpr.spriteName = "beicikandan";
				GetNowJifengLabel.text = string.Empty;
			}
			GetNowHighStarRemianSpr.transform.localPosition = new Vector3(-377f,303f,0);
			GetNowHighStarRemianSprOther.enabled = true;
			GetNowHighStarRemianSprOther.spriteName = "wuxingxingjiang";
		}
		if (ChouJiangText.NiuDanState == 1) {
			if (GameApp.GetMainRole().m_openHighStarSilverEgg != 0) {
				GetNowHighStarRemianSpr.spriteName = "xiacikaidan";
				GetNowHighStarRemianSpr.MakePixelPerfect();
				GetNowJifengLabel.text = GameApp.GetMainRole().m_openHighStarSilverEgg.ToString();
			} else {
				GetNowHighStarRemianSpr.spriteName = "beicikandan";
				GetNowJifengLabel.text = string.Empty;
			}
			GetNowHighStarRemianSpr.transform.localPosition = new Vector3(-377f,303f,0);
			GetNowHighStarRemianSprOther.enabled = true;
			GetNowHighStarRemianSprOther.spriteName = "sixingxingjiang";
		}
		if (ChouJiangText.NiuDanState == 2) {
			GetNowJifengLabel.text = string.Empty;
			GetNowHighStarRemianSpr.spriteName = "tongniudantishi";
			GetNowHighStarRemianSpr.MakePixelPerfect();
			GetNowHighStarRemianSpr.transform.localPosition = new Vector3(-355f,303f,0);
			GetNowHighStarRemianSprOther.enabled = false;
		}
		GetNowHighStarRemianSpr.MakePixelPerfect();
	}
	/// <summary>
	/// Runs when the enlarging card has moved into place; from then on a tap on ColliderFlashFlash
	/// dismisses it.
	/// </summary>
	private void HighRankColliderOpen(int Score) {
		UIEventListener.Get(ColliderFlashFlash).onClick += HighRankActiveStar;

	}

	private void HighRankFlashFlashOpen() {
		HighRankFlashFlash.SetActive(true);
	}
	/// <summary>
	/// Unhooks itself first so repeated taps do not stack; with no enlarged card it only hides the
	/// flash objects. The card was already added in CardUpon, so alreadyPetObj.Count is its own
	/// slot. In auto mode the trailing AutoOpen call switches auto mode off.
	/// </summary>
	private void HighRankActiveStar(GameObject go) {
		UIEventListener.Get(ColliderFlashFlash).onClick -= HighRankActiveStar;
		ColliderFlashFlash.SetActive(false);
		HighRankFlashFlash.SetActive(false);
		if (!NowKaPai) {
			return;
		}
		SendStarInfo tempDic = new SendStarInfo();
		tempDic.Num = alreadyPetObj.Count;
		tempDic.IndexObj = NowKaPai;
		TweenScale.Begin(NowKaPai,0.15f,new Vector3(1f,1f,1f));
		iTween.MoveTo(NowKaPai,iTween.Hash("position",CurrentCardTrans[alreadyPetObj.Count].localPosition,"time",0.15f,"isLocal",true,"oncomplete","FlashOut","oncompletetarget",gameObject,"oncompleteparams",tempDic));
		NowKaPai = null;
		if (canAutoOpen) {
			AutoOpen(gameObject);
		}
	}

	/// <summary>
	/// Every finished flight counts toward RacePlus. A stale flight whose Num exceeds the current
	/// card count, e.g. Num 3 after the row was cleared, adds to RacePlus and returns without
	/// touching highlights.
	/// </summary>
	private void FlashOut(SendStarInfo tempDics) {
		IsCanAutoOpenEnd = true;
		RacePlus++;
		if (tempDics.Num > alreadyPetObj.Count) {
			return;
		}

		// Without SelectSpr only the card's own effect plays; with it, the next unlit star and
		// label, the race flash and the slot frame of this slot light up.
		if (!tempDics.IndexObj.GetComponent<CardTemplateControl>().SelectSpr.enabled) {
			tempDics.IndexObj.GetComponent<CardTemplateControl>().NiuDanRaceEffectOpen(true);
		} else {
			// Stars are lit in order, the first one not yet "pipei", whatever slot the card landed
			// in.
			foreach (UISprite a in AllJifengStar) {
				if (a.spriteName != "pipei") {
					a.spriteName = "pipei";
					a.GetComponent<TweenScale>().enabled = true;
					a.GetComponent<TweenScale>().Reset();
					break;
				}
			}
			foreach (UILabel a in AllJiFengLabelPiPei) {
				if (a.color.g != 187) {
					a.color = new Color(255,187,0);
					break;
				}
			}
			RaceFlashSprs[tempDics.Num - 1].gameObject.SetActive(true);
			RaceFlashSprs[tempDics.Num - 1].SetOn(NowRaceList[tempDics.Num - 1]);
			KuangFlashObj[tempDics.Num - 1].SetActive(true);
			tempDics.IndexObj.GetComponent<CardTemplateControl>().NiuDanRaceEffectOpen(true);
		}
		// On the fifth card in auto mode Update takes over the 0.5 s pause; otherwise the round
		// counter resets and opening is unlocked.
		if (alreadyPetObj.Count == 5 && !(ISBegainRestRace) && RacePlus == 5 && canAutoOpen) {
			ISBegainRestRace = true;

		} else if (RacePlus == 5) {
			RacePlus = 0;
			canOpenSingleEgg = true;
			ISBegainRestRace = false;
		}
	}

	/// <summary>
	/// Target of the iTween ValueTo "onupdate" in CardUpon.
	/// </summary>
	void SetJiFengNum(int Num) {
		JiFengSumLabel.text = FontMgr.FontColor_EggGold + Num.ToString();
	}
	/// <summary>
	/// Pulses and refreshes the egg count of the current tab after an egg is used.
	/// </summary>
	private void NiuDanFlyOut() {
		NiuDanSumLabel.GetComponent<TweenScale>().enabled = true;
		NiuDanSumLabel.GetComponent<TweenScale>().Reset();
		switch (ChouJiangText.NiuDanState) {
		case 0:
			NiuDanSumLabel.text = FontMgr.FontColor_EggGold + GameApp.GetMainRole().GoldEgg.ToString();
			break;
		case 1:
			NiuDanSumLabel.text = FontMgr.FontColor_Silver + GameApp.GetMainRole().SilverEgg.ToString();
			break;
		case 2:
			NiuDanSumLabel.text = FontMgr.FontColor_Copper + GameApp.GetMainRole().CopperEgg.ToString();
			break;
		}
	}
	/// <summary>
	/// Cards fly off to (600,600) staggered by 0.075 s and are destroyed after 1.5 s; the fifth
	/// starts at 0.3 s and ends at 1.05 s, before destruction. The data request brings DataInit
	/// back through its non-switch branch.
	/// </summary>
	private void ResetCard() {
		CanQieHuanSwitch = false;
		RacePlus = 0;
		foreach (FlashSprAni a in RaceFlashSprs) {
			a.gameObject.SetActive(false);
		}
		foreach (GameObject g in KuangFlashObj) {
			g.SetActive(false);
		}
		GameApp.GetAudioManager().PlayUIAudio("64",0);
		for (int i = 0;i < alreadyPetObj.Count;i++) {
			iTween.MoveTo(alreadyPetObj[i],iTween.Hash("position",new Vector3(600,600,-5),"time",0.75f,"isLocal",true,"delay",0.075f * i));
			Destroy(alreadyPetObj[i],1.5f);
			alreadyPetObj[i] = null;
			AllJifengStar[i].spriteName = "pipeiquse";
			AllJiFengLabelPiPei[i].color = new Color(1f,1f,1f);
		}
		alreadyPetObj.Clear();
		GameApp.GetNetManager().SendReqGashaponInfo();
		OpenWaiting();
	}

	/// <summary>
	/// Destroys cards at once instead of animating and resets star sprites and label colours for
	/// each removed slot.
	/// </summary>
	private void QieHuanCard() {
		NumFlyToListToZero();

		for (int i = 0;i < alreadyPetObj.Count;i++) {
			DestroyImmediate(alreadyPetObj[i]);
			AllJifengStar[i].spriteName = "pipeiquse";
			AllJiFengLabelPiPei[i].color = new Color(1f,1f,1f);
		}
		alreadyPetObj.Clear();
	}
	/// <summary>
	/// Restores saved cards with no flight animation; more than five ids logs a warning and
	/// restores nothing. Each restored card adds to RacePlus, so with two restored, three more
	/// landings reach 5.
	/// </summary>
	public void RememberCardInit(List<uint> RememberCard) {

		if (RememberCard.Count > 5) {
			Debuger.LogWarning("cardNumber >5");
			return;
		}
		for (int i = 0;i < RememberCard.Count;i++) {
			GameObject cardObj = NGUITools.AddChild(GetCardListParent,CardPrefab);
			Pet tempPet = new Pet((int)RememberCard[i],0);
			cardObj.GetComponent<CardTemplateControl>().CardInit(false,false,1.0f,tempPet,false);
			cardObj.GetComponent<CardTemplateControl>().SetNoJingJie();
			UIEventListener.Get(cardObj).onClick = Preview;
			alreadyPetObj.Add(cardObj);
			RacePlus++;
			Debuger.Log(tempPet.DBData.Race + "^^^^^^^^^^^^^^^^^" + (NowRaceList[i] + "RacePlus" + RacePlus));
			// A card whose race equals its slot's race gets the same highlights FlashOut would
			// give it.
			if (tempPet.DBData.Race == NowRaceList[i]) {
				RaceFlashSprs[i].gameObject.SetActive(true);
				RaceFlashSprs[i].SetOn(NowRaceList[i]);
				KuangFlashObj[i].SetActive(true);
				cardObj.GetComponent<CardTemplateControl>().SetHeadStarFadeIn(true);
				cardObj.GetComponent<CardTemplateControl>().NiuDanRaceEffectOpen(false);
				foreach (UISprite a in AllJifengStar) {
					if (a.spriteName != "pipei") {
						a.spriteName = "pipei";
						break;
					}
				}
				foreach (UILabel a in AllJiFengLabelPiPei) {
					if (a.color.g != 187) {
						a.color = new Color(255,187,0);
						break;
					}
				}
			}

			// Count after the Add is the slot index into CurrentCardTrans, since index 0 is the
			// parent.
			cardObj.transform.localPosition = CurrentCardTrans[alreadyPetObj.Count].localPosition;
		}
	}
	void NumFlyToListToZero() {
		flyScoreSum = 0;
		for (int i = 0;i < FlyToList.Count;i++) {
			FlyToList[i] = 0;
		}
	}
	/// <summary>
	/// The card id is read before QieHuanCard destroys the card objects, then the preview opens
	/// with this window as its return target.
	/// </summary>
	void Preview(GameObject go) {
		GameApp.GetAudioManager().PlayUIAudio("4",0);
		if (canAutoOpen) {
			AutoOpen(gameObject);
		}
		int index   = go.GetComponent<CardTemplateControl>().myPet.DBData.ID;
		QieHuanCard();
		GameApp.GetUIManager().CloseWnd("ChouJiangWnd");
		GameApp.GetUIManager().OpenWnd("PreviewWnd",true,true,eUILayer.MaxLayer);
		PreviewWnd.mInstance.PreviewDBInit(index,false);
		PreviewWnd.mInstance.InitWndStr("ChouJiangWnd","ChouJiangWnd",string.Empty);
	}
	/// <summary>
	/// Continues the auto chain. With no eggs left, AutoOpen(yesButton) switches auto mode off
	/// because it is on, and the waiting window is closed.
	/// </summary>
	void AutoOpenExcute() {
		if (!canAutoOpen) {
			return;
		}
		if (alreadyNiuDan.Count == 0) {
			AutoOpen(yesButton);
			Time.timeScale = 1f;
			yesButton.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal",20048);
			if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen()) {
				GameApp.GetUIManager().CloseWnd("WaitingWnd");
			}
		} else {
			SingleNiuDanClick(alreadyNiuDan[0]);
		}
	}
	/// <summary>
	/// Paired with CanNotAllClick; calling it twice without that pairing would attach each handler
	/// twice.
	/// </summary>
	void CanAllClick() {
		UIEventListener.Get(yesButton).onClick += AutoOpen;
		UIEventListener.Get(GetNiuDanButton).onClick += GetNiuDan;
		UIEventListener.Get(YeQianButton[0]).onClick += QieHuanGold;
		UIEventListener.Get(YeQianButton[1]).onClick += QieHuanSilver;
		UIEventListener.Get(YeQianButton[2]).onClick += QieHuanCopper;
		UIEventListener.Get(JiFenDuiHuanButton).onClick += JifenChange;
	}
	/// <summary>
	/// Besides unhooking buttons, resets all round flags so a switch never starts with a locked egg
	/// grid or a pending pause.
	/// </summary>
	void CanNotAllClick() {
		UIEventListener.Get(yesButton).onClick -= AutoOpen;
		UIEventListener.Get(GetNiuDanButton).onClick -= GetNiuDan;
		UIEventListener.Get(YeQianButton[0]).onClick -= QieHuanGold;
		UIEventListener.Get(YeQianButton[1]).onClick -= QieHuanSilver;
		UIEventListener.Get(YeQianButton[2]).onClick -= QieHuanCopper;
		UIEventListener.Get(JiFenDuiHuanButton).onClick -= JifenChange;
		canOpenSingleEgg = true;
		IsCanAutoOpenEnd = true;
		ISBegainRestRace = false;
		RacePlus = 0;
		RestRaceTime = 0;
	}
	/// <summary>
	/// Time.deltaTime is scaled, so at timeScale 1.8 the 0.5 s pause lasts about 0.28 s of real
	/// time. In auto mode it then calls ResetCard, whose data reply reaches DataInit and resumes
	/// the chain.
	/// </summary>
	void Update() {
		if (ISBegainRestRace) {
			RestRaceTime += Time.deltaTime;
			if (RestRaceTime > 0.5f) {
				if (canAutoOpen) {
					ISBegainRestRace = false;
					RestRaceTime = 0;
					ResetCard();
					canOpenSingleEgg = true;
					IsCanAutoOpenEnd = true;
				} else {
					ISBegainRestRace = false;
					RestRaceTime = 0;
					canOpenSingleEgg = true;
					IsCanAutoOpenEnd = true;
				}

			}
		}
	}
	/// <summary>
	/// Each tab badge shows counts 1-9, "N" for 10 or more, and hides at 0. The glow sits on
	/// yesButton when the current tab has eggs, else on GetNiuDanButton.
	/// </summary>
	void setNiuDanShinningShow() {
		shiningCirle.SetActive(true);
		if (GameApp.GetMainRole().GoldEgg >= 1) {
			choujiangTishi1.SetActive(true);
			if (GameApp.GetMainRole().GoldEgg < 10) {
				choujiangTishi1.GetComponentInChildren<UILabel>().text = GameApp.GetMainRole().GoldEgg.ToString();
			} else {
				choujiangTishi1.GetComponentInChildren<UILabel>().text = "N";
			}
		} else {
			choujiangTishi1.SetActive(false);
		}
		if (GameApp.GetMainRole().SilverEgg >= 1) {
			choujiangtishi2.SetActive(true);
			if (GameApp.GetMainRole().SilverEgg < 10) {
				choujiangtishi2.GetComponentInChildren<UILabel>().text = GameApp.GetMainRole().SilverEgg.ToString();
			} else {
				choujiangtishi2.GetComponentInChildren<UILabel>().text = "N";
			}
		} else {
			choujiangtishi2.SetActive(false);
		}
		if (GameApp.GetMainRole().CopperEgg >= 1) {
			choujiangtishi3.SetActive(true);
			if (GameApp.GetMainRole().CopperEgg < 10) {
				choujiangtishi3.GetComponentInChildren<UILabel>().text = GameApp.GetMainRole().CopperEgg.ToString();
			} else {
				choujiangtishi3.GetComponentInChildren<UILabel>().text = "N";
			}
		} else {
			choujiangtishi3.SetActive(false);
		}

		if (ChouJiangText.NiuDanState == 0) {
			if (GameApp.GetMainRole().GoldEgg >= 1) {
				shiningCirle.transform.position = yesButton.transform.position + new Vector3(0,0,-0.01f);
			} else {
				shiningCirle.transform.position = GetNiuDanButton.transform.position + new Vector3(0,0,-0.01f);
			}
		}
		if (ChouJiangText.NiuDanState == 1) {
			if (GameApp.GetMainRole().SilverEgg >= 1) {
				shiningCirle.transform.position = yesButton.transform.position + new Vector3(0,0,-0.01f);
			} else {
				shiningCirle.transform.position = GetNiuDanButton.transform.position + new Vector3(0,0,-0.01f);
			}
		}
		if (ChouJiangText.NiuDanState == 2) {
			if (GameApp.GetMainRole().CopperEgg >= 1) {
				shiningCirle.transform.position = yesButton.transform.position + new Vector3(0,0,-0.01f);
			} else {
				shiningCirle.transform.position = GetNiuDanButton.transform.position + new Vector3(0,0,-0.01f);
			}
		}
	}
	/// <summary>
	/// Gold only updates the count label; silver and copper also rebuild the egg grid.
	/// </summary>
	public void RefreshNiuDan() {
		if (ChouJiangText.NiuDanState == 0) {
			NiuDanSumLabel.text = FontMgr.FontColor_EggGold + GameApp.GetMainRole().GoldEgg.ToString();
		}
		if (ChouJiangText.NiuDanState == 1) {
			NiuDanGruidInit();
			NiuDanSumLabel.text = FontMgr.FontColor_Silver + GameApp.GetMainRole().SilverEgg.ToString();
		}
		if (ChouJiangText.NiuDanState == 2) {
			NiuDanGruidInit();
			NiuDanSumLabel.text = FontMgr.FontColor_Copper + GameApp.GetMainRole().CopperEgg.ToString();
		}
	}
	/// <summary>
	/// Sets the total score label directly from the role data without the counting animation.
	/// </summary>
	public void RefreshJiFeng() {
		JiFengSumLabel.text = FontMgr.FontColor_EggGold + GameApp.GetMainRole().EggExchangeScore.ToString();
	}
}
