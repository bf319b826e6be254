/*
 * Shows the first-charge reward row: one icon per reward rule, a preview window on icon click, and
 * one button whose text and sprite follow RoleFirstCharge's state. Init must come before SetData
 * to cache the icon template and its position. Pressing the button requests the reward when
 * RoleFirstCharge reports it is enabled; otherwise it asks the owner to open recharge through
 * OnRechargeClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheFirstChargeRewardTemplate : MonoBehaviour 
{
	public UIDelegate.VoidDelegate OnRechargeClick;

	public delegate void Uint16Delegate(ushort data);
	
	public Uint16Delegate OnBuy;
	
	private UISprite _gotSprite = null;
	private DailySignInReardIconTemplate _itemTemplate = null;
	private DBRewardRuleData _data;
	
	private GameObject _buyBtn;
	private UILabel _buttonLabel;
	
	private Vector3 _pos = new Vector3(0, 0, 0);
	
	/// <summary>
	/// Reward icons keyed by index, created once in SetData and reused afterwards.
	/// </summary>
	private Dictionary<ushort, DailySignInReardIconTemplate> _dic = new Dictionary<ushort, DailySignInReardIconTemplate>();
	
	
	public DBRewardRuleData Data
	{
		get {return _data;}
	}
	
	public void Init()
	{	
		_itemTemplate = transform.Find("Icon").GetComponent<DailySignInReardIconTemplate>();
		_buyBtn = transform.Find("GetButton").gameObject;
		_buttonLabel = transform.Find("GetButton/Label").GetComponent<UILabel>();
		UIEventListener.Get(_buyBtn).onClick = _BtnGetOnClick;
		
		_itemTemplate.Init();
		_pos = _itemTemplate.transform.localPosition;
		NGUITools.SetActive(_itemTemplate.gameObject, false);
	}
	
	
	public void SetData(DBRewardRuleData data)
	{
		_data = data;
		NGUITools.SetActive(_itemTemplate.gameObject, true);
		for(int index = 0; index < _data.ruleList.Count; ++index)
		{
			if(!_dic.ContainsKey((ushort)index))
			{
				GameObject iconObj = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
				DailySignInReardIconTemplate rewardIcon = iconObj.GetComponent<DailySignInReardIconTemplate>();
				rewardIcon.Init();
				rewardIcon.SetData(data.ruleList[index], string.Empty);
				// Icons are spaced 97 units apart, e.g. index 2 sits at the template's x + 194.
				rewardIcon.transform.localPosition = new Vector3(_pos.x + (index* 97), _pos.y,_pos.z);
				rewardIcon.transform.localScale = _itemTemplate.transform.localScale;
				rewardIcon.OnClick = _ClickPreview;
				_dic[(ushort)index] = rewardIcon;
			}
		}

		NGUITools.SetActive(_itemTemplate.gameObject, false);
		_BindItem();
	}
	
	private void _ClickPreview(uint cardID)
	{
		// 打开 预览窗口
		GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
		PreviewWnd wnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
		// cardID is narrowed to int for the preview lookup.
		wnd.PreviewDBInit((int)cardID,false);
		wnd.InitWndStr("ActivitiesWnd", "ActivitiesWnd", "ActivitiesWnd");
	}
	
	public void Reflesh()
	{
		_BindItem();
	}
	
	private void _BtnGetOnClick( GameObject go )
	{
		// The last two branches do the same thing, so any state other than enabled leads to
		// recharge.
		if (RoleFirstCharge.Instance().IsEnable())
		{
			_RequestReward();
		}
		else if(!RoleFirstCharge.Instance().IsClosed())
		{
			_GoToRecharge();
		}
		else  // 没有打开
		{
			_GoToRecharge();
		}
	}
	
	private void _RequestReward()
	{
		// An open waiting window blocks duplicate requests; the owning component closes it when
		// the reply arrives.
		if(!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
			GameApp.GetNetManager().ReqFirstChargeReward();
		}
	}
	
	private void _GoToRecharge()
	{
		if (OnRechargeClick != null) OnRechargeClick();
	}


	private void _BindItem()
	{
		string buttonText = string.Empty;
		// Status 0, 1 and 2 each pick one of three texts; any other value leaves the label empty.
		switch(RoleFirstCharge.Instance().Status)
		{
			case 0://未
			{
				buttonText = GameApp.GetLocalization().GetText("UILocal","50189");
				break;
			}
			case 1://可
			{
				buttonText = GameApp.GetLocalization().GetText("UILocal","50170");
				break;
			}
			case 2:
			{
				buttonText = GameApp.GetLocalization().GetText("UILocal","50100");
				break;
			}
		}
		_buttonLabel.text = buttonText;
		_SetButtonStatus(RoleFirstCharge.Instance().IsEnable());
	}
	
	/// <summary>
	/// The background sprite is the same in every state; only the SpriteGet icon depends on whether
	/// the reward is claimable.
	/// </summary>
	private void _SetButtonStatus(bool status)
	{	
			_buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
			
			if (RoleFirstCharge.Instance().IsEnable())
			{
				_buyBtn.transform.Find("SpriteGet").GetComponent<UISprite>().spriteName = "LQ";
			}
			else if(!RoleFirstCharge.Instance().IsClosed())
			{
				_buyBtn.transform.Find("SpriteGet").GetComponent<UISprite>().spriteName = "chongzhi";
			}
			else  // 没有打开
			{
				_buyBtn.transform.Find("SpriteGet").GetComponent<UISprite>().spriteName = "chongzhi";
			}
			// MakePixelPerfect resizes the sprite to the native size of its new image after the
			// swap.
			_buyBtn.transform.Find("SpriteGet").GetComponent<UISprite>().MakePixelPerfect();
	}
}
