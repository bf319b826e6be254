/*
 * Lists the entries the shop table returns for type 2 in a grid, keeps one entry selected, and
 * buys it through the shared ShopWnd with the role's KILL_MONS_FORGE balance. Reflesh runs Init
 * once, which finds the grid and template, builds the rows and shows the current balance.
 * SetVisible adds and removes the handlers for buy results and balance changes, using _regCount so
 * they are never added twice. Clicks on a row or its icon reach _OnItemSelected, which moves the
 * highlight and reports whether the row's level requirement is met. RequestGet fills ShopWnd with
 * four quantity tiers, and the confirm callback checks the balance before sending the request.
 */
using System.Collections.Generic;
using UnityEngine;

public class FeatShopComponent : MonoBehaviour
{
	public delegate void UIntDelegate(uint rank);

	/// <summary>
	/// Raised by _SetRank with a rank value; _SetRank checks for null before invoking it.
	/// </summary>
	public UIntDelegate OnChanged;

	/// <summary>
	/// Receives the selected row's IsMapIDArrived result on every selection change, including the
	/// first row chosen automatically.
	/// </summary>
	public UIDelegate.BoolDelegate DeleGetButtonStatusChanged;

	public UILabel NumLabel;

	private UIGrid _grid;

	private GameObject _itemPrefareObj;

	/// <summary>
	/// The highlighted row; the first row added becomes selected, and later clicks replace it.
	/// </summary>
	private FeatShopItemTemplate _selectItem;

	private int _type;

	private bool _isInited;

	/// <summary>
	/// Stays 0 or 1 and records whether the handlers are currently added.
	/// </summary>
	private int _regCount;

	private List<FeatShopItemTemplate> _list = new List<FeatShopItemTemplate>();

	/// <summary>
	/// Must run before anything reads _grid or _itemPrefareObj; Reflesh calls it only the first
	/// time.
	/// </summary>
	public void Init()
	{
		_grid = base.transform.Find("Panel/MainGrid").GetComponent<UIGrid>();
		_itemPrefareObj = base.transform.Find("Template").gameObject;
		_initData();
		_SetNumLabel();
	}

	private void _OnXiangMoLingChanged(int num)
	{
		NumLabel.text = num.ToString();
	}

	public void SetVisible(bool isVisible)
	{
		// Only a show at 0 or a hide at 1 acts, so a second show while already shown is ignored
		// and the handlers are never added twice.
		if (isVisible && _regCount == 0)
		{
			RegDelegate();
			_regCount++;
		}
		else if (!isVisible && _regCount == 1)
		{
			RemoveDelegate();
			_regCount--;
		}
	}

	public void RegDelegate()
	{
		Debuger.Log("RegDelegate");
		SFeatRankInfoManager.Instance().OnBuyCallBack += _OnBuyCallBack;
		GameApp.GetMainRole().OnKillMonsForgeChanged += _OnXiangMoLingChanged;
	}

	public void RequestGet()
	{
		Debuger.Log("RequestGet");
		// With no selection, for example an empty list, nothing opens.
		if (_selectItem != null)
		{
			GameApp.GetUIManager().OpenWnd("ShopWnd", true, true);
			ShopWnd.Instance.SetShopType(_selectItem.GetRewardName());
			// Each tier passes a slot index, a total cost and a quantity; with Price 50 the tiers
			// cost 50, 150, 500 and 1000 for 1, 3, 10 and 20 items.
			ShopWnd.Instance.SetConsumeData(0, _selectItem.Price, 1, 2);
			ShopWnd.Instance.SetConsumeData(1, _selectItem.Price * 3, 3, 2);
			ShopWnd.Instance.SetConsumeData(2, _selectItem.Price * 10, 10, 2);
			ShopWnd.Instance.SetConsumeData(3, _selectItem.Price * 20, 20, 2);
			// Assigning with = replaces any earlier confirm callback on the shared window.
			ShopWnd.Instance.OnPayConfirm = OnBuyItemConfirm;
		}
	}

	private void _OnRankChanged(uint rank)
	{
		_SetRank(rank);
	}

	public void RemoveDelegate()
	{
		SFeatRankInfoManager.Instance().OnBuyCallBack -= _OnBuyCallBack;
		GameApp.GetMainRole().OnKillMonsForgeChanged -= _OnXiangMoLingChanged;
	}

	private void _SetNumLabel()
	{
		// Shows the balance at Init, before any change event arrives, by reusing the change
		// handler with the value cast to int.
		_OnXiangMoLingChanged((int)GameApp.GetMainRole().KILL_MONS_FORGE);
	}

