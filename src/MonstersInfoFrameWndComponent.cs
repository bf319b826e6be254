/*
 * Runs two info tabs and an energy purchase button. Start connects both tabs to one handler. When
 * tab 2 is checked, that handler may refuse with a notice whose OK sets the checkboxes back to the
 * first tab. Otherwise a checked tab switches MonstersInfoWnd and shows only that tab's arrow. The
 * energy button fills ShopWnd with four quantities priced from today's purchases.
 */
using UnityEngine;

public class MonstersInfoFrameWndComponent : MonoBehaviour
{
	public InfoTab monstersInfoTab;

	public InfoTab exploitInfoTab;

	public GameObject goBuyEnergyButton;

	public BuyEnergyWndComponent buyEnergyWndComp;

	private void Start()
	{
		monstersInfoTab.onTabStateChange = OnMonstersInfoWndTabStateChange;
		exploitInfoTab.onTabStateChange = OnMonstersInfoWndTabStateChange;
		UIEventListener.Get(goBuyEnergyButton).onClick += OnBuyEnergyButtonClicked;
		buyEnergyWndComp.gameObject.SetActive(false);
	}

	private void OnMonstersInfoWndTabStateChange(GameObject go, bool state, int tabIndex)
	{
		// In newbie mode, tab 2 is checked against HUDWnd's setOpenGongXun flag and then against
		// the system-open player level; either failure shows a notice and returns before the
		// switch.
		if (state && tabIndex == 2)
		{
			NotifyMessageWnd.VoidDelegate okCallback = delegate
			{
				monstersInfoTab.GetComponent<UICheckbox>().isChecked = true;
				exploitInfoTab.GetComponent<UICheckbox>().isChecked = false;
			};
			if (!_isEnableStarChange())
			{
				string notice = GameApp.GetLocalization().GetText("UILocal", "50099");
				GameApp.GetUIManager().PopNotifyMessageWnd(notice, true, okCallback);
				return;
			}
			if (GameApp.Instance().NewBie && (int)GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SYSTEM_PERFORMANCE_REVIEW).PlayerLevel)
			{
				GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SYSTEM_PERFORMANCE_REVIEW).LocalID.ToString(), true, okCallback);
				return;
			}
		}
		if (!state)
		{
			return;
		}
		// tabIndex is cast straight to MonstersInfoWndStatus, so each tab's index must match a
		// status value.
		MonstersInfoWnd.Instance.GoToWnd((MonstersInfoWnd.MonstersInfoWndStatus)tabIndex);
		// The bool casts use Unity's check for destroyed objects.
		if ((bool)monstersInfoTab && (bool)monstersInfoTab.sprtArrow)
		{
			monstersInfoTab.sprtArrow.enabled = go == monstersInfoTab.gameObject;
		}
		if ((bool)exploitInfoTab && (bool)exploitInfoTab.sprtArrow)
		{
			exploitInfoTab.sprtArrow.enabled = go == exploitInfoTab.gameObject;
		}
	}

	/// <summary>
	/// Outside newbie mode this always allows the change.
	/// </summary>
	private bool _isEnableStarChange()
	{
		if (GameApp.Instance().NewBie)
		{
			HUDWnd hudWnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
			return hudWnd.setOpenGongXun;
		}
		return true;
	}

	private void OnBuyEnergyButtonClicked(GameObject go)
	{
		GameApp.GetUIManager().OpenWnd("ShopWnd", true, true);
		ShopWnd.Instance.SetShopType("10182");
		// Prices depend on how many were bought today; 1, 3, 9 and 30 units fill slots 0 to 3.
		int boughtToday = (int)GameApp.GetMainRole().buyEnergyNumToday;
		ShopWnd.Instance.SetConsumeData(0, DBManager.GetDBFileMerge().GetEnergyPrice(boughtToday, 1), 1, 1);
		ShopWnd.Instance.SetConsumeData(1, DBManager.GetDBFileMerge().GetEnergyPrice(boughtToday, 3), 3, 1);
		ShopWnd.Instance.SetConsumeData(2, DBManager.GetDBFileMerge().GetEnergyPrice(boughtToday, 9), 9, 1);
		ShopWnd.Instance.SetConsumeData(3, DBManager.GetDBFileMerge().GetEnergyPrice(boughtToday, 30), 30, 1);
		ShopWnd.Instance.OnPayConfirm = OnBuyEnergyConfirm;
		ShopWnd.Instance.AddShopWndZOffset(-100f);
	}

	private void OnBuyEnergyConfirm(int prize, int num)
	{
		WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		// Opens the waiting window only if it is not already open.
		if (waitingWnd.IsClose())
		{
			waitingWnd.bSpecial = true;
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true);
		}
		Debuger.Log("Buy energy num :" + num + ", pay : " + prize);
		GameApp.GetNetManager().SendReqReduceMonsterCoolingTime(prize, num);
		ShopWnd.Instance.CloseWnd();
	}
}
