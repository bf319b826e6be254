/*
 * One row of the VIP gift list. Init caches the child widgets, routes icon taps to showVipBox and
 * routes the buy button to _BoxBuyBtnClick. SetData stores the level data and draws the row, and
 * Reflesh redraws it from the same data. Drawing reads ownership from RoleVIPGifts each time, so
 * the row shows a finished purchase only after Reflesh. A buy first checks the role's VIP level
 * and the owned gifts, then opens the waiting window, sends the request and reports the level
 * through deleBuyClick.
 */
using UnityEngine;

public class VipGiftTemplate : MonoBehaviour
{
	/// <summary>
	/// Both receive this row's VIP level: showVipBox when the icon is tapped, deleBuyClick right
	/// after a buy request is sent.
	/// </summary>
	public UIDelegate.Uint16Delegate showVipBox;
	public UIDelegate.Uint16Delegate deleBuyClick;
	public delegate void UintDelegate(uint id);
	public UintDelegate OnClick;
	public delegate void RuleRewardDelegate(DBLimitPackageBodyConf data);
	public RuleRewardDelegate OnShow;
	// 验证vip图标
	private UISprite _vipIconSprite;
	private UISprite _vipSprite;
	private VIPLevelRewardData _data;
	private UISprite _icon;
	private UILabel _nameLabel;
	private UILabel _numLabel;
	private UILabel _originalPriceLabel;
	private UILabel _discountPriceLabel;
	private GameObject _buyBtn;
	private UISprite _deleteSprite;
	private UISprite _yuanBaoSprite;

	public void Init()
	{
		_icon = transform.Find("Icon/IconSprite").GetComponent<UISprite>();
		_nameLabel = transform.Find("GoodsName/NameLabel").GetComponent<UILabel>();
		_numLabel = transform.Find("GoodsName/Num/NumLabel").GetComponent<UILabel>();
		_originalPriceLabel = transform.Find("Text/OriginalPrice/PriceLabel").GetComponent<UILabel>();
		_discountPriceLabel = transform.Find("Text/DiscountPrice/PriceLabel").GetComponent<UILabel>();
		_deleteSprite = transform.Find("Text/OriginalPrice/DeleteSprite").GetComponent<UISprite>();
		_vipSprite = transform.Find("GoodsName/Icon").GetComponent<UISprite>();
		_buyBtn = transform.Find("StartButton").gameObject;
		_yuanBaoSprite = transform.Find("Text/DiscountPrice/BGSprite").GetComponent<UISprite>();
		_vipIconSprite = transform.Find("GoodsName/Icon").GetComponent<UISprite>();
		UIEventListener.Get(_icon.gameObject).onClick = _OnBoxClick;
		// Only the icon and the buy button get click handlers here.
		UIEventListener.Get(_buyBtn.gameObject).onClick = _BoxBuyBtnClick;
	}

	public void SetData(VIPLevelRewardData data)
	{
		_data = data;
		_BindItem();
	}

	public void Reflesh()
	{
		_BindItem();
	}

	private bool _IsEnable()
	{
		if (_IsVIPArrived() && !_IsGot())
		{
			return true;
		}
		return false;
	}

	void _OnBoxClick(GameObject go)
	{
		_ShowMessage();
	}

	void _BuyBtnOnClick(GameObject go)
	{
		if (!_IsVIPArrived())
		{
			_ShowVIPMSG();
			return;
		}
	}

	void _BoxBuyBtnClick(GameObject go)
	{
		ushort vipLevel = (ushort)(_data.VIPLevel);
 		// A role at or above the row's level gets either the already-owned tip or a buy request; a
 		// role below it gets a tip.
 		if (GameApp.GetMainRole().VIPLevel >= vipLevel)
 	{
			if (RoleVIPGifts.Instance().HaveGift(vipLevel))
			{
				string str = GameApp.GetLocalization().GetText("UILocal", "50161");
				GameApp.GetUIManager().PopTouchTipsWnd(null,str, string.Empty,"3");
			}
			else
			{
				// An open waiting window blocks a second request; VipGiftComponent closes that
				// window when the buy status arrives.
				if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
				{
					GameApp.GetUIManager().OpenWnd("WaitingWnd",  true, true, eUILayer.MaxLayer);
				GameApp.GetNetManager().ReqBuyVipBox(vipLevel);
				if (deleBuyClick != null)
				{
					// Reporting the level after sending the request lets the owning component
					// match the next status answer to this row.
					deleBuyClick(vipLevel);
					}
				}
			}
		}
 		else
 		{
			string str = GameApp.GetLocalization().GetText("UILocal", "50159");
			GameApp.GetUIManager().PopTouchTipsWnd(null,str, string.Empty,"3");
 		}
	}

	void _ShowMessage()
	{
		if (showVipBox != null)
		{
			showVipBox((ushort)_data.VIPLevel);
		}
	}

	void _ShowMonthMSG()
	{
		string buf = GameApp.GetLocalization().GetText("UILocal", "50210");
		GameApp.GetUIManager().PopNotifyMessageWnd(buf,true,null);
	}

