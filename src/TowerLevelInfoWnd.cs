/*
 * Hosts a tower-level info popup that switches between a monster-detail panel and an award panel.
 * OnOpen builds an exit button, caches the child panels with AddReference and hides the tab strip.
 * SwitchTab loads data and ticks the matching tab checkbox, while GoToWnd hides both panels and
 * shows the chosen one. The two methods share currentWnd, and both treat a request for the status
 * already held as a no-op. TowerLevelInfoWndFrameComponent calls GoToWnd through Instance when a
 * tab turns on, so the window must have been opened first.
 */
using UnityEngine;

/// <summary>
/// 塔的层数信息窗口
/// </summary>
public class TowerLevelInfoWnd : BaseWnd
{
	/// <summary>
	/// Values double as tab indices, since tab handlers cast their int index straight to this enum:
	/// monsters is 1, awards is 2, guild boss is 3.
	/// </summary>
	public enum TowerLevelInfoWndStatus
	{
		eTLIWS_INITIAL = 0,
		eTLIWS_TOWER_MONSTERS_INFO,				// 塔关卡怪物信息
		eTLIWS_AWARD_INFO,						// 首通/扫荡奖励信息
        eTLIWS_GUILD_MONSTERS_INFO              // 公会boss信息
	};

	#region Member Variable

	/// <summary>
	/// Set only on the first OnOpen while null; OnClose leaves it, so later opens keep the first
	/// instance.
	/// </summary>
	static TowerLevelInfoWnd instance = null;
	public static TowerLevelInfoWnd Instance { get { return instance; } }

	/// <summary>
	/// Reset to INITIAL on close so the first SwitchTab or GoToWnd after reopening is never skipped
	/// by their equality guards.
	/// </summary>
	private TowerLevelInfoWndStatus currentWnd = TowerLevelInfoWndStatus.eTLIWS_INITIAL;
	public TowerLevelInfoWndStatus CurrentWnd { get { return currentWnd; } }

	private TowerLevelInfoWndFrameComponent frameWndComp;
	private TowerLevelMonstersInfo monstersInfoWndComp;
	private TowerLevelAwardInfo awardInfoWndComp;

    private ButtonGroup btnGroup;
	#endregion

	#region Function

	protected override void OnOpen()
	{
        // The button group is created on every open and destroyed in OnClose, so each open owns
        // exactly one.
        GameObject goBtnGroup                   = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab());
        btnGroup = goBtnGroup.GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);

        btnGroup.SetButton(ButtonGroup.eButtonGroupBtnPos.eBI_5, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked);
		if (null == instance)
		{
			instance = this;
		}

		AddReference();
		AddEventListener();
		AttachUICamera();

		// False shows the title label and hides the tab strip.
		frameWndComp.SetTabMode(false);
	}

	protected override void OnClose()
	{
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
		currentWnd = TowerLevelInfoWndStatus.eTLIWS_INITIAL;
	}

	/// <summary>
	/// Each lookup runs only while its field is null, so reopening reuses the cached components.
	/// </summary>
	private void AddReference()
	{
		if (null == frameWndComp)
		{
			frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<TowerLevelInfoWndFrameComponent>();
		}
		if (null == monstersInfoWndComp)
		{
			monstersInfoWndComp = WndRootGameobject.transform.Find("MonstersInfoWnd").GetComponent<TowerLevelMonstersInfo>();
		}
		if (null == awardInfoWndComp)
		{
			awardInfoWndComp = WndRootGameobject.transform.Find("AwardInfoWnd").GetComponent<TowerLevelAwardInfo>();
		}
	}

	/// <summary>
	/// 添加事件监听
	/// </summary>
	private void AddEventListener()
	{
	}

	private void AttachUICamera()
	{
	}

	/// <summary>
	/// Only the monster and guild cases load data before the tab is ticked; INITIAL and unknown
	/// values return with no change.
	/// </summary>
	public void SwitchTab(TowerLevelInfoWndStatus nextWnd)
	{
		if (nextWnd == currentWnd)
		{
			return ;
		}

		switch (nextWnd)
		{
		case TowerLevelInfoWndStatus.eTLIWS_TOWER_MONSTERS_INFO:
			monstersInfoWndComp.monstersDetailWndComp.InitMonsterInfo(TowerData.Instance().CurrentTowerTeamData, TowerData.Instance().NextTowerLevelRecord);
			break;
		case TowerLevelInfoWndStatus.eTLIWS_AWARD_INFO:
			
			break;
        case TowerLevelInfoWndStatus.eTLIWS_GUILD_MONSTERS_INFO:
            monstersInfoWndComp.monstersDetailWndComp.InitGuildBossInfo();
            break;
		default:
			return ;
		}
        
        // The tab whose tabIndex equals the enum value is ticked, e.g. AWARD_INFO (2) picks
        // awardInfoTab only if its tabIndex is 2; the guild status (3) matches a tab only if one
        // carries index 3.
        int nextTabIndex = (int)nextWnd;
        UICheckbox checkBox = null;
        if (frameWndComp.awardInfoTab.tabIndex == nextTabIndex)
        {
            checkBox = frameWndComp.awardInfoTab.GetComponent<UICheckbox>();
        }
        else if (frameWndComp.monstersInfoTab.tabIndex == nextTabIndex)
        {
            checkBox = frameWndComp.monstersInfoTab.GetComponent<UICheckbox>();
        }

        if (null == checkBox)
        {
            Debug.Log("Check box not found!");
        }
        else
        {
            checkBox.isChecked = true;
        }

		// Assigned after the checkbox is ticked, so a GoToWnd reached during that tick still
		// compares against the old status and is not skipped.
		currentWnd = nextWnd;
	}

	public void GoToWnd(TowerLevelInfoWndStatus nextWnd)
	{
		if (nextWnd == currentWnd)
		{
			return ;
		}

		MonoBehaviour nextWndComponent = null;
		// Panels are hidden before the switch, so a status with no panel, such as the guild
		// status, leaves both hidden while currentWnd keeps its old value.
		HideAllWnd();
		switch (nextWnd)
		{
		case TowerLevelInfoWndStatus.eTLIWS_TOWER_MONSTERS_INFO:
			nextWndComponent = monstersInfoWndComp;
			monstersInfoWndComp.monstersDetailWndComp.InitMonsterInfo(TowerData.Instance().CurrentTowerTeamData, TowerData.Instance().NextTowerLevelRecord);
			break;
		case TowerLevelInfoWndStatus.eTLIWS_AWARD_INFO:
			nextWndComponent = awardInfoWndComp;
			
			break;
		default:
			return ;
		}

		// nextWndComponent is non-null here because every case that reaches this line assigns it.
		NGUITools.SetActive(nextWndComponent.gameObject, true);

		currentWnd = nextWnd;
	}

	private void HideAllWnd()
	{
		monstersInfoWndComp.gameObject.SetActive(false);
		awardInfoWndComp.gameObject.SetActive(false);
	}

	private void OnExitButtonClicked(GameObject go)
	{
        // Delegates closing to the base window.
        CloseWndOnlyForDelay();
	}

	#endregion
}
