/*
 * Runs the header frame of the collection window, which shows the current and total glory point
 * labels and links the achievement and handbook tab checkboxes to CollectionWnd. When a tab is
 * clicked, OnTabClicked reads which checkbox is checked and asks CollectionWnd to switch panels.
 * CollectionWnd sets the checkboxes the other way through SetCurrTab. SetGlory stores the current
 * points, and IsConditionMeet compares reward thresholds against them. Start wires the tab clicks
 * and gives the "Anchor-Top" child the UI camera.
 */
using UnityEngine;

public class CollectionFrameWndComponent : MonoBehaviour
{
    public UILabel lblGloryPoints ;
    public UILabel lblGloryTotalPoints ;
    public GameObject AchievementTab ;
    public GameObject HandBookTab ;

    /// <summary>
    /// Written only by SetGlory; IsConditionMeet reads it, and reward items use that result as
    /// their enable flag.
    /// </summary>
    public int currGloryPoints ;

    // Use this for initialization
    private void Start()
    {
        _AddReference();
        AddEventListener();
        AttachUICamera();
    }

    private void _AddReference()
    {
    }

    private void AttachUICamera()
    {
        _SetUICameraForAnchor("Anchor-Top");
    }

    private void AddEventListener()
    {
        if(null != AchievementTab)
        {
            UIEventListener.Get(AchievementTab).onClick = OnTabClicked;
        }
        if(null != HandBookTab)
        {
            UIEventListener.Get(HandBookTab).onClick = OnTabClicked;
        }
    }

    private void RemoveEventListener()
    {
        if(null != AchievementTab)
        {
            UIEventListener.Get(AchievementTab).onClick = OnTabClicked;
        }
        if(null != HandBookTab)
        {
            UIEventListener.Get(HandBookTab).onClick = OnTabClicked;
        }
    }

    public void SetGlory(int currentGlory, int totalGlory)
    {
        currGloryPoints = currentGlory;
        SetLabelContent(lblGloryPoints, currentGlory.ToString());
        // Shown with a leading slash so the two labels read as a fraction: totalGlory 120 gives
        // "/120" beside the current value.
        SetLabelContent(lblGloryTotalPoints, "/" + totalGlory.ToString());
    }

    /// <summary>
    /// True only when the threshold is strictly above the stored points. With currGloryPoints 30, a
    /// glory of 50 gives true, and 30 or 20 gives false.
    /// </summary>
    public bool IsConditionMeet(int glory)
    {
        if (glory > currGloryPoints)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Goes by the checkbox states, not by which tab raised the click. If the achievement box is
    /// checked, it takes priority. If neither box is checked, the panel stays as it is.
    /// </summary>
    private void OnTabClicked(GameObject go)
    {
        CollectionWnd wnd = GameApp.GetUIManager().GetWnd("CollectionWnd") as CollectionWnd;
        if (wnd != null)
        {
            UICheckbox AchievementBox = AchievementTab.GetComponentInChildren<UICheckbox>();
            UICheckbox HandbookBox = HandBookTab.GetComponentInChildren<UICheckbox>();
            if(AchievementBox.isChecked)
            {
                wnd.SetCurrPanel(CollectionWnd.CollectionWndStatus.eCWS_ACHIEVEMENT);
            }
            else if (HandbookBox.isChecked)
            {
                wnd.SetCurrPanel(CollectionWnd.CollectionWndStatus.eCWS_HANDBOOK);
            }
        }
    }
    /// <summary>
    /// Both tab objects must be assigned, because their checkboxes are fetched without a null
    /// check. Any type other than achievement or handbook, such as glory reward, leaves both boxes
    /// unchecked.
    /// </summary>
    public void SetCurrTab(CollectionWnd.CollectionWndStatus type)
    {
        UICheckbox AchievementBox = AchievementTab.GetComponentInChildren<UICheckbox>();
        UICheckbox HandbookBox = HandBookTab.GetComponentInChildren<UICheckbox>();
        RemoveEventListener();

        if (type == CollectionWnd.CollectionWndStatus.eCWS_ACHIEVEMENT)
        {
            AchievementBox.isChecked = true ;
        }
        else
        {
            AchievementBox.isChecked = false ;
        }
        if (type == CollectionWnd.CollectionWndStatus.eCWS_HANDBOOK)
        {
            HandbookBox.isChecked = true;
        }
        else
        {
            HandbookBox.isChecked = false ;
        }
        AddEventListener();
    }

    private void _SetUICameraForAnchor(string anchorObjectName)
    {
        // If the child or its UIAnchor is missing, it is skipped without an error, so a prefab
        // without the anchor still works.
        Transform anchorTransform = transform.Find(anchorObjectName);
        if (null != anchorTransform)
        {
            UIAnchor uiAnchor = anchorTransform.GetComponent<UIAnchor>();
            if (null != uiAnchor)
            {
                uiAnchor.uiCamera = GameApp.GetUIManager().GetUICamera();
            }
        }
    }

    private void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }

}
