/*
 * Runs a shop window that lists prestige-priced items and lets the player buy the selected one. On
 * open, AddReference caches scene objects and builds the button bar, and only then InitItemList
 * clones one row per available shop entry. That order matters, because selecting a row updates the
 * buy button. Selection lives in curSelectItem and is changed only through CurSelectItem, which
 * swaps highlights and re-checks whether buying is allowed. Buying opens ShopWnd with four
 * quantity tiers and sends the network request from the confirm callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PrestigeShopWnd : BaseWnd
{
	/// <summary>
	/// Created on every open when null and destroyed and nulled on close, so the next open builds a
	/// fresh one.
	/// </summary>
	private ButtonGroup btnSet = null;
	private GameObject goItemTemplate = null;
	private GameObject focusTarget = null;

	private UIGrid itemListGrid = null;
	private GameObject itemListRoot = null;

	private GameObject curSelectItem = null;
	private UILabel lblPrestige = null;

	struct PrestigeItemData
	{
		public GameObject go;
		public PrestigeTemplateControl itemControl;
	}
	/// <summary>
	/// Holds one entry per cloned row so OnClose can destroy them all.
	/// </summary>
	List<PrestigeItemData> itemList = new List<PrestigeItemData>();

	/// <summary>
	/// Set only while null, so the first opened window stays the instance; OnClose does not clear
	/// it.
	/// </summary>
	private static PrestigeShopWnd instance = null;
	public static PrestigeShopWnd Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Setting this unhighlights the old item, highlights the new one and refreshes the buy button,
	/// in that order.
	/// </summary>
	public GameObject CurSelectItem
	{
		set
		{
			this.OnItemCanceledFocus(this.curSelectItem);
			this.curSelectItem = value;
			this.OnItemFocused(this.curSelectItem);

			this.ChangeBuyButtonState(this.curSelectItem);
		}
		get
		{
			return this.curSelectItem;
		}
	}

	public void UpdatePrestige()
	{
		lblPrestige.text = GameApp.GetMainRole().IPrestige.ToString();
	}

	protected override void OnOpen()
	{
		if (null == PrestigeShopWnd.instance)
		{
			PrestigeShopWnd.instance = this;
		}

		this.AddReference();
		this.InitItemList();
	}

	protected override void OnClose()
	{
		GameObject.Destroy(btnSet.gameObject);
		btnSet = null;

		for (int i = 0; i < this.itemList.Count; ++i)
		{
			GameObject.Destroy(this.itemList[i].go);
		}
		this.itemList.Clear();
	}

	private void AddReference()
	{
		// Scene lookups run only while their fields are null, so they are cached across
		// reopenings.
		if (null == lblPrestige)
		{
			this.lblPrestige = WndRootGameobject.transform.Find("PrestigeShopWnd/Top/PrestigeValueLabel").GetComponent<UILabel>();
			this.UpdatePrestige();
		}

		if (null == this.goItemTemplate)
		{
			this.goItemTemplate = WndRootGameobject.transform.Find("PrestigeTemplate").gameObject;
			// The template stays hidden, and each clone is activated separately.
			this.goItemTemplate.SetActive(false);
		}

		if (null == this.itemListRoot)
		{
			this.itemListRoot = WndRootGameobject.transform.Find("PrestigeShopWnd/Center/ItemPanel/ItemList").gameObject;
		}

		if (null == this.focusTarget)
		{
			this.focusTarget = WndRootGameobject.transform.Find("PrestigeShopWnd/Center/Focus").gameObject;
		}

		if (null == this.itemListGrid)
		{
			this.itemListGrid = WndRootGameobject.transform.Find("PrestigeShopWnd/Center/ItemPanel/ItemList").GetComponent<UIGrid>();
		}

		if (null == btnSet)
		{
			btnSet = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
			btnSet.SetDraggable(false);
		}
		// Buttons are rebound on every open, including when btnSet already exists.
		btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "62", "YuanBao", OnButtonBuyClicked, 24f, 1.1f, false);
		btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnButtonReturnClicked, 24f, 1f, false);
    }

	private void InitItemList()
	{
		// A null list leaves the window empty, with no selection and the buy button in its default
		// state.
		List<DBShopData> listData = DBManager.GetDBShop().GetPVPRewardListByType(1);
		if (null == listData)
		{
			return;
		}

		// The first available entry is selected; unavailable entries are skipped.
		for (int i = 0; i < listData.Count; ++i)
		{
			if (MiscData.Instance().IsShopItemAvailable((UInt32)(listData[i].id)))
			{
				PrestigeItemData itemData = new PrestigeItemData();
				itemData.go = NGUITools.AddChild(this.itemListRoot, this.goItemTemplate);
				itemData.go.SetActive(true);
				itemData.go.name = listData[i].id.ToString();
				itemData.itemControl = itemData.go.GetComponent<PrestigeTemplateControl>();
				itemData.itemControl.SetInfo(listData[i]);

				// When itemList is still empty, this row is the first one added, so it becomes the
				// selection; later rows are explicitly unhighlighted.
				if (0 == this.itemList.Count)
				{
					this.CurSelectItem = itemData.go;
				}
				else
				{
					this.OnItemCanceledFocus(itemData.go);
				}

				this.itemList.Add(itemData);
			}
			else
			{
				Debuger.Log( "Shop item " + listData[i].id + " is not available , ignored!");
			}
		}
	}

	private void OnItemFocused(GameObject item)
	{
		if (null == item)
		{
			return;
		}

		PrestigeTemplateControl itemControl = item.GetComponent<PrestigeTemplateControl>();
		itemControl.SetSelect(true);
	}

	private void OnItemCanceledFocus(GameObject item)
	{
		if (null == item)
		{
			return;
		}

		PrestigeTemplateControl itemControl = item.GetComponent<PrestigeTemplateControl>();
		itemControl.SetSelect(false);
	}

	private void ChangeBuyButtonState(GameObject item)
	{
		PrestigeTemplateControl t = item.GetComponent<PrestigeTemplateControl>();
		if ( null == t)
		{
			this.btnSet.GetButtonByPos( 0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
			return;
		}
		// Buying needs the player's rank within the item's range and enough prestige. For example,
		// with top 1, bottom 10, rank 5 and prestige at least the price, the button is enabled;
		// rank 11 disables it.
		if (PVPData.Instance().SelfRank >= t.ConditionTop && PVPData.Instance().SelfRank <= t.ConditonBottom && 
				GameApp.GetMainRole().IPrestige >= t.Price)
		{
			this.btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
		}
		else
		{
			this.btnSet.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
		}
	}

	private void OnButtonBuyClicked(GameObject go)
	{
		PrestigeTemplateControl t = curSelectItem.GetComponent<PrestigeTemplateControl>();
		if (null == t)
		{
			this.btnSet.GetButtonByPos( 0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
			return;
		}
		// ShopWnd.Instance is used right after OpenWnd, so opening is expected to set that
		// instance synchronously.
		GameApp.GetUIManager().OpenWnd("ShopWnd", true, true, eUILayer.MaxLayer);
		ShopWnd.Instance.SetShopType(t.ItemNameLbl.text);
		// The four tiers buy 1, 3, 10 and 20 units at that multiple of the unit price; a price of
		// 50 gives 50, 150, 500 and 1000.
		ShopWnd.Instance.SetConsumeData(0, t.Price, 1, 3);
		ShopWnd.Instance.SetConsumeData(1, t.Price*3, 3, 3);
		ShopWnd.Instance.SetConsumeData(2, t.Price*10, 10, 3);
		ShopWnd.Instance.SetConsumeData(3, t.Price*20, 20, 3);
		ShopWnd.Instance.OnPayConfirm = OnBuyItemConfirm;
	}

	private void OnButtonReturnClicked( GameObject go)
	{
		// Before closing, the PVP window is reactivated along with its camera, but only if it is
		// still open.
		PVPWnd pvpWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
		if ( pvpWnd.IsOpen())
		{
			pvpWnd.SetActive( true);
			pvpWnd.SetViewCameraActive(true);
		}

		this.CloseWnd();
	}

	private void OnBuyItemConfirm(int prize, int num)
	{
		PrestigeTemplateControl t = curSelectItem.GetComponent<PrestigeTemplateControl>();
		// The purchase uses whichever item is selected when the confirm fires, with the quantity
		// chosen in ShopWnd.
		GameApp.GetNetManager().ReqBuyPrestigeItem((uint)t.ID , (uint)num);
	}

}
