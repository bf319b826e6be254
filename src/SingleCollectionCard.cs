/*
 * Holds one handbook card. SetCard stores its id, level and owned flag, loads the card art named
 * by the pet data's Card field, and shows or hides the level label and the shade from those
 * values.
 */
using UnityEngine;

public class SingleCollectionCard : MonoBehaviour {
	public UILabel lblLevel;
	public UITexture texStarHead;
	public UITextureWithEffect CardHigh;
	public UISprite sprtShade;
	
	public uint CardId {
		get;set;
	}
	
	public uint CardLevel {
		get;set;
	}
	
	public bool HaveHad;
	
	public void SetCard(uint dbId, uint level, bool haveHad) {
		// 变量设置
		CardId = dbId;
		CardLevel = level;
		HaveHad = haveHad;
		
		Texture2D starHead = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + DBManager.GetDBPet().GetPetData((int)dbId).Card) as Texture2D;
		// Cards whose CardFlash is 1 swap the plain texture for the effect texture with a gloss
		// mask.
		if(DBManager.GetDBPet().GetPetData((int)dbId).CardFlash == 1)
		{
			texStarHead.gameObject.SetActive(false);
			CardHigh.gameObject.SetActive(true);
			CardHigh.enabled = true;
			CardHigh.mainTexture = starHead;
			CardHigh.glossTexture = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardGloss/mask7") as Texture2D;
		}
		else
		{
			texStarHead.mainTexture = starHead;
		}
		//满级提示

		if(null != lblLevel) {
			lblLevel.enabled = (level == 100);
		}
		
		// 遮幕效果
		if(null != sprtShade) {
			// The shade covers cards the player does not own.
			sprtShade.enabled = !haveHad;
		}
	}
}
