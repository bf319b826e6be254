/*
 * Drives the dream-land team preview, which has one row of the player's own slots and one row of
 * enemy boss slots. Own slots get their team index in Start, so every card change in them is also
 * written to DreamLandData's team. Cards are added by index or into the first empty slot, removed
 * by net object id, and swapped between slots after drags. Clicking an enemy card opens PreviewWnd
 * with that boss's stats and the floor degree. The challenge button sends the boss attack request,
 * first asking about difficulty unless a boss group type is already set.
 */
using UnityEngine;

public class TeamPreviewComponent : MonoBehaviour {

	public TeamPreviewSlotComponent[] selfTeamSlot;
	public TeamPreviewSlotComponent[] enermyTeamSlot;
	
	public GameObject goBtnAutoTeam;
	public GameObject goBtnChallenge;
	
	public UILabel lblTeamScore;
	
	void Start () 
	{
		// Only own slots receive an index. Enemy slots keep -1 and therefore never write to the
		// team.
		for (int i = 0; i < selfTeamSlot.Length; ++i) {
			selfTeamSlot[i].TeamIndex = i;
		}
		
		UIEventListener.Get(goBtnAutoTeam).onClick = OnBtnAutoTeamClicked;
		UIEventListener.Get(goBtnChallenge).onClick = OnBtnChallengeClicked;
	}
	
	/// <summary>
	/// Returns false with no change when the slot array is missing or index is past its end.
	/// Otherwise SetCard places, keeps or replaces the card in that slot and the result is true.
	/// </summary>
	public bool AddSelfCard(int index, Pet pet)
	{
		if ( selfTeamSlot == null || index >= selfTeamSlot.Length ) {
			return false;
		}
		
		selfTeamSlot[index].SetCard(pet);
		
		return true;
	}
	
	public bool AddEnemyCard(int index, Pet pet, GSAckDreamlandBoss bossInfo)
	{
		// An m_isLive of 0 marks a dead boss, whose card is set to state 6 after it is placed.
		bool isDead = ( 0 == bossInfo.m_isLive );
		
		if (enermyTeamSlot == null || index >= enermyTeamSlot.Length) {
			return false;
		}
		
		// Enemy cards cannot be dragged, and SetCard gives them the floor degree as their shown
		// level.
		enermyTeamSlot[index].SetCard( pet, false, true );
		enermyTeamSlot[index].BossInfo = bossInfo;
		// This replaces the SelectSingle handler that SetCard attached, so clicking an enemy opens
		// its preview instead of selecting it.
		UIEventListener.Get( enermyTeamSlot[index].Card.gameObject ).onClick = OnEnemyPreview;
		
		if (isDead) {
			enermyTeamSlot[index].Card.setState(6);
		}
		
		return true;
	}
	
	/// <summary>
	/// 向第一个空的位置添加卡片.
	/// </summary>
	/// <returns><c>true</c>, 添加成功, <c>false</c> 添加失败</returns>
	/// <param name="pet">卡片</param>
	public bool AddSelfCardAuto(Pet pet)
	{
		TeamPreviewSlotComponent emptySlot = null;
		
		// Only the lowest-index empty slot is kept, and later empty slots are ignored.
		for ( int i = 0; i < selfTeamSlot.Length; ++i ) {
			if (null == emptySlot && selfTeamSlot[i].IsEmpty()) {
				emptySlot = selfTeamSlot[i];	
			}
		}
		
		if ( null == emptySlot ) {
			return false;
		}
		
		// On an empty slot SetCard returns true, so this reports success.
		return emptySlot.SetCard( pet );
	}
	
