/*
 * Represents one team preview slot that holds at most one card. For own slots (teamIndex 0 or
 * more), every change of the card through SetCard, RemovedCard or the Card setter is written to
 * DreamLandData as that position's net object id, with 0 meaning empty. Enemy slots keep -1 and
 * also carry the boss info.
 */
using UnityEngine;

public class TeamPreviewSlotComponent : MonoBehaviour {
	
	private CardTemplateControl card = null;
	public CardTemplateControl Card {
		get {
			return card;
		}
		
		// The setter only swaps the reference and does not move the card object, so callers follow
		// it with Reposition.
		set {
			card = value;
			
			// Update Dream team
			if ( teamIndex >= 0 ) {
				DreamLandData.Instance().SetTeamMember(teamIndex, card ? card.myPet.m_NetObjectID : 0);
			}
		}
	}
	
	private GSAckDreamlandBoss bossInfo;
	public GSAckDreamlandBoss BossInfo {
		get { return bossInfo; }
		set { bossInfo = value; }
	}
	
	private int teamIndex = -1;
	public int TeamIndex {
		get {
			return teamIndex;
		}
		
		set {
			teamIndex = value;
		}
	}
	
	public bool IsEmpty() 
	{
		return !card;
	}
	
	/// <summary>
	/// Returns true only when the slot was empty before. If the held card has the same table ID, it
	/// is kept, made visible, and nothing new is created; any other held card is released and
	/// replaced, and the result is false.
	/// </summary>
	public bool SetCard(Pet pet, bool canDrag = true, bool isEnermyCard = false)
	{
		bool sameCardExist = true;
		
		if (card)
		{
			if ( pet.DBData.ID == card.myPet.DBData.ID ) {
				SetVisible(true);
				return false;
			}
			
			RemovedCard();
			sameCardExist = false;
		}
		
		// Set card;
		GameObject cardTemplatePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
		// The new card is cloned from the CardTemplate resource as a child of this slot.
		CardTemplateControl tmpCard = NGUITools.AddChild(this.gameObject, cardTemplatePrefab).GetComponent<CardTemplateControl>();
		tmpCard.CardInit(false, true, 0.7f,pet,false);
		
		if ( isEnermyCard ) {
			DreamLandDbData floor = DBManager.GetDbDreamLand().GetDreamlandDbDataById( (int)(DreamLandData.Instance().DreamlandInfo.m_dreamlandID) );
			tmpCard.SetJingJieFakeLevel((uint)floor.Degree);
		}
		
		// make sure the selection can be made !
		UIEventListener.Get(tmpCard.gameObject).onClick = this.SelectSingle;
		tmpCard.name = "SelfCard" + pet.DBData.ID;
		
		if (canDrag) {
			tmpCard.gameObject.AddComponent<DragDropItem>();
		}
		
		// move the card position
		Vector3 lp = tmpCard.transform.localPosition;
		// A z of -2 matches the local offset that Reposition uses.
		lp.z = -2;
		tmpCard.transform.localPosition = lp;
		
		card = tmpCard;
		
		if (teamIndex >= 0) {
			DreamLandData.Instance().SetTeamMember(teamIndex, card.myPet.m_NetObjectID);
		}
		
		return sameCardExist;
	}
	
	public void RemovedCard()
	{
		Debuger.Log("Removing card from : " + this.name);
		if (card) {
			Debuger.Log("Card is exist , id : " + card.myPet.DBData.Name);
			// The pet is released and the card object destroyed before the team entry is reset to
			// 0.
			card.myPet.Release();
			NGUITools.Destroy(card.gameObject);
			card = null;
		}
		
		if (teamIndex >= 0) {
			DreamLandData.Instance().SetTeamMember(teamIndex, 0);
		}
	}
	
	public void SetVisible(bool visible)
	{
		if (card) {
			card.gameObject.SetActive(visible);
		}
	}
	
	/// <summary>
	/// Puts the card back on the slot, e.g. after a drag, by turning the local offset (0,0,-2) into
	/// a world position. The result is false when the slot is empty.
	/// </summary>
	public bool Reposition()
	{
		if (card) {
			Vector3 dst = new Vector3(0,0,-2);
			card.transform.position = this.transform.TransformPoint( dst );
			return true;
		}
		
		return false;
	}
	
	private void SelectSingle(GameObject go)
	{
		GameApp.GetAudioManager().PlayUIAudio("4", 0f);
		
		Debuger.Log(this.name + "Clicked!");
		
		// A click only selects the card when the challenge window exists and is open.
		if ( DreamlandChallengeTeamWnd.Instance != null  && DreamlandChallengeTeamWnd.Instance.IsOpen()) {
			DreamlandChallengeTeamWnd.Instance.SetSelectCard( go.GetComponent<CardTemplateControl>(), true );
			DreamlandChallengeTeamWnd.Instance.RefreshCardSelectView();
		}
	}
}
