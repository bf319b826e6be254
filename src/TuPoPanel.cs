/*
 * Runs a card breakthrough screen. init reads the card keyed by the static ToPoRoleID and the
 * shared ZhuanJingGetPet.Instance.IndexPet, then fills current-versus-next ATK, HP, skill and
 * gold-cost labels and rebuilds the card previews and material slots. YesSend checks the cap,
 * level, materials and gold, sends the request and blocks resending through CanTupo. When TuPoWnd
 * forwards the reply to respone, a chain of calls runs in order: TupoExcuteRespone tweens the pet
 * forward and QiangHuaOperate spawns the effect. AniCallBack, handed to myTupoTexiao by init, arms
 * a tap on MengBan; the tap runs TouchBack, and QiangHuaResponeEnd calls init again. goBack clears
 * the shared static selection state and closes TuPoWnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TuPoPanel : MonoBehaviour
{
	public static TuPoPanel Instance;

	/// <summary>
	/// Network object id of the card being broken through, and the key into the CardData card
	/// dictionary. A value of 0 means no card, which makes init fall back to goBack; goBack also
	/// resets it to 0.
	/// </summary>
	public static ulong ToPoRoleID;

	public Transform UISumPanel;

	public UILabel DangQianNum;

	public UILabel DangQianMaxNum;

	public UILabel jinbi;

	public UILabel feiyong;

	/// <summary>
	/// Gold cost stored by init as DBData.EXP * 5; YesSend refuses to send while it exceeds the
	/// player's gold.
	/// </summary>
	private int SumAllFeiyong;

	public TupoTexiao myTupoTexiao;

	private uint CanTuPoMaxLevel;

	private GameObject prefabRole;

	public Shader GreyShader;

	/// <summary>
	/// Overlay that TupoExcuteRespone pulls in front (z -350) with its collider on. After the
	/// effect, a tap on it runs TouchBack, and QiangHuaResponeEnd parks it back at z 1.
	/// </summary>
	public GameObject MengBan;

	private GameObject QiangHuaEffectPrefab;

	private GameObject QiangHuaEffectInstance;

	public UILabel NowATK_Label;

	public UILabel PreATK_Label;

	public UILabel NowHP_Label;

	public UILabel PreHP_Label;

	public UILabel SkillName;

	public UILabel SkillNowLevel;

	public UILabel SkillPreLevel;

	public BlueRewardItemControl prefabRward;

	public GameObject SendTuPoButton;

	/// <summary>
	/// Owned cards with the same DB id as the target, outside any group and not the target itself,
	/// refilled by SortRaMainCard. Its count is the material count that YesSend checks.
	/// </summary>
	private List<Pet> AllPet = new List<Pet>();

	/// <summary>
	/// Blocks repeated sends: YesSend clears it after sending, and only init or LoadingFailedBack
	/// set it back to true.
	/// </summary>
	private bool CanTupo = true;

	/// <summary>
	/// ShowSkillInfo toggles all three entries; init writes the skill icon into entries 1 and 2.
	/// </summary>
	public UISprite[] SkillSpr = new UISprite[3];

	private void Awake()
	{
		Instance = this;
		QiangHuaEffectPrefab = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/TupoEffect");
		prefabRole = (GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject);
		UIEventListener.Get(SendTuPoButton).onClick = YesSend;
		ShowQiangHuaBox(true);
	}

	private void OnDestroy()
	{
		QiangHuaEffectInstance = null;
		QiangHuaEffectPrefab = null;
	}

	/// <summary>
	/// Handles the breakthrough reply: registers TupoExcuteRespone as the WaitingWnd callback
	/// before calling OnReceiveClose, then has CardZhuanJingWnd reset its view for the current pet.
	/// </summary>
	public void respone()
	{
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		waitingWnd.SetCallback(TupoExcuteRespone);
		waitingWnd.OnReceiveClose();
		// Selected material ids are cleared only when the shared selection belongs to the card
		// just broken through.
		if (ToPoRoleID == QiangHuaTemplate.SelectedRoleID)
		{
			QiangHuaTemplate.SelectedNumIDList.Clear();
		}
		CardZhuanJingWnd cardZhuanJingWnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;
		cardZhuanJingWnd.ResetQiangHua(ZhuanJingGetPet.Instance.IndexPet);
	}

	public void TupoExcuteRespone()
	{
		GameApp.GetAudioManager().PlayUIAudio("72", 0.8f);
		// Every later step reads IndexPet.m_ObjInstance, so without the shared pet holder nothing
		// animates and the rest of the chain never starts.
		if ((bool)ZhuanJingGetPet.Instance)
		{
			// Over 0.8 s the pet model moves to local (0, -30, -630) and grows to scale 300.
			// iTween then calls QiangHuaOperate on this object by name, so renaming that method
			// breaks the chain.
			iTween.MoveTo(ZhuanJingGetPet.Instance.IndexPet.m_ObjInstance, iTween.Hash("position", new Vector3(0f, -30f, -630f), "time", 0.8f, "islocal", true, "oncomplete", "QiangHuaOperate", "oncompletetarget", base.gameObject));
			iTween.ScaleTo(ZhuanJingGetPet.Instance.IndexPet.m_ObjInstance, iTween.Hash("scale", new Vector3(300f, 300f, 300f), "time", 0.8f, "islocal", true));
			// The overlay comes forward and its collider is enabled so it catches the tap that
			// later ends the sequence.
			MengBan.transform.localPosition = new Vector3(0f, 0f, -350f);
			MengBan.GetComponentInChildren<UISprite>().color = new Color(1f, 1f, 1f, 255f);
			MengBan.GetComponent<BoxCollider>().enabled = true;
		}
	}

	private void QiangHuaOperate()
	{
		QiangHuaEffectInstance = NGUITools.AddChild(base.gameObject, QiangHuaEffectPrefab);
		QiangHuaEffectInstance.transform.localPosition += new Vector3(14f, -195f, -695f);
		QiangHuaEffectInstance.transform.localScale = new Vector3(35f, 35f, 35f);
		UnityEngine.Object.Destroy(QiangHuaEffectInstance, 2f);
		ZhuanJingGetPet.Instance.PlayBuff("Buff");
		myTupoTexiao.SetAnimationStart();
	}

	public void AniCallBack()
	{
		// Delegate.Combine appends TouchBack to any handler already on the overlay; TouchBack sets
		// the handler back to null when it runs.
		UIEventListener.Get(MengBan).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(MengBan).onClick, new UIEventListener.VoidDelegate(TouchBack));
	}

	public void TouchBack(GameObject go)
	{
		myTupoTexiao.HideTupo();
		UIEventListener.Get(MengBan).onClick = null;
		// Reverses the forward tween: after short delays the model returns to local (0, 0, 70) at
		// scale 220, and completion calls QiangHuaResponeEnd by name.
		iTween.MoveTo(ZhuanJingGetPet.Instance.IndexPet.m_ObjInstance, iTween.Hash("position", new Vector3(0f, 0f, 70f), "delay", 0.3f, "time", 0.8f, "islocal", true, "oncomplete", "QiangHuaResponeEnd", "oncompletetarget", base.gameObject));
		iTween.ScaleTo(ZhuanJingGetPet.Instance.IndexPet.m_ObjInstance, iTween.Hash("scale", new Vector3(220f, 220f, 220f), "delay", 0.2f, "time", 0.8f, "islocal", true));
		MengBan.GetComponentInChildren<UISprite>().color = new Color(1f, 1f, 1f, 0f);
		MengBan.GetComponent<BoxCollider>().enabled = false;
	}

	private void QiangHuaResponeEnd()
	{
		// Sends the overlay back to z 1 and refreshes the panel so it shows the card's new
		// breakthrough step.
		MengBan.transform.localPosition = new Vector3(0f, 0f, 1f);
		init();
	}

	/// <summary>
	/// Refreshes every label and child item from IndexPet and the pet tables. Steps below the cap
	/// of 6 preview the next step, while at 6 the preview repeats the current one. With 6 table
	/// rows and BreakThroughNum 2, DangQianMaxNum shows 2/6, DangQianNum shows 3/6, and the ATK
	/// preview is ATK_Value + ATK_Add_list[3] + PlusLevel() * ATK_Plus. ATK_Add_list and
	/// HP_Add_list therefore need entries up to index 6.
	/// </summary>
	public void init()
	{
		jinbi.text = GameApp.GetMainRole().Gold.ToString();
		feiyong.text = "0";
		// If no card is chosen, or the card is no longer owned, the panel exits through goBack
		// instead of reading missing data.
		if (ToPoRoleID == 0 || !CardData.Instance().GetCardDic().ContainsKey(ToPoRoleID))
		{
			goBack(base.gameObject);
			return;
		}
		ShowRenwu();
		DangQianMaxNum.text = ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + "/" + DBManager.GetDBPet().GetDicPetTuPoDBData().Count;
		if (ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum < 6)
		{
			DangQianNum.text = (ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1) + "/" + DBManager.GetDBPet().GetDicPetTuPoDBData().Count;
			ShowSkillInfo(true);
			ZhuanJingGetPet.Instance.isShowSkillInfo(false);
		}
		else
		{
			DangQianNum.text = ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + "/" + DBManager.GetDBPet().GetDicPetTuPoDBData().Count;
			ShowSkillInfo(false);
			ZhuanJingGetPet.Instance.isShowSkillInfo(true);
		}
		NowATK_Label.text = ZhuanJingGetPet.Instance.IndexPet.PropertyValue.ATK.ToString();
		if (ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum < 6)
		{
			PreATK_Label.text = (ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Value + ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Add_list[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1] + ZhuanJingGetPet.Instance.IndexPet.PlusLevel() * ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Plus).ToString();
		}
		else
		{
			PreATK_Label.text = (ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Value + ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Add_list[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum] + ZhuanJingGetPet.Instance.IndexPet.PlusLevel() * ZhuanJingGetPet.Instance.IndexPet.DBData.ATK_Plus).ToString();
		}
		NowHP_Label.text = ZhuanJingGetPet.Instance.IndexPet.PropertyValue.HP.ToString();
		if (ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum < 6)
		{
			PreHP_Label.text = (ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Value + ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Add_list[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1] + ZhuanJingGetPet.Instance.IndexPet.PlusLevel() * ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Plus).ToString();
		}
		else
		{
			PreHP_Label.text = (ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Value + ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Add_list[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum] + ZhuanJingGetPet.Instance.IndexPet.PlusLevel() * ZhuanJingGetPet.Instance.IndexPet.DBData.HP_Plus).ToString();
		}
		if (ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum < 6)
		{
			// Compares each tupoSkill entry of the current step with the next step's. For each
			// index that changes, index 0, 1 or 2 selects skill 1, 2 or 3 and overwrites the same
			// labels, so the highest changing index wins. Levels are the DB skill level plus the
			// step bonus: Skill2Level 3 with bonuses 1 then 2 shows Lv.4 and a green Lv.5.
			// int.Parse throws if a skill id is not numeric.
			for (int i = 0; i < DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum].tupoSkill.Count; i++)
			{
				if (DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum].tupoSkill[i] == DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1].tupoSkill[i])
				{
					continue;
				}
				if (i == 0)
				{
					Debuger.Log(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill1Level + "(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level" + DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum].tupoSkill[i]);
					SkillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", ZhuanJingGetPet.Instance.IndexPet.DBData.Skill1ID);
					SkillSpr[1].spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill1ID)).Icon;
					SkillSpr[2].spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill1ID)).Icon;
					SkillNowLevel.text = "Lv." + (ZhuanJingGetPet.Instance.IndexPet.DBData.Skill1Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum].tupoSkill[i]).ToString();
					SkillPreLevel.text = FontMgr.FontColor_Green + "Lv." + (ZhuanJingGetPet.Instance.IndexPet.DBData.Skill1Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1].tupoSkill[i]);
				}
				if (i == 1)
				{
					Debuger.Log(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level + "(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level" + ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum);
					SkillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2ID);
					SkillSpr[1].spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2ID)).Icon;
					SkillSpr[2].spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2ID)).Icon;
					SkillNowLevel.text = "Lv." + (ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum].tupoSkill[i]).ToString();
					SkillPreLevel.text = FontMgr.FontColor_Green + "Lv." + (ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1].tupoSkill[i]);
				}
				if (i == 2)
				{
					Debuger.Log(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level + "(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level" + ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum);
					SkillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3ID);
					SkillSpr[1].spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3ID)).Icon;
					SkillSpr[2].spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3ID)).Icon;
					SkillNowLevel.text = "Lv." + (ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum].tupoSkill[i]).ToString();
					SkillPreLevel.text = FontMgr.FontColor_Green + "Lv." + (ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level + DBManager.GetDBPet().GetDicPetTupoSkillData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1].tupoSkill[i]);
				}
			}
		}
		else
		{
			// At the cap, both labels show skill 3 at its DB level plus 2, without the Lv. prefix.
			SkillName.text = GameApp.GetLocalization().GetText("SkillNameLocal", ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3ID);
			SkillNowLevel.text = (ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level + 2).ToString();
			SkillPreLevel.text = (ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3Level + 2).ToString();
		}
		// Cost is five times the card's EXP value, drawn in red when unaffordable: EXP 200 gives
		// 1000, which turns red if gold is 800.
		if (ZhuanJingGetPet.Instance.IndexPet.DBData.EXP * 5 > GameApp.GetMainRole().Gold)
		{
			feiyong.text = FontMgr.FontColor_Red + ZhuanJingGetPet.Instance.IndexPet.DBData.EXP * 5;
		}
		else
		{
			feiyong.text = (ZhuanJingGetPet.Instance.IndexPet.DBData.EXP * 5).ToString();
		}
		SumAllFeiyong = ZhuanJingGetPet.Instance.IndexPet.DBData.EXP * 5;
		Debuger.Log(ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum);
		// Rebuilds the preview cards and material slots, which also refills AllPet for the count
		// that YesSend checks.
		SortRaMainCard(ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum);
		if (ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum < 6)
		{
			// The effect is prepared only below the cap, with AniCallBack as its callback.
			myTupoTexiao.SetInfoStart(ZhuanJingGetPet.Instance.IndexPet, AniCallBack);
		}
		CanTupo = true;
	}

	/// <summary>
	/// Collects cards that have DB data, a nonzero key and a Skill2ID other than empty or "0". With
	/// none it shows a notice; otherwise it hands ToPoRoleID to SelectTuPoPanel.TempID, swaps this
	/// window for SelectTuPoWnd and hides the two enhancement windows.
	/// </summary>
	private void SelectTuPo(GameObject go)
	{
		List<ulong> candidateIds = new List<ulong>();
		foreach (KeyValuePair<ulong, Pet> cardEntry in CardData.Instance().GetCardDic())
		{
			if (cardEntry.Value.DBData != null && cardEntry.Key != 0L && cardEntry.Value.DBData.Skill2ID != string.Empty && cardEntry.Value.DBData.Skill2ID != "0")
			{
				candidateIds.Add(cardEntry.Key);
			}
		}
		if (candidateIds.Count == 0)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("235");
			return;
		}
		SelectTuPoPanel.TempID = ToPoRoleID;
		GameApp.GetUIManager().CloseWnd("TuPoWnd");
		GameApp.GetUIManager().OpenWnd("SelectTuPoWnd", true, true, eUILayer.MaxLayer);
		GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").SetActive(false);
		GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").SetActive(false);
	}

	/// <summary>
	/// Reloads the pet into ZhuanJingGetPet while ToPoRoleID still holds the card, then clears the
	/// shared selection ids. The order matters because the id is zeroed right after. Closing is
	/// skipped when TuPoWnd is not open.
	/// </summary>
	public void goBack(GameObject go)
	{
		ZhuanJingGetPet.Instance.getPet(ToPoRoleID);
		QiangHuaTemplate.SelectedRoleID = 0uL;
		QiangHuaTemplate.SelectedNumIDList.Clear();
		ToPoRoleID = 0uL;
		SelectTuPoPanel.TempID = 0uL;
		ZhuanJingGetPet.Instance.isShowSkillInfo(true);
		if (GameApp.GetUIManager().GetWnd("TuPoWnd").IsOpen())
		{
			GameApp.GetUIManager().CloseWnd("TuPoWnd");
		}
	}

	private void YesSend(GameObject go)
	{
		// Checks run in a fixed order, and the first failing one shows its own message: cap
		// reached, level below 20, too few material cards for the next step, then not enough gold.
		if (!CanTupo)
		{
			return;
		}
		// Kept first so the material check below reads the table entry for BreakThroughNum + 1
		// only when a next step exists.
		if (ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum == 6)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "28123", string.Empty, "3");
		}
		else if (ZhuanJingGetPet.Instance.IndexPet.Level < 20)
		{
			GameApp.GetUIManager().PopNotifyMessageWnd("29350");
		}
		else if (AllPet.Count < DBManager.GetDBPet().GetDicPetTuPoDBData()[ZhuanJingGetPet.Instance.IndexPet.BreakThroughNum + 1].NeedCardNum)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "28122", string.Empty, "3");
		}
		else if (SumAllFeiyong > GameApp.GetMainRole().Gold)
		{
			GameApp.GetUIManager().PopTouchTipsWnd(null, "60", string.Empty, "3");
		}
		else
		{
			if (ToPoRoleID == 0)
			{
				return;
			}
			WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
			// Opens the waiting window only if it is not already open; the failure callback
			// registered here re-enables sending.
			if (!waitingWnd.IsOpen())
			{
				GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
				waitingWnd.SetLoadingFailCallBack(LoadingFailedBack);
			}
			GameApp.GetNetManager().SendReqCardBreakThrough_GS(ToPoRoleID);
			CanTupo = false;
		}
	}

	/// <summary>
	/// Registered in YesSend as the WaitingWnd failure callback, so the player can send again.
	/// </summary>
	public void LoadingFailedBack()
	{
		CanTupo = true;
	}

	/// <summary>
	/// Unless PreviewWnd is already open, opens it for the given card, remembering ToPoRoleID and
	/// closing this window. PreviewWnd is given SelectTuPoWnd and TuPoWnd as its window names.
	/// </summary>
	private void ReSelect(ulong ID)
	{
		if (!GameApp.GetUIManager().GetWnd("PreviewWnd").IsOpen())
		{
			SelectTuPoPanel.TempID = ToPoRoleID;
			GameApp.GetUIManager().CloseWnd("TuPoWnd");
			GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
			PreviewWnd.mInstance.PreviewWndInit(ID);
			PreviewWnd.mInstance.InitWndStr("SelectTuPoWnd", "TuPoWnd", string.Empty);
		}
	}

	public void ShowRenwu()
	{
		// Reloads the target into ZhuanJingGetPet only while ZhuanJingRenWuWnd is open.
		if (GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").IsOpen())
		{
			ZhuanJingGetPet.Instance.getPet(ToPoRoleID);
			ZhuanJingGetPet.Instance.SetOnlyNotAddData();
		}
	}

	/// <summary>
	/// Rebuilds the previews for the given step: old items are removed, AllPet is refilled, then a
	/// pair of cards is added at x 265 and 415. Below the cap the right card shows BreakThroughNum
	/// + 1, followed by one slot per required card. At 6 both cards show the current step and no
	/// slots are built.
	/// </summary>
	private void SortRaMainCard(int BreakThroughNum)
	{
		Debuger.Log("##################" + BreakThroughNum);
		// DestroyImmediate removes the old children at once, so they are gone before the new ones
		// are added in the same call.
		BlueRewardItemControl[] rewardItems = base.gameObject.GetComponentsInChildren<BlueRewardItemControl>();
		if (rewardItems.Length != 0)
		{
			BlueRewardItemControl[] itemsToDestroy = rewardItems;
			for (int i = 0; i < itemsToDestroy.Length; i++)
			{
				UnityEngine.Object.DestroyImmediate(itemsToDestroy[i].gameObject);
			}
		}
		CardTemplateControl[] cardControls = base.gameObject.GetComponentsInChildren<CardTemplateControl>();
		if (cardControls.Length != 0)
		{
			CardTemplateControl[] cardsToDestroy = cardControls;
			for (int i = 0; i < cardsToDestroy.Length; i++)
			{
				UnityEngine.Object.DestroyImmediate(cardsToDestroy[i].gameObject);
			}
		}
		AllPet.Clear();
		// Throws if ToPoRoleID is not in the dictionary; init checks this before calling.
		Pet pet = CardData.Instance().GetCardDic()[ToPoRoleID];
		foreach (KeyValuePair<ulong, Pet> cardEntry in CardData.Instance().GetCardDic())
		{
			if (cardEntry.Value.DBData != null && pet.DBData.ID == cardEntry.Value.DBData.ID && !cardEntry.Value.isInGroupData() && cardEntry.Value.m_NetObjectID != ToPoRoleID)
			{
				AllPet.Add(cardEntry.Value);
			}
		}
		if (pet.BreakThroughNum >= 6)
		{
			setToPoButtonEnable(false);
			Pet leftPet = new Pet(pet.DBData.ID);
			leftPet.Level = pet.Level;
			leftPet.BreakThroughNum = pet.BreakThroughNum;
			GameObject leftCard = NGUITools.AddChild(SendTuPoButton.transform.parent.gameObject, prefabRole);
			leftCard.GetComponent<CardTemplateControl>().CardInit(false, true, 1f, leftPet, false);
			leftCard.transform.localPosition = new Vector3(265f, 152f, -2f);
			Pet rightPet = new Pet(pet.DBData.ID);
			rightPet.Level = pet.Level;
			rightPet.BreakThroughNum = pet.BreakThroughNum;
			GameObject rightCard = NGUITools.AddChild(SendTuPoButton.transform.parent.gameObject, prefabRole);
			rightCard.GetComponent<CardTemplateControl>().CardInit(false, true, 1f, rightPet, false);
			rightCard.transform.localPosition = new Vector3(415f, 152f, -2f);
			return;
		}
		AllPet.Sort((Pet small, Pet big) => (int)(small.Level - big.Level));
		Pet currentPet = new Pet(pet.DBData.ID);
		currentPet.Level = pet.Level;
		currentPet.BreakThroughNum = pet.BreakThroughNum;
		GameObject currentCard = NGUITools.AddChild(SendTuPoButton.transform.parent.gameObject, prefabRole);
		currentCard.GetComponent<CardTemplateControl>().CardInit(false, true, 1f, currentPet, false);
		currentCard.transform.localPosition = new Vector3(265f, 152f, -2f);
		Pet nextPet = new Pet(pet.DBData.ID);
		nextPet.Level = pet.Level;
		nextPet.BreakThroughNum = (byte)(pet.BreakThroughNum + 1);
		GameObject nextCard = NGUITools.AddChild(SendTuPoButton.transform.parent.gameObject, prefabRole);
		nextCard.GetComponent<CardTemplateControl>().CardInit(false, true, 1f, nextPet, false);
		nextCard.transform.localPosition = new Vector3(415f, 152f, -2f);
		// Each of the NeedCardNum slots describes a card reward with the target's DB id and the
		// needed count, shows AllPet.Count as the owned count, and sits at the same position (285,
		// -13).
		for (int j = 0; j < DBManager.GetDBPet().GetDicPetTuPoDBData()[BreakThroughNum + 1].NeedCardNum; j++)
		{
			DBRewardRuleItemData dBRewardRuleItemData = new DBRewardRuleItemData();
			dBRewardRuleItemData.type = (byte)RewardType.AT_CARD;
			dBRewardRuleItemData.paramList.Add(pet.DBData.ID);
			dBRewardRuleItemData.paramList.Add(DBManager.GetDBPet().GetDicPetTuPoDBData()[BreakThroughNum + 1].NeedCardNum);
			GameObject materialSlot = NGUITools.AddChild(SendTuPoButton.transform.parent.gameObject, prefabRward.gameObject);
			materialSlot.GetComponent<BlueRewardItemControl>().Init();
			materialSlot.GetComponent<BlueRewardItemControl>().SetData(dBRewardRuleItemData);
			materialSlot.GetComponent<BlueRewardItemControl>().SetTupoNum(AllPet.Count);
			materialSlot.transform.localPosition = new Vector3(285f, -13f, -1f);
		}
		// The extra requirement item is added only when the next step's tupoNeedAward has
		// parameters.
		DBRewardRuleItemData tupoNeedAward = DBManager.GetDBPet().GetDicPetTuPoDBData()[BreakThroughNum + 1].tupoNeedAward;
		if (tupoNeedAward.paramList.Count > 0)
		{
			GameObject needAwardItem = NGUITools.AddChild(SendTuPoButton.transform.parent.gameObject, prefabRward.gameObject);
			needAwardItem.GetComponent<BlueRewardItemControl>().Init();
			needAwardItem.GetComponent<BlueRewardItemControl>().SetData(DBManager.GetDBPet().GetDicPetTuPoDBData()[BreakThroughNum + 1].tupoNeedAward);
			needAwardItem.transform.localPosition = new Vector3(395f, -13f, -1f);
		}
	}

	private void setToPoButtonEnable(bool isAct)
	{
	}

	/// <summary>
	/// Showing slides the box's parent to the local origin after a 0.2 s delay. Hiding stops
	/// iTweens on this panel's object, slides the parent to x 900 over 0.3 s, then calls
	/// MoveToClose by name, which runs goBack.
	/// </summary>
	public void ShowQiangHuaBox(bool isShow)
	{
		if (isShow)
		{
			iTween.MoveTo(SendTuPoButton.transform.parent.gameObject, iTween.Hash("position", new Vector3(0f, 0f, 0f), "time", 0.2f, "isLocal", true, "delay", 0.2f));
			return;
		}
		iTween.Stop(base.gameObject);
		iTween.MoveTo(SendTuPoButton.transform.parent.gameObject, iTween.Hash("position", new Vector3(900f, 0f, 0f), "time", 0.3f, "isLocal", true, "oncomplete", "MoveToClose", "oncompletetarget", base.gameObject));
	}

	public void MoveToClose()
	{
		goBack(SendTuPoButton);
	}

	/// <summary>
	/// Hides or shows the three skill sprites and both level labels together; SkillName is left as
	/// it is.
	/// </summary>
	public void ShowSkillInfo(bool isShow)
	{
		SkillSpr[0].gameObject.SetActive(isShow);
		SkillSpr[1].gameObject.SetActive(isShow);
		SkillSpr[2].gameObject.SetActive(isShow);
		SkillNowLevel.gameObject.SetActive(isShow);
		SkillPreLevel.gameObject.SetActive(isShow);
	}
}
