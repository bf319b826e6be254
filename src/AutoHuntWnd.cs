/*
 * Runs a repeating auto-battle against one monster and shows each outcome in a stacked, clipped
 * report list. StartHunting sends the first battle request. HandleHuntingResult turns each server
 * reply either into a win or lose report, or into a stop reason: it stores that reason in nextOper
 * through SetHuntOperation and then calls ContinueHunting. ContinueHunting sends another request
 * only while nextOper is eNOT_CONTINUE; otherwise it clears the AutoHuntData hunting flag and
 * appends an interrupt report. AddReport and AdjustReportPos keep the newest report inside the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoHuntWnd : BaseWnd
{
    /// <summary>
    /// The reason the loop goes on or stops. Only eNOT_CONTINUE lets ContinueHunting request
    /// another battle; each other value selects the interrupt message that gets reported.
    /// </summary>
    public enum eNextOperType
    {
        eNOT_CONTINUE,
        eNOT_BATTLE_WIN,
        eNOT_BATTLE_WIN_WITH_CHANGE,
        eNOT_ENERGY_LOW,
        eNOT_MONSTER_DEAD,
        eNOT_INTERRUPT
    }

    private ButtonGroup LeftBtnGroup = null;
    private UIPanel pnlHuntReportPanel;
    private GameObject goHuntReportList;
    private FocusOnTarget focusControl;

    private AutoHuntReport autoHuntReportTemplate;
    private AutoHuntReport lastAddedReport;
    private float nextReportYPos;
    private GuildBossRankItem selectedGuildRankItem;

    private static AutoHuntWnd instance = null;
    public static AutoHuntWnd Instance
    {
        get { return instance; }
    }

    public AutoHuntWnd() { }
    List<AutoHuntReport> reportList = new List<AutoHuntReport>();

    protected override void OnOpen()
    {
        // A fresh button group is built on every open and destroyed in OnClose, so its buttons and
        // callbacks last for one opening only.
        LeftBtnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        LeftBtnGroup.SetDraggable(false);
        LeftBtnGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.ePos_TOP, ButtonGroup.ButtonColor.eBC_YELLOW, "10406", "ShanChu", OnSwitchHuntStateButtonClicked, 24.0f, 1, false);
        LeftBtnGroup.SetButton((int)ButtonGroup.eButtonGroupBtnPos.ePos_BOTTOM, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24.0f, 1, false);
        

        if (instance == null)
            instance = this;
        AddReference();
        AddEventListener();
        AttachUICamera();

        ClearReportList();
    }

    protected override void OnClose()
    {
        ClearReportList();
        NGUITools.Destroy(LeftBtnGroup.gameObject);
        LeftBtnGroup = null;
    }

    private void AddReference()
    {
        // Each lookup runs only while its field is null, so later openings reuse the cached
        // references.
        if (pnlHuntReportPanel == null)
            pnlHuntReportPanel = WndRootGameobject.transform.Find("Anchor-Center/HuntInfoPanel").GetComponent<UIPanel>();
        if (goHuntReportList == null)
            goHuntReportList = WndRootGameobject.transform.Find("Anchor-Center/HuntInfoPanel/HuntInfoList").gameObject;
        if (autoHuntReportTemplate == null)
        {
            autoHuntReportTemplate = WndRootGameobject.transform.Find("HuntReportTemplate").GetComponent<AutoHuntReport>();
            // Hidden so the template itself never shows among the reports.
            autoHuntReportTemplate.gameObject.SetActive(false);
        }
    }
    private void AddEventListener()
    {
    }
    
    private void AttachUICamera()
    {
    }
    
    /// <summary>
    /// Needs OnOpen to have run, since LeftBtnGroup is used unchecked. Hides the bottom button,
    /// resets nextOper so ContinueHunting keeps requesting, and stores the monster for later
    /// requests.
    /// </summary>
    public void StartHunting(ulong monUUID, int maxHp)
    {
        AutoHuntData.Instance().IsAutoHunting = true;
        LeftBtnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.ePos_BOTTOM).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);

        nextOper = eNextOperType.eNOT_CONTINUE;
        CommonFunc.SimplyWaiting(true);
        changedMonInfo = null;
        huntingMonUUID = monUUID;
        monMaxHp = maxHp;

        GameApp.GetNetManager().SendReqMsgPVM_GS(0, monUUID, BattleType.eMonster_FromInfoPanel);
    }

    public void SetHuntOperation(eNextOperType nextOp)
    {
        nextOper = nextOp;
        LeftBtnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.ePos_TOP).
            SetState(nextOper == eNextOperType.eNOT_CONTINUE || nextOper == eNextOperType.eNOT_INTERRUPT ? ButtonGroup.ButtonStatus.eBS_NORMAL : ButtonGroup.ButtonStatus.eBS_HIDE);

        switch (nextOper)
        {
            case eNextOperType.eNOT_CONTINUE:
                {
                    LeftBtnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.ePos_TOP).SetButtonText("10406");
                    LeftBtnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.ePos_TOP).SetButtonIcon("ShanChu");
                } break;
            case eNextOperType.eNOT_BATTLE_WIN: break;
            case eNextOperType.eNOT_BATTLE_WIN_WITH_CHANGE: break;
            case eNextOperType.eNOT_ENERGY_LOW: break;
            case eNextOperType.eNOT_MONSTER_DEAD: break;
            case eNextOperType.eNOT_INTERRUPT:
                {
                    LeftBtnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.ePos_TOP).SetButtonText("10405");
                    LeftBtnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.ePos_TOP).SetButtonIcon("GongJi");
                } break;
        }
    }

    public void ContinueHunting()
    {
        // Hunting stays on only in the continue state. For example, after
        // SetHuntOperation(eNOT_MONSTER_DEAD) the flag goes false, the bottom button returns to
        // normal and a report with key "328" is appended.
        AutoHuntData.Instance().IsAutoHunting = eNextOperType.eNOT_CONTINUE == nextOper ? true : false;
        LeftBtnGroup.GetButtonByPos(ButtonGroup.eButtonGroupBtnPos.ePos_BOTTOM).SetState(AutoHuntData.Instance().IsAutoHunting ? ButtonGroup.ButtonStatus.eBS_DISABLED : ButtonGroup.ButtonStatus.eBS_NORMAL);
        switch (nextOper)
        {
            case eNextOperType.eNOT_CONTINUE:
                {
                    CommonFunc.SimplyWaiting(true);
                    GameApp.GetNetManager().SendReqMsgPVM_GS(0, huntingMonUUID, BattleType.eMonster_FromInfoPanel);
                } break;
            case eNextOperType.eNOT_BATTLE_WIN: break;
            case eNextOperType.eNOT_BATTLE_WIN_WITH_CHANGE:
                {
                    // Interrupt reports carry no battle data, so an empty TAckMsgPVM is passed and
                    // only the message key differs.
                    AddReport(AutoHuntReport.eReportType.eRT_BATTLE_INTERRUPT, default(TAckMsgPVM), "332");
                } break;
            case eNextOperType.eNOT_ENERGY_LOW:
                {
                    AddReport(AutoHuntReport.eReportType.eRT_BATTLE_INTERRUPT, default(TAckMsgPVM), "329");
                } break;
            case eNextOperType.eNOT_MONSTER_DEAD:
                {
                    AddReport(AutoHuntReport.eReportType.eRT_BATTLE_INTERRUPT, default(TAckMsgPVM), "328");
                } break;
            case eNextOperType.eNOT_INTERRUPT:
                {
                    AddReport(AutoHuntReport.eReportType.eRT_BATTLE_INTERRUPT, default(TAckMsgPVM), "330");
                } break;
            default:
                {
                    AddReport(AutoHuntReport.eReportType.eRT_BATTLE_INTERRUPT, default(TAckMsgPVM), "330");
                } break;
        }

        
        
    }

    /// <summary>
    /// For each special error code, the stop reason is recorded before ContinueHunting is called,
    /// because ContinueHunting reads nextOper. Swapping the two calls would send another request.
    /// Any other reply becomes a battle report.
    /// </summary>
    public void HandleHuntingResult(TAckMsgPVM huntResult)
    {
        // For code 32, APRegainWnd opens after the waiting window. If that window is still open
        // after OnReceiveClose, opening is deferred through its callback; otherwise it opens at
        // once.
        if (huntResult.msgNote.uMsgErrno == 32u)
        {
            WaitingWnd.WaitingCallback gotoAPRegainWnd = delegate()
            {
                GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
            };

            WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            waitingWnd.OnReceiveClose();
            if (waitingWnd.IsOpen())
            {
                waitingWnd.SetCallback(gotoAPRegainWnd);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd("APRegainWnd", true, true, eUILayer.MaxLayer);
            }

            SetHuntOperation(eNextOperType.eNOT_INTERRUPT);
            ContinueHunting();
            return;
        }

        if (huntResult.msgNote.uMsgErrno == 52u)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "85", string.Empty, "3");
            GameApp.GetUIManager().GetWnd("WaitingWnd").CloseWnd();
            SetHuntOperation(eNextOperType.eNOT_INTERRUPT);
            ContinueHunting();
            return;
        }

        if (huntResult.msgNote.uMsgErrno == 57u)
        {
            SetHuntOperation(eNextOperType.eNOT_MONSTER_DEAD);
            ContinueHunting();
            return;
        }

        if (huntResult.msgNote.uMsgErrno == 43u)
        {
            SetHuntOperation(eNextOperType.eNOT_ENERGY_LOW);
            ContinueHunting();
            return;
        }

        // A uRetResult of 2 is reported as a win and any other value as a loss. The report count
        // at that moment is passed to the countdown.
        AddReport(huntResult.uRetResult == 2 ? AutoHuntReport.eReportType.eRT_BATTLE_WIN : AutoHuntReport.eReportType.eRT_BATTLE_LOSE, huntResult).StartCountDown(reportList.Count, 6);
    }

    public AutoHuntReport AddReport(AutoHuntReport.eReportType type, TAckMsgPVM huntResult = default(TAckMsgPVM), string endMsg = "")
    {
        AutoHuntReport autoHuntReport = NGUITools.AddChild(goHuntReportList, autoHuntReportTemplate.gameObject).GetComponent<AutoHuntReport>();
        autoHuntReport.gameObject.SetActive(true);
        // The count is zero-padded to ten digits, e.g. count 3 gives "0000000003", so names
        // compare in the order added.
        autoHuntReport.name = reportList.Count.ToString("d10");
        
        float offset = autoHuntReport.SetReportType(type, huntResult, endMsg);
        Vector3 position = autoHuntReport.transform.localPosition;
        if (lastAddedReport != null)
        {
            // Centres are spaced by half of each height. For example, a previous report at y 0
            // with height 100 and a new one of height 80 puts the new one at -90, so the boards
            // touch without overlapping.
            position.y = lastAddedReport.transform.localPosition.y - lastAddedReport.BoardHeight / 2 - autoHuntReport.BoardHeight / 2;
        }
        autoHuntReport.transform.localPosition = position;

        reportList.Add(autoHuntReport);

        lastAddedReport = autoHuntReport;
        AdjustReportPos(offset);
        return autoHuntReport;
    }

    /// <summary>
    /// While the reports fit within the clip height, the list is moved so they start at the top;
    /// otherwise it is moved so the newest report sits at the lower edge.
    /// </summary>
    public void AdjustReportPos(float offset = 0f)
    {
        float totalHeight = 0;
        Vector3 topPos = goHuntReportList.transform.localPosition;
        foreach (AutoHuntReport autoHuntReport in reportList)
        {
            if (autoHuntReport != null)
            {
                totalHeight += autoHuntReport.BoardHeight;
            }
        }

        // Example with clip height 400, the first report at the list origin and boards of 100.
        // Three reports total 300 and fit, so the list goes to 200 - 50 = 150 and the offset is
        // dropped. Five reports total 500, so the list goes to -200 + 500 - 50 = 250, which puts
        // the last board's bottom at -200, the clip's lower edge.
        if (totalHeight + offset <= pnlHuntReportPanel.clipRange.w)
        {
            topPos.y = pnlHuntReportPanel.clipRange.w / 2 - (reportList[0] != null ? reportList[0].BoardHeight / 2 : 0);
            offset = 0;
        }
        else
        {
            topPos.y = -pnlHuntReportPanel.clipRange.w / 2 + totalHeight - (reportList[0] != null ? reportList[0].BoardHeight / 2 : 0);
        }

        // The clip centre and the panel position are set to zero so the plus and minus half-height
        // terms above are measured from the panel's middle.
        Vector4 newClipRange = pnlHuntReportPanel.clipRange;
        newClipRange.x = 0;
        newClipRange.y = 0;
        pnlHuntReportPanel.clipRange = newClipRange;
        Vector3 newPosition = pnlHuntReportPanel.transform.localPosition;
        newPosition.x = 0;
        newPosition.y = 0;
        pnlHuntReportPanel.transform.localPosition = newPosition;

        // The offset from SetReportType only shifts the list when the reports overflow, since it
        // was zeroed in the fitting case.
        topPos.y += offset;
        goHuntReportList.transform.localPosition = topPos;
    }


    private eNextOperType nextOper = eNextOperType.eNOT_CONTINUE;
    //  the maximum HP the monster has.
    private int monMaxHp;
    private ulong huntingMonUUID;
    private MonsterBaseInfo changedMonInfo;
    public int MonMaxHp
    {
        get { return monMaxHp; }
    }
    public MonsterBaseInfo ChangedMonInfo
    {
        get { return changedMonInfo; }
        set { changedMonInfo = value; }
    }

    private static WaitingWnd.WaitingCallback fs;
    private void OnSwitchHuntStateButtonClicked(GameObject go)
    {
        if (eNextOperType.eNOT_CONTINUE == nextOper)
        {
            // Stopping only marks the reason. The battle in progress still finishes, and the loop
            // ends at the next ContinueHunting.
            SetHuntOperation(eNextOperType.eNOT_INTERRUPT);
        }
        else if (nextOper == eNextOperType.eNOT_INTERRUPT)
        {
            SetHuntOperation(eNextOperType.eNOT_CONTINUE);
            // The loop restarts at once only if hunting has already stopped. While hunting is
            // still on, switching back lets the next ContinueHunting request again.
            if (!AutoHuntData.Instance().IsAutoHunting)
            {
                ClearReportList();
                ContinueHunting();
            }
        }
    }

    /// <summary>
    /// Clicks are ignored while auto hunting is on. The monster list is refreshed only if its
    /// window is open.
    /// </summary>
    private void OnExitButtonClicked(GameObject go)
    {
        if (!AutoHuntData.Instance().IsAutoHunting)
        {
            changedMonInfo = null;
            CloseWndOnlyForDelay();
            if (MonstersInfoWnd.Instance != null && MonstersInfoWnd.Instance.IsOpen())
                MonstersInfoWnd.Instance.RefreshMonList();
        }
    }
    
    public void ClearReportList()
    {
        for (int i = 0; i < reportList.Count; i++)
        {
            if (reportList[i] != null)
            {
                NGUITools.Destroy(reportList[i].gameObject);
                reportList[i] = null;
            }
        }
        reportList.Clear();
    }
    
    private void OnItemFocused(GameObject item)
    {
        UISprite sprite = item.transform.Find("Background").GetComponent<UISprite>();
        sprite.spriteName = "DiBanXuanZhong";
        selectedGuildRankItem = item.GetComponent<GuildBossRankItem>();
        if (null != selectedGuildRankItem)
        {
        }
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite sprite = item.transform.Find("Background").GetComponent<UISprite>();
        sprite.spriteName = "DiBanWeiXuanZhong";
    }
}