	/// <summary>
	/// Maps the server result code to a localized notice: codes 1 to 4 and 147 have fixed texts,
	/// and any other code uses a format text filled with the selected row's reward name.
	/// </summary>
	private void _OnBuyCallBack(uint data)
	{
		string message = string.Empty;
		if (data == 1)
		{
			message = GameApp.GetLocalization().GetText("UILocal", "50147");
		}
		else if (data == 2)
		{
			message = GameApp.GetLocalization().GetText("UILocal", "50148");
		}
		else if (data == 3)
		{
			message = GameApp.GetLocalization().GetText("UILocal", "50149");
		}
		else if (data == 4)
		{
			message = GameApp.GetLocalization().GetText("UILocal", "50150");
			Debuger.Log(message);
		}
		else if (data == 147)
		{
			message = GameApp.GetLocalization().GetText("UILocal", "50298");
			Debuger.Log(message);
		}
		else
		{
			message = GameApp.GetLocalization().GetText("UILocal", "50151");
			// Depends on _selectItem being set, which holds whenever RequestGet opened the shop.
			message = string.Format(message, _selectItem.GetRewardName());
		}
		GameApp.GetUIManager().PopNotifyMessageWnd(message, true);
	}

	private void _initData()
	{
		// Destroys any rows held in _list, from the last to the first, and then empties the list.
		for (int index = _list.Count - 1; index >= 0; index--)
		{
			NGUITools.Destroy(_list[index].gameObject);
		}
		_list.Clear();
		List<DBShopData> rewardList = DBManager.GetDBShop().GetPVPRewardListByType(2);
		// The template is active while it is cloned, so each copy starts active, and is then
		// hidden so the template itself does not show in the panel.
		NGUITools.SetActive(_itemPrefareObj, true);
		for (int i = 0; i < rewardList.Count; i++)
		{
			// Entries that fail the availability check are skipped and only logged.
			if (MiscData.Instance().IsShopItemAvailable((uint)rewardList[i].id))
			{
				_AddItem(rewardList[i]);
			}
			else
			{
				Debuger.Log("Shop item " + rewardList[i].id + " is not available , ignored!");
			}
		}
		NGUITools.SetActive(_itemPrefareObj, false);
	}

	private void _SetRank(uint rank)
	{
		if (OnChanged != null)
		{
			OnChanged(rank);
		}
	}

	private void _OnItemSelected(GameObject go)
	{
		if (_selectItem != null)
		{
			_selectItem.SetSelected(false);
		}
		_selectItem = go.GetComponent<FeatShopItemTemplate>();
		_selectItem.SetSelected(true);
		_CheckMapLevelArrived();
	}

	private void _CheckMapLevelArrived()
	{
		if (DeleGetButtonStatusChanged != null)
		{
			DeleGetButtonStatusChanged(_selectItem.IsMapIDArrived());
		}
	}

	private void _AddItem(DBShopData data)
	{
		GameObject gridObj = _grid.gameObject;
		GameObject itemObj = NGUITools.AddChild(gridObj, _itemPrefareObj);
		if (data.levelid > 0)
		{
			// The name is 100000000 minus levelid, or minus id when levelid is not positive,
			// padded to 8 digits, so larger ids get smaller names; levelid 1200 gives "99998800".
			itemObj.name = (100000000 - data.levelid).ToString("D8");
		}
		else
		{
			itemObj.name = (100000000 - data.id).ToString("D8");
		}
		FeatShopItemTemplate item = itemObj.GetComponent<FeatShopItemTemplate>();
		item.Init();
		item.SetData(data);
		// Clicks on the icon (through OnSelectedChanged) and clicks on the row both go to
		// _OnItemSelected.
		item.OnSelectedChanged = _OnItemSelected;
		UIEventListener.Get(itemObj).onClick = _OnItemSelected;
		item.SetSelected(false);
		// The first row added becomes the default selection and reports its button status at once.
		if (_selectItem == null)
		{
			_selectItem = item;
			_selectItem.SetSelected(true);
			_CheckMapLevelArrived();
		}
		_grid.Reposition();
	}

	/// <summary>
	/// The total is enough when it is less than or equal to the role's KILL_MONS_FORGE balance.
	/// </summary>
	private bool _isEnough(int totalPrice, int num)
	{
		return totalPrice <= GameApp.GetMainRole().KILL_MONS_FORGE;
	}

	/// <summary>
	/// ShopWnd calls this with the chosen tier's total and quantity; a short balance only shows a
	/// notice, otherwise the request carries the selected row's id and quantity, and the result
	/// comes back through _OnBuyCallBack while it is registered.
	/// </summary>
	private void OnBuyItemConfirm(int prize, int num)
	{
		if (!_isEnough(prize, num))
		{
			string text = GameApp.GetLocalization().GetText("UILocal", "50154");
			GameApp.GetUIManager().PopNotifyMessageWnd(text, true);
		}
		else
		{
			GameApp.GetNetManager().ReqGSReqBuyFeatShopGoods((uint)_selectItem.Data.id, (uint)num);
		}
	}

	/// <summary>
	/// Initializes once; later calls do nothing, so the rows are not rebuilt.
	/// </summary>
	public void Reflesh()
	{
		if (!_isInited)
		{
			Init();
			_isInited = true;
		}
	}
}
