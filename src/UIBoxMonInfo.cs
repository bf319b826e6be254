/*
 * Drives a two-tab window. Awake publishes the component as a static instance, Start names each
 * unselected-tab button by its index and hooks its click, then SwitchTab shows the active tab's
 * selected button and panel and hides the other tab's. A tab click parses the index back from the
 * button name, refuses tab 1 while the main role's level is below the feat reward's required
 * level, and plays a sound only when the tab actually changes. SetTab configures the window's
 * five-position button group for box or monster mode without switching panels. Static flags record
 * where the window was opened from, and the return handler closes the window, routes back through
 * the explore scene and clears the explore flag.
 */
using UnityEngine;

public class UIBoxMonInfo : MonoBehaviour
{
    private UIBoxMonReturnTo mReturnTo;
	
    public static bool sFightBtnClicked = false;
    public static bool sOpenByAthleticsWnd = false;
    public static bool sOpenFromPlayerInfoControl = false;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened component.
    /// </summary>
    public static UIBoxMonInfo Instance;
    /// <summary>
    /// Index of the shown tab, compared with array indices in SwitchTab; it defaults to 0, so Start
    /// shows tab 0 unless SetTab changed it first.
    /// </summary>
    private int ActiveTab;

    /// <summary>
    /// TabBtns_0 holds the buttons shown for unselected tabs, TabBtns_1 the selected ones, and
    /// TabPanels and TabPanelComps the contents; SwitchTab indexes all of them up to
    /// TabBtns_0.Length, so each array must be at least that long.
    /// </summary>
    public GameObject[] TabBtns_0 = new GameObject[2];
    public GameObject[] TabBtns_1 = new GameObject[2];
    public GameObject[] TabPanels = new GameObject[2];
    public GameObject[] MonControl = new GameObject[2];

    public BaseUIPanel[] TabPanelComps = new BaseUIPanel[2];

    /// <summary>
    /// Set only by MarkOpenFromExplore and cleared on return; decides whether returning from the
    /// push-map entry goes back to exploring.
    /// </summary>
    public static bool mbOpenFromExplore = false;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        for (int i = 0; i < TabBtns_0.Length; i++)
        {
            // The index is stored in the name because the click callback receives only the
            // GameObject; OnTabBtnClicked parses it back, so renaming these objects elsewhere
            // would break that parse.
            TabBtns_0[i].name = i.ToString();
            UIEventListener listener = UIEventListener.Get(TabBtns_0[i]);
            listener.onClick = OnTabBtnClicked;
        }

