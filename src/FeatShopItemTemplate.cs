/*
 * Draws one row of the feat shop. Init finds the child widgets by path and must run before
 * SetData, which builds a reward descriptor for the icon, keeps the item name and fills the price
 * and condition labels. The price and rank range come from cost1 and top/bottom unless _halfPrice
 * is true, in which case cost2 and top2/bottom2 are used. If the role's highest level id has not
 * passed levelid, the condition label shows the text keyed by conditionID instead. Clicking the
 * icon reports the selection to the owner and opens a preview for reward types 6 and 10.
 */
using UnityEngine;

public class FeatShopItemTemplate : MonoBehaviour
{
	public delegate void ObjDelegate(GameObject go);

	/// <summary>
	/// Set by the owning list and invoked with this row's GameObject when the icon is clicked.
	/// </summary>
	public ObjDelegate OnSelectedChanged;

	private IconTemplate _IconTemplate;

	private UILabel _GoodsNameLabel;

	private UISprite _Icon;

	private UISprite _NormalIcon;

	private UILabel _multiLabel;

	private UILabel _numLabel;

	private UILabel _priceLabel;

	private UILabel _conditionLabel;

	private DBShopData _data;

	private UISprite _coverSprite;

	/// <summary>
	/// Chosen in _SetEnableCondition and read through Price; it stays 0 until SetData runs.
	/// </summary>
	private int _price;

	private UISprite _bagSprite;

	private string _itemName = string.Empty;

	public DBShopData Data
	{
		get
		{
			return _data;
		}
	}

	public void SetData(DBShopData data)
	{
		_data = data;
		DBRewardRuleItemData rewardItemData = new DBRewardRuleItemData();
		rewardItemData.type = (byte)_data.rewardtype;
		// param1 is added only when positive, so the list holds either param1 then num, or num
		// alone.
		if (_data.param1 > 0)
		{
			rewardItemData.paramList.Add(_data.param1);
		}
		rewardItemData.paramList.Add(_data.num);
		_IconTemplate.SetData(rewardItemData, string.Empty);
		_itemName = _IconTemplate.ItemName;
		_BindItem();
	}

	private bool _halfPrice(byte rewardtype, int parameid)
	{
		return false;
	}

	private void _BindItem()
	{
		_SetEnableCondition();
		_SetPos();
	}

	private void _SetEnableCondition()
	{
		bool isHalfPrice = _halfPrice((byte)_data.rewardtype, _data.param1);
		// The format text is filled with the two bounds of the rank range.
		string conditionFormat = GameApp.GetLocalization().GetText("UILocal", "50146");
		if (!isHalfPrice)
		{
			_price = _data.cost1;
			_priceLabel.text = _data.cost1.ToString();
			_conditionLabel.text = string.Format(conditionFormat, _data.top, _data.bottom);
		}
		else
		{
			_price = _data.cost2;
			_priceLabel.text = _data.cost2.ToString();
			_conditionLabel.text = string.Format(conditionFormat, _data.top2, _data.bottom2);
		}
		// An unmet level requirement replaces the rank text with the text keyed by conditionID.
		if (!IsMapIDArrived())
		{
			_conditionLabel.text = GameApp.GetLocalization().GetText("UILocal", _data.conditionID.ToString());
		}
		_GoodsNameLabel.text = _IconTemplate.ItemName;
	}

	public void SetLowLight()
	{
		_bagSprite.spriteName = "LiTiDiBan";
	}

	public void SetHightLight()
	{
		_bagSprite.spriteName = "LiTiDiBanXuanZhongTai";
	}

	public void Init()
	{
		_GoodsNameLabel = base.transform.Find("GoodsName/NameLabel").GetComponent<UILabel>();
		_IconTemplate = base.transform.Find("Icon").GetComponent<IconTemplate>();
		_priceLabel = base.transform.Find("Price/PriceLabel").GetComponent<UILabel>();
		_conditionLabel = base.transform.Find("remarkInfo/conditionLabel").GetComponent<UILabel>();
		_bagSprite = base.transform.Find("BackGround").GetComponent<UISprite>();
		_IconTemplate.Init();
		_IconTemplate.OnClick = _ClickPreview;
		SetSelected(false);
	}

	public string GetRewardName()
	{
		return _itemName;
	}

	/// <summary>
	/// True when CurrRank is inside the inclusive range; top 1 and bottom 10 accept ranks 1 through
	/// 10.
	/// </summary>
	public bool IsRankEnable()
	{
		bool isHalfPrice = _halfPrice((byte)_data.rewardtype, _data.param1);
		if (isHalfPrice)
		{
			return _data.top2 <= SFeatRankInfoManager.Instance().CurrRank && SFeatRankInfoManager.Instance().CurrRank <= _data.bottom2;
		}
		return _data.top <= SFeatRankInfoManager.Instance().CurrRank && SFeatRankInfoManager.Instance().CurrRank <= _data.bottom;
	}

	/// <summary>
	/// Met only when the highest level id is strictly greater than levelid: a highest id of 1200
	/// fails for levelid 1200, and 1201 passes.
	/// </summary>
	public bool IsMapIDArrived()
	{
		uint maxLevelID = LevelData.Instance().MaxLevelID;
		if (maxLevelID <= _data.levelid)
		{
			return false;
		}
		return true;
	}

	public void SetSelected(bool isSelected)
	{
		if (isSelected)
		{
			SetHightLight();
		}
		else
		{
			SetLowLight();
		}
	}

	public int Price
	{
		get
		{
			return _price;
		}
	}

	private bool _isCardOrChip(int rewardtype)
	{
		return rewardtype == 10 || rewardtype == 6;
	}

	private bool _isChip(int rewardtype)
	{
		return rewardtype == 10;
	}

	private void _ClickPreview(uint id)
	{
		// The selection is reported before any preview, so a click on the icon also selects the
		// row.
		if (OnSelectedChanged != null)
		{
			OnSelectedChanged(base.gameObject);
		}
		if (_isCardOrChip(_data.rewardtype))
		{
			GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true);
			PreviewWnd previewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
			if (_isChip(_data.rewardtype))
			{
				DBCardChipData data = new DBCardChipData();
				// For type 10, param1 is a chip id that is mapped to its CardID; if the lookup
				// fails, no card is previewed, but the window is still open and still gets its
				// strings.
				if (DBManager.GetDBCardChip().TryGetDBCardChipData((uint)_data.param1, ref data))
				{
					previewWnd.PreviewDBInit((int)data.CardID, false);
				}
			}
			else
			{
				// For type 6, param1 is passed directly as the preview id.
				previewWnd.PreviewDBInit(_data.param1, false);
			}
			previewWnd.InitWndStr("FeatShopWnd", "FeatShopWnd", "FeatShopWnd");
		}
	}

	private void _SetPos()
	{
	}
}
