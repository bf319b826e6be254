/*
 * Drives an NGUI card panel that shows a card's stat bonuses and level, draws up to six equipment
 * slots, sends slot clicks to callbacks set by the caller, and plays an equip animation.
 * Initialize must run first: it wires the click handlers and records each slot's resting position,
 * which ResetAnimation later restores by index. SetEquipItems redraws the slots from parallel
 * per-slot lists and then resets the animation state. PlayAnimation starts the slot animators and
 * a one-second iTween timer whose completion calls OnStepFinish. CreatePlayer keeps a Pet that
 * SetExtraValue reads skill ids from.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CardViewComponent : MonoBehaviour {
	public UnityEngine.Transform PlayerPos;
	public UILabel AddBloodValue;
	public UILabel AddAttackValue;
	public UILabel AddBloodExtraValue;
	public UILabel AddAttackExtraValue;
	public UILabel PlayerName;
	public UILabel ZhuanJingLevel;
	public UISprite ZhuanJingLevelSprite;	
	/// <summary>
	/// EquipItems, ItemAdds, ItemColors, ItemLabels and ZhuangBeiCao are indexed together per slot
	/// by SetEquipItems, so each needs at least as many entries as the slots being drawn.
	/// </summary>
	public List<UISprite> EquipItems=new List<UISprite>();
	public List<UISprite> ItemAdds=new List<UISprite>();
	public List<UISprite> ItemColors=new List<UISprite>();
	public List<UILabel> ItemLabels=new List<UILabel>();
	/// <summary>
	/// Each row must have children named DegValue, DegType and DegAdd, which SetExtraValue looks up
	/// by name.
	/// </summary>
	public List<GameObject> ExtraAdds=new List<GameObject>();
	public List<UISprite> ZhuangBeiCao=new List<UISprite>();
	public GameObject EffectObject;
	public Animator effectAnimator;
	public UILabel NextZhuanJingNeedLevel;
	public GameObject goOperShade;
	public delegate void	OnClickItemCallBack(string item);
	public OnClickItemCallBack  ClickItemCallBack;
	public OnClickItemCallBack  ClickEquipCallBack;
	public delegate void OnFinishAnimator();
	/// <summary>
	/// Initialize fills this in EquipItems order. ResetAnimation reads it with the same indices, so
	/// it depends on Initialize having run.
	/// </summary>
	private List<Vector3>	EquipPos=new List<Vector3>();	///	用于恢复
	public CardZhuanJingWnd ZhuanJingWnd;
	private Pet ShowPet;
	/// <summary>
	/// An empty object that PlayAnimation creates only to be moved by iTween, so the move's
	/// completion can call OnStepFinish, which then destroys it.
	/// </summary>
	private GameObject				TempMoveObject = null;
	public GameObject QuickEquipButton;
    public GameObject SendEqiupButton;
	public BoxCollider MengBan;
	
	public UILabel CostNum_;
	
	
	/// <summary>
	/// Clicks on the parent of each plus sprite go to OnClickItem, and clicks on each equip sprite
	/// go to OnClickEquip. EquipPos is cleared first so that calling this again does not add
	/// duplicate positions.
	/// </summary>
	public void Initialize() {
		foreach(UISprite item in ItemAdds) {
			UIEventListener.Get(item.transform.parent.gameObject).onClick = OnClickItem;
		}
		EquipPos.Clear();
		foreach(UISprite item in EquipItems) {
			EquipPos.Add(item.transform.parent.localPosition);
			UIEventListener.Get(item.gameObject).onClick=OnClickEquip;
		}

		
		if(goOperShade) {
			goOperShade.SetActive(false);
		}
	}
	/// <summary>
	/// Each state[i] picks a slot layout: -1 hides the slot, 0 is open but empty, 1 is equipped,
	/// and any other value shows it as locked. The item name "Empty" hides the icon. The loop
	/// handles min(items.Count, 6) slots, and every list is read at those indices.
	/// </summary>
	public void SetEquipItems(List<string> items, List<string> rims, List<int> state, List<int> canEquip) {
		int i=0;
		for(i=0; i<items.Count&&i<6; ++i) {
			if (-1 == state[i]) {
				ZhuangBeiCao[i].enabled = false;
				EquipItems[i].gameObject.SetActive(false);
				ItemAdds[i].transform.parent.gameObject.SetActive(false);
				NGUITools.SetActive(ItemColors[i].gameObject, false);
				// Both assignments set the same label, so the label is simply cleared.
				ItemLabels[i].text = ItemLabels[i].text = string.Empty;
			} else {
				if (0 == state[i]) {
					ZhuangBeiCao[i].enabled = true;
					// In this state the icon comes from the grey atlas and its collider is turned
					// off, so clicks on the slot go to the plus button's parent and OnClickItem
					// instead of OnClickEquip.
					GameObject greyAtlasObj=AtlasManager.GetInstance().GetAtlasByID("GreyShiPinAtlas");
					if(null!=greyAtlasObj) {
						EquipItems[i].atlas=greyAtlasObj.GetComponent<UIAtlas>();
					} 
					if(!items[i].Equals("Empty"))
					{
						EquipItems[i].spriteName=items[i];
						NGUITools.SetActive(EquipItems[i].gameObject, true);
					} else
					{
						NGUITools.SetActive(EquipItems[i].gameObject, false);	
					}
					
					EquipItems[i].MakePixelPerfect();
					EquipItems[i].gameObject.collider.enabled=false;
					ItemAdds[i].spriteName="JiaHao";
					// The locked layout moves this sprite to (-16,-12) and resizes it with
					// MakePixelPerfect, so the empty layout has to re-centre it and set the 32x32
					// scale again.
					ItemAdds[i].transform.localPosition=new Vector3(0.0f,0.0f,0.0f);
					Vector3 plusScale=ItemAdds[i].transform.localScale;
					plusScale.x=32.0f;
					plusScale.y=32.0f;
					ItemAdds[i].transform.localScale=plusScale;
                    NGUITools.SetActive(ItemAdds[i].transform.parent.gameObject, true);
					ItemAdds[i].transform.parent.gameObject.collider.enabled=true;
					NGUITools.SetActive(ItemColors[i].gameObject, false);
					// When the slot can't be equipped, the plus sprite is hidden but its parent
					// stays active with its collider on, and only the label text differs (60531 or
					// 60532).
					if(canEquip[i] > 0) {		///	可以装备
						ItemAdds[i].enabled=true;
						ItemLabels[i].text=GameApp.GetLocalization().GetText("UILocal","60531");
					} else {
						ItemAdds[i].enabled=false;
						ItemLabels[i].text=GameApp.GetLocalization().GetText("UILocal","60532");
					}
				} else if(1==state[i]) {		///	开启了，有装备
					GameObject atlasObj=AtlasManager.GetInstance().GetAtlasByID("ShiPinAtlas");
					if(null!=atlasObj) {
						EquipItems[i].atlas=atlasObj.GetComponent<UIAtlas>();
					}
					if(!items[i].Equals("Empty"))
					{
						EquipItems[i].spriteName=items[i];
						NGUITools.SetActive(EquipItems[i].gameObject, true);
					} else
					{
						NGUITools.SetActive(EquipItems[i].gameObject, false);	
					}
					
					EquipItems[i].MakePixelPerfect();
					EquipItems[i].gameObject.collider.enabled=true;
					NGUITools.SetActive(ItemAdds[i].transform.parent.gameObject, false);
					ItemColors[i].spriteName=rims[i];
					NGUITools.SetActive(ItemColors[i].gameObject, true);
					ItemLabels[i].text=string.Empty;
				} else {
					EquipItems[i].gameObject.SetActive(false);
					ItemColors[i].gameObject.SetActive(false);
					ItemAdds[i].spriteName="Suo";
					ItemAdds[i].MakePixelPerfect();
					ItemAdds[i].transform.localPosition=new Vector3(-16f,-12.0f,0.0f);
					ItemAdds[i].transform.parent.gameObject.SetActive(true);
					ItemAdds[i].transform.parent.gameObject.collider.enabled=true;
					ItemAdds[i].enabled=true;
					ItemLabels[i].text=ItemLabels[i].text=string.Empty;
				}			
			}
		}
		// Slot transforms go back to their rest positions after every redraw.
		ResetAnimation();
	}
	
	/// <summary>
	/// Raised when on step finish.
	/// </summary>
	public void OnStepFinish() {
		Debuger.Log("OnStepFinish ======");
		if(goOperShade) {
			goOperShade.SetActive(false);
		}
		if(null!=ZhuanJingWnd) {
			ZhuanJingWnd.OpenShengJiWnd();
		}
		if(TempMoveObject != null){
			// DestroyImmediate removes the timer object right away instead of at the end of the
			// frame.
			GameObject.DestroyImmediate(TempMoveObject);
		}
		// This looks the window up through the UI manager, separately from the ZhuanJingWnd field,
		// and selects the pet given by ZhuanJingGetPet.Instance.IndexPet.
		CardZhuanJingWnd wnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;
		wnd.OnSelectCard(ZhuanJingGetPet.Instance.IndexPet);
	}
	
	/// <summary>
	/// Sets the name of the player.
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetPlayerName(string name) {
		if(null!=PlayerName) {
			PlayerName.text=name;
		}
	}
	
	/// <summary>
	/// Sets the zhuan jing level.
	/// </summary>
	/// <param name="level">Level.</param>
	public void SetZhuanJingLevel(int level) {
		if(null!=ZhuanJingLevel) {
			// For example, level 3 shows "+3" and uses the sprite named "+3". A negative level
			// hides the sprite, but the label still shows something like "+-1".
			ZhuanJingLevel.text="+"+level;
		}
		if(null!=ZhuanJingLevelSprite&&level>=0) {
			ZhuanJingLevelSprite.enabled=true;
			ZhuanJingLevelSprite.spriteName="+"+level;
			ZhuanJingLevelSprite.MakePixelPerfect();
		} else if(null!=ZhuanJingLevelSprite) {
			ZhuanJingLevelSprite.enabled=false;
		}
	}
	
	/// <summary>
	/// Sets the next zhuan jing need level.
	/// </summary>
	/// <param name="needLevel">Need level.</param>
	public void SetNextZhuanJingNeedLevel(int needLevel) {
		if(NextZhuanJingNeedLevel) {
			// A negative value hides the label. Otherwise localized format 10416 is filled with
			// needLevel.
			if (needLevel < 0) {
				NextZhuanJingNeedLevel.enabled = false;
			} else {
				NextZhuanJingNeedLevel.enabled = true;
				NextZhuanJingNeedLevel.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10416"), needLevel);
			}
		}
	}
	
	/// <summary>
	/// Sets the add blood value.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetAddBloodValue(int value) {
		if(null!=AddBloodValue) {
			AddBloodValue.text="+"+value;
		}
	}
	
	/// <summary>
	/// Sets the add attack value.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetAddAttackValue(int value) {
		if(null!=AddAttackValue) {
			AddAttackValue.text="+"+value;
		}
	}
	
	/// <summary>
	/// Sets the add blood extra value.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetAddBloodExtraValue(int value) {
		if(null!=AddBloodExtraValue) {
			AddBloodExtraValue.text="+"+value;
		}
	}
	
	/// <summary>
	/// Sets the add attack extra value.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetAddAttackExtraValue(int value) {
		if(null!=AddAttackExtraValue) {
			AddAttackExtraValue.text="+"+value;
		}
	}
	
	/// <summary>
	/// Sets the next extra value.
	/// </summary>
	/// <param name="degree">Degree.</param>
	/// <param name="type">Type.</param>
	/// <param name="value">Value.</param>
	public void SetNextExtraValue(int degree,int type,int value, bool extra) {
		// Always writes row 0 of ExtraAdds.
		SetExtraValue(0,degree,type,value, extra);
	}
	
	/// <summary>
	/// Hides every row in ExtraAdds except index 0.
	/// </summary>
	private void HideExtraAddExceptFirst() {
		for(int i=1; i<ExtraAdds.Count; ++i) {
			ExtraAdds[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets the extra value.
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="degree">Degree.</param>
	/// <param name="type">Type.</param>
	/// <param name="value">Value.</param>
	public void SetExtraValue(int pos,int degree,int type,int value, bool extra) {
		
		// Green when extra is set, grey when not; the same colour is applied to all three labels
		// in the row.
		UnityEngine.Color color = new UnityEngine.Color(0.0f, 0.8f, 0.0f);
		if (!extra) {
			color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
		}

		// A type outside 1 to 4 shows its own number as the text.
		string addText=type.ToString();
		if(1==type) {		///	值加成
			addText = ": " + GameApp.GetLocalization().GetText("UILocal", "60510");//ShuZhi
		} else if(2==type) {		///	百分比加成
			addText = ": " + GameApp.GetLocalization().GetText("UILocal", "60511");//BaiFenBi
		} else if(3==type) {		///	技能
			string skill = "";
			if(ShowPet != null) {
				skill = ShowPet.DBData.Skill1ID;
				// value picks the skill slot: 2 means Skill2ID, 3 means Skill3ID, and anything
				// else means Skill1ID. value is then set to 1, so DegAdd shows "+1". Without a pet
				// the text is just ":".
				if(2 == value) {
					skill = ShowPet.DBData.Skill2ID;
				} else if(3 == value) {
					skill = ShowPet.DBData.Skill3ID;
				}
				skill=GameApp.GetLocalization().GetText("SkillNameLocal",skill)+GameApp.GetLocalization().GetText("UILocal","60528");		///	技能开启
			}
			addText=":"+skill;
			value=1;
		} else if(4==type) {		///	进阶
			string advanceText = "";
			if(ShowPet != null) {
				string skillId = ShowPet.DBData.Skill1ID;
				if(2 == value) {
					skillId = ShowPet.DBData.Skill2ID;
				} else if(3 == value){
					skillId = ShowPet.DBData.Skill3ID;
				}
				string level;
				// The level comes from the last two characters of the skill id, dropping a leading
				// "0": an id ending in "05" gives "5", and one ending in "12" gives "12". The id
				// must be at least two characters long for Substring.
				if (skillId.Substring(skillId.Length - 2, 1) == "0") {
					level = skillId.Substring(skillId.Length - 1, 1);
				} else {
					level = skillId.Substring(skillId.Length - 2, 2);
				}
				advanceText = level + GameApp.GetLocalization().GetText("UILocal","20436") + GameApp.GetLocalization().GetText("SkillNameLocal",skillId)+GameApp.GetLocalization().GetText("UILocal","50008");	///	进阶					
			}
			addText=": "+advanceText;
			// A value of 0 hides the DegAdd label below.
			value=0;
		}

		// A pos outside ExtraAdds does nothing.
		if(pos >= 0 && pos < ExtraAdds.Count) {
			GameObject item=ExtraAdds[pos];
			if(null!=item) {
				Transform trans=item.transform.Find("DegValue");
				if(null!=trans) {
					trans.GetComponent<UILabel>().text="+"+degree;
					trans.GetComponent<UILabel>().color = color;
				}
				float posX = 0.0f;
				trans=item.transform.Find("DegType");
				if(null!=trans) {
					trans.GetComponent<UILabel>().text=addText;
					trans.GetComponent<UILabel>().color = color;
					// posX is the right edge of the DegType text: for x 10, relative width 4 and
					// scale 20 it is 10 + 4*20 = 90, and DegAdd is placed there.
					posX = trans.localPosition.x + trans.GetComponent<UILabel>().relativeSize.x * trans.localScale.x;
				}
				trans=item.transform.Find("DegAdd");
				if(null!=trans) {
					if(0==value) {
						trans.GetComponent<UILabel>().enabled=false;
					} else {
						trans.GetComponent<UILabel>().enabled=true;
						trans.GetComponent<UILabel>().text="+"+value;
						trans.GetComponent<UILabel>().color = color;
						trans.localPosition = new Vector3(posX, trans.localPosition.y, trans.localPosition.z);
					}
				}
			}
		}
	}
	


	/// <summary>
	/// Plaies the euip animation.
	/// </summary>
	public void PlayEuipAnimation() {
		Debuger.Log("Playing equip Animation.");
		if (null != effectAnimator) {
			// The effect object is turned on before playing, and ResetAnimation turns it off
			// again.
			effectAnimator.gameObject.SetActive(true);
			effectAnimator.Play(0);
		}
	}
	
	/// <summary>
	/// Plaies the animation.
	/// </summary>
	public void PlayAnimation() {
		Debuger.Log ("Play Animation");
		// The shade stays up while the animation plays, and OnStepFinish hides it.
		if(goOperShade) {
			goOperShade.SetActive(true);
		}
		foreach(UISprite item in EquipItems) {
			// The parent of each slot needs an Animator. ResetAnimation disables these again.
			item.transform.parent.GetComponent<Animator>().enabled=true;
			item.transform.parent.GetComponent<Animator>().Play(0);
		}
		if(EffectObject != null)
		{
			NGUITools.SetActive(EffectObject, true);	
		}

		TempMoveObject = new GameObject();
		// Moving the empty object for 1 second works as a timer, and oncompletetarget sends
		// OnStepFinish to this component's GameObject.
		iTween.MoveTo(TempMoveObject, iTween.Hash("position", new Vector3(0.0f, 10.0f, 0.0f), "time", 1f, "oncomplete", "OnStepFinish", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Resets the animation.
	/// </summary>
	public void ResetAnimation() {
		for(int i=0; i<EquipItems.Count; ++i) {
			EquipItems[i].transform.parent.GetComponent<Animator>().enabled=false;
			EquipItems[i].transform.parent.localPosition=EquipPos[i];
			// Resets scale to (0.8, 0.8, 1) and clears rotation, undoing whatever the slot
			// animators changed.
			EquipItems[i].transform.parent.localScale=new Vector3(0.8f,0.8f,1.0f);
			EquipItems[i].transform.parent.localRotation=Quaternion.identity;
		}
		
		if(null!=effectAnimator) {
			effectAnimator.gameObject.SetActive(false);
		}

		if(EffectObject != null)
		{
			NGUITools.SetActive(EffectObject, false);	
		}
	}


	
	public void CreatePlayer(int id) {
		// Asking for the same id keeps the current pet. Any other id releases the old pet before
		// building Pet(id, 0).
		if(null!= ShowPet && ShowPet.DBData!=null && ShowPet.DBData.ID==id) {
			return;
		}
		if(null!=ShowPet) {
			ShowPet.Release();
		}
		ShowPet=new Pet(id, 0);
	}
	
	/// <summary>
	/// Raises the click item event.
	/// </summary>
	/// <param name="go">Go.</param>
	public void OnClickItem(GameObject go) {
		if(null!=ClickItemCallBack) {
			// The callback gets the name of the clicked object, which is the parent of a plus
			// sprite.
			ClickItemCallBack(go.name);
		}
	}
	
	public void OnClickEquip(GameObject go) {
		if(null!=ClickEquipCallBack) {
			ClickEquipCallBack(go.name);
		}
	}
	public GameObject AddValuePrefab;

	/// <summary>
	/// For each nonzero number, a label is spawned from AddValuePrefab, moved upward for 1 second,
	/// faded after a 0.5-second delay, and destroyed after 2 seconds. A zero spawns nothing.
	/// </summary>
	public void PopUpEffectText(int AtkNum, int HpNum){

		if(AtkNum != 0)
		{
			GameObject atkTextObj = NGUITools.AddChild(gameObject, AddValuePrefab);
			atkTextObj.GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 30622) + "+" + AtkNum;
			atkTextObj.transform.localPosition = new Vector3(0f,-300f, 0f);
			TweenPosition.Begin(atkTextObj, 1.0f, new Vector3(0.0f, 600f, 0.0f));
			iTween.ColorTo(atkTextObj,iTween.Hash("color",new UnityEngine.Color(0.0f,255f,0.0f,0.0f),"time",0.5f,"isLocal",true,"delay",0.5f));
			GameObject.Destroy(atkTextObj, 2.0f);
		}

		if(HpNum != 0)
		{
			// The HP label starts 60 units below the attack label (-360 against -300) and uses the
			// same text key, 30622.
			GameObject hpTextObj = NGUITools.AddChild(gameObject, AddValuePrefab);
			hpTextObj.GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 30622) + "+" + HpNum;
			hpTextObj.transform.localPosition = new Vector3(0f,-360f, 0f);
			TweenPosition.Begin(hpTextObj, 1.0f, new Vector3(0.0f, 560f, 0.0f));
			iTween.ColorTo(hpTextObj,iTween.Hash("color",new UnityEngine.Color(0.0f,255f,0.0f,0.0f),"time",0.5f,"isLocal",true,"delay",0.5f));
			GameObject.Destroy(hpTextObj, 2.0f);
		}
	}
}
