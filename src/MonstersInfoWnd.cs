/*
 * Shows a window with two tabs: a list of monsters from the server, and an exploit (feat) page.
 * One five-button group is shared by both tabs, and what each button does depends on `currentWnd`.
 * `OnOpen` builds the buttons, finds the child components and creates the reward popup; `OnClose`
 * tears these down and reactivates the windows underneath. Opening the monster tab clears the list
 * and sends a server request, and `AddMonster` then adds one row per reply. `Update` fades the
 * list in after a short delay, checks for an empty list, keeps button states in step with the
 * selection, and turns queued card-reward events into a gold/exp popup followed by `ShowCardWnd`.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 怪物周围窗口
/// </summary>
public class MonstersInfoWnd : BaseWnd
{
    /// <summary>
    /// Which tab is shown. `eMIWS_INITIAL` means neither tab; `OnClose` resets to it so the
    /// equality check in `GoToWnd` never skips the first switch after a reopen.
    /// </summary>
    private MonstersInfoWndStatus currentWnd = MonstersInfoWndStatus.eMIWS_INITIAL;

    /// <summary>
    /// Static access point for other windows; assigned in `OnOpen` only while it is still null.
    /// </summary>
    private static MonstersInfoWnd instance = null;
    private MonstersInfoFrameWndComponent frameWndComp;
    private MonstersInfoWndComponent monstersInfoWndComp;
    private MonstersInfoWndExploitInfoComponent exploitInfoWndComp;

    /// <summary>
    /// Created in `OnOpen` and destroyed in `OnClose`, so any method touching it is only valid
    /// while the window is open. Positions 0–3 serve both tabs and position 4 is exit.
    /// </summary>
    private ButtonGroup btnGroup;
    /// <summary>
    /// Rows in the order they were added. An entry can be a destroyed Unity object, which is why
    /// most loops test it for null before use.
    /// </summary>
    private List<SingleMonster> monsterList = new List<SingleMonster>();
    /// <summary>
    /// Row currently highlighted; null until `OnMonsterItemClicked` or `AutoSelect` picks one, and
    /// cleared by `ClearMonsterList`.
    /// </summary>
    private SingleMonster selectedMonster = null;

    /// <summary>
    /// Container for the gold/exp popup; created by `InitComps` and destroyed by `ReleaseComps`.
    /// </summary>
    private GameObject goExpAndGoldReward = null;
    private PopExploreReward mPopRewardComps = null;

    /// <summary>
    /// Pending card-reward events. Processed events stay in the list and are skipped until
    /// `OnClose` clears it.
    /// </summary>
    private List<ShowCardEvent> mShowCardEvents = new List<ShowCardEvent>();

    /// <summary>
    /// -5 means idle. `AddMonster` sets it to 0.5, and `Update` counts it down to reveal the list.
    /// Each added row restarts it, so rows arriving 0.2 s apart push the reveal to 0.5 s after the
    /// last one.
    /// </summary>
    private float showTimer = -5f;

    private float checkNoMonstersTimer;

    /// <summary>
    /// Counts ack-triggered calls to `StartCountDownForCheckNoMonsterState`; reset to 0 whenever a
    /// new monster list is requested.
    /// </summary>
    private int monAckCount;

    /// <summary>
    /// Gates the empty-list check in `Update`. It is false while a request is pending, and
    /// `CDForCheckNoMon` sets it true after its delay.
    /// </summary>
    private bool isEnableCheckNoMonsters;

    /// <summary>
    /// Set by the exit button when the HUD should come back; read and cleared in `OnClose`.
    /// </summary>
    private bool bIsOpenHUDWnd;

    public static MonstersInfoWnd Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// 获取当前所在窗口
    /// </summary>
    public MonstersInfoWndStatus CurrentWnd
    {
        get
        {
            return currentWnd;
        }
    }

    /// <summary>
    /// 获取当前选中怪物
    /// </summary>
    public SingleMonster SelectedMonster
    {
        get
        {
            return selectedMonster;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is enable check no monsters.
    /// </summary>
    /// <value><c>true</c> if this instance is enable check no monsters; otherwise, <c>false</c>.</value>
    public bool IsEnableCheckNoMonsters
    {
        get { return isEnableCheckNoMonsters; }
        set { isEnableCheckNoMonsters = value; }
    }

    /// <summary>
    /// On activation the base window goes active first, then the exploit page is shown, refreshed
    /// and the notify label recomputed. On deactivation the exploit page is hidden before the base
    /// call. The button group follows the same flag in both cases, so `btnGroup` must not be null
    /// here.
    /// </summary>
    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            base.SetActive(bActive);
            if (exploitInfoWndComp != null)
            {
                exploitInfoWndComp.SetVisible(true);
                exploitInfoWndComp.Refresh();
            }
            _TryList(RoleFeatRewardData.Instance().GetFeatReward());
        }
        else
        {
            if (exploitInfoWndComp != null)
            {
                exploitInfoWndComp.SetVisible(false);
            }
            base.SetActive(bActive);
        }
        NGUITools.SetActive(btnGroup.gameObject, bActive);
    }
    /// <summary>
    /// 打开窗口
    /// </summary>
    protected override void OnOpen()
    {
        // The button group hangs under the window root and cannot be dragged. These labels and
        // icons are the monster-tab defaults; `GoToWnd` and `SetButtonVisible` overwrite positions
        // 0–3 when tabs change. Callbacks are bound once, and each handler checks `currentWnd` to
        // decide what a click means.
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "30404", "GongJi", OnButton0Clicked);
        btnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "10405", "GongJi", OnButton1Clicked);
        btnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "30405", "ChaKanJiLu", OnButton2Clicked);
        btnGroup.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "30407", "QuanBuTiJiao", OnButton3Clicked);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked);

        // Only the first opened instance becomes `Instance`.
        if (instance == null)
        {
            instance = this;
        }

        // Must run before anything that reads `frameWndComp` or `exploitInfoWndComp`;
        // `AddReference` itself uses `frameWndComp` when it calls `_TryList`.
        AddReference();

        InitComps();

        // With no selection, `AutoSelect` in `Update` is free to pick the row sitting near the
        // centre.
        selectedMonster = null;

        isEnableCheckNoMonsters = false;

        GameApp.GetUIManager().StartFadeOut();
    }

    /// <summary>
    /// `SwitchTab` casts these values to int and compares them with each tab's `tabIndex`, so their
    /// numeric order must match those indices.
    /// </summary>
    public enum MonstersInfoWndStatus
    {
        eMIWS_INITIAL,
        eMIWS_MONSTERS_INFO,
        eMIWS_EXPLOIT_INFO
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    protected override void OnClose()
    {        
        // Resetting `showTimer` stops a pending reveal. Exploit callbacks are detached and the
        // panel hidden before the buttons they drive are destroyed; after that the rows, queued
        // events and popup container are released.
        showTimer = -5f;        
        exploitInfoWndComp.ButtonStatusChanged = null;
        exploitInfoWndComp.SetVisible(false);
        exploitInfoWndComp.TabTagStatusChanged = null;
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;
        ClearMonsterList();
        mShowCardEvents.Clear();
        ReleaseComps();

        // In either tab state, PushMapWnd and HUDWnd are reactivated if they are still open; in
        // `eMIWS_INITIAL` neither is touched.
        if (currentWnd == MonstersInfoWndStatus.eMIWS_MONSTERS_INFO)
        {
            if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
            }
			if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
			{
				GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
			}

            Debuger.Log("==================================================== Close Monster Info Wnd");
        }
        else if (currentWnd == MonstersInfoWndStatus.eMIWS_EXPLOIT_INFO)
        {
            if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(true);
            }
			if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
			{
				GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
			}
            Debuger.Log("==================================================== Close Monster Info Wnd");
        }

        // Restores the explore view's root if ExploreWnd is still open behind this window.
        if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen() == true)
        {
            ExploreWnd.Instance.WndRootGameobject.SetActive(true);
        }

        currentWnd = MonstersInfoWndStatus.eMIWS_INITIAL;

        // HUDWnd is reopened only if the exit path flagged it and it is closed. The fight and
        // athletics flags are cleared only in that case, while `sOpenFromPlayerInfoControl` and
        // `bIsOpenHUDWnd` are cleared whenever the flag was set.
        if (bIsOpenHUDWnd)
        {
            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsClose())
            {
                GameApp.GetUIManager().OpenWnd("HUDWnd", false, true, eUILayer.MaxLayer);
                UIBoxMonInfo.sFightBtnClicked = false;
                UIBoxMonInfo.sOpenByAthleticsWnd = false;
            }
            UIBoxMonInfo.sOpenFromPlayerInfoControl = false;
            bIsOpenHUDWnd = false;
        }
    }

    /// <summary>
    /// Builds a fresh popup container on each open, 50 units forward on z under the window root.
    /// The `PopExploreReward` on it is reinitialised and kept hidden until `ShowCardCoroutine` pops
    /// a reward.
    /// </summary>
    public void InitComps()
    {
        goExpAndGoldReward = new GameObject("ExploreGameObject");
        goExpAndGoldReward.transform.parent = WndRootGameobject.transform;
        goExpAndGoldReward.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
        mPopRewardComps = goExpAndGoldReward.AddComponent<PopExploreReward>();
        mPopRewardComps.ReInit();
        mPopRewardComps.SetVisible(false);
    }

    /// <summary>
    /// Destroys the popup container; the field keeps its old reference until the next `InitComps`
    /// replaces it.
    /// </summary>
    public void ReleaseComps()
    {
        if (null != goExpAndGoldReward)
        {
            GameObject.Destroy(goExpAndGoldReward);
        }
    }

    /// <summary>
    /// Child components are looked up by name once and cached across opens. The list panel starts
    /// fully transparent so rows stay unseen until the `showTimer` reveal in `Update`, and the row
    /// template is hidden so only cloned rows appear.
    /// </summary>
    private void AddReference()
    {
        if (null == frameWndComp)
        {
            frameWndComp = WndRootGameobject.transform.Find("FrameWnd").GetComponent<MonstersInfoFrameWndComponent>();
        }
        if (null == monstersInfoWndComp)
        {
            monstersInfoWndComp = WndRootGameobject.transform.Find("MonstersInfoWnd").GetComponent<MonstersInfoWndComponent>();
            monstersInfoWndComp.gridMonstersList.transform.parent.GetComponent<UIPanel>().alpha = 0;
            monstersInfoWndComp.goSingleMonsterTemplate.SetActive(false);
        }
        _InitFeat();
        _TryList(RoleFeatRewardData.Instance().GetFeatReward());//do it when ui open for detect
    }

    /// <summary>
    /// Runs its body only the first time the exploit component is found. It wires the component's
    /// callbacks to this window: tab tag to the notify label, button status to button 0, left-frame
    /// change to `SetButtonVisible`, and status change to `SetButtonEnabled`. The GameObject is
    /// then deactivated, so the page stays hidden until `GoToWnd` shows it.
    /// </summary>
    private void _InitFeat()
    {
        if (null == exploitInfoWndComp)
        {
            exploitInfoWndComp = WndRootGameobject.transform.Find("ExploitInfoWnd").GetComponent<MonstersInfoWndExploitInfoComponent>();
            exploitInfoWndComp.TabTagStatusChanged = _OnFeatAbaleGot;
            exploitInfoWndComp.Init();
            exploitInfoWndComp.ButtonStatusChanged = _SetButtonStatus;
            exploitInfoWndComp.OnLeftFrameChanged = SetButtonVisible;
            exploitInfoWndComp.OnStatusChanged = SetButtonEnabled;
            exploitInfoWndComp.SetVisible(true);
            NGUITools.SetActive(exploitInfoWndComp.gameObject, false);
        }
    }

    private bool _hasEnable(uint reward, ref int index)
    {
        // Loads the feat reward table and returns true with `index` set to the first row the role
        // can claim: level requirement met, feat need at most `reward`, and not already claimed.
        // For example, with `reward` 500 and rows needing 100 (claimed) and 300 (unclaimed, level
        // met), it returns true with index 1. If the table cannot be listed or nothing matches, it
        // returns false and `index` is left unchanged.
        Debuger.Log("_hasEnable:" + reward);
        List<DBFeatRewardData> featRewards = new List<DBFeatRewardData>();
        if (DBManager.GetDBFeatReward().TryList(ref featRewards))
        {
            for (int idx = 0; idx < featRewards.Count; idx++)
            {
                if (featRewards[idx].PlayerLevel <= GameApp.GetMainRole().Level && featRewards[idx].FeatNeed <= reward &&
                    !RoleFeatRewardData.Instance().IsExists(featRewards[idx].ID))
                {
                    Debuger.Log("(list[idx].PlayerLevel :" + featRewards[idx].PlayerLevel + "," + featRewards[idx].FeatNeed + "," + RoleFeatRewardData.Instance().IsExists(featRewards[idx].ID));
                    index = idx;
                    return true;
                }
            }
        }
        return false;
    }

    private void _TryList(uint reward)
    {
        // Shows the exploit tab's notify label if any feat reward is claimable or the rank reward
        // can be collected; the index found is only logged.
        int index = 0;
        bool isenable = _hasEnable(reward, ref index);
        Debuger.Log("isenable:" + isenable + "," + index);
        _OnFeatAbaleGot(isenable || SFeatRankInfoManager.Instance().IsEnabledGot());
    }

    //切页
    public void SwitchTab(MonstersInfoWndStatus nextWnd)
    {
        // Finds whichever of the two tab components has a `tabIndex` equal to the status value and
        // checks its checkbox. If neither matches, it logs an error and changes nothing.
        int tabIndex = (int)nextWnd;
        UICheckbox uiCheckBox = null;
        if (frameWndComp.exploitInfoTab.tabIndex == tabIndex)
        {
            uiCheckBox = frameWndComp.exploitInfoTab.GetComponent<UICheckbox>();
        }
        else if (frameWndComp.monstersInfoTab.tabIndex == tabIndex)
        {
            uiCheckBox = frameWndComp.monstersInfoTab.GetComponent<UICheckbox>();
        }
        if (null == uiCheckBox)
        {
            Debuger.LogError("Check box not found!");
            return;
        }
        uiCheckBox.isChecked = true;
    }

    /// <summary>
    /// 可以获取功绩
    /// </summary>
    /// <param name="isable"></param>
    private void _OnCanGotFeatReward(bool isable)
    {
        // Toggles the same NotifyLabel child that `_OnFeatAbaleGot` toggles.
        NGUITools.SetActive(frameWndComp.exploitInfoTab.transform.Find("NotifyLabel").gameObject, isable);
    }

    /// <summary>
    /// 由于窗口间联动较少，统一管理切换方法
    /// </summary>
    /// <param name="nextWnd">Next wnd.</param>
    public void GoToWnd(MonstersInfoWndStatus nextWnd)
    {
        // Re-selecting the current tab is a no-op, so it does not send a second list request.
        if (nextWnd == currentWnd)
        {
            return;
        }

        MonoBehaviour monoBehaviourNextWnd = null;

        // Both panels are hidden first; only the chosen one is reactivated at the end.
        HideAllWnd();

        switch (nextWnd)
        {
            // Clears the rows and asks the server for the monster list. The ack counter and empty
            // check are reset so the "no monsters" view cannot appear before replies arrive.
            // WaitingWnd is opened only if it is not already open.
            case MonstersInfoWndStatus.eMIWS_MONSTERS_INFO:
                monoBehaviourNextWnd = monstersInfoWndComp;
                Instance.ClearMonsterList();
                // Request data from server
                GameApp.GetNetManager().SendReqUserMonsterList();
                monAckCount = 0;
                isEnableCheckNoMonsters = false;

                WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
                if (waitingWnd.IsClose())
                {
                    waitingWnd.bSpecial = true;
                    GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
                }
				
                // Restores button 0 and 1 labels and icons that the exploit tab rewrites in
                // `SetButtonVisible`, and brings every button back to normal, including a button 1
                // left as `eBS_UNOPEN`.
                btnGroup.GetButtonByPos(0).SetButtonColor(ButtonGroup.ButtonColor.eBC_RED);
                btnGroup.GetButtonByPos(0).SetButtonIcon("GongJi");
                btnGroup.GetButtonByPos(0).SetButtonText("30404");
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetButtonText("10405");
                btnGroup.GetButtonByPos(1).SetButtonIcon("GongJi");
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);

                monstersInfoWndComp.goEnergyInfo.SetActive(true);
                break;
            case MonstersInfoWndStatus.eMIWS_EXPLOIT_INFO:
                // Uses the Feat page's button layout, hides the energy display that belongs to the
                // monster tab, and reloads the exploit data.
                monoBehaviourNextWnd = exploitInfoWndComp;
                SetButtonVisible(FeatEnum.Feat);
                monstersInfoWndComp.goEnergyInfo.SetActive(false);
                exploitInfoWndComp.Refresh();
                break;
            default:
                // For `eMIWS_INITIAL` both panels stay hidden and `currentWnd` keeps its old
                // value.
                return;
        }

        NGUITools.SetActive(monoBehaviourNextWnd.gameObject, true);
        currentWnd = nextWnd;
    }

    /// <summary>
    /// Refreshs the mon list.
    /// </summary>
    public void RefreshMonList()
    {
        // Repeats the request sequence of the monster-tab switch without touching the tab, panels
        // or buttons.
        Instance.ClearMonsterList();
        GameApp.GetNetManager().SendReqUserMonsterList();
        monAckCount = 0;
        isEnableCheckNoMonsters = false;

        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsClose())
        {
            waitingWnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    //设置按钮状态
    public void SetButtonEnabled(int index, ButtonGroup.ButtonStatus status)
    {
        // Used as the exploit component's `OnStatusChanged` callback to set a button state by
        // position.
        Debuger.Log("SetButtonEnabled:" + index);
        btnGroup.GetButtonByPos(index).SetState(status);
    }

    /// <summary>
    /// Marks button 1 `eBS_UNOPEN`; the Feat layout in `SetButtonVisible` leaves it that way, while
    /// the Rank layout and the monster-tab switch reset it to normal.
    /// </summary>
    public void setAllGetButtonGrey()
    {
        btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_UNOPEN);
    }

    //不同功绩页按钮显示
    public void SetButtonVisible(FeatEnum type)
    {
        // Button 1's text and icon are set for every page type before the switch; only the Rank
        // page shows it with those values replaced. This is called from `GoToWnd` with
        // `FeatEnum.Feat` and by the exploit component whenever its left frame changes.
        btnGroup.GetButtonByPos(1).SetButtonText("30407");
        btnGroup.GetButtonByPos(1).SetButtonIcon("QuanBuTiJiao");
        switch (type)
        {
            case FeatEnum.Feat:
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                // Button 1 stays hidden until the highest map ID reaches 8. Even then, a state of
                // `eBS_UNOPEN` from `setAllGetButtonGrey` is kept rather than reset to normal.
                if (LevelData.Instance().GetMaxMapID() >= 8)
                {
                    if (btnGroup.GetButtonByPos(1).State != ButtonGroup.ButtonStatus.eBS_UNOPEN)
                    {
                        btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                    }
                }
                else
                {
                    btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                }
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(0).SetButtonIcon("LingQu");
                btnGroup.GetButtonByPos(0).SetButtonText("74");
                break;
            case FeatEnum.Rank:
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);

                btnGroup.GetButtonByPos(0).SetButtonIcon("ChenJiu");
                btnGroup.GetButtonByPos(0).SetButtonText("50293");
                btnGroup.GetButtonByPos(1).SetButtonIcon("ChenJiu");
				// Button 1's text switches on whether `RankFlag` is zero.
				if (SFeatRankInfoManager.Instance().RankFlag == 0)
				{
					btnGroup.GetButtonByPos(1).SetButtonText("72");
				}
				else
				{
					btnGroup.GetButtonByPos(1).SetButtonText("78");
				}
                btnGroup.GetButtonByPos(2).SetButtonIcon("ChaKanXinXi");
                btnGroup.GetButtonByPos(2).SetButtonText("10034");
                break;
            case FeatEnum.Reward:
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(0).SetButtonIcon("LingQu");
                btnGroup.GetButtonByPos(0).SetButtonText("74");
                // The claim button stays visible but disabled when the rank is 0 or the rank
                // reward cannot be collected.
                if (SFeatRankInfoManager.Instance().Rank == 0 || !SFeatRankInfoManager.Instance().IsEnabledGot())
                    btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                break;
            case FeatEnum.Shop:
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
                btnGroup.GetButtonByPos(0).SetButtonIcon("YuanBao");
                btnGroup.GetButtonByPos(0).SetButtonText("62");
                break;
            default:
                break;
        }
    }

    public void AddMonster(TUserMonsterInfoList monInfo, bool bFromFriend)
    {
        // Called once per monster entry of the server's list reply. Entries with card DB ID 0 are
        // dropped, as are items whose `IsCanRemove` is true after `Init`.
        if (monInfo.unCardDBID == 0)
        {
            Debuger.Log("Monster dbid is invalid!!");
            return;
        }

        EventMonsterItem item = new EventMonsterItem();
        item.Init(monInfo, null, null, bFromFriend);
        if (item.IsCanRemove())
        {
            Debuger.Log("Monster should be moved!!");
            return;
        }
        // Each accepted row restarts the 0.5 s reveal delay counted down in `Update`.
        showTimer = 0.5f;
        item.SetUpStateForNotify();
        // The second argument to `AddSingleMonster` is "02" when the item's notify state is
        // `eRecord`, otherwise "00".
        string strTemp = "00";
        if (item.GetStateForNotify() == MonsterOpState.eRecord)
        {
            strTemp = "02";
        }

        // The first argument is 9999999999 minus the find time, so a later find time gives a
        // smaller value: find time 100 gives 9999999899, and find time 200 gives 9999999799.
        SingleMonster monster = monstersInfoWndComp.AddSingleMonster(9999999999ul - (ulong)monInfo.unFindTime, strTemp);
        monsterList.Add(monster);
        monster.InitMonsterInfo(monInfo, bFromFriend);
        // The first row added is selected at once, without running its op.
        if (monsterList.Count == 1)
        {
            OnMonsterItemClicked(monster.gameObject, false);
        }
        // User clicks use the default `bWithOp` true, so clicking the already selected row runs
        // its op.
        UIEventListener.Get(monster.gameObject).onClick += go => OnMonsterItemClicked(go);

        //Auto select at beginning
        if (monster.gameObject.transform.position.x < 0.5f
            && monster.gameObject.transform.position.y < 0.5f
            && monster.gameObject.transform.position.y > -0.5f)
        {
            // Also selects a row whose world position lies left of x 0.5 with y between -0.5 and
            // 0.5; `AutoSelect` repeats this test every frame while nothing is selected.
            OnMonsterItemClicked(monster.gameObject, false);
        }

        Debuger.Log("Added a monster! From" + monInfo.uMapID);
    }

    private void _SetButtonStatus(bool isactive)
    {
        // Exploit component's `ButtonStatusChanged` callback: enables or disables button 0 only.
        if (isactive)
        {
            btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
        }
        else
        {
            btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
        }
    }

    public void ClearMonsterList()
    {
        // Destroys every row that still exists, then empties the list and the selection, so rows
        // already destroyed by `UpdateItems` are skipped safely.
        Debuger.Log("Monster count: " + monsterList.Count);
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i] != null && monsterList[i].gameObject != null)
            {
                NGUITools.Destroy(monsterList[i].gameObject);
            }
        }
        monsterList.Clear();
        selectedMonster = null;
    }

    /// <summary>
    /// Starts the count down for check no monster state.
    /// </summary>
    /// <param name="seconds">Seconds.</param>
    public void StartCountDownForCheckNoMonsterState(float seconds, bool isFromAck = false)
    {
        // Calls from an ack are counted, and only every second one starts the countdown: after a
        // reset, ack 1 is ignored, ack 2 runs and resets the counter, ack 3 is ignored again.
        // Calls from `Update` always go through.
        if (isFromAck)
        {
            monAckCount++;
            if (monAckCount < 2)//点击AutoHunt Ack之后，第一次进来的执行会略过
            {
                Debuger.Log("First execute ignore it.");
                return;
            }
            monAckCount = 0;

            Debuger.Log("Executed from ack msg!!!!!!!!!!!!!");
        }
        else
        {
            Debuger.Log("Executed from wnd update!!!!!!!!!!!!!");
        }

        // The coroutine is hosted on the frame component and started only while it is active in
        // the hierarchy, because Unity cannot start coroutines on an inactive object.
        if (frameWndComp.gameObject.activeInHierarchy)
        {
            frameWndComp.StartCoroutine(CDForCheckNoMon(seconds));
        }
    }

    /// <summary>
    /// Cs for no mon.
    /// </summary>
    /// <returns>The for no mon.</returns>
    /// <param name="seconds">Seconds.</param>
    IEnumerator CDForCheckNoMon(float seconds)
    {
        // Keeps the empty check off for `seconds`, then turns it on. Nothing here stops an earlier
        // coroutine, so overlapping calls each set the flag when their own delay ends.
        isEnableCheckNoMonsters = false;
        yield return new WaitForSeconds(seconds);
        isEnableCheckNoMonsters = true;
    }

    private void HideAllWnd()
    {
        // Deactivates both tab panels; `GoToWnd` reactivates only the chosen one.
        monstersInfoWndComp.gameObject.SetActive(false);
        exploitInfoWndComp.gameObject.SetActive(false);
    }

    private void OnButton0Clicked(GameObject go)
    {
        // Button 0 means fight on the monster tab and claim reward on the exploit tab; in
        // `eMIWS_INITIAL` the click does nothing.
        if (currentWnd == MonstersInfoWndStatus.eMIWS_MONSTERS_INFO)
        {
            OnFightButtonClicked(go);
        }
        else if (currentWnd == MonstersInfoWndStatus.eMIWS_EXPLOIT_INFO)
        {
            OnReceiveRewardButtonClicked(go);
        }
    }

    private void OnButton1Clicked(GameObject go)
    {
        // Button 1 means auto-hunt on the monster tab and claim-all on the exploit tab.
        if (currentWnd == MonstersInfoWndStatus.eMIWS_MONSTERS_INFO)
        {
            OnAutoHuntButtonClicked(go);
        }
        else if (currentWnd == MonstersInfoWndStatus.eMIWS_EXPLOIT_INFO)
        {
            OnOneKeyGetClick(go);
        }
    }

    private void OnButton2Clicked(GameObject go)
    {
        // Button 2 acts only on the monster tab; clicks on the exploit tab are ignored here.
        if (currentWnd == MonstersInfoWndStatus.eMIWS_MONSTERS_INFO)
        {
            OnViewRecordsButtonClicked(go);
        }
    }

    private void OnButton3Clicked(GameObject go)
    {
        // Button 3 acts only on the monster tab, collecting the rewards of all rows.
        if (currentWnd == MonstersInfoWndStatus.eMIWS_MONSTERS_INFO)
        {
            OnRecieveAllMonstersRewardButtonClicked(go);
        }
    }

    private void OnReceiveRewardButtonClicked(GameObject go)
    {
        // Claiming is handled entirely by the exploit component's request.
        exploitInfoWndComp.RequestGet();
    }

    private void OnOneKeyGetClick(GameObject go)
    {
        exploitInfoWndComp.RequestGetAll();
    }

    private void OnExitButtonClicked(GameObject go)
    {
        // Where exit returns to depends on how the explore scene says this window was entered.
        // Both tab branches then reset that entry source to `ePushMap`, discard any pending card
        // show and clear `mbOpenFromExplore`. The `eMIWS_INITIAL` state skips straight to closing.
        switch (currentWnd)
        {
            case MonstersInfoWndStatus.eMIWS_MONSTERS_INFO:
                ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                switch (exploreScene.GetEnterBoxMonInfoWndFrom())
                {
                    case BoxMonInfoWndFrom.ePushMap:
                        // Flags the HUD for reopening in `OnClose` when a fight was started from a
                        // window opened by the athletics window and not from player info control.
                        if (UIBoxMonInfo.sFightBtnClicked && UIBoxMonInfo.sOpenByAthleticsWnd && !UIBoxMonInfo.sOpenFromPlayerInfoControl)
                        {
                            bIsOpenHUDWnd = true;
                        }
                        if (UIBoxMonInfo.mbOpenFromExplore)
                        {
                            exploreScene.ReturnExplore(PreviousSceneEnum.eExplore);
                        }
                        break;
                    case BoxMonInfoWndFrom.eExplore:
                        exploreScene.ReturnExplore(PreviousSceneEnum.eMonsterBattle_FromExplore);
                        break;
                }
                exploreScene.SetEnterBoxMonInfoWndFrom(BoxMonInfoWndFrom.ePushMap);
                ShowCardWnd scw1 = GameApp.GetUIManager().GetWnd("ShowCardWnd") as ShowCardWnd;
                if (scw1 != null)
                {
                    scw1.DiscardShow();
                }
                UIBoxMonInfo.mbOpenFromExplore = false;
                Debuger.Log("==================================================== $$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$Close Monster Info Wnd");
                break;
            case MonstersInfoWndStatus.eMIWS_EXPLOIT_INFO:
                ExploreScene exploreScene2 = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                switch (exploreScene2.GetEnterBoxMonInfoWndFrom())
                {
                    case BoxMonInfoWndFrom.ePushMap:
                        if (UIBoxMonInfo.mbOpenFromExplore)
                        {
                            exploreScene2.ReturnExplore(PreviousSceneEnum.eExplore);
                        }
                        if (UIBoxMonInfo.sFightBtnClicked && UIBoxMonInfo.sOpenByAthleticsWnd && !UIBoxMonInfo.sOpenFromPlayerInfoControl)
                        {
                            bIsOpenHUDWnd = true;
                        }
                        break;
                    case BoxMonInfoWndFrom.eExplore:
                        exploreScene2.ReturnExplore(PreviousSceneEnum.eMonsterBattle_FromExplore);
                        break;
                }
                exploreScene2.SetEnterBoxMonInfoWndFrom(BoxMonInfoWndFrom.ePushMap);
                ShowCardWnd scw2 = GameApp.GetUIManager().GetWnd("ShowCardWnd") as ShowCardWnd;
                if (scw2 != null)
                {
                    scw2.DiscardShow();
                }
                UIBoxMonInfo.mbOpenFromExplore = false;
                break;
        }
        CloseWndOnlyForDelay();
    }

    /// <summary>
    /// A click on the selected row runs its op only when `bWithOp` is true. A click on another row
    /// moves the highlight to it alone. The sound plays only when changing from an existing
    /// selection, so the very first selection is silent.
    /// </summary>
    private void OnMonsterItemClicked(GameObject go, bool bWithOp = true)
    {
        SingleMonster singleMonster = go.GetComponent<SingleMonster>();

        if (singleMonster == selectedMonster)
        {
            Debuger.Log("======================================================Not implement!");
            if (bWithOp)
            {
                singleMonster.ExecuteOp();
            }
        }
        else
        {
            if (null != selectedMonster)
            {
                MakeSound("3");
            }

            for (int i = 0; i < monsterList.Count; i++)
            {
                if (singleMonster == monsterList[i])
                {
                    monsterList[i].SetSelected(true);
                }
                else
                {
                    monsterList[i].SetSelected(false);
                }
            }
            selectedMonster = singleMonster;
        }
    }

    private void MakeSound(string soundName)
    {
        // Plays a UI sound by the name passed; `OnMonsterItemClicked` passes "3".
        GameApp.GetAudioManager().PlayUIAudio(soundName);
        Debuger.Log("TTTTICk");
    }

    /// <summary>
    /// Order per frame: reveal the list or run the empty check, then auto-select, then the
    /// monster-tab updates. The empty check cannot run while a reveal is pending because of the
    /// else branch.
    /// </summary>
    public override void Update()
    {
        if (showTimer > 0.0f)
        {
            // Counts down once `AddMonster` sets a positive value; at 60 fps, 0.5 s takes about 30
            // frames.
            showTimer -= UnityEngine.Time.deltaTime;
            if (showTimer <= 0.0f)
            {
                // Clamping to 0 makes the reveal run once per burst of added rows. The list is
                // made opaque, each row leaves card mode and is shown, and the empty-list
                // countdown starts through the non-ack path.
                showTimer = 0.0f;
                monstersInfoWndComp.gridMonstersList.transform.parent.GetComponent<UIPanel>().alpha = 1;
                for (int i = 0; i < monsterList.Count; i++)
                {
                    monsterList[i].IsCardMode = false;
                    monsterList[i].ShowMonster();
                }
                StartCountDownForCheckNoMonsterState(1.5f);
            }
        }
        else if (isEnableCheckNoMonsters)
        {
            // Counts rows that still exist; a destroyed Unity object tests false, so rows
            // destroyed by `UpdateItems` stop counting. The "no monsters" view shows only when the
            // count is 0.
            int onlyChildCount = 0;
            for (int i = 0; i < monsterList.Count; i++)
            {
                if (monsterList[i] && monsterList[i].gameObject)
                {
                    onlyChildCount++;
                }
            }
            if (onlyChildCount > 0)
            {
                monstersInfoWndComp.goNoMonsterView.SetActive(false);
            }
            else
            {
                monstersInfoWndComp.goNoMonsterView.SetActive(true);
            }
        }

        // Runs on every tab and every frame, but acts only while nothing is selected.
        AutoSelect();


        switch (currentWnd)
        {
            case MonstersInfoWndStatus.eMIWS_MONSTERS_INFO:
                // These updates run only on the monster tab.
                UpdateMonsterBtnStatus();
                UpdateMonsterShowCardEvents();
                UpdateEnergyStatus();
                UpdateItems();
                break;
        }
    }

    /// <summary>
    /// Auto select at beginning
    /// </summary>
    private void AutoSelect()
    {
        // Every qualifying row is clicked in turn with no break, so if several sit in the region
        // the last one ends up selected.
        if (selectedMonster == null)
        {
            for (int i = 0; i < monsterList.Count; i++)
            {
                if (monsterList[i] != null && monsterList[i].gameObject != null)
                {
                    if (monsterList[i].gameObject.transform.position.x < 0.5f
                        && monsterList[i].gameObject.transform.position.y < 0.5f
                        && monsterList[i].gameObject.transform.position.y > -0.5f)
                    {
                        OnMonsterItemClicked(monsterList[i].gameObject, false);
                    }
                }
            }
        }
    }

    private void OnFightButtonClicked(GameObject go)
    {
        Debuger.Log("========================================================================================OnAttackBtnClicked");
        // Needs a selected row with an item. Setting `sFightBtnClicked` feeds the HUD decisions in
        // `OnExitButtonClicked` and `OnClose`.
        if (selectedMonster != null && selectedMonster.MonsterItem != null)
        {
            selectedMonster.MonsterItem.Attack();
            UIBoxMonInfo.sFightBtnClicked = true;
        }
    }

    private void OnRecieveAllMonstersRewardButtonClicked(GameObject go)
    {
        Debuger.Log("==============================================OnRewardBtnClicked");
        // Adds up what each row's `Reward` call returns and queues one card-show event for the
        // total; a total of 0 queues nothing.
        int rewardNums = 0;
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i].MonsterItem != null)
            {
                rewardNums += monsterList[i].MonsterItem.Reward();
            }
        }

        AddShowCardEvent(rewardNums);
    }

    private void OnViewRecordsButtonClicked(GameObject go)
    {
        Debuger.Log("==============================================OnRecordBtnClicked");
        // Opens the helper window, and initialises it only if the selected item has a monster
        // record.
        if (selectedMonster != null && selectedMonster.MonsterItem != null)
        {
            GameApp.GetUIManager().OpenWnd("BoxMonHelperWnd", true, true, eUILayer.MaxLayer);
            if (selectedMonster.MonsterItem.GetMon() != null)
            {
                UIPanelAtkHlp.Instance.Init(selectedMonster.MonsterItem.GetMon());
            }
        }
    }

    private void OnAutoHuntButtonClicked(GameObject go)
    {
        Debuger.Log("==============================================OnAutoHuntButtonClicked");
        // When auto-hunt is not allowed, it shows an OK/Cancel box whose OK opens VIPWnd focused
        // on entry 6, and stops there.
        if (!AutoHuntData.Instance().IsCanAutoHunt())
        {
            OkCancelMsgBoxWnd.VoidDelegate msgDelegate = delegate ()
            {
                GameApp.GetUIManager().OpenWnd("VIPWnd", "MonstersInfoWnd", true, true, eUILayer.MaxLayer);
                VIPWnd vipWnd = GameApp.GetUIManager().GetWnd("VIPWnd") as VIPWnd;
                vipWnd.Focus(6);
            };

            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(msgDelegate, null,
                "331", string.Empty, "1", "2");
            return;
        }
        if (selectedMonster != null && selectedMonster.MonsterItem != null)
        {
            // At level 20 or above, a `CoolingTime` below 3 sends the click to the frame
            // component's `OnBuyEnergyButtonClicked` instead of hunting.
            if (GameApp.GetMainRole().Level >= 20)
            {
                if (GameApp.GetMainRole().CoolingTime < 3.0f)
                {
                    frameWndComp.SendMessage("OnBuyEnergyButtonClicked", go);
                    return;
                }
            }
            // Opens AutoHuntWnd, then starts hunting with the monster's UUID and its `mMaxHp`, if
            // the item has a monster record.
            GameApp.GetUIManager().OpenWnd("AutoHuntWnd", true, true, eUILayer.MaxLayer);
            EventMonsterRecord mon = selectedMonster.MonsterItem.GetMon();
            if (mon != null)
            {
				DBPetData petData = DBManager.GetDBPet().GetPetData((int)mon.mCardDBID);
				int monHp = DBManager.GetDBPet().GetMonsterRealHp(petData,(int)mon.mCardLevel);
				AutoHuntWnd.Instance.StartHunting(mon.mMonsterUUID, (int)mon.mMaxHp);
            }
        }
    }

    private bool HasItemsToReward()
    {
        // True when the `CanReward` counts over all rows with items sum to more than 0; this
        // drives button 3's state.
        int itemsToRewardNums = 0;
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i].MonsterItem != null)
            {
                itemsToRewardNums += monsterList[i].MonsterItem.CanReward();
            }
        }

        return itemsToRewardNums > 0;
    }

    private void UpdateItems()
    {
        // Rows whose item reports removed are destroyed and the grid repositioned. They stay in
        // `monsterList` and are skipped later through the null checks.
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i] != null && monsterList[i].MonsterItem != null && monsterList[i].MonsterItem.IsRemoved()
                && monsterList[i].gameObject != null)
			{
                NGUITools.Destroy(monsterList[i].gameObject);
                monstersInfoWndComp.Reposition();
			}

			// This also runs for items destroyed just above. NGUITools.Destroy defers the
			// destruction, so the object may still be valid during this frame; on later frames
			// the destroyed item compares null and is skipped.
			if (monsterList [i] != null && monsterList [i].gameObject) 
			{
				// Measures how far the row is from the reference centre on y in that centre's
				// parent space, minus 11 and clamped at 0. For example, with screen height 720,
				// centre y 0 and row y -1500, the distance is 1489 > 1440, so the row is hidden.
				Vector3 refCenter = monsterList [i].goRefCenter.transform.localPosition;
				Vector3 monPos = monsterList [i].goRefCenter.transform.parent.InverseTransformPoint (monsterList [i].transform.position);
				float dis = Mathf.Abs (refCenter.y - monPos.y) - 11;
				dis = Mathf.Max (0, dis);
				if (dis > 2 * Screen.height) 
				{
					monsterList [i].SetVisible (false);
				} else 
				{
					monsterList [i].SetVisible (true);
				}
			}
        }
    }

    private void UpdateEnergyStatus()
    {
        // Runs only when all three labels exist. The current value is `CoolingTime` capped at 99,
        // and the maximum always reads "60". The hint text switches on level under 20, then on
        // `CoolingTime` under 60, so a level-25 role at 120 sees 99 with the third hint.
        if (monstersInfoWndComp != null 
            && monstersInfoWndComp.LblEnergyCur != null
            && monstersInfoWndComp.LblEnergyMax != null 
            && monstersInfoWndComp.LblEnergyHint != null)
        {
            if (GameApp.GetMainRole().Level < 20)
            {
                monstersInfoWndComp.LblEnergyCur.text = Mathf.Min(99, GameApp.GetMainRole().CoolingTime).ToString();
                monstersInfoWndComp.LblEnergyMax.text = "60";
                monstersInfoWndComp.LblEnergyHint.text = GameApp.GetLocalization().GetText("UILocal", "10157");
            }
            else
            {
                if (GameApp.GetMainRole().CoolingTime < 60.0f)
                {
                    monstersInfoWndComp.LblEnergyCur.text = Mathf.Min(99, GameApp.GetMainRole().CoolingTime).ToString();
                    monstersInfoWndComp.LblEnergyMax.text = "60";
                    monstersInfoWndComp.LblEnergyHint.text = GameApp.GetLocalization().GetText("UILocal", "10158");
                }
                else
                {
                    monstersInfoWndComp.LblEnergyCur.text = Mathf.Min(99, GameApp.GetMainRole().CoolingTime).ToString();
                    monstersInfoWndComp.LblEnergyMax.text = "60";
                    monstersInfoWndComp.LblEnergyHint.text = GameApp.GetLocalization().GetText("UILocal", "10159");
                }
            }
        }
    }

    private void UpdateMonsterBtnStatus()
    {
        // Runs every frame on the monster tab, so it overrides any state set by `GoToWnd`. Buttons
        // 0 and 1 need a selected row whose item `CanAttack`; button 3 needs any rewardable item;
        // button 2 needs any selection.
        if (btnGroup != null && CurrentWnd == MonstersInfoWndStatus.eMIWS_MONSTERS_INFO)
        {
            if (selectedMonster != null && selectedMonster.MonsterItem.CanAttack())
            {
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
                btnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }
            
            if (HasItemsToReward())
            {
                btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                btnGroup.GetButtonByPos(3).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }


            if (selectedMonster != null)
            {
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                btnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }
        }
    }

    public void AddShowCardEvent(int rewardCardNums)
    {
        // Counts of 0 or less are dropped; each positive count becomes one event from the monster
        // source, processed by `UpdateMonsterShowCardEvents`.
        if (rewardCardNums > 0)
        {
            Debuger.Log("========================================= Add Card Show Event: " + rewardCardNums);
            mShowCardEvents.Add(new ShowCardEvent(rewardCardNums, ShowCardEventSource.eMonster));
        }
    }

    private void UpdateMonsterShowCardEvents()
    {
        // Each frame, every unprocessed event gets one `ProcessCard` call. When it becomes
        // processed, its chips (entries with card DB ID 0 are logged and skipped) and then its
        // gained cards are gathered into one array. A coroutine on the button group then shows
        // them, and Unity stops it if `OnClose` destroys that object.
        if (mShowCardEvents.Count > 0)
        {
            for (int i = 0; i < mShowCardEvents.Count; i++)
            {
                if (mShowCardEvents[i].IsProcessed)
                {
                    continue;
                }
                List<CardShowParam> csParams = new List<CardShowParam>();
                List<uint> gainedCardDbIds = mShowCardEvents[i].ProcessCard();
                //接口查询本次领取战利品时获得的所有卡牌碎片
                CardData.GainChipData[] aGainChipDatas = null;
                if (mShowCardEvents[i].IsProcessed)//打怪时现在最多只能通过一个怪获得碎片 所以直接判断是否处理完毕 如果将来支持多个 则吧IsProcessed移到获得奖励之后判断
                {
                    aGainChipDatas = CardData.Instance().GetAllGainedChip();
                }
                if (aGainChipDatas != null && aGainChipDatas.Length > 0)
                {
                    for (int j = 0; j < aGainChipDatas.Length; ++j)
                    {
                        if (aGainChipDatas[j].cardDBID != 0)
                        {
                            csParams.Add(new CardShowParam(aGainChipDatas[j].cardDBID, false, false, true));
                        }
                        else
                        {
                            Debuger.Log("Got a super card chip!!!!!!!!!!!!!!!!!");
                        }
                    }
                }
                if (gainedCardDbIds != null && gainedCardDbIds.Count > 0)
                {
                    for (int j = 0; j < gainedCardDbIds.Count; j++)
                    {
                        csParams.Add(new CardShowParam(gainedCardDbIds[j], false, false, false));
                    }
                }
                // Stays null when nothing was gained; the coroutine then shows only the gold/exp
                // popup.
                CardShowParam[] csArray = null;
                if (csParams.Count > 0)
                {
                    csArray = new CardShowParam[csParams.Count];
                    for (int j = 0; j < csParams.Count; j++)
                    {
                        csArray[j] = csParams[j];
                    }
                }

                if (mShowCardEvents[i].IsProcessed)
                {
                    Debuger.Log("Show rewards coroutine started!!!!!");
                    btnGroup.StartCoroutine(ShowCardCoroutine(csArray));
                }
            }
        }
    }

    IEnumerator ShowCardCoroutine(CardShowParam[] csParams)
    {
        // The chip count is read and the chip list cleared at once, so a later event does not show
        // the same chips again. Both gold and exp give the default popup, gold alone gives the
        // gold popup, and exp alone gives the exp popup. Each popup waits 2 s before the cards
        // open in `ShowCardWnd`.
        int chipNum = CardData.Instance().GetGainedChipCount();
        CardData.Instance().ClearGainedChipList();
        int goldNum = CardData.Instance().GetGainedGoldCount();
        int gold = (int)CardData.Instance().GetGainedGold();
        int expNum = CardData.Instance().GetGainedExpCount();
        int exp = (int)CardData.Instance().GetGainedExp();
        Debuger.Log("KLJAHSUHDASJL:" + goldNum + " , " + expNum + " , " + chipNum);
        if (goldNum > 0 && expNum > 0)
        {
            Debuger.Log("KLJAHSUHDASJL:1");
            mPopRewardComps.PopupReward(PopRewardType.eDefault, exp, gold, 0, 0.0f, string.Empty);
            yield return new WaitForSeconds(2);
        }
        else if (goldNum > 0)
        {
            Debuger.Log("KLJAHSUHDASJL:2");
            mPopRewardComps.PopupReward(PopRewardType.eGold, exp, gold, 0, 0.0f, string.Empty);
            yield return new WaitForSeconds(2);
        }
        else if (expNum > 0)
        {
            Debuger.Log("KLJAHSUHDASJL:3");
            mPopRewardComps.PopupReward(PopRewardType.eExp, exp, gold, 0, 0.0f, string.Empty);
            yield return new WaitForSeconds(2);
        }
        else
        {
            Debuger.Log("KLJAHSUHDASJL:4");
            yield return null;
        }
        Debuger.Log("Card num : " + (csParams == null ? 0 : csParams.Length));
        if (csParams != null)
        {
            GameApp.GetUIManager().OpenWnd("ShowCardWnd", true, true, eUILayer.MaxLayer);
            ShowCardWnd showCardWnd = GameApp.GetUIManager().GetWnd("ShowCardWnd") as ShowCardWnd;
            if (showCardWnd != null)
            {
                showCardWnd.InitCards(csParams, new Vector3(0.5f, 0.0f, 0.0f), true, null);
            }
        }
    }

    public void MonReward(TAckMsgExploreReward reward)
    {
        // Forwards a server reward reply to every row whose item matches the box or monster UUID
        // in the message.
        Debuger.Log("=============================== Reward type:" + reward.uMsgType);
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i].MonsterItem != null && monsterList[i].MonsterItem.IsItemEqual(reward.unBoxOrMonsterUUID))
            {
                monsterList[i].MonsterItem.ResponseReward();
            }
        }
    }

    /// <summary>
    /// Ons the feat abale got.
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    public void _OnFeatAbaleGot(bool active)
    {
        // Shows or hides the exploit tab's notify label. It is called from `_TryList` and wired as
        // the exploit component's `TabTagStatusChanged` callback.
        Debuger.Log("_OnFeatAbaleGot:" + active);
        GameObject go = frameWndComp.exploitInfoTab.transform.Find("NotifyLabel").gameObject;
        NGUITools.SetActive(go, active);
    }

}