	public bool RemoveSelfCard(Pet pet)
	{
		// Matches on m_NetObjectID and clears the first own slot that holds that pet. The result
		// is false if no slot holds it.
		for (int i = 0; i < selfTeamSlot.Length; ++i) {
			if (! selfTeamSlot[i].IsEmpty() && 
				selfTeamSlot[i].Card.myPet.m_NetObjectID == pet.m_NetObjectID
				)
			{
				selfTeamSlot[i].RemovedCard();
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 移动卡片.
	/// </summary>
	/// <returns><c>true</c>, 移动成功, <c>false</c> 移动失败</returns>
	/// <param name="movedCard">Moved card.</param>
	/// <param name="target">目标位置</param>
	public bool MoveSelfCard(CardTemplateControl movedCard, TeamPreviewSlotComponent target)
	{
		TeamPreviewSlotComponent moved = null;
		
		for ( int i = 0; i < selfTeamSlot.Length; ++i) {
			if ( movedCard == selfTeamSlot[i].Card ) {
				moved = selfTeamSlot[i];
				break;
			}
		}
		
		// Unity's implicit bool is false here when no own slot holds movedCard.
		if ( ! moved ) {
			return false;
		}
		
		// Card exchange
		CardTemplateControl tmp = moved.Card;
		moved.Card = target.Card;
		target.Card = tmp;
		
		Debuger.Log("After exchange , slot from :" + moved.Card + " taeget : " + target.Card );
		moved.Reposition();
		target.Reposition();
		
		return true;
	}
	
	/// <summary>
	/// Both cards must already sit in own slots; otherwise nothing changes and the result is false.
	/// </summary>
	public bool MoveSelfCard(CardTemplateControl movedCard, CardTemplateControl targetCard)
	{
		TeamPreviewSlotComponent moved 		= null, target = null;
		
		for ( int i = 0; i < selfTeamSlot.Length; ++i) {
			if ( movedCard == selfTeamSlot[i].Card ) {
				moved = selfTeamSlot[i];
			}
			
			if ( targetCard == selfTeamSlot[i].Card ) {
				target = selfTeamSlot[i];
			}
		}
		
		if ( ! moved || ! target ) {
			return false;
		}
		
		// Card exchange
		CardTemplateControl tmp = moved.Card;
		moved.Card 			= target.Card;
		target.Card 		= tmp;
		
		moved.Reposition();
		target.Reposition();
		
		return true;
	}
	
	/// <summary>
	/// Snaps the card back to the centre of the own slot that holds it.
	/// </summary>
	public bool RepositionCard(CardTemplateControl card)
	{
		TeamPreviewSlotComponent slot = null;
		
		for ( int i = 0; i < selfTeamSlot.Length; ++i ) {
			if ( card == selfTeamSlot[i].Card ) {
				slot = selfTeamSlot[i];
				break;
			}
		}
		
		return slot.Reposition();
	}

	private void OnBtnAutoTeamClicked(GameObject go)
	{
		Debuger.Log("OnBtnAutoTeamClicked");
	}
	
	private void OnBtnChallengeClicked(GameObject go)
	{
		Debuger.Log("OnBtnChallengeClicked");
		
		// Deferred so that it can run at once or from the confirm box. It refuses an empty team,
		// clears the base rewards, stores the chosen difficulty as the boss group type and sends
		// the attack.
		OkCancelMsgBoxWnd.VoidDelegate askForDifficulty = () => {
			
			if ( DreamLandData.Instance().IsDreamlandTeamEmpty() ) {
				GameApp.GetUIManager().PopNotifyMessageWnd("359",true);			// 队伍中没有卡,不能发起战斗		
				return;
			}
			
			CommonFunc.SimplyWaiting(true);
			BattleResultData.Instance().BaseRewardList.Clear();
			
			DreamLandData.Instance().DreamlandInfo.m_bossGroupType 
				= (uint) DreamlandChallengeTeamWnd.Instance.SelectedDifficulty;
			var netMan = GameApp.GetNetManager();
			netMan.SendDreamlandATKBoss_GS( );				// 发送战斗开始
		};
		
		if (DreamLandData.Instance().DreamlandInfo.m_bossGroupType > 0) { //表示刚刚获得了攻打地图BOSS的兴趣，所以不询问难度
			askForDifficulty();
		}
		else {
			// Otherwise the same action runs from the box's OK button; null is passed as the
			// second action.
			GameApp.GetUIManager().PopOkCancelMsgBoxWnd(askForDifficulty,
			                                 null,
			                                 "349",
			                                 string.Empty,
			                                 "1",
			                                 "2");
		}
	}
	
	private void OnEnemyPreview(GameObject go)
	{
		CardTemplateControl card = go.GetComponent<CardTemplateControl>();
		TeamPreviewSlotComponent target = null;
		// Finds the enemy slot that holds the clicked card so that its boss info can be read.
		for (int i = 0; i < enermyTeamSlot.Length; ++i) {
			if ( card == enermyTeamSlot[i].Card ) {
				target = enermyTeamSlot[i];
			}
		}
		
		DreamLandDbData currentFloorDbData 
			= DBManager.GetDbDreamLand().GetDreamlandDbDataById( (int)(DreamLandData.Instance().DreamlandInfo.m_dreamlandID) );
		
		int atkAddPercentage = 100;
		int hpAddPercentage = 100;
		
		// Without floor data, no break-through count is set and the degree shown is 0.
		if (currentFloorDbData != null) {
			if (DreamlandChallengeTeamWnd.Instance.SelectedDifficulty == 1) {
				atkAddPercentage = (int)(currentFloorDbData.EasyAdd * 100);
				hpAddPercentage = atkAddPercentage;
			}
			else if (DreamlandChallengeTeamWnd.Instance.SelectedDifficulty == 2) {
				atkAddPercentage = (int)(currentFloorDbData.NormalAdd * 100);
				hpAddPercentage = atkAddPercentage;
			}
			else if (DreamlandChallengeTeamWnd.Instance.SelectedDifficulty == 3) {
				atkAddPercentage = (int)(currentFloorDbData.HardAdd * 100);
				hpAddPercentage = atkAddPercentage;
			}
			
			// The preview pet gets the floor's Tupo value as its break-through count before the
			// preview window reads it.
			card.myPet.BreakThroughNum = (byte)currentFloorDbData.Tupo;
		}
		
		GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);				// 调用“卡牌信息”界面
		PreviewWnd.mInstance.SetDBPetLevel((int)(card.myPet.Level)); // 设置卡牌等级
		PreviewWnd.mInstance.PreviewDBInit(card.myPet.DBData.ID, false);
		PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);// 界面Title
		PreviewWnd.mInstance.DreamlandPreviewWndInit( card.myPet,  
		                                             (int)(target.BossInfo.m_ATK), 										// 攻击力
		                                             (int)(target.BossInfo.m_HP), 										// 生命值
		                                             currentFloorDbData == null ? 0 : currentFloorDbData.Degree );	// 境界等级
		
		// 关闭卡片选择界面
		if (DreamlandChallengeTeamWnd.Instance != null && DreamlandChallengeTeamWnd.Instance.IsOpen()) {
			// The team window is hidden while the preview is open, and the preview's close
			// callback shows it again.
			DreamlandChallengeTeamWnd.Instance.WndRootGameobject.SetActive(false);
			
			PreviewWnd.mInstance.OnPreviewWndClosed = () => {
				DreamlandChallengeTeamWnd.Instance.WndRootGameobject.SetActive(true);
			};
		}
		
		GameApp.GetAudioManager().PlayUIAudio("4", 0f);
	}
}
