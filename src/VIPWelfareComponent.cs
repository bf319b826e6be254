/*
 * Drives the VIP welfare screen. Init caches the scroll panel, grid, advert and progress banner.
 * SetVIPWelfareInfo then builds one VIPLevelWelfareItem per nonzero tier, in ascending tier order,
 * and indexes the items by tier. A buy click on an item records its tier in _buyID. SetCoinAndGold
 * later uses _buyID to mark that gift owned and refresh its item, and ShowMessage uses it to show
 * the purchase result. Awake publishes a static instance, and the scroll position can be saved,
 * restored or moved to a tier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VIPWelfareComponent : MonoBehaviour
{
	private static VIPWelfareComponent _instance;
	public UILabel GoldLabel;
	public UILabel CoinLabel;
	private Vector3 _pos = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// These are the default scroll origin and clip rectangle that _Focus uses until SavePos
	/// overwrites them.
	/// </summary>
	private Vector4 _clipRange = new Vector4(-73f, -96f, 800f, 412f);
	/// <summary>
	/// Keyed by tier. A repeated tier overwrites the earlier entry, although the earlier object
	/// remains a child of the grid.
	/// </summary>
	private Dictionary<ushort, VIPLevelWelfareItem> _dic = new Dictionary<ushort, VIPLevelWelfareItem>();
	private GameObject VIPLevelWelfareObj;
	public uint LocalPlayerVIPLevel;
	private UIGrid _grid;
	private bool isSaved;
	private UISlider _process;
	private UIDraggablePanel _dragPanel;
	private UISprite _moneySprite;
	private ushort _buyID;
	private VIPProcessItem _processItem;
	private VIPADCtrl _vipAdObj;
	public static VIPWelfareComponent Instance
	{
		get
		{
			return VIPWelfareComponent._instance;
		}
	}
	private void Awake()
	{
		// The most recently awakened component becomes Instance.
		VIPWelfareComponent._instance = this;
	}
	public void SetVIPWelfareInfo(GameObject itemPrefab)
	{
		// Init must have run first. The prefab is hidden only after every item has been cloned
		// from it, so the clones start active.
		this.VIPLevelWelfareObj = itemPrefab;
		this.UpdateVIPLevel(GameApp.GetMainRole().VIPLevel);
		this._UpdateVIPLevelRewards();
		this.VIPLevelWelfareObj.SetActive(false);
	}
	public void UpdateVIPLevel(uint level)
	{
		// This only stores the level; _SetAD picks the advert from the main role's current VIP
		// level.
		this.LocalPlayerVIPLevel = level;
		this._SetAD();
	}
	public void SetCoinAndGold()
	{
		this.CoinLabel.text = GameApp.GetMainRole().Gold.ToString();
		this.GoldLabel.text = GameApp.GetMainRole().DiamondNum.ToString();
		// Also refreshes the item whose tier was recorded by the last buy click; see
		// _CallBuyStatus.
		this._CallBuyStatus();
	}
	private void _UpdateVIPLevelRewards()
	{
		Dictionary<int, VIPLevelRewardData> vIPLevelRewardDBData = DBManager.GetDBVIP().GetVIPLevelRewardDBData();
		List<VIPLevelRewardData> levelRewards = new List<VIPLevelRewardData>();
		// Capacity is preset to the table size so adding every record needs no regrowth.
		levelRewards.Capacity = vIPLevelRewardDBData.Count;
		foreach (KeyValuePair<int, VIPLevelRewardData> current in vIPLevelRewardDBData)
		{
			levelRewards.Add(current.Value);
		}
		levelRewards.Sort(new Comparison<VIPLevelRewardData>(this._Compare));
		for (int i = 0; i < levelRewards.Count; i++)
		{
			// Tier 0 gets no panel, so the first grid cell is tier 1, which Focus relies on.
			if (levelRewards[i].VIPLevel != 0)
			{
				this.AddVIPLevelWelfare(levelRewards[i]);
			}
		}
	}
	private int _Compare(VIPLevelRewardData data0, VIPLevelRewardData data1)
	{
		// Sorts ascending by VIPLevel. Equal tiers compare as 0, and List.Sort gives them no
		// guaranteed relative order.
		if (data0.VIPLevel < data1.VIPLevel)
		{
			return -1;
		}
		if (data0.VIPLevel > data1.VIPLevel)
		{
			return 1;
		}
		return 0;
	}
	public void SetVIPExpProgress(float progress, string progressStr)
	{
		// Only values above 1 are clamped. The slider and label are looked up by path on every
		// call.
		if (progress > 1f)
		{
			progress = 1f;
		}
		base.transform.Find("CurrVIPLevel/VIPExpBar").GetComponent<UISlider>().sliderValue = progress;
		this.SetLabelContent(base.transform.Find("CurrVIPLevel/ProgressLabel").GetComponent<UILabel>(), progressStr);
	}
	private void SetLabelContent(UILabel label, string content)
	{
		if (null != label)
		{
			label.text = content;
		}
	}
	public void AddVIPLevelWelfare(VIPLevelRewardData data)
	{
		// The delegates are assigned before Init and SetLevel. UserData keeps the whole reward
		// record on the item's GameObject.
		VIPLevelWelfareItem vIPLevelWelfareItem = NGUITools.AddChild(this._grid.gameObject, this.VIPLevelWelfareObj).GetComponent<VIPLevelWelfareItem>();
		vIPLevelWelfareItem.gameObject.AddComponent<UIBindData>().UserData = data;
		vIPLevelWelfareItem.deleBuyClick = new VIPLevelWelfareItem.UInt16Delegate(this._SaveBuyID);
		vIPLevelWelfareItem.showVipBox = new VIPLevelWelfareItem.UInt16Delegate(this._ShowMessage);
		vIPLevelWelfareItem.Init();
		vIPLevelWelfareItem.SetLevel(data.VIPLevel);
		this._dic[(ushort)data.VIPLevel] = vIPLevelWelfareItem;
	}
	private bool _IsCurrVIPLevel(int level)
	{
		return this.LocalPlayerVIPLevel == level;
	}
	public void Init()
	{
		this._dragPanel = base.transform.Find("VIPWelfare").GetComponent<UIDraggablePanel>();
		this._grid = base.transform.Find("VIPWelfare/VIPWelfare").GetComponent<UIGrid>();
		this._vipAdObj = base.transform.Find("Right").GetComponent<VIPADCtrl>();
		this._vipAdObj.Init();
		this._vipAdObj.gameObject.SetActive(false);
		this._processItem = base.transform.Find("Baner").GetComponent<VIPProcessItem>();
		this._processItem.Init();
		this._processItem.Reflesh();
	}
	public void SavePos()
	{
		this.isSaved = true;
		// RecoverPos applies the saved position once and clears the flag, so a second RecoverPos
		// without a new SavePos does nothing.
		this._pos = this._dragPanel.transform.localPosition;
		this._clipRange = this._dragPanel.panel.clipRange;
	}
	public void RecoverPos()
	{
		if (this.isSaved)
		{
			this._dragPanel.transform.localPosition = this._pos;
			this._dragPanel.panel.clipRange = this._clipRange;
			this.isSaved = false;
		}
	}
	public void RegDelegate()
	{
		// Must be balanced by RemoveDelegate. Removing with a new delegate instance works because
		// delegates compare equal by target and method.
		GameApp.GetMainRole().OnNeedDiamondForNextVIPLevelChanged += new MainRole.IntDelegate(this._OnNeedDiamondForNextVIPLevelChanged);
	}
	public void RemoveDelegate()
	{
		GameApp.GetMainRole().OnNeedDiamondForNextVIPLevelChanged -= new MainRole.IntDelegate(this._OnNeedDiamondForNextVIPLevelChanged);
	}
	private void _OnNeedDiamondForNextVIPLevelChanged(int num)
	{
		this._processItem.Reflesh();
	}
	public void _ShowMessage(ushort vipLevel)
	{
		// Opens the reward popup for the tier's reward rule and does nothing if the rule lookup
		// fails. _ShowSuccessMessage differs only in its title key and in calling Show instead of
		// ShowWithNoMusic.
		VIPLevelRewardData dataByID = DBManager.GetDBVIP().GetVIPDataByID((int)vipLevel);
		DBRewardRuleData dBRewardRuleData = new DBRewardRuleData();
		if (DBManager.GetDBRewardRule().TryGetData(dataByID.RewardID, ref dBRewardRuleData))
		{
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "VIPWnd", true, true, eUILayer.MaxLayer);
			string title = GameApp.GetLocalization().GetText("UILocal", "50342");
			ActiveRewardWnd.Instance.ShowWithNoMusic(title, dBRewardRuleData.ruleList, ActiveRewardWnd.WinStyle.Blue);
		}
	}
	public void _ShowSuccessMessage(ushort vipLevel)
	{
		VIPLevelRewardData dataByID = DBManager.GetDBVIP().GetVIPDataByID((int)vipLevel);
		DBRewardRuleData dBRewardRuleData = new DBRewardRuleData();
		if (DBManager.GetDBRewardRule().TryGetData(dataByID.RewardID, ref dBRewardRuleData))
		{
			GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "VIPWnd", true, true, eUILayer.MaxLayer);
			string title = GameApp.GetLocalization().GetText("UILocal", "50401");
			ActiveRewardWnd.Instance.Show(title, dBRewardRuleData.ruleList, ActiveRewardWnd.WinStyle.Blue);
		}
	}
	public void Focus(int vipLevel)
	{
		// Tiers outside 1 to 12 are ignored. Tier n maps to grid index n - 1 because tier 0 is
		// skipped when the items are built.
		if (vipLevel < 1 || vipLevel > 12)
		{
			return;
		}
		this._Focus(vipLevel - 1);
	}
	public void ShowMessage()
	{
		// Uses the tier that _SaveBuyID stored from the last buy click.
		this._ShowSuccessMessage(this._buyID);
		this._SetAD();
	}
	private void _SaveBuyID(ushort id)
	{
		this._buyID = id;
	}
	private void _CallBuyStatus()
	{
		// A _buyID of 0 is skipped; 0 is the field's default and no item exists for tier 0.
		if (this._buyID > 0 && this._dic.ContainsKey(this._buyID))
		{
			RoleVIPGifts.Instance().AddLevel(this._buyID);
			this._dic[this._buyID].SetBuyStatus();
		}
	}
	private VIPRewardItemData _CreateReward(int vip, string name, string attack, string blood, string title, string skill, byte type, int cardid, bool isAY)
	{
		return new VIPRewardItemData
		{
			Attack = attack,
			vipLevel = vip,
			Blood = blood,
			NameSprite = name,
			SkillSprite = skill,
			TitleSprite = title,
			RewardType = type,
			CardID = cardid,
			IsAY = isAY
		};
	}
	private void _SetAD()
	{
		// Tiers 0 to 3 advertise tier 4, tiers 4 and 5 advertise 6, tier 6 advertises 7, and tiers
		// 7 and 8 advertise 9. Any other tier falls out of the switch and hides the advert.
		int vIPLevel = (int)GameApp.GetMainRole().VIPLevel;
		switch (vIPLevel)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		{
			VIPRewardItemData data = this._CreateReward(4, "TTTW", "9205", "15565", "TTYS", string.Empty, 6, 101407, false);
			this._vipAdObj.SetData(data);
			return;
		}
		case 4:
		case 5:
		{
			VIPRewardItemData data = this._CreateReward(6, "GYPS", "7220", "22420", "PDZS", "JLSYY", 6, 102401, true);
			this._vipAdObj.SetData(data);
			return;
		}
		case 6:
		{
			VIPRewardItemData data = this._CreateReward(7, "ELS", "3950", "11800", "XJZQ", "SXPYZ", 6, 101408, true);
			this._vipAdObj.SetData(data);
			return;
		}
		case 7:
		case 8:
		{
			VIPRewardItemData data = this._CreateReward(9, "RLFZ", "8740", "43820", "WWDZ", "WJFTY", 6, 102503, true);
			this._vipAdObj.SetData(data);
			return;
		}
		}
		NGUITools.SetActive(this._vipAdObj.gameObject, false);
	}
	private void _Reposition()
	{
		if (this._dragPanel != null)
		{
			this._dragPanel.ResetPosition();
		}
	}
	private void _Focus(int index)
	{
		// The panel is reset before the early returns, so an empty grid or an out-of-range index
		// leaves it at its start position. Only indices 0 to Count - 2 move it further.
		this._Reposition();
		if (this._dic.Count == 0)
		{
			return;
		}
		if (index < 0 || index >= this._dic.Count - 1)
		{
			return;
		}
		// The panel is moved up by index rows and the clip centre down by the same amount, which
		// scrolls the content while the visible area stays put. For example, index 2 with
		// cellHeight 100 adds 200 to y and subtracts 200 from the clip y.
		this._dragPanel.transform.localPosition = this._pos + new Vector3(0f, this._grid.cellHeight * (float)index, 0f);
		this._dragPanel.panel.clipRange = this._clipRange + new Vector4(0f, -((float)index) * this._grid.cellHeight, 0f, 0f);
	}
}
