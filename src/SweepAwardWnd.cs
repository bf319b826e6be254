/*
 * Lists the rewards of a sweep as clones of a hidden template row in a grid, with a back button
 * that returns to exploring. OnOpen builds the button group and finds the template and grid, which
 * AddAwardItem then needs. OnClose destroys the button group, so the next open builds a new one.
 */
using UnityEngine;

public class SweepAwardWnd : BaseWnd {
    private ButtonGroup btnGroup;
    private SweepAwardItem sweepAwardTemplate;
    private UIGrid gridSweepAwardList;

    /// <summary>
    /// Set on the first open while null, so later instances do not replace it; other code reaches
    /// the window through Instance.
    /// </summary>
    private static SweepAwardWnd instance = null;
    public static SweepAwardWnd Instance
    {
        get
        {
            return instance;
        }
    }

    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(this.WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked);

        if (instance == null)
        {
            instance = this;
        }

        AddReference();
        AddEventListener();
        AttachUICamera();

    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
    }

    private void AddReference()
    {
        // References are looked up only while null, so reopening keeps the same template and grid;
        // the template is hidden so that only its clones show.
        if (null == sweepAwardTemplate)
        {
            sweepAwardTemplate = this.WndRootGameobject.transform.Find("SweepAwardItem").GetComponent<SweepAwardItem>();
            if (null != sweepAwardTemplate)
            {
                sweepAwardTemplate.gameObject.SetActive(false);
            }
        }
        if (null == gridSweepAwardList)
        {
            gridSweepAwardList = this.WndRootGameobject.transform.Find("Anchor-Center/Pivot/AwardsInfoPanel/AwardsList").GetComponent<UIGrid>();
        }
    }

    private void AddEventListener()
    {
        
    }

    private void AttachUICamera()
    {
    }

    public void AddAwardItem(RewardType type, int rewardNum, int rewardExtraInfo = -1)
    {
        
        // Zero or negative amounts add no row.
        if (0 < rewardNum)
        {
            SweepAwardItem newAwardItem = NGUITools.AddChild(gridSweepAwardList.gameObject, sweepAwardTemplate.gameObject).GetComponent<SweepAwardItem>();
            // The object is named from the value SetRewardInfo returns, zero-padded to five
            // digits, so 42 becomes "00042".
            newAwardItem.gameObject.name = newAwardItem.SetRewardInfo(type, rewardNum, rewardExtraInfo).ToString("D5");
            newAwardItem.gameObject.SetActive(true);
            // The grid is repositioned after each added row to lay out the new clone.
            this.gridSweepAwardList.Reposition();
        }
    }

    public void SetVisible(bool isVisible)
    {
        UIPanel mainPanel = this.WndRootGameobject.GetComponent<UIPanel>();
        
        

        UIPanel titleBarPanel = this.WndRootGameobject.transform.Find("Anchor-Top/TitleBar").GetComponent<UIPanel>();
        UIPanel rewardsInfoPanel = this.WndRootGameobject.transform.Find("Anchor-Center/Pivot/AwardsInfoPanel").GetComponent<UIPanel>();
       
        UIPanel backgroundPanel = this.BackgroundGameobject.transform.GetComponent<UIPanel>();
       
        if (null != mainPanel)
        {
            // Hiding sets alpha to 0 instead of deactivating objects, so the panels stay active.
            mainPanel.alpha = isVisible ? 1f : 0f;
        }

        if (null != titleBarPanel)
        {
            titleBarPanel.alpha = isVisible ? 1f : 0f;
        }

        if (null != rewardsInfoPanel)
        {
            rewardsInfoPanel.alpha = isVisible ? 1f : 0f;
        }

        
    }

    void OnExitButtonClicked(GameObject go)
    {
        // Closing also clears the tower's ready-for-battle flag and replays the explore button
        // click with a null sender.
        this.CloseWndOnlyForDelay();
        TowerData.Instance().IsReadyForBattle = false;
        ExploreWnd.Instance.OnExploreBtnClicked(null);
    }

}
