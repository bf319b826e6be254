/*
 * Drives the tab frame of TowerRankWnd. On Start it hides both tabs and asks the window, through
 * its static Instance, to show the week rank. A tab change calls GoToWnd only when the tab becomes
 * checked.
 */
using UnityEngine;

public class TowerRankWndFrameComponent : MonoBehaviour
{
    public InfoTab weekRankInfoTab;
    public InfoTab bestRankInfoTab;
    public GameObject goTabInfo;
    public UILabel lblTitle;

	// Use this for initialization
	void Start ()
	{
        NGUITools.SetActive(weekRankInfoTab.gameObject, false);
        NGUITools.SetActive(bestRankInfoTab.gameObject, false);

        TowerRankWnd.Instance.GoToWnd(TowerRankWnd.TowerRankWndStatus.eTRWS_WEEK_RANK);
	}

    void OnTowerRankWndTabStateChange(GameObject go, bool state, int tabIndex)
    {
        if (state == true)
        {
            TowerRankWnd.Instance.GoToWnd((TowerRankWnd.TowerRankWndStatus)tabIndex);
        }
    }

    public void SetTabMode(bool isTabMode)
    {
        goTabInfo.SetActive(isTabMode);
        lblTitle.enabled = !isTabMode;
    }
	
}
