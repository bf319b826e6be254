/*
 * Routes tab toggles to TowerLevelInfoWnd.GoToWnd and switches the header between a tab strip and
 * a plain title.
 */
using UnityEngine;

public class TowerLevelInfoWndFrameComponent : MonoBehaviour
{
	public InfoTab monstersInfoTab;
	public InfoTab awardInfoTab;

	public GameObject goTabInfo;
	public UILabel lblTitle;

	private void Start()
	{
		monstersInfoTab.onTabStateChange = OnTowerLevelInfoWndTabStateChange;
		awardInfoTab.onTabStateChange = OnTowerLevelInfoWndTabStateChange;
	}

	private void OnTowerLevelInfoWndTabStateChange(GameObject go, bool state, int tabIndex)
	{
		if (state)
		{
			// Only a tab turning on switches panels, so the tab being turned off does not trigger
			// a second switch.
			TowerLevelInfoWnd.Instance.GoToWnd((TowerLevelInfoWnd.TowerLevelInfoWndStatus)tabIndex);
		}
	}

	public void SetTabMode(bool isTabMode)
	{
		goTabInfo.SetActive(isTabMode);
		lblTitle.enabled = !isTabMode;
	}
}
