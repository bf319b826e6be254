/*
 * Tower ranking window built around a week-rank view. OnOpen adds a four-button bar, caches the
 * frame, week-rank and best-rank components, and subscribes to rank-type changes; the frame
 * component's Start then calls GoToWnd through the static Instance. The bar's first three buttons
 * dispatch on currentWnd. The back button reopens the previous window before closing through
 * DelayBackWnd. To step aside for the reward and character windows it hides itself with
 * SetActive(false), and those windows reactivate it later.
 */
using UnityEngine;

public class TowerRankWnd : BaseWnd
{
	public enum TowerRankWndStatus
	{
		eTRWS_INITIAL = 0,
		eTRWS_WEEK_RANK,
		eTRWS_BEST_RANK
	}

    /// <summary>
    /// Set by the first window to run OnOpen and not cleared on close.
    /// </summary>
    static TowerRankWnd instance = null;
    public static TowerRankWnd Instance
    {
        get
        {
            return instance;
        }
    }

	/// <summary>
	/// Stays eTRWS_INITIAL until GoToWnd runs; in that state the button handlers do nothing.
	/// </summary>
	TowerRankWndStatus currentWnd;
	public TowerRankWndStatus CurrentWnd 
	{
		get
		{
			return currentWnd;
		}
	}

    TowerRankWndFrameComponent frameWndComp;
    TowerRankWndWeekRankComponent weekRankWndComp;
    TowerRankWndBestRankComponent bestRankWndComp;
    ButtonGroup btnGroup;
    NotifyLabelCtrl _socialNotify;

