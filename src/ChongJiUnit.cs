/*
 * Shows one row of the ChongJi reward list. Init finds the icon template and claim button. SetData
 * looks up the matching base entry by day, lays out one icon per award and fills the level and
 * count labels; the claim button forwards to ChongJiComponent.Instance. SetButtonStatusText and
 * SetAreadyGot restyle the button from state codes computed by the panel.
 */
using UnityEngine;
using System.Collections.Generic;
public class ChongJiUnit : MonoBehaviour {
	public delegate void UintDelegate(uint id);
	public UintDelegate OnClick;
	public UILabel LevelConditionLabel;
	public UILabel RemainTimeLabel;
	public UILabel RemainNumLabel;
	public ChongJiBaseData myData;
	public byte NowDay;
	private CommIconControl _itemTemplate;
	private DBMonthCardRewardItemData _data;
	public GameObject _buyBtn;
	private UILabel whatDayLabel;
	private UILabel _descLabel;
	private Vector3 _pos = new Vector3(0,0,0);
	/// <summary>
	/// Icons created so far, keyed by award index. An index already present is not rebuilt, so a
	/// second SetData keeps the old icons in those slots.
	/// </summary>
	private Dictionary<ushort, CommIconControl> _dic = new Dictionary<ushort, CommIconControl>();	
	private byte _type = (byte)MonthCardTypeEnum.NONE;
	public DBMonthCardRewardItemData Data
	{
		get{ return _data; }
	}
	
	public void Init () {
		_itemTemplate = transform.Find("Icon").GetComponent<CommIconControl>();
		whatDayLabel = transform.Find("remarkInfo/NumLabels").GetComponent<UILabel>();
		_buyBtn = transform.Find("GetButton").gameObject;
		_itemTemplate.Init();
		_pos = _itemTemplate.transform.localPosition;
		NGUITools.SetActive(_itemTemplate.gameObject, false);
	}
	
	public void SetData(DBMonthCardRewardItemData data)
	{
		// The award's Day is also the key into the shared base table, so that entry must exist or
		// the lookup throws.
		myData = ChongJiComponent.myChongJiDataDic[data.Day];
		NowDay = (byte)data.Day;
		whatDayLabel.text = string.Empty;
		_data = data;
		// The template is active only while clones are made, so each copy starts active; it is
		// hidden again afterwards.
		NGUITools.SetActive(_itemTemplate.gameObject, true);
		for(int i = 0; i < data.AwardList.Count; i++)
		{
			if(!_dic.ContainsKey((ushort)i))
			{
				GameObject iconObj = NGUITools.AddChild(gameObject, _itemTemplate.gameObject);
				CommIconControl item = iconObj.GetComponent<CommIconControl>();
				item.Init();
				item.SetData(data.AwardList[i]);
				// Only card, chip, magic weapon and equipment chip awards get a preview click
				// handler.
				if(_isCardOrChip(data.AwardList[i].type)||_isFaBao(data.AwardList[i].type))
				{
					item.OnClick = _OnClick;
				}
				// Icons sit 90 units apart along x from the template's position. For example,
				// index 2 is at template x plus 180.
				item.transform.localPosition = new Vector3(_pos.x + i * 90, _pos.y, _pos.z);
				item.transform.localScale = _itemTemplate.transform.localScale;
				
				_dic[(ushort)i] = item;
			}
		}
		NGUITools.SetActive(_itemTemplate.gameObject, false);
		
		
		UIEventListener.Get(_buyBtn).onClick = GetThisReWard;
		SetBaseData(myData);
	}
	public void SetBaseData(ChongJiBaseData myData){
		LevelConditionLabel.text =string.Format(
			GameApp.GetLocalization().GetText("UILocal", 28579),myData.level+"");
		uint tmp = ChongJiComponent.Instance.BegainSeconds-8*3600+myData.time;
		RemainTimeLabel.text = string.Empty;
		// The count shows the status Num over the entry's total, for example 3/5.
		RemainNumLabel.text = GameApp.GetLocalization().GetText("UILocal", 28580)
			+ChongJiComponent.myChongJiStatusDic[myData.id].Num+"/"+myData.num;
	}
	private bool _isCardOrChip(int rewardtype)
	{
		return rewardtype == (int)RewardType.AT_CARD || rewardtype == (int)RewardType.AT_Chip;
	}
	
	private  bool _isFaBao(int rewardtype)
	{
		return rewardtype == (int)RewardType.AT_MagicWeapon || rewardtype == (int)RewardType.AT_EquipChip;
	}
	
	/// <summary>
	/// Opens the preview window for the clicked item id, then passes the id on to any outside
	/// listener.
	/// </summary>
	private void _OnClick(uint id)
	{
		GameApp.GetUIManager().OpenWnd("PreviewWnd",true,true,eUILayer.MaxLayer);

		PreviewWnd.mInstance.PreviewDBInit((int)id,false);
		
		PreviewWnd.mInstance.InitWndStr("", "", "ActivitiesWnd");
		
		if(OnClick != null)
		{
			OnClick(id);
		}
	}
	void GetThisReWard(GameObject go){
		if(ChongJiComponent.Instance != null)
			ChongJiComponent.Instance.GetThisDayAward(_data,NowDay);
	}
	
	/// <summary>
	/// State codes: 1 claimed, 2 claimable, 0 none left, 4 past the deadline, 3 level too low.
	/// Every state but 2 greys the button and disables its collider, and any other value changes
	/// nothing.
	/// </summary>
	public void SetButtonStatusText(int thisStatus){
		if(thisStatus == 1){
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28145);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
			_buyBtn.GetComponent<BoxCollider>().enabled = false;
		}else if(thisStatus == 2){
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 50170);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "AnNiuu";
			_buyBtn.GetComponent<BoxCollider>().enabled = true;
		}
		else if(thisStatus == 0){
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28147);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
			_buyBtn.GetComponent<BoxCollider>().enabled = false;
		}else if(thisStatus == 4){
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 30137);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
			_buyBtn.GetComponent<BoxCollider>().enabled = false;
		}else if(thisStatus == 3){
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 40061);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
			_buyBtn.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Shows the count as one less than the stored Num, because the reply handler does not lower
	/// Num itself. It also locks the button the same way state 1 does.
	/// </summary>
	public void SetAreadyGot(){
		RemainNumLabel.text = GameApp.GetLocalization().GetText("UILocal", 28580)
			+(ChongJiComponent.myChongJiStatusDic[myData.id].Num-1)+"/"+myData.num;
			_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28145);
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
			_buyBtn.GetComponent<BoxCollider>().enabled = false;
	}
}
