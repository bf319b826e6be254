/*
 * Fills one day row from a reward record and keeps its claim button in step with that day's
 * status. Init must run first, because SetData uses the day label and the hidden icon template
 * that Init looks up. SetData sets the day text, clones one template icon for each award and binds
 * the claim button. A click then forwards this row's record and NowDay to the visible panel.
 * SetButtonStatusText maps status 0, 1 or 2 to the button's text, sprite and collider, while
 * _SetButtonStatus changes only the sprite and collider.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One day row: a day label, reward icons, and a claim button that forwards to
/// RechargeSumDayComponent.Instance.
/// </summary>
public class RechargeSumUnit : MonoBehaviour {
	public delegate void UintDelegate(uint id);	
	
	public UintDelegate OnClick;
	
	CommIconControl _itemTemplate;
	
	
	DBMonthCardRewardItemData _data;
	public GameObject _buyBtn ; //领取按钮
	/// <summary>
	/// The 0-based day taken from data.Day, cast to byte and sent as the day of the claim request.
	/// </summary>
	public byte NowDay;
	UILabel whatDayLabel;
	UILabel _descLabel;
	
	UnityEngine.Vector3 _pos = new UnityEngine.Vector3(0,0,0);

	
	/// <summary>
	/// Keyed by award index. Existing keys are skipped, so a later SetData with other data leaves
	/// the icons already built unchanged and keeps any surplus ones.
	/// </summary>
	Dictionary<System.UInt16, CommIconControl> _dic = new Dictionary<System.UInt16, CommIconControl>();
	
	byte _type = 1;
	
	public DBMonthCardRewardItemData Data
	{
		get
		{
			return _data;
		}
	}
	
	public void Init()
	{
		_itemTemplate = transform.Find("Icon").GetComponent<CommIconControl>();
		whatDayLabel = transform.Find ("remarkInfo/NumLabels").GetComponent<UILabel>();
		
		_buyBtn = transform.Find("GetButton").gameObject;
		
		_itemTemplate.Init();
		// Like the draw-card row, icons are 90 units apart from the template and created only once
		// per index.
		_pos = _itemTemplate.transform.localPosition;
		NGUITools.SetActive(_itemTemplate.gameObject, false);
	}
	
	
	public void SetData(DBMonthCardRewardItemData data)
	{
		Debuger.Log("SetData:" + data.rewardType + "," + data.AwardList.Count);
		NowDay = (byte)data.Day;
		// Day is 0-based; the label shows Day + 1, so day 0 reads as day 1.
		whatDayLabel.text = GameApp.GetLocalization().GetText("UILocal",50476) + (NowDay + 1).ToString() + GameApp.GetLocalization().GetText("UILocal",50477);
		_data = data;
		
		// The template is shown briefly so that the clones start active; it is hidden again once
		// the loop ends.
		NGUITools.SetActive(_itemTemplate.gameObject, true);
		for (int i = 0; i < data.AwardList.Count; i++)
		{
			if (!_dic.ContainsKey((System.UInt16)i))
			{
				var go = NGUITools.AddChild(gameObject, _itemTemplate.gameObject);
				CommIconControl icon = go.GetComponent<CommIconControl>();
				icon.Init();
				icon.SetData(data.AwardList[i]);
				
				// Only card, card chip, fabao and fabao piece rewards open the preview on click.
				if (_isCardOrChip(data.AwardList[i].type ) || _isFaBao(data.AwardList[i].type))
				{
					icon.OnClick = _OnClick;
				}

				// For example, the third award (i = 2) is placed at _pos.x + 180.
				icon.transform.localPosition = new UnityEngine.Vector3(_pos.x + i * 90, _pos.y, _pos.z);
				icon.transform.localScale = _itemTemplate.transform.localScale;
				_dic[(System.UInt16)i] = icon;
			}
		}
		NGUITools.SetActive(_itemTemplate.gameObject, false);
		
		// Assigning the handler replaces any earlier one, so calling SetData again does not stack
		// clicks.
		UIEventListener.Get(_buyBtn).onClick = GetThisReWard;
	}
	
	bool _isCardOrChip(int rewardtype)
	{
		return rewardtype == (int)RewardType.AT_Chip || rewardtype == (int)RewardType.AT_CARD;
	}

	bool _isFaBao(int rewardtype)
	{
		return rewardtype == (int)RewardType.AT_EquipChip || rewardtype == (int)RewardType.AT_MagicWeapon;
	}


	void _OnClick(uint id)
	{
		GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
		// The preview opens before the outer OnClick runs, so listeners see the window already
		// shown.
		PreviewWnd.mInstance.PreviewDBInit((int)id,false);
		PreviewWnd.mInstance.InitWndStr(string.Empty, 
		                                string.Empty, "ActivitiesWnd");
		
		if (OnClick != null)
		{
			OnClick(id);
		}
	}

	void GetThisReWard(GameObject go  ){

		// Does nothing while no panel is visible, since hiding clears Instance.
		if(RechargeSumDayComponent.Instance!=null){
						RechargeSumDayComponent.Instance.GetThisDayAward(_data , NowDay);
		}
	}
	public void _SetButtonStatus(bool status)
	{
		if(status)
		{
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
		}
		else
		{
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
		}
		
		// The collider follows the status, so a greyed button takes no clicks.
		_buyBtn.GetComponent<BoxCollider>().enabled = status;
	}

	public void SetButtonStatusText(int thisStatus)
	{
		if(thisStatus == 2){
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal",28145);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
			_buyBtn.GetComponent<BoxCollider>().enabled = false;
		}else if(thisStatus==1){
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal",28146);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
			_buyBtn.GetComponent<BoxCollider>().enabled = true;
		}else if(thisStatus==0){
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal",28147);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
			_buyBtn.GetComponent<BoxCollider>().enabled = false;
		}else{
			// An unknown status shows the not-reached text and grey sprite but leaves the collider
			// as it was.
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal",28147);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
		}
	}
}
