/*
 * Edits a 12-slot battle lineup and its captain, split into four groups of three slots, and
 * switches between six named card groups. BattleInfo, which maps slot 1..12 to a card id, holds
 * the edited lineup. The beginTeam and BeginCapPetID fields hold the lineup as loaded, and every
 * save or leave path compares against them. Init seeds BattleInfo from CardData, adds set bonuses
 * and shows one group. yesSend sends position or captain requests. When TeamChangeRespone or
 * CapChangeRespon runs, it updates the snapshots and calls yesSend again until nothing differs,
 * then EndClose resets the static edit state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class TeamWndPanel : MonoBehaviour {

    //单例
    public static TeamWndPanel Instance;

    /// <summary>
    /// Loaded in Init. UpdateRoleShow instantiates these prefabs, so Init must run before any group
    /// is shown.
    /// </summary>
    private GameObject RolePrefab;
    private GameObject StatePrefab;

    public GameObject RoleListParent;
    /// <summary>
    /// 9 is the default. Any other value makes Awake swap the title text and hide the team-choose
    /// and rename buttons.
    /// </summary>
    public static byte FakeChose = 9;
    private List<Pet> RoleList = new List<Pet>();

    /// <summary>
    /// Key is the slot, 1..12, and the value is the card's unique id. Slot k belongs to group
    /// (k-1)/3, so slot 7 is in group 2. The dictionary is static, so edits survive the panel being
    /// closed and rebuilt, for example while SelectZuDuiWnd is open. Only EndClose,
    /// CancelAndTeamChoseIndex and ClearAll empty it.
    /// </summary>
    public static Dictionary<int, UInt64> BattleInfo = new Dictionary<int, UInt64>();
    public List<TeamSelect> TeamSelectList = new List<TeamSelect>();
    public List<UILabel> infoLable = new List<UILabel>();
    public GameObject CaoZuoButton;
    public GameObject zuduiMengban;

    /// <summary>
    /// The TeamSelect currently enlarged. UpdateRoleShow shrinks it before switching to another
    /// group.
    /// </summary>
    TeamSelect NowTeam;

    /// <summary>
    /// Rows built by UpdateRoleShow for the shown group: card rows here, empty or locked slot rows
    /// in NotPetList. Both lists are destroyed and cleared on the next UpdateRoleShow.
    /// </summary>
    List<GameObject> PetList = new List<GameObject>();
    List<GameObject> NotPetList = new List<GameObject>();
    /// <summary>
    /// Index of the group to show, 0..3. Awake resets it to 0, UpdateRoleShow stores the last shown
    /// group, and Init reopens that group.
    /// </summary>
    public static int DefaultShowNum = 0;
    public int ALlsumATK;
    public int AllsumHP;
    public int AllsumCost;

    /// <summary>
    /// Slot snapshot with index slot-1 and 0 for an empty slot. Init fills it from CardData, and
    /// TeamChangeRespone overwrites it with BattleInfo after a save. Any mismatch with BattleInfo
    /// counts as an unsaved change.
    /// </summary>
    UInt64[] beginTeam = new UInt64[12];

    /// <summary>
    /// Number of usable slots for the player's level. Group j is unlocked while j*3 &lt; DBCarNum.
    /// With DBCarNum 7, groups 0..2 open, slot 7 is usable, and slots 8 and 9 show their unlock
    /// level.
    /// </summary>
    int DBCarNum;

    /// <summary>
    /// Set once Init has seeded BattleInfo from CardData, so later Init calls keep the user's edits
    /// instead of reloading.
    /// </summary>
    public static bool IsChange = false;

    /// <summary>
    /// Captain chosen in the editor, 0 for none. It is compared with BeginCapPetID to detect a
    /// captain change.
    /// </summary>
    public static UInt64 CapPetID = 0;

    ZuDuiGetPet NowLender;
    UInt64 BeginCapPetID = 0;

    /// <summary>
    /// While true, newly built rows subscribe OnChoseShow and priewActor does nothing.
    /// </summary>
    public static bool CanChoseLeader = false;

    ButtonGroup btnSet;


    //对伍编辑
    public UILabel NowTeamString;
    public UILabel NowInputTeamString;
    public GameObject QueDingMingZi;
    public GameObject HuiFuMingZi;
    public GameObject QuXiaoMingZi;
    public GameObject TeamChoseButton;
    public GameObject TeamChoseMengBan;
    public Transform showThisTiao;
    public GameObject TeamChoseEditNameButton;
    public UILabel PanelTitle;

    void Awake()
    {
        DefaultShowNum = 0;
        // Fresh zeroed per-group bonus arrays, one entry for each of the four groups.
        SingleFaBaoAddAtk = new int[4];
        SingleFaBaoAddHp = new int[4];

        foreach (TeamSelect teamSelect in TeamSelectList)
        {
             UIEventListener.Get(teamSelect.gameObject).onClick = UpdateRoleShow;
        }
        UIEventListener.Get(zuduiMengban).onClick = SetDuiZhangChoseClose;
        UIEventListener.Get(taoZhuangButton).onClick = DuiWuTaoZhuangClicked;
        if (null == btnSet)
        {
            // The button group is created once as a sibling under this panel's parent. The buttons
            // below are bound to it.
            btnSet = NGUITools.AddChild(gameObject.transform.parent.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "59", "QueDing", yesSend, 24, 1.0f);
        btnSet.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "60", "XuanZeDuiZhang ", OnChoseLender, 20, 1.0f);
        btnSet.SetButton(3, ButtonGroup.ButtonColor.eBC_YELLOW, "28129", "JingJi", openHelp, 20, 1.0f);
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", goback, 24, 1.0f);

        UIEventListener.Get(CaoZuoButton).onClick += caoZuoQieHan;
        UIEventListener.Get(helpClickButton).onClick += bangzhuShow;
        UIEventListener.Get(TeamChoseButton).onClick += TeamChoseControl;
        UIEventListener.Get(TeamChoseMengBan).onClick += TeamChoseControl;
        // Six team labels. Label i matches GroupData.myGroupData[i]. An empty stored name falls
        // back to the localized default keyed 28360 plus the index.
        for (int i = 0; i < 6; i++)
        {
            UIEventListener.Get(teamString[i].gameObject).onClick += TeamChoseIndex;
            if (GroupData.myGroupData[i].groupName != string.Empty)
            {
                teamString[i].text = GroupData.myGroupData[i].groupName;
            }
            else
            {
                teamString[i].text = GameApp.GetLocalization().GetText("UILocal", 28360 + i);
            }
        }
        UIEventListener.Get(TeamChoseEditNameButton).onClick += TeamEditNameControl;
        UIEventListener.Get(QueDingMingZi).onClick += TeamEditNameSend;
        UIEventListener.Get(HuiFuMingZi).onClick += TeamEditNameDefault;
        UIEventListener.Get(QuXiaoMingZi).onClick += TeamEditNameBack;
        if (GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].groupName != string.Empty)
        {
            NowInputTeamString.text = GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].groupName;
            NowTeamString.text = GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].groupName;
        }
        else
        {
            NowInputTeamString.text = GameApp.GetLocalization().GetText("UILocal", 28360 + GameApp.GetMainRole().NowChoseTeam);
            NowTeamString.text = GameApp.GetLocalization().GetText("UILocal", 28360 + GameApp.GetMainRole().NowChoseTeam);
        }
        // Marker bar y = 82 - 39 * team index, so team 0 sits at 82 and team 2 at 4.
        showThisTiao.transform.localPosition = new Vector3(0, 82 - 39 * GameApp.GetMainRole().NowChoseTeam, 0);
        if (FakeChose != 9)
        {
            PanelTitle.text = GameApp.GetLocalization().GetText("UILocal", 28367);
            TeamChoseButton.SetActive(false);
            TeamChoseEditNameButton.SetActive(false);
        }
        else
        {
            PanelTitle.text = GameApp.GetLocalization().GetText("UILocal", 10136);
        }

        // Below the level from system-open entry 9, group switching and renaming are hidden.
        // InitBattleTeam uses the same check to skip its work.
        if (GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(9).PlayerLevel)
        {
            TeamChoseButton.SetActive(false);
            TeamChoseEditNameButton.SetActive(false);
        }
        // The red dot shows when the level allows more cards than are currently battled, that is,
        // when a slot can still be filled.
        int downnum = DBManager.GetDBPlayerBasic().getDBCardNum(GameApp.GetMainRole().Level);
        int battled= CardData.Instance().GetCardDicBattled().Count;
        if (downnum > battled)
        {
            DuiWuHongDianSprite.enabled = true;
        }
        else
        {
            DuiWuHongDianSprite.enabled = false;
        }
    }

    public UISprite DuiWuHongDianSprite;

    void bangzhuShow(GameObject go)
    {
        // Toggles the help text and shifts the team list's parent x between 0 and -138.
        // TeamChoseControl relies on this pairing to reset the position.
        if (helpTextInfo.activeInHierarchy)
        {
            helpTextInfo.SetActive(false);
            teamString[0].gameObject.transform.parent.localPosition = new Vector3(0, 18, -270);
        }
        else
        {
            helpTextInfo.SetActive(true);
            teamString[0].gameObject.transform.parent.localPosition = new Vector3(-138, 18, -270);
        }
    }
    void TeamChoseControl(GameObject go)
    {
        // When hiding the team list, an open help text is closed first so the list position goes
        // back to x 0.
        if (!teamString[0].gameObject.activeInHierarchy)
        {
            teamString[0].gameObject.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            if (helpTextInfo.activeInHierarchy)
            {
                bangzhuShow(helpClickButton);
            }
            teamString[0].gameObject.transform.parent.gameObject.SetActive(false);
        }
    }
    void TeamEditNameControl(GameObject go)
    {
        // Opening the rename box copies the shown name into the input. Closing it discards the
        // input.
        if (!QueDingMingZi.transform.parent.gameObject.activeInHierarchy)
        {
            NowInputTeamString.text = NowTeamString.text;
            QueDingMingZi.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            QueDingMingZi.transform.parent.gameObject.SetActive(false);
        }
    }
    void TeamEditNameSend(GameObject go)
    {
        // Names longer than 12 by CommonFunc.GetMixStringLength show a tip and send nothing. The
        // local name only changes in ResponeNameEdit.
        int count = CommonFunc.GetMixStringLength(NowInputTeamString.text);
        if (count > 12)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("UILocal", "10211"), string.Empty, "3");
            return;
        }
        GameApp.GetNetManager().SendReqEditCardGroupName(NowInputTeamString.text);
    }
    void TeamEditNameDefault(GameObject go)
    {
        // Resets the input to the localized default for the current team and sends it at once,
        // with a waiting window until ResponeNameEdit.
        NowInputTeamString.text = GameApp.GetLocalization().GetText("UILocal", 28360 + GameApp.GetMainRole().NowChoseTeam);
        GameApp.GetNetManager().SendReqEditCardGroupName(NowInputTeamString.text);
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
    public void ResponeNameEdit()
    {
        // Commits the input to GroupData, the header label and the team list entry for the current
        // team, then closes the waiting window.
        QueDingMingZi.transform.parent.gameObject.SetActive(false);
        GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].groupName = NowInputTeamString.text;
        NowTeamString.text = NowInputTeamString.text;
        teamString[GameApp.GetMainRole().NowChoseTeam].text = NowInputTeamString.text;
        GameApp.GetUIManager().PopNotifyMessageWnd("29261", true, null);
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
    }
    void TeamEditNameBack(GameObject go)
    {
        QueDingMingZi.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Label clicked in the team list. It is kept so the switch can run later from a dialog
    /// callback, and it is nulled once used.
    /// </summary>
    GameObject changeTeamAlreadyCLickObj;
    void TeamChoseIndex(GameObject go)
    {
        Debuger.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" + teamString.IndexOf(go.GetComponent<UILabel>()));
        changeTeamAlreadyCLickObj = go;
        // Sums the stored card ids of the current group. A nonzero sum with an empty BattleInfo
        // means the group has cards but the editor holds none, so switching is refused with a tip.
        UInt64 comfirmNull = 0;
        foreach (UInt64 cardId in GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamPetLi)
        {
            comfirmNull += cardId;
        }
        if (BattleInfo.Count == 0 && comfirmNull != 0)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("TipsLocal", 32), string.Empty, "3");
            return;
        }
        List<UInt64> comfirmBeginTeam = new List<UInt64>();

        // Rebuilds the lineup in beginTeam order: index slot-1, with 0 for an empty slot.
        for (int i = 1; i <= 12; i++)
        {
            if (BattleInfo.ContainsKey(i))
            {
                comfirmBeginTeam.Add(BattleInfo[i]);
            }
            else
            {
                comfirmBeginTeam.Add(0);
            }
        }
        for (int k = 0; k <= 11; k++)
        {
            // Any slot difference asks to save first. OK saves and then switches through
            // SecondGoBackYesSend. Cancel switches and drops the edits.
            if (beginTeam[k] != comfirmBeginTeam[k])
            {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(SecondGoBackYesSend, CancelAndTeamChoseIndex, "131", string.Empty, "1", "2");
                return;
            }
        }
        // With no captain loaded, any chosen captain counts as a change. Otherwise any difference
        // does.
        if (BeginCapPetID == 0)
        {
            if (CapPetID != 0)
            {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(SecondGoBackYesSend, CancelAndTeamChoseIndex, "131", string.Empty, "1", "2");
                return;
            }
        }
        else
        {
            if (CapPetID != BeginCapPetID)
            {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(SecondGoBackYesSend, CancelAndTeamChoseIndex, "131", string.Empty, "1", "2");
                return;
            }
        }
        // No unsaved edits, so the switch goes ahead directly.
        CancelAndTeamChoseIndex();
    }
    bool isSecondChangeZuDui = false;
    void SecondGoBackYesSend()
    {
        // The flag makes EndClose, reached after the save chain finishes, call
        // CancelAndTeamChoseIndex instead of closing the window.
        isSecondChangeZuDui = true;
        GoBackYesSend();
    }
    void CancelAndTeamChoseIndex()
    {
        // Switches the editor to the clicked team locally. The server is only told later, in
        // comfirmSendChangeTeam when leaving, and willChangeTeam marks that pending send.
        if (changeTeamAlreadyCLickObj != null)
        {
            willChangeTeam = true;
            Debuger.Log(teamString.IndexOf(changeTeamAlreadyCLickObj.GetComponent<UILabel>()));
            // 9 means no original team is stored. Only the first switch records it, so browsing
            // several teams still remembers the one selected before browsing.
            if (sendChangeTeamIndex == 9)
            {
                sendChangeTeamIndex = GameApp.GetMainRole().NowChoseTeam;
            }
            GameApp.GetMainRole().NowChoseTeam = (byte)teamString.IndexOf(changeTeamAlreadyCLickObj.GetComponent<UILabel>());
            CanChoseLeader = false;
            teamString[0].gameObject.transform.parent.gameObject.SetActive(false);
            NowTeamString.text = teamString[GameApp.GetMainRole().NowChoseTeam].text;
            showThisTiao.transform.localPosition = new Vector3(0, 82 - 39 * GameApp.GetMainRole().NowChoseTeam, 0);
            // InitBattleTeam rewrites CardData locations and captain from the new team's stored
            // group. Clearing BattleInfo and IsChange afterwards makes the next Init reseed the
            // editor from that data.
            InitBattleTeam();
            BattleInfo.Clear();
            IsChange = false;
            CapPetID = 0;
            RefreshGroupInfo();
            // ZuDuiWnd is closed, when open, and then reopened, so the panel is shown again for
            // the new team.
            if (GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("ZuDuiWnd");
            }
            if (!GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsOpen())
            {
                GameApp.GetUIManager().OpenWnd("ZuDuiWnd", true, true, eUILayer.MaxLayer);
            }
            changeTeamAlreadyCLickObj = null;
        }

    }
    public void ResponeTeamChange()
    {
        // Reply to the group switch. comfirmSendChangeTeam has already cleared willChangeTeam, so
        // EndClose will not restore the team index here.
        GameApp.GetUIManager().PopNotifyMessageWnd("29262", true, null);
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
        Debuger.Log(GameApp.GetMainRole().NowChoseTeam + "GameApp.GetMainRole().NowChoseTeam");
        EndClose();
    }

    void UpdateRoleShow(GameObject go)
    {
        // Clicking the group already shown does nothing.
        if (NowTeam == go.GetComponent<TeamSelect>())
        {
            return;
        }
        int CurrentOther = TeamSelectList.IndexOf(go.GetComponent<TeamSelect>());
        // Locked group: its first slot is 1 + 3 * index, so group 3 checks slot 10. With DBCarNum
        // 7, 9 >= 7 marks it locked. The tip gives that slot's unlock level and adds an extra line
        // when the level is 30 with VIP below 4, or 45 with VIP below 7.
        if ((CurrentOther * 3) >= DBCarNum)
        {
            string guideInfo = "";
            if (DBManager.GetDBPlayerBasic().GetDBunLockLevel(1 + (CurrentOther * 3)) == 30 && GameApp.GetMainRole().VIPLevel < 4u)
            {
                guideInfo = DBManager.GetDBPlayerBasic().GetDBunLockLevel(1 + (CurrentOther * 3)) + GameApp.GetLocalization().GetText("UILocal", 22008) + GameApp.GetLocalization().GetText("UILocal", 28134);
            }
            else if (DBManager.GetDBPlayerBasic().GetDBunLockLevel(1 + (CurrentOther * 3)) == 45 && GameApp.GetMainRole().VIPLevel < 7u)
            {
                guideInfo = DBManager.GetDBPlayerBasic().GetDBunLockLevel(1 + (CurrentOther * 3)) + GameApp.GetLocalization().GetText("UILocal", 22008) + GameApp.GetLocalization().GetText("UILocal", 28135);
            }
            else
            {
                guideInfo = DBManager.GetDBPlayerBasic().GetDBunLockLevel(1 + (CurrentOther * 3)) + GameApp.GetLocalization().GetText("UILocal", 22008);
            }
            GameApp.GetUIManager().PopTouchTipsWnd(null, guideInfo, string.Empty, "3");
            return;
        }
        // DestroyImmediate removes the old rows right away, so the grid Reposition below lays out
        // only the new ones.
        foreach (GameObject petObj in PetList)
        {
            DestroyImmediate(petObj);
        }
        PetList.Clear();
        foreach (GameObject notPetObj in NotPetList)
        {
            DestroyImmediate(notPetObj);
        }
        NotPetList.Clear();
        if (NowTeam)
        {
            NowTeam.TempBigger(false);
        }
        NowTeam = go.GetComponent<TeamSelect>();
        NowTeam.TempBigger(true);

        DefaultShowNum = CurrentOther;
        // Builds three rows for slots 3*group+1..3*group+3; group 1 covers slots 4, 5 and 6.
        for (int i = 1; i < 4; i++)
        {
            if (NowTeam.Petli.ContainsKey(i + CurrentOther * 3))
            {
                GameObject GetPet = NGUITools.AddChild(RoleListParent, RolePrefab);
                GetPet.name = "alreayPet";
                GetPet.GetComponent<ZuDuiGetPet>().getPet(NowTeam.Petli[i + CurrentOther * 3].m_NetObjectID, 1);
                GetPet.GetComponent<ZuDuiGetPet>().OnClickPreview += priewActor;
                GetPet.GetComponent<ZuDuiGetPet>().OnClickPet += priewActor;
                PetList.Add(GetPet);
                // The row holding the chosen captain is marked and kept as NowLender so a later
                // captain pick can unmark it.
                if (NowTeam.Petli[i + CurrentOther * 3].m_NetObjectID == CapPetID)
                {
                    NowLender = GetPet.GetComponent<ZuDuiGetPet>();
                    NowLender.GetComponent<ZuDuiGetPet>().ChoseComfirm(true);
                }
                // If captain choice is still active when rows are rebuilt, the new rows subscribe
                // too, and the overlay stays up.
                if (CanChoseLeader)
                {
                    zuduiMengban.SetActive(true);
                    GetPet.GetComponent<ZuDuiGetPet>().OnClickLender += OnChoseShow;
                }
            }
            else
            {
                // An empty slot at or below DBCarNum is open: Init(0) and both click targets lead
                // to the card selection window. A higher slot shows its unlock level and gets no
                // click handler.
                if ((i + CurrentOther * 3) <= DBCarNum)
                {
                    GameObject Getstate = NGUITools.AddChild(RoleListParent, StatePrefab);
                    Getstate.GetComponent<ZuDuiSingleState>().Init(0);
                    UIEventListener.Get(Getstate.GetComponent<ZuDuiSingleState>().ClickObj).onClick += caoZuoQieHan;
                    UIEventListener.Get(Getstate.GetComponent<ZuDuiSingleState>().ClickButton).onClick += caoZuoQieHan; 
                    Getstate.name = "alreayPet";

                    NotPetList.Add(Getstate);
                }
                else
                {
                    GameObject Getstate = NGUITools.AddChild(RoleListParent, StatePrefab);
                    Getstate.GetComponent<ZuDuiSingleState>().Init(DBManager.GetDBPlayerBasic().GetDBunLockLevel(i + CurrentOther * 3));
                    Getstate.name = "alreayPet";
                    NotPetList.Add(Getstate);
                }
            }
        }
        RoleListParent.GetComponent<UIGrid>().Reposition();
    }
    void SetCurrentOther(int Num)
    {
        sortText.CurrentOther = Num;
    }

    void caoZuoQieHan(GameObject go)
    {
        // Resets the sortText race, rank and other filters to 0 before swapping ZuDuiWnd for
        // SelectZuDuiWnd.
        sortText.CurrentRace = 0;
        sortText.CurrentRank = 0;
        SetCurrentOther(0);
        GameApp.GetUIManager().CloseWnd("ZuDuiWnd");
        GameApp.GetUIManager().OpenWnd("SelectZuDuiWnd", true, true, eUILayer.MaxLayer);
    }

    void goback(GameObject go)
    {
        // An empty lineup cannot be left.
        if (BattleInfo.Count == 0)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("TipsLocal", 32), string.Empty, "3");
            return;
        }
        List<UInt64> comfirmBeginTeam = new List<UInt64>();
        
        for (int i = 1; i <= 12; i++)
        {
            if (BattleInfo.ContainsKey(i))
            {
                comfirmBeginTeam.Add(BattleInfo[i]);
            }
            else
            {
                comfirmBeginTeam.Add(0);
            }
        }
        for (int k = 0; k <= 11; k++)
        {
            // Unsaved slot or captain edits ask to save: OK goes to GoBackYesSend, Cancel goes to
            // EndClose, which drops the edits.
            if (beginTeam[k] != comfirmBeginTeam[k])
            {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(GoBackYesSend, EndClose, "131", string.Empty, "1", "2");
                return;
            }
        }
        if (BeginCapPetID == 0)
        {
            if (CapPetID != 0)
            {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(GoBackYesSend, EndClose, "131", string.Empty, "1", "2");
                return;
            }
        }
        else
        {
            if (CapPetID != BeginCapPetID)
            {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(GoBackYesSend, EndClose, "131", string.Empty, "1", "2");
                return;
            }
        }
        // With no edits but a pending team switch, the player confirms sending the switch or
        // cancels, which restores the original team.
        if (willChangeTeam)
        {
            GameApp.GetUIManager().PopOkCancelMsgBoxWnd(comfirmSendChangeTeam, CancelSendChangeTeam, "29266", string.Empty, "1", "2");
            return;
        }
        EndClose();
    }
    /// <summary>
    /// Team index held before browsing other teams, or 9 when none is stored. EndClose and the
    /// cancel path copy it back into NowChoseTeam.
    /// </summary>
    public static byte sendChangeTeamIndex = 9;
    public static bool willChangeTeam = false;
    void comfirmSendChangeTeam()
    {
        willChangeTeam = false;
        // Sends the currently shown team as the switch target, then sets NowChoseTeam back to the
        // stored original index locally and clears the sentinel.
        GameApp.GetNetManager().SendReqSwitchCardGroup(GameApp.GetMainRole().NowChoseTeam);
        GameApp.GetMainRole().NowChoseTeam = sendChangeTeamIndex;
        sendChangeTeamIndex = 9;
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
    public void CancelSendChangeTeam()
    {
        willChangeTeam = false;
        // Restores the original team and rebuilds CardData from it before closing, so the browsed
        // team's layout is not left in CardData.
        GameApp.GetMainRole().NowChoseTeam = sendChangeTeamIndex;
        sendChangeTeamIndex = 9;
        InitBattleTeam();
        EndClose();
    }
    void EndClose()
    {
        // A switch still pending on close is dropped: the team index goes back to the original and
        // CardData is rebuilt from it.
        if (willChangeTeam)
        {
            willChangeTeam = false;
            GameApp.GetMainRole().NowChoseTeam = sendChangeTeamIndex;
            sendChangeTeamIndex = 9;
            InitBattleTeam();
        }
        // Clears the static edit state so the next Init reseeds BattleInfo and the captain from
        // CardData.
        CanChoseLeader = false;
        BattleInfo.Clear();
        IsChange = false;
        CapPetID = 0;
        RefreshGroupInfo();
        if (isSecondChangeZuDui)//关闭后返回，然后继续切换组队界面
        {
            CancelAndTeamChoseIndex();
            isSecondChangeZuDui = false;
            return;
        }
        // When the HUD window is open but its root is inactive and none of the listed windows are
        // open, the delay-close variant is used. Otherwise ZuDuiWnd closes normally and an open
        // PVP or Dungeon window is reactivated.
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy && !GameApp.GetUIManager().GetWnd("ExploreWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("DungeonWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("LevelWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("SaoDangWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("PVPWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWndOnlyForDelay("ZuDuiWnd");
        }
        else
        {
            GameApp.GetUIManager().CloseWnd("ZuDuiWnd");
            if (GameApp.GetUIManager().GetWnd("PVPWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("PVPWnd").SetActive(true);
            }
            if (GameApp.GetUIManager().GetWnd("DungeonWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("DungeonWnd").WndRootGameobject.SetActive(true);
            }
        }
        // Outside the explore scene, a SaoDangWnd or LevelWnd recorded as the last opened window
        // is reactivated, and the record is cleared.
        if (GameApp.GetScenesManager().CurrentScene as ExploreScene == null && !string.IsNullOrEmpty(BaseWnd.sLastOpenWndName))
        {
            if (BaseWnd.sLastOpenWndName.Equals("SaoDangWnd"))
            {
                GameApp.GetUIManager().GetWnd("SaoDangWnd").SetActive(true);
            }
            if (BaseWnd.sLastOpenWndName.Equals("LevelWnd"))
            {
                GameApp.GetUIManager().GetWnd("LevelWnd").SetActive(true);
            }
            BaseWnd.sLastOpenWndName = string.Empty;
        }
        if (MyGuildWnd.Instance != null && MyGuildWnd.Instance.IsOpen())
        {
            MyGuildWnd.Instance.SetActive(true);
        }
    }

    void GoBackYesSend()
    {
        // Saves through yesSend. The waiting window and response chain then reach EndClose.
        yesSend(this.gameObject);
    }
    void RefreshGroupInfo()
    {
        // Only refreshes ExploreWnd's group info when that window is open.
        if (GameApp.GetUIManager().GetWnd("ExploreWnd").IsOpen())
        {
            ExploreWnd ewnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
            if (ewnd != null)
            {
                ewnd.RefreshGroupInfo(true);
            }
        }
    }
    /// <summary>
    /// 选择队长
    /// </summary>
    /// <param name="go"></param>
    void OnChoseLender(GameObject go)
    {
        // Enters captain choice: shows the overlay and subscribes every current row's captain
        // click to OnChoseShow.
        CanChoseLeader = true;
        zuduiMengban.SetActive(true);
        foreach (GameObject petObj in PetList)
        {
            petObj.GetComponent<ZuDuiGetPet>().OnClickLender += OnChoseShow;
        }
    }
    void SetDuiZhangChoseClose(GameObject go)
    {
        // Clicking the overlay leaves captain choice without changing CapPetID and unsubscribes
        // the rows.
        CanChoseLeader = false;
        zuduiMengban.SetActive(false);
        foreach (GameObject petObj in PetList)
        {
            petObj.GetComponent<ZuDuiGetPet>().OnClickLender -= OnChoseShow;
        }
    }

    public List<UILabel> teamString = new List<UILabel>();
    public GameObject helpClickButton;
    public GameObject helpTextInfo;
    public GameObject taoZhuangButton;
    /// <summary>
    /// 对伍套装打开
    /// </summary>
    /// <param name="go"></param>
    void DuiWuTaoZhuangClicked(GameObject go)
    {
        // Opens the set bonus window at the top layer. This panel stays as it is.
        GameApp.GetUIManager().OpenWnd("DuiWuTaoZhuangWnd", true, true, eUILayer.MaxLayer);
    }
    void yesSend(GameObject go)
    {
        // Saving ends any captain choice. Checks then run in order: lineup, then captain, then
        // pending team switch, then close. Each request branch opens the waiting window and
        // returns. TeamChangeRespone and CapChangeRespon call back in here, so a changed lineup
        // plus a pending switch takes two passes: first the positions, then the switch.
        CanChoseLeader = false;
        if (BattleInfo.Count == 0)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("TipsLocal", 32), string.Empty, "3");
            return;
        }
        List<UInt64> comfirmBeginTeam = new List<UInt64>();        
        for (int i = 1; i <= 12; i++)
        {
            if (BattleInfo.ContainsKey(i))
            {
                comfirmBeginTeam.Add(BattleInfo[i]);
            }
            else
            {
                comfirmBeginTeam.Add(0);
            }
        }
        for (int k = 0; k <= 11; k++)
        {
            if (beginTeam[k] != comfirmBeginTeam[k])
            {
                // The position request carries the whole 12-slot list and the chosen captain
                // together.
                GameApp.GetNetManager().SendReqConfigCardPos_GS(comfirmBeginTeam, CapPetID); 
                OpenWaiting();                
                return;
            }
        }
        if (BeginCapPetID == 0)
        {
            if (CapPetID != 0)
            {
                GameApp.GetNetManager().SendReqSetCaptainGS(CapPetID, 1);
                OpenWaiting();            
                return;
            }
        }
        else
        {
            if (CapPetID != BeginCapPetID)
            {
                GameApp.GetNetManager().SendReqSetCaptainGS(CapPetID, 1);
                OpenWaiting();            
                return;
            }
        }
        if (willChangeTeam)
        {
            comfirmSendChangeTeam();
            return;
        }
        // With no waiting window, the panel closes at once. With one open, it closes only when
        // canSendClose was set by CapChangeRespon: EndClose becomes the waiting window's callback
        // and the window is told to close.
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            EndClose();
        }
        else if (canSendClose)
        {
            WaitingWnd wwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            wwnd.SetCallback(EndClose);
            wwnd.OnReceiveClose();
        }
        RefreshGroupInfo();
    }
    /// <summary>
    /// Set only by CapChangeRespon and cleared by OpenWaiting, so a close through the waiting
    /// window only follows a captain reply.
    /// </summary>
    bool canSendClose = false;
    void OpenWaiting()
    {
        // A new request is in flight, so any earlier permission to close through the waiting
        // window is withdrawn.
        canSendClose = false;
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
    /// <summary>
    /// 伍长返回
    /// </summary>
    public void TeamChangeRespone()
    {
        // Applies the saved lineup to the current team. Equipment is reloaded from the group's
        // list, skipping zeros.
        Debuger.Log("GameApp.GetMainRole().NowChoseTeam" + GameApp.GetMainRole().NowChoseTeam);
        GameApp.GetMainRole().RoleEquipList.Clear();
        foreach (UInt64 faBaoId in GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamFaBaoLi)
        {
            if (faBaoId != 0)
            {
                GameApp.GetMainRole().RoleEquipList.Add(faBaoId);
            }
        }
        // The group list is rebuilt as 12 zeros, so index slot-1 is valid for every key 1..12
        // written below.
        GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamPetLi.Clear();
        for (int i = 0; i <= 11; i++)
        {
            // Old snapshot cards are unplaced first, then BattleInfo places the new ones. A card
            // moved from slot 3 to slot 5 therefore ends at 5 and is not reset by the first loop.
            if (beginTeam[i] != 0)
            {
                CardData.Instance().GetCardDic()[beginTeam[i]].m_iBattledLocation = -1;
            }
            GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamPetLi.Add(0);
        }
        foreach (KeyValuePair<Int32, UInt64> keyValues in BattleInfo)
        {
            CardData.Instance().GetCardDic()[keyValues.Value].m_iBattledLocation = keyValues.Key;
            GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamPetLi[keyValues.Key - 1] = keyValues.Value;
        }

        Dictionary<Int32, UInt64> battleTeam = new Dictionary<Int32, UInt64>();
        // BattleInfo becomes the new snapshot, so the next yesSend pass sees no lineup change.
        for (int i = 1; i <= 12; i++)
        {
            if (BattleInfo.ContainsKey(i))
            {
                beginTeam[i-1] = BattleInfo[i];
                battleTeam.Add(i, BattleInfo[i]);
            }
            else
            {
                beginTeam[i-1] = 0;
            }
        }
        CardData.Instance().UpdateCardBattled(battleTeam);
        // Always continues with the captain step, which calls yesSend again.
        CapChangeRespon();
    }
    void OnChoseShow(UInt64 ID, ZuDuiGetPet ZuDuiGo)
    {
        // Captain pick: leaves choice mode, moves the highlight from the previous captain row to
        // this one, and stores the id locally only. It is sent on the next yesSend.
        GameApp.GetAudioManager().PlayUIAudio("0");
        CanChoseLeader = false;
        zuduiMengban.SetActive(false);
        if (NowLender != null)
        {
            NowLender.ChoseComfirm(false);
        }
        NowLender = ZuDuiGo;
        NowLender.ChoseComfirm(true);
        CapPetID = ID;
        foreach (GameObject petObj in PetList)
        {
            petObj.GetComponent<ZuDuiGetPet>().OnClickLender -= OnChoseShow;
        }
    }
    /// <summary>
    /// 队长返回
    /// </summary>
    public void CapChangeRespon()
    {
        // Stores the captain in the current group and moves the IsCaptain flag from the old
        // captain card to the new one. BeginCapPetID becomes CapPetID, canSendClose allows closing
        // through the waiting window, and yesSend runs again. When no captain was loaded and none
        // is chosen, no flag is set.
        GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].CaptainCardUUID = CapPetID;
        if (BeginCapPetID == 0)
        {
            if (CapPetID != 0)
            {
                CardData.Instance().GetCardByUniqueID(CapPetID).IsCaptain = true;
            }
            BeginCapPetID = CapPetID;
            if (NowLender)
            {
                NowLender.ChoseComfirm(true);
            }
            canSendClose = true;
            yesSend(this.gameObject);
        }
        else
        {
            CardData.Instance().GetCardByUniqueID(BeginCapPetID).IsCaptain = false;
            CardData.Instance().GetCardByUniqueID(CapPetID).IsCaptain = true;
            BeginCapPetID = CapPetID;
            if (NowLender)
            {
                NowLender.ChoseComfirm(true);
            }
            canSendClose = true;
            yesSend(this.gameObject);
        }
    }
    void priewActor(UInt64 ID)
    {
        // Ignored during captain choice, so a captain pick does not also open the preview.
        if (CanChoseLeader)
        {
            return;
        }
        GameApp.GetUIManager().CloseWnd("ZuDuiWnd");
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        // The preview is set to return to ZuDuiWnd. The group bonus for this card is passed on
        // below.
        PreviewWnd.mInstance.InitWndStr("ZuDuiWnd", "ZuDuiWnd", string.Empty);
        PreviewWnd.mInstance.PreviewWndInit(ID);
        SendPreviewPetFaBao(ID);
    }
    /// <summary>
    /// Per-group attack and HP bonus values read by SendPreviewPetFaBao. In this class they are
    /// only reset, by Awake.
    /// </summary>
    public static int[] SingleFaBaoAddAtk = new int[4];
    public static int[] SingleFaBaoAddHp = new int[4];
    public static void SendPreviewPetFaBao(UInt64 ID)
    {
        // Finds the card's slot in BattleInfo and reads its group's bonus. Slot 8 gives group
        // (8-1)/3 = 2. A card not in the lineup sends 0 and 0.
        int addatk = 0;
        int addhp = 0;
        foreach (KeyValuePair<Int32, UInt64> keyValues in BattleInfo)
        {
            if (keyValues.Value == ID)
            {
                addatk = SingleFaBaoAddAtk[(keyValues.Key - 1) / 3];
                addhp = SingleFaBaoAddHp[(keyValues.Key - 1) / 3];
                break;
            }
        }
        PreviewWnd.mInstance.SetFaBaoInfo(addatk, addhp);
    }


    public void Init()
    {
        // The prefabs must be loaded before UpdateRoleShow runs at the end of this method.
        RolePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;
        StatePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingleState") as GameObject;

        DBCarNum = DBManager.GetDBPlayerBasic().getDBCardNum(GameApp.GetMainRole().Level);
        foreach (ulong ID in CardData.Instance().GetCardDic().Keys)
        {
            // Each card with a positive battle location goes into RoleList and into beginTeam at
            // index location-1. The card flagged captain becomes BeginCapPetID.
            if (CardData.Instance().GetCardDic()[ID].m_iBattledLocation > 0)
            {
                RoleList.Add(CardData.Instance().GetCardDic()[ID]);
                beginTeam[CardData.Instance().GetCardDic()[ID].m_iBattledLocation - 1] = ID;
            }
            if (CardData.Instance().GetCardDic()[ID].IsCaptain)
            {
                BeginCapPetID = ID;
            }
        }
        // Ascending by battle location.
        RoleList.Sort((Pet small, Pet big) =>
            {
                return small.m_iBattledLocation - big.m_iBattledLocation;
            }
            );
        // Seeds the editor only once per editing session. On return from the selection window
        // BattleInfo already holds edits, and IsChange keeps them from being overwritten.
        if (BattleInfo.Count == 0 && IsChange == false)
        {
            foreach (Pet pet in RoleList)
            {
                BattleInfo.Add(pet.m_iBattledLocation, pet.m_NetObjectID);
            }
            CapPetID = BeginCapPetID;
            IsChange = true;
        }
        for (int incount = 1; incount <= 12; incount++)
        {
            if (BattleInfo.ContainsKey(incount))
            {
                // Slot 5 fills group (5-1)/3 = 1.
                int showwherecardign = (incount - 1) / 3;
                TeamSelectList[showwherecardign].InitList(incount, CardData.Instance().GetCardDic()[BattleInfo[incount]]);
            }
        }
        ComputerTaoZhuangData();
        // Every group gets its set bonus values. Unlocked groups, where j*3 < DBCarNum, use Init
        // and the rest use NoDateInit.
        for (int j = 0; j < TeamSelectList.Count; j++)
        {
            if ((j * 3) < DBCarNum)
            {
                TeamSelectList[j].Init(TeamAddHpValue[j], TeamAddAtkValue[j]);
            }
            else
            {
                TeamSelectList[j].NoDateInit(TeamAddHpValue[j], TeamAddAtkValue[j]);
            }
        }
        // Cost within CostMax shows blue, above it red. Label 4 shows the max after a slash.
        if (AllsumCost <= (long)GameApp.GetMainRole().CostMax)
        {
            infoLable[1].text = FontMgr.FontColor_Blue + AllsumCost.ToString();
        }
        else
        {
            infoLable[1].text = FontMgr.FontColor_Red+AllsumCost.ToString();
        }
        
        infoLable[2].text = FontMgr.FontColor_Green+AllsumHP.ToString();
        infoLable[3].text = FontMgr.FontColor_Red + ALlsumATK.ToString();
        infoLable[4].text = FontMgr.FontColor_Blue + "/" + GameApp.GetMainRole().CostMax.ToString();
        // The rank string is computed from the edited lineup, not the saved one.
        infoLable[0].text = getCurrentRank();
        UpdateRoleShow(TeamSelectList[DefaultShowNum].gameObject);
    }
    string getCurrentRank()
    {
        return DBManager.GetDBRank().GetRankStringByTempList(BattleInfo).ToString();
    }
    /// <summary>
    /// Static reset of the edit state, so the next panel seeds from CardData again.
    /// </summary>
    public static void ClearAll()
    {
        Instance = null;
        BattleInfo.Clear();
        IsChange = false;
        CapPetID = 0;
        CanChoseLeader = false;
        willChangeTeam = false;
    }

    /// <summary>
    /// Per-group set bonuses indexed by group 0..3. ComputerTaoZhuangData adds into them, and Init
    /// passes them to TeamSelect.
    /// </summary>
    int[] TeamAddAtkValue = new int[4];
    int[] TeamAddHpValue = new int[4];

    void ComputerTaoZhuangData()
    {
        // For each set entry, counts lineup cards whose race matches, with race 0 matching any,
        // and whose CardFlash and Rank meet the thresholds. When the count reaches num, the bonus
        // goes to the group of each card of the entry's race. For race 0, each card gets the
        // ATK_AddN and HP_AddN of its own race 1..4. Cards below the thresholds still receive it.
        // Example: an entry with race 2 and num 3, with race 2 cards in slots 1, 4 and 5, adds
        // once to group 0 and twice to group 1.
        List<DuiWuTaoZhuangData> TempData = DBManager.GetDBDuiWuTaoZhuang().GetList();
        int templuo = 0;
        for (int i = 0; i < TempData.Count; i++)
        {
            templuo = 0;
            foreach (KeyValuePair<Int32, UInt64> keyValues in BattleInfo)//遍历对伍
            {
                Pet pet = CardData.Instance().GetCardByUniqueID(keyValues.Value);
                if (TempData[i].Race == 0 || pet.DBData.Race == TempData[i].Race)
                {
                    if (pet.DBData.CardFlash >= TempData[i].CardFlash && pet.DBData.Rank >= TempData[i].Rank)
                    {
                        templuo++;
                    }
                }
            }
            if (templuo >= TempData[i].num)//判断是否符合
            {
                if (TempData[i].Race == 0)//加自由套属性
                {
                    foreach (KeyValuePair<Int32, UInt64> keyValues in BattleInfo)//遍历对伍
                    {
                        Pet pet = CardData.Instance().GetCardByUniqueID(keyValues.Value);
                        if (pet == null)
                        {
                            continue;
                        }
                        if (pet.DBData.Race == 1)
                        {
                            TeamAddAtkValue[((keyValues.Key - 1) / 3)] += TempData[i].ATK_Add1;
                            TeamAddHpValue[((keyValues.Key - 1) / 3)] += TempData[i].HP_Add1;
                        }
                        if (pet.DBData.Race == 2)
                        {
                            TeamAddAtkValue[((keyValues.Key - 1) / 3)] += TempData[i].ATK_Add2;
                            TeamAddHpValue[((keyValues.Key - 1) / 3)] += TempData[i].HP_Add2;
                        }
                        if (pet.DBData.Race == 3)
                        {
                            TeamAddAtkValue[((keyValues.Key - 1) / 3)] += TempData[i].ATK_Add3;
                            TeamAddHpValue[((keyValues.Key - 1) / 3)] += TempData[i].HP_Add3;
                        }
                        if (pet.DBData.Race == 4)
                        {
                            TeamAddAtkValue[((keyValues.Key - 1) / 3)] += TempData[i].ATK_Add4;
                            TeamAddHpValue[((keyValues.Key - 1) / 3)] += TempData[i].HP_Add4;
                        }
                    }
                }
                else if (TempData[i].Race == 1)
                {
                    foreach (KeyValuePair<Int32, UInt64> keyValues in BattleInfo)//遍历对伍
                    {
                        Pet pet = CardData.Instance().GetCardByUniqueID(keyValues.Value);
                        if (pet == null)
                        {
                            continue;
                        }
                        if (pet.DBData.Race == 1)
                        {
                            TeamAddAtkValue[((keyValues.Key - 1) / 3)] += TempData[i].ATK_Add1;
                            TeamAddHpValue[((keyValues.Key - 1) / 3)] += TempData[i].HP_Add1;
                        }
                    }
                }
                else if (TempData[i].Race == 2)
                {
                    foreach (KeyValuePair<Int32, UInt64> keyValues in BattleInfo)//遍历对伍
                    {
                        Pet pet = CardData.Instance().GetCardByUniqueID(keyValues.Value);
                        if (pet == null)
                        {
                            continue;
                        }
                        if (pet.DBData.Race == 2)
                        {
                            TeamAddAtkValue[((keyValues.Key - 1) / 3)] += TempData[i].ATK_Add2;
                            TeamAddHpValue[((keyValues.Key - 1) / 3)] += TempData[i].HP_Add2;
                        }
                    }
                }
                else if (TempData[i].Race == 3)
                {
                    foreach (KeyValuePair<Int32, UInt64> keyValues in BattleInfo)//遍历对伍
                    {
                        Pet pet = CardData.Instance().GetCardByUniqueID(keyValues.Value);
                        if (pet == null)
                        {
                            continue;
                        }
                        if (pet.DBData.Race == 3)
                        {
                            TeamAddAtkValue[((keyValues.Key - 1) / 3)] += TempData[i].ATK_Add3;
                            TeamAddHpValue[((keyValues.Key - 1) / 3)] += TempData[i].HP_Add3;
                        }
                    }
                }
                else if (TempData[i].Race == 4)
                {
                    foreach (KeyValuePair<Int32, UInt64> keyValues in BattleInfo)//遍历对伍
                    {
                        Pet pet = CardData.Instance().GetCardByUniqueID(keyValues.Value);
                        if (pet == null)
                        {
                            continue;
                        }
                        if (pet.DBData.Race == 4)
                        {
                            TeamAddAtkValue[((keyValues.Key - 1) / 3)] += TempData[i].ATK_Add4;
                            TeamAddHpValue[((keyValues.Key - 1) / 3)] += TempData[i].HP_Add4;
                        }
                    }
                }
            }
        }
    }
    void OpenFaBaoEquipWnd(GameObject go)
    {
    }
    void openHelp(GameObject go)
    {
        // Hides ZuDuiWnd and opens HelpWnd with ZuDuiWnd as the window to return to. Help page 4
        // is set only when the help window reports open.
        _SetActive(false);
        GameApp.GetUIManager().OpenWnd("HelpWnd", "ZuDuiWnd", true, true, eUILayer.MaxLayer); 
        HelpWnd h;
        h = GameApp.GetUIManager().GetWnd("HelpWnd") as HelpWnd;
        if (h.IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("HelpWnd", "ZuDuiWnd", true, true, eUILayer.MaxLayer);
            h.SetHelpInfo(4);
        }

    }

    void _SetActive(bool bActive)
    {
        // Hides ZuDuiWnd when it is open.
        if (GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("ZuDuiWnd").SetActive(false);
        }
    }
    public static void InitBattleTeam()
    {
        // Loads the current team's stored group into CardData. Below the system-open level it does
        // nothing.
        if (GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(9).PlayerLevel)
        {
            return;
        }
        GameApp.GetMainRole().RoleEquipList.Clear();
        foreach (UInt64 faBaoId in GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamFaBaoLi)
        {
            if (faBaoId != 0)
            {
                GameApp.GetMainRole().RoleEquipList.Add(faBaoId);
            }
        }

        foreach (KeyValuePair<UInt64, Pet> keyValues in CardData.Instance().GetCardDic())
        {
            // Every card is unplaced and loses captaincy before the stored layout is applied, so
            // no card from another team stays placed.
            keyValues.Value.m_iBattledLocation = -1;
            keyValues.Value.IsCaptain = false;
        }
        // The stored captain is flagged only when it is nonzero and the card still exists.
        if (GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].CaptainCardUUID != 0 && CardData.Instance().GetCardByUniqueID(GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].CaptainCardUUID) != null)
        {
            CardData.Instance().GetCardByUniqueID(GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].CaptainCardUUID).IsCaptain = true;
        }

        Dictionary<Int32, UInt64> battleTeam = new Dictionary<Int32, UInt64>();
        // Group list index i is slot i+1, and zero entries are skipped. The list must hold at
        // least 12 entries.
        for (int i = 0; i < 12; i++)
        {
            if (GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamPetLi[i] != 0)
            {
                battleTeam.Add(i + 1, GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamPetLi[i]);
                CardData.Instance().GetCardByUniqueID(GroupData.myGroupData[GameApp.GetMainRole().NowChoseTeam].thisTeamPetLi[i]).m_iBattledLocation = i + 1;
            }
        }
        CardData.Instance().UpdateCardBattled(battleTeam);
    }
}