    /// <summary>
    /// Order matters: AddReference must come before SetTabMode, which uses frameWndComp, and the
    /// notify label must be taken from button 0 before _SetEnableTag writes to it.
    /// </summary>
    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        // Buttons sit at positions 0, 1, 2 and 4; _OnRankTypeChanged retitles position 1 and
        // _SetRankBtnEnable enables or disables it.
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "71", "RongYuJiangLi", OnButton0Clicked, 24, 1, true);
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "72", "PaiMingTuBiao", OnButton1Clicked, 24, 1, false);
        btnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "10034", "ChaKanJiLu", OnButton2Clicked, 24, 1, false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1, false);

        _socialNotify = btnGroup.GetButtonByPos(0).notifyLabel;
        _socialNotify.Init(0, null);

        if (null == instance)
        {
            instance = this;
        }

        AddReference();
        AddEventListener();
        AttachUICamera();
        frameWndComp.SetTabMode(false);
        _RegDelegate();

        _SetEnableTag();
    }

    void _OpenWin()
    {
        Debuger.Log("_OpenWin:" + OpenerWndName + "," + BaseWnd.sLastOpenWndName);
        // Returns to the opener window if known; with no opener it falls back to the last opened
        // window, then to ExploreWnd.
        if (!string.IsNullOrEmpty(OpenerWndName))
        {
            _SetWndActive(OpenerWndName);
        }
        else if (!string.IsNullOrEmpty(BaseWnd.sLastOpenWndName))
        {
            _SetWndActive(BaseWnd.sLastOpenWndName);
        }
        else
        {
			_SetWndActive("ExploreWnd");
        }
    }

    /// <summary>
    /// A window that is open but hidden is reactivated; otherwise it is opened on MaxLayer. An
    /// empty name does nothing.
    /// </summary>
    void _SetWndActive(string winName)
    {
        if (!string.IsNullOrEmpty(winName))
        {
            if (GameApp.GetUIManager().GetWnd(winName).IsOpen())
            {
                GameApp.GetUIManager().GetWnd(winName).SetActive(true);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(winName, true, true, eUILayer.MaxLayer);
            }
        }
    }

    /// <summary>
    /// Resetting currentWnd matters: GoToWnd returns early when the target equals the current
    /// status, so without the reset the week view would not reload on the next open.
    /// </summary>
    protected override void OnClose()
    {
        _DeleThisDelegate();
        _RemoveDelegate();

        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
        currentWnd = TowerRankWndStatus.eTRWS_INITIAL;
    }

    void _RegDelegate()
    {
        RoleTowerReward.Instance().OnTypeChanged += _OnRankTypeChanged;
    }
    void _DeleThisDelegate()
    {
        RoleTowerReward.Instance().OnTypeChanged -= _OnRankTypeChanged;
    }
    void _RemoveDelegate()
    {
        if (weekRankWndComp != null)
        {
            weekRankWndComp.SetVisible(false);
        }
    }

    /// <summary>
    /// On reactivation only the week-rank status restores the week view and the notify flag; hiding
    /// unregisters the week component's handlers first.
    /// </summary>
    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            base.SetActive(bActive);
            switch (currentWnd)
            {
                case TowerRankWndStatus.eTRWS_WEEK_RANK:
                    if (weekRankWndComp != null)
                    {
                        weekRankWndComp.SetVisible(true);
                    }
                    _SetEnableTag();
                    break;
            }
        }
        else
        {
            _RemoveDelegate();
            base.SetActive(bActive);
        }
    }

    /// <summary>
    /// Each lookup runs only while its field is null, so the week component's Init and its
    /// OnStatusChange hook are set once per instance.
    /// </summary>
    void AddReference()
    {
        if (null == frameWndComp)
        {
            frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<TowerRankWndFrameComponent>();
        }

        if (null == weekRankWndComp)
        {
            weekRankWndComp = WndRootGameobject.transform.Find("WeekRankWnd").GetComponent<TowerRankWndWeekRankComponent>();
            weekRankWndComp.Init();
            weekRankWndComp.OnStatusChange = _SetRankBtnEnable;
        }

        if (null == bestRankWndComp)
        {
            bestRankWndComp = WndRootGameobject.transform.Find("BestRankWnd").GetComponent<TowerRankWndBestRankComponent>();
        }
    }
    void AddEventListener()
    {
    }
    void AttachUICamera()
    {
    }

    /// <summary>
    /// The enum's integer value is matched against each tab's tabIndex; e.g. eTRWS_WEEK_RANK (1)
    /// checks the tab whose tabIndex is 1. With no match, an error is logged.
    /// </summary>
    public void SwitchTab(TowerRankWndStatus nextWnd)
    {
        int tabIndex = (int)nextWnd;
        UICheckbox tab = null;

        if (frameWndComp.weekRankInfoTab.tabIndex == tabIndex)
        {
            tab = frameWndComp.weekRankInfoTab.GetComponent<UICheckbox>();
        }
        else if (frameWndComp.bestRankInfoTab.tabIndex == tabIndex)
        {
            tab = frameWndComp.bestRankInfoTab.GetComponent<UICheckbox>();
        }

        if (null == tab)
        {
            Debuger.LogError("Check box not found!");
            return;
        }

        tab.isChecked = true;
    }

    /// <summary>
    /// Whatever the target, the week-rank component is activated, refreshed from RoleTowerReward
    /// and asked for list type 1; currentWnd only records the target.
    /// </summary>
    public void GoToWnd(TowerRankWndStatus nextWnd)
    {
        if (nextWnd == currentWnd) return;

        MonoBehaviour nextWndComp = null;

        nextWndComp = weekRankWndComp;
        NGUITools.SetActive(nextWndComp.gameObject, true);
        weekRankWndComp.SetVisible(true);
        weekRankWndComp.Reflesh();
        weekRankWndComp.RequestList(1);

        currentWnd = nextWnd;
    }

    void HideAllWnd()
    {
        weekRankWndComp.gameObject.SetActive(false);
        weekRankWndComp.SetVisible(false);
        bestRankWndComp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Example: before GoToWnd runs, currentWnd is eTRWS_INITIAL, so neither branch matches and the
    /// click is ignored.
    /// </summary>
    void OnButton0Clicked(GameObject go)
    {
        if (currentWnd == TowerRankWndStatus.eTRWS_WEEK_RANK)
        {
            OnWeekRankClickedCheckAward(go);
        }
        else if(currentWnd == TowerRankWndStatus.eTRWS_BEST_RANK)
        {
            OnBestRankClickedCheckAward(go);
        }
    }

    void OnButton1Clicked(GameObject go)
    {
        if (currentWnd == TowerRankWndStatus.eTRWS_WEEK_RANK)
        {
            OnWeekRankClickedMyRank(go);
        }
        else if(currentWnd == TowerRankWndStatus.eTRWS_BEST_RANK)
        {
            OnBestRankClickedMyRank(go);
        }
    }

    void OnButton2Clicked(GameObject go)
    {
        if (currentWnd == TowerRankWndStatus.eTRWS_WEEK_RANK)
        {
            OnWeekRankClickedDetail(go);
        }
        else if(currentWnd == TowerRankWndStatus.eTRWS_BEST_RANK)
        {
            OnBestRankClickedDetail(go);
        }
    }

    /// <summary>
    /// The window is hidden, not closed, and passed as the opener, so the reward window's back
    /// button can reactivate it.
    /// </summary>
    void OnWeekRankClickedCheckAward(GameObject go)
    {
        Debuger.Log("Check award clicked at week rank wnd " + currentWnd);
        SetActive(false);
        sLastOpenWndName = "TowerRankWnd";
        GameApp.GetUIManager().OpenWnd("TowerRankRewardWnd", "TowerRankWnd", true, true, eUILayer.MaxLayer);
    }

    void OnBestRankClickedCheckAward(GameObject go)
    {
        Debuger.Log("Check award clicked at best rank wnd " + currentWnd);
    }

    void OnWeekRankClickedMyRank(GameObject go)
    {
        Debuger.Log("My rank clicked at week rank wnd " + currentWnd);
        if (weekRankWndComp != null)
        {
            weekRankWndComp.RequestList();
        }
    }

    void OnBestRankClickedMyRank(GameObject go)
    {
        Debuger.Log("My rank clicked at best rank wnd " + currentWnd);
    }

    void OnWeekRankClickedDetail(GameObject go)
    {
        Debuger.Log("Detail clicked at week rank wnd " + currentWnd);
        if (weekRankWndComp != null)
        {
            weekRankWndComp.ReqeustPlayerInfo();
        }
    }

    void OnBestRankClickedDetail(GameObject go)
    {
        Debuger.Log("Detail clicked at best rank wnd " + currentWnd);
    }

    /// <summary>
    /// The previous window is shown first; DelayBackWnd's callback closes this one later.
    /// </summary>
    void OnExitButtonClicked(GameObject go)
    {
        _OpenWin();
        CloseWndOnlyForDelay();
    }

    /// <summary>
    /// Tag 2 sets button 1's text to "72"; tag 1 and any other value set "78".
    /// </summary>
    void _OnRankTypeChanged(uint tag)
    {
        switch (tag)
        {
            case 1:
		        btnGroup.GetButtonByPos(1).SetButtonText("78");
		        break;
            case 2:
		        btnGroup.GetButtonByPos(1).SetButtonText("72");
		        break;
            default:
                btnGroup.GetButtonByPos(1).SetButtonText("78");
                break;
        }
    }

    void _SetRankBtnEnable(bool isEnable)
    {
        if(isEnable)
        {
            btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            btnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_YELLOW);
        }
        else
        {
            btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            btnGroup.GetButtonByPos(1).SetButtonColor(ButtonGroup.ButtonColor.eBC_GRAY);
        }
    }

    /// <summary>
    /// Maps the week-enabled flag to 1 or 0; _OnChanged shows the notify marker for any count above
    /// 0.
    /// </summary>
    void _SetEnableTag()
    {
        bool isWeekEnabled = RoleTowerReward.Instance().IsEnableWeek();
        uint notifyCount = (uint)(isWeekEnabled ? 1 : 0);
        _OnChanged(notifyCount);
    }
    void _OnChanged(uint num)
    {
        if (num > 0)
        {
            _socialNotify.SetNotify(1);
        }
        else
        {
            _socialNotify.SetNotify(0);
        }
    }

}
