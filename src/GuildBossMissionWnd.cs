/*
 * Lists every guild boss damage reward, each row comparing the player's damage with the reward's
 * damage target, and lets the player claim the focused row's reward. GuildBossMissionItem fills
 * one row from a GuildDemonRewardData and can later recompute its claim state from GuildData.
 * GuildBossMissionWnd builds one row per reward on open, focuses the lowest-ID unclaimed row a
 * frame later, and enables the claim button only for rows that are reached and not yet claimed.
 * Its public methods refresh row states, show the reward popup and move focus to the next
 * unclaimed row, all working from the selected row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildBossMissionItem : MonoBehaviour
{
    public BlueRewardItemControl rewardIcon;
    public UISprite sprtAvailableState;
    public UISprite sprtIsGotState;
    public UILabel lblMissionTarget;
    public UILabel lblRewardName;
    public UILabel lblMissionProgress;
    public UISlider sldMissionProgress;

    /// <summary>
    /// Becomes true once DamageToGuildBoss reaches the target; an equal value counts, so 5000
    /// against a 5000 target qualifies.
    /// </summary>
    private bool isMetMissionTarget;
    public bool IsMetMissionTarget
    {
        get
        {
            return isMetMissionTarget;
        }
    }
    private bool isGot;
    public bool IsGot
    {
        get
        {
            return isGot;
        }
    }
    /// <summary>
    /// Stored by Init. Refresh reads its Damage and ID, so Init must run before Refresh.
    /// </summary>
    private GuildDemonRewardData rewardInfo;
    public GuildDemonRewardData RewardInfo
    {
        get
        {
            return rewardInfo;
        }
    }

    public void Init(GuildDemonRewardData data)
    {
        rewardIcon.Init();
        rewardIcon.SetData(data.rewardData);
        isMetMissionTarget = GuildData.Instance().DamageToGuildBoss >= data.Damage;
        isGot = GuildData.Instance().IsGuildBossRewardFetched((uint)data.ID);
        // The available badge shows only when the target is reached and the reward is not yet
        // claimed; claimed rows show the claimed badge instead.
        sprtAvailableState.enabled = isMetMissionTarget && (!isGot);
        sprtIsGotState.enabled = isGot;
        lblMissionTarget.text = data.Damage.ToString();
        lblRewardName.text = DBRewardRuleManager.GetName(data.rewardData);

        lblMissionProgress.text = GuildData.Instance().DamageToGuildBoss + "/" + data.Damage;
        // Progress is damage divided by target: 3000 of 10000 shows 3000/10000 and a bar of 0.3,
        // and above the target the computed value goes past 1.
        sldMissionProgress.sliderValue = (float)GuildData.Instance().DamageToGuildBoss / data.Damage;
        
        rewardInfo = data;
    }

    /// <summary>
    /// Recomputes only the two flags and their badges; the labels and the progress bar keep the
    /// values set by Init.
    /// </summary>
    public void Refresh()
    {
        isMetMissionTarget = GuildData.Instance().DamageToGuildBoss >= rewardInfo.Damage;
        isGot = GuildData.Instance().IsGuildBossRewardFetched((uint)rewardInfo.ID);
        sprtAvailableState.enabled = isMetMissionTarget && (!isGot);
        sprtIsGotState.enabled = isGot;
    }
}

public class GuildBossMissionWnd : BaseWnd
{
    /// <summary>
    /// Assigned on the first open only and not cleared in OnClose.
    /// </summary>
    private static GuildBossMissionWnd instance = null;
    public static GuildBossMissionWnd Instance
    {
        get
        {
            return instance;
        }
    }

    private ButtonGroup btnGroup;
    private UIGrid gridGuildMissionList;
    private FocusOnTarget focusControl;
    private GuildBossMissionItem missionItemTemplate;
    private List<GuildBossMissionItem> missionList = new List<GuildBossMissionItem>();

    private GuildBossMissionItem selectedGuildBossMission;

    protected override void OnOpen()
    {
        btnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        btnGroup.SetDraggable(false);
        btnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "50170", "QuanBuTiJiao", OnGetRewardButtonClicked, 24, 1.1f, false);
        btnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnExitButtonClicked, 24, 1, false);

        if (instance == null) { instance = this; }

        AddReference();
        AddEventListener();
        AttachUICamera();
        // Rows from an earlier opening are destroyed before the list is rebuilt, so rows are not
        // duplicated.
        ClearMissionList();
        LoadMissionList();
    }

    protected override void OnClose()
    {
        NGUITools.Destroy(btnGroup.gameObject);
        btnGroup = null;

        // MyGuildWnd refreshes its boss mission notice only if it exists and is open.
        if (MyGuildWnd.Instance != null && MyGuildWnd.Instance.IsOpen())
        {
            MyGuildWnd.Instance.RefreshGuildBossMissionNotify();
        }
    }

    private void AddReference()
    {
        if(!gridGuildMissionList)
        {
            gridGuildMissionList = WndRootGameobject.transform.Find("Anchor-Center/MissionPanel/MissionList").GetComponent<UIGrid>();
        }

        if(!focusControl)
        {
            focusControl = WndRootGameobject.transform.Find("Anchor-Center/MissionPanel/MissionList").GetComponent<FocusOnTarget>();
        }

        if(!missionItemTemplate)
        {
            missionItemTemplate = WndRootGameobject.transform.Find("Anchor-Center/GuildBossMissionItemTemplate").GetComponent<GuildBossMissionItem>();
            missionItemTemplate.gameObject.SetActive(false);
        }
    }

    private void AddEventListener()
    {
        focusControl.OnItemFocused = this.OnItemFocused;
        focusControl.OnItemCancelFocused = this.OnItemCanceledFocus;
    }

    private void AttachUICamera()
    {
    }

    /// <summary>
    /// 刷新各个公会魔王任务的状态
    /// </summary>
    public void RefreshMissionState()
    {
        for(int i = 0; i < missionList.Count; ++i)
        {
            if(missionList[i])
            {
                missionList[i].Refresh();
            }
        }
    }

    /// <summary>
    /// 弹出“奖励获取”的窗口，显示将要领取的奖励信息
    /// </summary>
    public void PopMissionRewardWnd()
    {
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "ActivitiesWnd", true, true, eUILayer.MaxLayer);
        // Works from the selected row, so a row must be focused before this is called.
        string rewardName = DBRewardRuleManager.GetName(selectedGuildBossMission.RewardInfo.rewardData);
        List<DBRewardRuleItemData> rewardData = new List<DBRewardRuleItemData>();
        rewardData.Add(selectedGuildBossMission.RewardInfo.rewardData);
        ActiveRewardWnd.Instance.Show(rewardName, rewardData, ActiveRewardWnd.WinStyle.Blue);
    }

    /// <summary>
    /// 将当前选择的任务领取奖励后，将焦点移向下一个还没有领取的任务
    /// </summary>
    public void MoveFocusToNextMission()
    {
        foreach(var mission in missionList)
        {
            // Walks the rows in the order they were added and focuses the first one with a higher
            // ID that is still unclaimed. For example, with IDs 1 to 4, row 2 selected and row 3
            // claimed, focus moves to 4.
            if(mission.RewardInfo.ID > selectedGuildBossMission.RewardInfo.ID && !GuildData.Instance().IsGuildBossRewardFetched((uint)mission.RewardInfo.ID))
            {
                focusControl.Focus(mission.gameObject);
                return;
            }
        }
        // When no later row is unclaimed, the claim button is disabled and focus stays where it
        // is.
        btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
    }

    private void LoadMissionList()
    {
        GuildBossMissionItem firstFocusItem = null;
        // Starts at int.MaxValue so the first unclaimed row always replaces it; it ends as the
        // smallest unclaimed ID.
        int firstFocusItemId = int.MaxValue;

        DBManager.GetDBGuild().EnumerateGuildDemonRewardInfo(delegate(int id, GuildDemonRewardData data)
        {
            GuildBossMissionItem missionItem = NGUITools.AddChild(gridGuildMissionList.gameObject, missionItemTemplate.gameObject).GetComponent<GuildBossMissionItem>();
            missionItem.gameObject.SetActive(true);

            // Ten-digit padding keeps name order equal to ID order; for example, 12 becomes
            // 0000000012.
            missionItem.name = data.ID.ToString("d10");
            gridGuildMissionList.Reposition();
            missionItem.Init(data);
            missionList.Add(missionItem);

            // For example, IDs 1, 2 and 3 with 1 already claimed select row 2.
            if(data.ID < firstFocusItemId && !GuildData.Instance().IsGuildBossRewardFetched((uint)data.ID))
            {
                firstFocusItemId = data.ID;
                firstFocusItem = missionItem;
            }
        });

        // If every reward is claimed, no row is focused and the claim button keeps its current
        // state.
        if(firstFocusItem)
        {
            // The coroutine runs on focusControl's object and focuses the row on the next frame
            // rather than while the list is being built.
            focusControl.StartCoroutine(DelayFocusItem(firstFocusItem.gameObject));
        }
    }

    private IEnumerator DelayFocusItem(GameObject itemGo)
    {
        yield return null;
        focusControl.Focus(itemGo);
    }

    private void OnGetRewardButtonClicked(GameObject go)
    {
        // A click without a selection is ignored. Otherwise the waiting state is shown and the
        // claim request carries the row's reward ID.
        if (null != selectedGuildBossMission)
        {
            CommonFunc.SimplyWaiting(true);
            GameApp.GetNetManager().SendReqGetGuildDamageReward_GS((uint)selectedGuildBossMission.RewardInfo.ID);
        }
    }

    private void OnExitButtonClicked(GameObject go)
    {
        CloseWndOnlyForDelay();
    }

    private void ClearMissionList()
    {
        for(int i = 0; i < missionList.Count; ++i)
        {
            if(missionList[i])
            {
                NGUITools.Destroy(missionList[i].gameObject);
                missionList[i] = null;
            }
        }
        missionList.Clear();
    }

    private void OnItemFocused(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBanXuanZhongTai";

        selectedGuildBossMission = item.GetComponent<GuildBossMissionItem>();
        if(null != selectedGuildBossMission)
        {
            // The claim button is enabled only for a reached, unclaimed row; focusing any other
            // row disables it.
            if(selectedGuildBossMission.IsMetMissionTarget && !selectedGuildBossMission.IsGot)
            {
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                btnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }
        }
    }

    private void OnItemCanceledFocus(GameObject item)
    {
        UISprite bg = item.transform.Find("Background").GetComponent<UISprite>();
        bg.spriteName = "LiTiDiBan";
    }
}
