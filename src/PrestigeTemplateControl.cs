/*
 * Drives one row of the prestige shop. SetInfo fills its labels and icon from a shop record and
 * copies the rank range, price and id into public fields, which PrestigeShopWnd reads to enable
 * buying. Clicking the row makes it the window's selection, and clicking the icon opens a preview
 * for card or chip rewards.
 */
using UnityEngine;

public class PrestigeTemplateControl : MonoBehaviour
{
	public UISprite BackgroundSprite;
	public UILabel ItemNameLbl;
	public UISprite IconSprite;
	public UISprite CoverSprite;
	public UILabel IconTextMulLbl;
	public UILabel IconNumLbl;
	public UILabel ConditionLbl;
	public UILabel PriceLbl;
	public IconTemplate Icon = null;

	public int ConditonBottom = 0;
	public int ConditionTop = 0;
	public int Price = 0;
	public int ID = 0;

	public UISprite BGSPrite = null;

	DBShopData _data = null;
	
	void OnClick()
	{
		// NGUI sends OnClick to the clicked object, and the window's setter handles the highlight
		// swap.
		PrestigeShopWnd.Instance.CurSelectItem = this.gameObject;
	}

	public void SetLowLight()
	{
		this.BGSPrite.spriteName = "LiTiDiBan"; 
	}

	public void SetHightLight()
	{
		this.BGSPrite.spriteName = "LiTiDiBanXuanZhongTai"; 
	}

	/// <summary>
	/// Selection is shown only by swapping the background sprite.
	/// </summary>
	public void SetSelect(bool bSelect)
	{
		if (bSelect)
		{
			this.SetHightLight();
		}
		else
		{
			this.SetLowLight();
		}
	}

	public void SetInfo(DBShopData data)
	{
		_data = data;
		DBRewardRuleItemData itemData = new DBRewardRuleItemData();
		itemData.type = (byte)data.rewardtype;
		// paramList becomes [param1, num] when param1 is positive and just [num] otherwise.
		if (data.param1 > 0)
		{
			itemData.paramList.Add(data.param1);
		}
		itemData.paramList.Add(data.num);

		Icon.Init();
		Icon.OnClick = new IconTemplate.deleIconOnClick(this._ClickPreview);
		Icon.SetData(itemData, string.Empty);

		ItemNameLbl.text = Icon.ItemName;

		// The rank range is wrapped in an NGUI color tag, so top 1 and bottom 10 produce 1-10,
		// which replaces the "param1" placeholder in the localized text.
		string rankRangeText = "[ffc500]" + data.top.ToString() + "-" + data.bottom.ToString() + "[-]";
		string conditionText = GameApp.GetLocalization().GetText("UILocal", "10114").Replace("param1", rankRangeText);


		ConditionLbl.text = conditionText;
		// The price is prefixed with a red color tag when the player's current prestige is below
		// the cost.
		if (GameApp.GetMainRole().IPrestige < data.cost1)
		{
			PriceLbl.text = "[ff0000]" + data.cost1.ToString();
		}
		else
		{
			PriceLbl.text = data.cost1.ToString();
		}
		this.ConditonBottom = data.bottom;
		this.ConditionTop = data.top;
		this.Price = data.cost1;

		this.ID = data.id;
	}

	private void _ClickPreview(uint id)
	{

		if (_isCardOrChip(_data.rewardtype)) 
		{

			GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
			PreviewWnd pw = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;


			// For chips, param1 is a chip id that is mapped to its card id, and no preview is
			// initialized if the lookup fails; for cards, param1 is used directly.
			if(_isChip(_data.rewardtype) )
			{
				DBCardChipData cd= new DBCardChipData();
				if(DBManager.GetDBCardChip().TryGetDBCardChipData((uint)_data.param1,ref cd))
				{
					pw.PreviewDBInit((int)cd.CardID,false);
				}
			}else
			{
				pw.PreviewDBInit(_data.param1,false);
			}
			pw.InitWndStr("PrestigeShopWnd" , "PrestigeShopWnd" , "PrestigeShopWnd" );
		}
	}


	private bool _isCardOrChip(int rewardtype)
	{
		return   rewardtype == (int)RewardType.AT_Chip ||   rewardtype == (int)RewardType.AT_CARD;
	}
	private bool _isChip(int rewardtype)
	{
		return rewardtype ==(int)RewardType.AT_Chip;
	}
}