	void _ShowWeekMSG()
	{
		string buf = GameApp.GetLocalization().GetText("UILocal", "50209");
		GameApp.GetUIManager().PopNotifyMessageWnd(buf,true,null);
	}

	private bool _IsCardUserReachd(byte cardType)
	{
		if(GameApp.GetMainRole().GetMonthCardVIP(cardType) == 1)
		{
			return true;
		}
		return false;                  
	}

	private bool _IsMonthCardUserReached()
	{
		return _IsCardUserReachd(2);
	}

	private bool _IsWeekCardUserReached()
	{
		return _IsCardUserReachd(1);
	}

	private bool _IsVIPArrived()
	{
		// True when the role's VIP level is equal to or above the row's level, for example role 5
		// with row 3.
		return GameApp.GetMainRole().VIPLevel >= _data.VIPLevel;
	}

	private bool _IsGot()
	{
		if (RoleVIPGifts.Instance().HaveGift((ushort)(_data.VIPLevel)))
		{
			return true;
		}
		return false;
	}

	void _ShowVIPMSG()
	{
		if (!_IsVIPArrived())
		{
			string str = GameApp.GetLocalization().GetText("UILocal", "50377");//VIP{0}玩家专享
			str = string.Format(str,_data.VIPLevel);
			GameApp.GetUIManager().PopNotifyMessageWnd(str, true, null);
		}
	}

	private void _BindItem()
	{
		// 根据是否领取改变按钮状态
		_SetButtonStatus(!_IsGot());
		// Owned gifts get a disabled button and the second text; unowned gifts get an active
		// button and the first text, whatever the role's VIP level.
		if (_IsGot())
		{
			_SetButtonText(1);
		}
		else
		{
			_SetButtonText(0);
		}
		_discountPriceLabel.text = _data.buy.ToString();
		_originalPriceLabel.text = _data.OriginalPrice.ToString();
			string vipString = GameApp.GetLocalization().GetText("UILocal","50461");
			vipString = string.Format(vipString,_data.VIPLevel);
			_nameLabel.text = vipString;
			string numString = GameApp.GetLocalization().GetText("UILocal","50462");
			numString = string.Format(numString,_data.VIPLevel);
			_numLabel.text = numString;
			// The sprite name is built from the level, for example level 5 gives "VIP5", and
			// MakePixelPerfect resizes the sprite to that image's own size.
			_vipIconSprite.spriteName = "VIP" + _data.VIPLevel;
			_vipIconSprite.MakePixelPerfect();
		_SetNum();
		_SetPos();
		_SetDeleteSize();
	}

	void _SetNum()
	{
		// The count label shows 0 once the gift is owned and 1 before that.
		if (RoleVIPGifts.Instance().HaveGift((ushort)_data.VIPLevel))
		{
			_numLabel.text = "0";
		}
		else
		{
			_numLabel.text = "1";
		}
	}

	void _SetPos()
	{
		// The price text's drawn width is relativeSize.x times scale.x plus a 5 unit gap, and the
		// coin sprite's centre goes half its own width further right. For example, 2 × 20 + 5 =
		// 45, and with a sprite width of 30 the sprite sits at the label x plus 60.
		float width = _discountPriceLabel.relativeSize.x * _discountPriceLabel.transform.localScale.x + 5;
		_yuanBaoSprite.transform.localPosition = new Vector3 (_discountPriceLabel.transform.localPosition.x + width + _yuanBaoSprite.transform.localScale.x / 2,_yuanBaoSprite.transform.localPosition.y ,_yuanBaoSprite.transform.localPosition.z);
	}

	/**
	 * 设置按钮状态，status 0正常,1已领取
	 */
	void _SetButtonText(byte status)
	{
		string buttonText = string.Empty;
		switch (status)
		{
		case 0:
			buttonText = GameApp.GetLocalization().GetText("UILocal", "62");
			break;
		case 1:
			buttonText = GameApp.GetLocalization().GetText("UILocal", "50464");
			break;
		default:
			break;
		}
		// Any status other than 0 or 1 leaves the label empty.
		_buyBtn.transform.Find("Label").GetComponent<UILabel>().text = buttonText;
	}

	void _SetButtonStatus(bool status)
	{
		if (status)
		{
			_buyBtn.transform.Find("Background").GetComponent<UISprite>().spriteName = "HongSeAnNiu";
		}
		else
		{
			_buyBtn.transform.Find("Background").GetComponent<UISprite>().spriteName = "HuiSeAnNiu";
		}
		// The collider is switched with the sprite so an owned gift ignores taps and does not just
		// look grey.
		_buyBtn.GetComponent<BoxCollider>().enabled = status;
	}

	void _SetDeleteSize()
	{
		// The strike-through sprite is stretched to the drawn width of the original price, so it
		// covers the whole number.
		float width = _originalPriceLabel.relativeSize.x * _originalPriceLabel.transform.localScale.x;
		_deleteSprite.transform.localScale = new Vector3(width,_deleteSprite.transform.localScale.y,_deleteSprite.transform.localScale.z);
	}
}