        // Applies the initial ActiveTab so that exactly one tab shows from the start.
        SwitchTab();
    }

    public void SetEnableChanged(bool isenabled)
    {
        for (int i = 0; i < MonControl.Length; ++i)
        {
            NGUITools.SetActive(MonControl[i], isenabled);
        }
    }

    /// <summary>
    /// Stores the tab and rebuilds the button group, but does not call SwitchTab, so the panels
    /// only follow on the next switch; if the window is not found, only ActiveTab changes.
    /// </summary>
    public void SetTab(BoxMonInfoTab tabID)
    {
        Debuger.Log("tabID");
        ActiveTab = (int)tabID;
        BoxMonInfoWnd BoxMonInfoWnd = GameApp.GetUIManager().GetWnd("BoxMonInfoWnd") as BoxMonInfoWnd;
        if (BoxMonInfoWnd != null)
        {
            ButtonGroup Btnbtngroup = BoxMonInfoWnd.GetButtonGroup();

            switch ((BoxMonInfoTab)ActiveTab)
            {
                case BoxMonInfoTab.eBox:
                    {
                        // Box mode: positions 0 to 3 are set up and then disabled, and 1 to 3 are
                        // also hidden, so only the disabled position 0 and the gray position 4
                        // stay visible.
                        Btnbtngroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "74", "GongJi", null, 24f, 1f, false);
                        Btnbtngroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "30408", "TianJiaHaoYou", null, 24f, 1f, false);
                        Btnbtngroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "30409", "QuanBuTiJiao", null, 24f, 1f, false);
                        Btnbtngroup.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "30410", "ChaKanXinXi", null, 24f, 1f, false);
                        Btnbtngroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", null, 24f, 1f, false);

                        Btnbtngroup.GetButtonByPos(0).SetClickedSound("0");
                        Btnbtngroup.GetButtonByPos(1).SetClickedSound("0");
                        Btnbtngroup.GetButtonByPos(2).SetClickedSound("0");
                        Btnbtngroup.GetButtonByPos(3).SetClickedSound("0");

                        Btnbtngroup.GetButtonByPos(4).SetClickedSound("0");
                        NGUITools.SetActive(Btnbtngroup.GetButtonByPos(1).gameObject, false);

                        Btnbtngroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                        Btnbtngroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                        Btnbtngroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                        Btnbtngroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);

                        NGUITools.SetActive(Btnbtngroup.GetButtonByPos(1).gameObject, false);
                        NGUITools.SetActive(Btnbtngroup.GetButtonByPos(2).gameObject, false);
                        NGUITools.SetActive(Btnbtngroup.GetButtonByPos(3).gameObject, false);
                    }
                    break;
                case BoxMonInfoTab.eMonster:
                    {
                        // Monster mode shows positions 1 to 3 again, since box mode hides them,
                        // yet 0 to 3 still end up disabled; position 4 is the only one not set to
                        // disabled here.
                        Btnbtngroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "30404", "GongJi", null, 24f, 1f, false);
                        Btnbtngroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "30407", "QuanBuTiJiao", null, 24f, 1f, false);
                        Btnbtngroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", null, 24f, 1f, false);
                        Btnbtngroup.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "30410", "ChaKanXinXi", null, 24f, 1f, false);
                        Btnbtngroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", null, 24f, 1f, false);

                        NGUITools.SetActive(Btnbtngroup.GetButtonByPos(1).gameObject, true);
                        NGUITools.SetActive(Btnbtngroup.GetButtonByPos(2).gameObject, true);
                        NGUITools.SetActive(Btnbtngroup.GetButtonByPos(3).gameObject, true);

                        Btnbtngroup.GetButtonByPos(0).SetClickedSound("0");
                        Btnbtngroup.GetButtonByPos(1).SetClickedSound("0");
                        Btnbtngroup.GetButtonByPos(2).SetClickedSound("0");
                        Btnbtngroup.GetButtonByPos(3).SetClickedSound("0");
                        Btnbtngroup.GetButtonByPos(4).SetClickedSound("0");

                        Btnbtngroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                        Btnbtngroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                        Btnbtngroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                        Btnbtngroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                    }
                    break;
            }
        }
    }

    void OnTabBtnClicked(GameObject go)
    {
        // int.Parse throws if the name is not an integer; Start assigns these names.
        int btn_id = int.Parse(go.name);
        Debuger.Log("OnTabBtnClicked:" + btn_id);
        // A click on tab 1 is refused below the feat-reward level; this
        // checks the clicked tab, not the current one.
        if (btn_id == 1)
        {
            Debuger.Log("DBManager.GetDBFeatReward().RequireLevel:" + DBManager.GetDBFeatReward().RequireLevel);
            if(GameApp.GetMainRole().Level < DBManager.GetDBFeatReward().RequireLevel)
            {
                string message = GameApp.GetLocalization().GetText("UILocal", "50099");
                GameApp.GetUIManager().PopNotifyMessageWnd(message,true, null);
                return;
            }
        }

        // The sound plays only on a real change; clicking the active tab again still runs
        // SwitchTab and refreshes its panel.
        if (ActiveTab != btn_id)
            GameApp.GetAudioManager().PlayUIAudio("2");
        
        ActiveTab = btn_id;

        SwitchTab();
    }

    /// <summary>
    /// The active index hides its unselected button and shows its selected button and panel; every
    /// other index gets the reverse. An ActiveTab outside the array range leaves every panel
    /// hidden.
    /// </summary>
    void SwitchTab()
    {
        for (int i = 0; i < TabBtns_0.Length; i++)
        {
            if (i == ActiveTab)
            {
                TabBtns_0[i].SetActive(false);

                TabBtns_1[i].SetActive(true);

                TabPanels[i].SetActive(true);

                // Refresh runs after the panel is activated, on every switch to it, including a
                // repeated click on the same tab.
                TabPanelComps[i].Refresh();
            }
            else
            {
                TabBtns_0[i].SetActive(true);

                TabBtns_1[i].SetActive(false);

                TabPanels[i].SetActive(false);
            }
        }
    }

    private void _SetButton(GameObject go, bool isSelected)
    {
        // Expects a child named NotifyLabel directly under go; Transform.Find returns null if
        // there is none.
        NGUITools.SetActive(go.transform.Find("NotifyLabel").gameObject, isSelected);
    }

    /// <summary>
    /// Closes the window first, then returns according to the entry source: from the push map only
    /// when the explore flag is set, and from explore back to the battle-from-explore scene. Any
    /// other source just closes.
    /// </summary>
    public void OnReturnBtnClicked(GameObject go)
    {
		GameApp.GetUIManager().CloseWnd("BoxMonInfoWnd");
        ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
		switch(scene.GetEnterBoxMonInfoWndFrom())
		{
		case BoxMonInfoWndFrom.ePushMap:
			if (mbOpenFromExplore)
			{
				scene.ReturnExplore(PreviousSceneEnum.eExplore);
			}
			break;
		case BoxMonInfoWndFrom.eExplore:
			scene.ReturnExplore(PreviousSceneEnum.eMonsterBattle_FromExplore);
			break;
		}
		// The source is reset to push map and the flag cleared below, so the next opening starts
		// from the default route.
		scene.SetEnterBoxMonInfoWndFrom(BoxMonInfoWndFrom.ePushMap);
		ShowCardWnd showCardWnd = GameApp.GetUIManager().GetWnd("ShowCardWnd") as ShowCardWnd;
		if(showCardWnd != null)
		{
			// A pending card show is dropped when leaving the window.
			showCardWnd.DiscardShow();
		}
		mbOpenFromExplore = false;
    }

    #region 消息响应
    public static void MarkOpenFromExplore()
    {
        mbOpenFromExplore = true;
    }

    public static bool IsOpenFromExplore()
    {
        return mbOpenFromExplore;
    }
    #endregion
}
