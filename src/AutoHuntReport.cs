/*
 * Shows one auto-hunt report entry, either a battle result board or an end-of-hunt message.
 * SetReportType picks the board, stores the server result and returns a vertical offset.
 * StartCountDown then runs a coroutine that ticks a label down, tracks energy drops, and at zero
 * fills boss HP, rewards and up to two reward cards. The reward cards come from BattleWnd or, as a
 * fallback, from CardData. After one more second it tells the open AutoHuntWnd how to continue and
 * resumes hunting. SetCard rebuilds a card slot and can overlay a chip mask on it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoHuntReport : MonoBehaviour
{
	public enum eReportType
	{
		eRT_BATTLE_WIN,
		eRT_BATTLE_LOSE,
		eRT_BATTLE_INTERRUPT
	}

	public GameObject goBattleResultBoard;

	public GameObject goBattleEndBoard;

	public UILabel lblHuntNumCount;

	public UILabel lblHuntEnergyCost;

	public UILabel lblHuntEnergyRemain;

	public UILabel lblCountDown;

	public GameObject goBattleResultInfo;

	public UISlider sldBossRemainHp;

	public UILabel lblBossRemainHp;

	public UISprite sprtBattleResult;

	public GameObject goBattleRewardBoard;

	public UILabel lblGoldNum;

	public UILabel lblExpNum;

	public UILabel lblExploitNum;

	public GameObject goExtraGoldRewardInfo;

	public GameObject goExtraExpRewardInfo;

	public GameObject goExtraExploitRewardInfo;

	public GameObject goVipExtraExploitRewardInfo;

	public UILabel lblExtraGoldNum;

	public UILabel lblExtraExpNum;

	public UILabel lblExtraExploitNum;

	public UILabel lblVIPExtraExploitNum;

	public Transform cardSlotL;

	public Transform cardSlotR;

	public UISprite sprtChipMask;

	public UILabel lblEndMessage;

	private float boardHeight = 0f;

	/// <summary>
	/// Energy baseline used to detect drops in CoolingTime during the countdown.
	/// </summary>
	private float prevEnergyValue = 0f;

	/// <summary>
	/// Result stored by SetReportType and read only after the countdown ends.
	/// </summary>
	private TAckMsgPVM huntResultData;

	private AutoHuntReport.eReportType reportType = AutoHuntReport.eReportType.eRT_BATTLE_LOSE;

	public float BoardHeight
	{
		get
		{
			return this.boardHeight;
		}
	}

	/// <summary>
	/// Returns -222 for win or lose boards and -242 for the end board. In every case boardHeight is
	/// read from the BoxCollider height.
	/// </summary>
	public float SetReportType(AutoHuntReport.eReportType type, TAckMsgPVM huntResult = default(TAckMsgPVM), string endMsg = "")
	{
		float result = 0f;
		this.huntResultData = huntResult;
		BoxCollider boardCollider = base.GetComponent<BoxCollider>();
		this.reportType = type;
		switch (this.reportType)
		{
		case AutoHuntReport.eReportType.eRT_BATTLE_WIN:
			this.goBattleResultBoard.SetActive(true);
			this.goBattleEndBoard.SetActive(false);
			this.boardHeight = boardCollider.size.y;
			result = -222f;
			this.sprtBattleResult.spriteName = "ZhanDouShengLi";
			break;
		case AutoHuntReport.eReportType.eRT_BATTLE_LOSE:
			this.goBattleResultBoard.SetActive(true);
			this.goBattleEndBoard.SetActive(false);
			this.boardHeight = boardCollider.size.y;
			result = -222f;
			this.sprtBattleResult.spriteName = "ZhanDouJieSuan";
			break;
		case AutoHuntReport.eReportType.eRT_BATTLE_INTERRUPT:
		{
			this.goBattleResultBoard.SetActive(false);
			this.goBattleEndBoard.SetActive(true);
			this.boardHeight = boardCollider.size.y;
			result = -242f;
			string endText = GameApp.GetLocalization().GetText("TipsLocal", endMsg);
			// A "no string" lookup result means no TipsLocal entry exists, so the raw endMsg is
			// shown instead.
			if (endText.Equals("no string"))
			{
				endText = endMsg;
			}
			this.lblEndMessage.text = endText;
			break;
		}
		default:
			Debuger.LogError("Invalid report type!");
			break;
		}
		return result;
	}

	public void StartCountDown(int huntNum, int countDownSeconds)
	{
		// The current CoolingTime becomes the baseline, so only drops after this call are
		// reported.
		this.prevEnergyValue = GameApp.GetMainRole().CoolingTime;
		this.lblHuntNumCount.text = huntNum.ToString();
		this.goBattleResultInfo.SetActive(false);
		this.lblCountDown.text = countDownSeconds.ToString();
		base.StartCoroutine(this.CountDownCoroutine(countDownSeconds));
	}

	private IEnumerator CountDownCoroutine(int countDownSeconds)
	{
		float cdTimer = (float)countDownSeconds;
		while (cdTimer > 0f)
		{
			cdTimer -= Time.deltaTime;
			// The label shows the truncated remaining time. For example, 2.98 seconds left shows
			// "2".
			this.lblCountDown.text = ((int)cdTimer).ToString();
			if (GameApp.GetMainRole().CoolingTime < this.prevEnergyValue)
			{
				// The cost is written as the new value minus the baseline. For example, a baseline
				// of 50 that drops to 45 gives "-5", and the baseline then moves to 45.
				this.lblHuntEnergyCost.text = ((int)GameApp.GetMainRole().CoolingTime - (int)this.prevEnergyValue).ToString();
				this.lblHuntEnergyRemain.text = ((int)GameApp.GetMainRole().CoolingTime).ToString();
				this.prevEnergyValue = GameApp.GetMainRole().CoolingTime;
			}
			yield return null;
		}
		int maxHp = 0;
		if (AutoHuntWnd.Instance != null && AutoHuntWnd.Instance.IsOpen())
		{
			maxHp = AutoHuntWnd.Instance.MonMaxHp;
		}
		// The slider takes the current HP as a fraction of max HP: 300 of 1200 gives 0.25. maxHp
		// stays 0 when AutoHuntWnd is not open.
		this.sldBossRemainHp.sliderValue = (float)this.huntResultData.unCurHP / (float)maxHp;
		this.lblBossRemainHp.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10408"), this.huntResultData.unCurHP, maxHp);
		BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
		// Result code 2 counts as a win. It controls the extra rewards, the VIP row position and
		// the next hunt operation.
		bool battleWin = 2 == this.huntResultData.uRetResult;
		int gold = (int)this.huntResultData.unATKRewardGold;
		int exp = (int)this.huntResultData.unATKRewardExp;
		int exploit = (int)this.huntResultData.unRewardExploit;
		int extraGold = (int)this.huntResultData.unKilledRewardGold;
		int extraExp = (int)this.huntResultData.unKilledRewardExp;
		int extraExploit = (int)this.huntResultData.unKilledExploit;
		int vipExploit = (int)this.huntResultData.unVipFeat;
		int card1Dbid = battleWnd.CardRewardA;
		bool card1IsChip = false;
		int card2Dbid = battleWnd.CardRewardB;
		bool card2IsChip = false;
		// Fallback used only after a won battle when BattleWnd holds no card rewards (-1 for
		// both). With exactly one battle card, that card goes left and the last gained chip, if
		// any, goes right. Otherwise both slots show chips, but only when exactly two were gained.
		if (BattleResultData.Instance().IsLastBattleWin() && card1Dbid == -1 && card2Dbid == -1)
		{
			List<uint> cardList = CardData.Instance().GetCardList((byte)AddCardSrc.AC_FROM_BATTLE);
			if (cardList.Count == 1)
			{
				card1IsChip = false;
				card1Dbid = (int)cardList[0];
				cardList.Clear();
				CardData.GainChipData lastGainedChip = CardData.Instance().GetLastGainedChip();
				if (lastGainedChip != null)
				{
					card2IsChip = true;
					card2Dbid = (int)lastGainedChip.cardDBID;
				}
				else
				{
					Debuger.Log("There is no any card chip reward!!!!!!!!!!");
				}
			}
			else
			{
				Debuger.Log("Got " + cardList.Count + " from battle!!!!!!!!!");
				CardData.GainChipData[] allGainedChip = CardData.Instance().GetAllGainedChip();
				if (allGainedChip != null && allGainedChip.Length == 2)
				{
					card1IsChip = true;
					card1Dbid = (int)allGainedChip[0].cardDBID;
					card2IsChip = true;
					card2Dbid = (int)allGainedChip[1].cardDBID;
				}
				else
				{
					Debuger.Log("Chip reward num is not right!!!");
				}
			}
			if (card1Dbid == -1 || card2Dbid == -1)
			{
				Debuger.Log("Fuck you music!!!!!!!!!!!!!!!!!!!");
			}
		}
		Debuger.Log(string.Concat(new object[]
		{
			"Card1 :",
			card1Dbid,
			"Card2 :",
			card2Dbid
		}));
		// Card rewards are read from BattleWnd above before this reset clears them.
		battleWnd.ResetCardRewardState();
		bool isShowExtraInfo = battleWin;
		// Extra rewards are shown only after a win, and only when at least one extra amount is
		// non-zero. When they are hidden, the reward board shifts right to x 126.
		if (extraExp == 0 && extraGold == 0 && extraExploit == 0)
		{
			isShowExtraInfo = false;
		}
		this.goExtraGoldRewardInfo.SetActive(isShowExtraInfo);
		this.goExtraExpRewardInfo.SetActive(isShowExtraInfo);
		this.goExtraExploitRewardInfo.SetActive(isShowExtraInfo);
		this.goBattleRewardBoard.transform.localPosition = ((!isShowExtraInfo) ? new Vector3(126f, -75f, 0f) : new Vector3(0f, -75f, 0f));
		if (vipExploit > 0)
		{
			this.goVipExtraExploitRewardInfo.SetActive(true);
			if (battleWin)
			{
				// After a win the VIP row sits 30 units lower than after a loss.
				this.goVipExtraExploitRewardInfo.transform.localPosition = new Vector3(173f, -30f, -3f);
			}
			else
			{
				this.goVipExtraExploitRewardInfo.transform.localPosition = new Vector3(173f, 0f, -3f);
			}
		}
		else
		{
			this.goVipExtraExploitRewardInfo.SetActive(false);
		}
		this.lblGoldNum.text = gold.ToString();
		this.lblExpNum.text = exp.ToString();
		this.lblExploitNum.text = exploit.ToString();
		// Extra labels are written only on a win. After a loss they keep their earlier text but
		// are hidden.
		if (battleWin)
		{
			this.lblExtraGoldNum.text = extraGold.ToString();
			this.lblExtraExpNum.text = extraExp.ToString();
			this.lblExtraExploitNum.text = extraExploit.ToString();
		}
		this.lblVIPExtraExploitNum.text = vipExploit.ToString();
		this.SetCard(card1Dbid, this.cardSlotL, card1IsChip);
		this.SetCard(card2Dbid, this.cardSlotR, card2IsChip);
		this.goBattleResultInfo.SetActive(true);
		if (AutoHuntWnd.Instance != null && AutoHuntWnd.Instance.IsOpen())
		{
			AutoHuntWnd.Instance.AdjustReportPos(0f);
		}
		// The result stays visible for one second before hunting resumes. The window is checked
		// again after the wait because it may have closed.
		yield return new WaitForSeconds(1f);
		if (AutoHuntWnd.Instance != null && AutoHuntWnd.Instance.IsOpen())
		{
			if (battleWin)
			{
				// After a win, ChangedMonInfo picks the next operation: a plain win when it is
				// null, or a win with change otherwise. ContinueHunting runs after a win or a
				// loss.
				if (AutoHuntWnd.Instance.ChangedMonInfo == null)
				{
					AutoHuntWnd.Instance.SetHuntOperation(AutoHuntWnd.eNextOperType.eNOT_BATTLE_WIN);
				}
				else
				{
					AutoHuntWnd.Instance.SetHuntOperation(AutoHuntWnd.eNextOperType.eNOT_BATTLE_WIN_WITH_CHANGE);
				}
			}
			AutoHuntWnd.Instance.ContinueHunting();
		}
		yield break;
	}

	private CardTemplateControl SetCard(int dbID, Transform cardSlot, bool isChip = false)
	{
		// Children are copied to an array before being destroyed, so removing them cannot disturb
		// the index loop over childCount.
		GameObject[] oldChildren = new GameObject[cardSlot.childCount];
		for (int i = 0; i < cardSlot.childCount; i++)
		{
			oldChildren[i] = cardSlot.GetChild(i).gameObject;
		}
		for (int j = 0; j < oldChildren.Length; j++)
		{
			NGUITools.Destroy(oldChildren[j]);
			oldChildren[j] = null;
		}
		// 0 and -1 both mean no card. The slot is left empty and null is returned.
		if (dbID == 0 || dbID == -1)
		{
			return null;
		}
		int specialCardID = -1;
		// A special card keeps its own id for SpecialCardInit. It uses the captain's dbID and is
		// never shown as a chip.
		if (CommonFunc.IsSpecialCard(dbID))
		{
			specialCardID = dbID;
			dbID = CardData.Instance().GetCaptainDBID();
			isChip = false;
		}
		GameObject loadObj = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
		GameObject go = NGUITools.AddChild(cardSlot.gameObject, loadObj);
		CardTemplateControl cardControl = go.GetComponent<CardTemplateControl>();
		if (specialCardID > 0)
		{
			cardControl.SpecialCardInit(specialCardID.ToString(), false, false, 0.85f);
		}
		else
		{
			cardControl.CardInit(DBManager.GetDBPet().GetPetData(dbID).Card, false, false, 0.85f);
		}
		cardControl.Card.alpha = 1f;
		if (isChip)
		{
			// The chip mask is a copy of sprtChipMask placed under the card with the card set as
			// its texture target. It sits at z -3.
			SprtStateCopy sprtStateCopy = NGUITools.AddChild(cardControl.gameObject, this.sprtChipMask.gameObject).GetComponent<SprtStateCopy>();
			sprtStateCopy.texCopyTarget = cardControl.Card;
			Vector3 localPosition = sprtStateCopy.transform.localPosition;
			localPosition.z = -3f;
			sprtStateCopy.transform.localPosition = localPosition;
		}
		return cardControl;
	}
}
