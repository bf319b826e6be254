/*
 * Fills a tower sweep confirmation panel in one of two modes, each hiding the other section and
 * recording the choice in IsMonthCard. SetMonthCardInfo shows the month-card section. SetLoserInfo
 * shows a price and a buy button that opens the month-card page of the activities window. Both
 * build the same localized level name from TowerData when sweeping is possible, and fall back to a
 * shared message otherwise.
 */
using UnityEngine;

public class TowerSweepConfirmComponent : MonoBehaviour
{
    public GameObject goBtnConfirmSweep;
    public GameObject goBtnCancelSweep;

    public GameObject goMonthCardInfo;
    public GameObject goLoserInfo;

    public UILabel lblMonthCardSweepInfo;

    public UILabel lblLoserInfo;
    public UILabel lblLoserSweepPriceTag;
    public UISprite sprtLoserSweepPriceIcon;

    public GameObject goButtonBuyMonthCard;

    private bool isMonthCard = false;
    public bool IsMonthCard
    {
        get
        {
            return isMonthCard;
        }
    }

    public void SetMonthCardInfo()
    {
        isMonthCard = true;
        goMonthCardInfo.SetActive(true);
        goLoserInfo.SetActive(false);

        if( TowerData.Instance().IsCanSweep() )
        {
            // Joins two localized strings with a space; the first key is offset by the tower ID,
            // so TowerID 3 reads key 550003.
            string battleName = GameApp.GetLocalization().GetText("UILocal", 550000 + TowerData.Instance().ReachableLevel.TowerID) + " " + GameApp.GetLocalization().GetText("UILocal", TowerData.Instance().ReachableLevel.NameLocalID);
            lblMonthCardSweepInfo.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10125"), battleName);
        }
        else
        {
            lblMonthCardSweepInfo.text = GameApp.GetLocalization().GetText("UILocal", "10109");
        }
    }

    /// <summary>
    /// Hides ExploreWnd, opens ActivitiesWnd on MaxLayer, then switches it to its month-card page.
    /// </summary>
    private void _MonthCardBtnOnClick(GameObject go)
    {
        GameApp.GetUIManager().GetWnd("ExploreWnd").SetActive(false);

        GameApp.GetUIManager().OpenWnd("ActivitiesWnd", "ExploreWnd", true, true, eUILayer.MaxLayer);

        ActivitiesWnd.Instance.GoToWnd(ActivitiesWnd.ActivitiesWndStatus.eAWS_MonthCard);
    }

    public void SetLoserInfo(int sweepPrice)
    {
        isMonthCard = false;
        goMonthCardInfo.SetActive(false);
        goLoserInfo.SetActive(true);

        // Assigns rather than adds the handler, so repeated calls leave a single listener.
        UIEventListener.Get(goButtonBuyMonthCard).onClick = _MonthCardBtnOnClick;

        if ( TowerData.Instance().IsCanSweep())
        {
            string battleName = GameApp.GetLocalization().GetText("UILocal", 550000 + TowerData.Instance().ReachableLevel.TowerID) + " " + GameApp.GetLocalization().GetText("UILocal", TowerData.Instance().ReachableLevel.NameLocalID);
            lblLoserInfo.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10124"), battleName );
            lblLoserSweepPriceTag.enabled   = true;
            sprtLoserSweepPriceIcon.enabled = true;
        }
        else
        {
            lblLoserInfo.text = GameApp.GetLocalization().GetText("UILocal", "10109");
            lblLoserSweepPriceTag.enabled   = false;
            sprtLoserSweepPriceIcon.enabled = false;
        }

        // Written even when the tag is hidden, so the text holds this price if the tag is shown
        // again.
        lblLoserSweepPriceTag.text = sweepPrice.ToString();
    }
}
