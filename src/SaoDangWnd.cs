/*
 * Shows the sweep screen for one trial stage and drives its buttons. It fills in the title,
 * description, remaining attempts, AP and the fixed and random reward grids, then sends fight,
 * one-click sweep and buy-attempt requests to the server. Server replies come back through
 * ReturnSaoDangReward, OnFightReportReceive and buyMopCountRespone. The fight reply stores the
 * trial ID so SaoDangRespon can reopen the window and rebuild it. CanSendSaodang blocks repeat
 * fight requests until LoadingCallBack clears it. OnClose destroys the button group and drops
 * every cached reference, so OnOpen must run before any other method touches the UI.
 */
using UnityEngine;

public class SaoDangWnd : BaseWnd
{
    /// <summary>
    /// Component found under the window root in OnOpen; all labels and reward grids are reached
    /// through it.
    /// </summary>
    private SaoDangInfo mySaoDangInfo;
    /// <summary>
    /// Created in OnOpen only while null, and destroyed and nulled in OnClose, so each opening
    /// builds a fresh button group.
    /// </summary>
    private ButtonGroup btnSet;

    /// <summary>
    /// Level record used for the monster view; SwitchMonsterView overwrites its card and multiplier
    /// fields with the trial's values.
    /// </summary>
    public LevelDBData levelDBData = null;
    public ShiLianLevelData shiLianDbData = null;
    /// <summary>
    /// Holds the latest sweep result; SaoDangRespon replaces it with a new empty instance, so
    /// callers must fetch it again through getSaoDangResultDate after that.
    /// </summary>
    public SaoDangReward MySaoDangReward = new SaoDangReward();

    /// <summary>
    /// Set by ReturnSaoDangReward and reset by SaoDangRespon.
    /// </summary>
    public bool isSaoDangEnd = false;
    /// <summary>
    /// Compared only with "ShiLianPreviewWnd" in OnReturnBtnClicked, which then returns to that
    /// window and empties this field.
    /// </summary>
    public string FromScene = string.Empty;

    private int mFightLevelID;
    /// <summary>
    /// Set from the trial in OnFightReportReceive; SaoDangRespon reads it to rebuild the window and
    /// then resets it to 0, so the rebuild happens once per report.
    /// </summary>
    private int mFightShiLianId;
    /// <summary>
    /// True while the monster detail panel replaces the info panel; the return button checks it
    /// first to leave that view.
    /// </summary>
    private bool isViewMonsterInfo = false;
    private MonstersDetailWndComponent monsterInfoWndComp = null;

    /// <summary>
    /// Guards OnFightBtnClicked against repeat sends; it is cleared on each open and by
    /// LoadingCallBack.
    /// </summary>
    private bool CanSendSaodang = true;

    #region 扫荡界面

    public SaoDangWnd()
    {

    }

    public SaoDangReward getSaoDangResultDate()
    {
        return MySaoDangReward;
    }

    public void SetSaoDangIsWin(bool IsWin)
    {
        MySaoDangReward.SaoDangisWin = IsWin;
    }

    protected override void OnOpen()
    {
        Transform transformAnchor = WndRootGameobject.transform.Find("Anchor-Center");
        // The center anchor must use the UI camera, or the anchored layout is placed against the
        // wrong camera.
        transformAnchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        mySaoDangInfo = WndRootGameobject.GetComponentInChildren<SaoDangInfo>();
        monsterInfoWndComp = transformAnchor.Find("MonstersDetailWnd").GetComponentInChildren<MonstersDetailWndComponent>();

        // The monster panel starts hidden, matching isViewMonsterInfo, which is only changed
        // through SwitchMonsterView.
        monsterInfoWndComp.gameObject.SetActive(false);
        CanSendSaodang = true;

        // The map and HUD windows are hidden but left open; OnReturnBtnClicked relies on "open but
        // inactive" to choose how to close and then shows them again.
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);
        }
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
        }

        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(mySaoDangInfo.transform.parent.gameObject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }

        // Five buttons by position: left side fights, left top runs a one-click sweep, center top
        // shows monsters, right top opens the team window and right side returns.
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_LeftSide, ButtonGroup.ButtonColor.eBC_RED, "69", "TiaoZhan", OnFightBtnClicked, 24, 1, false);
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_LeftTop, ButtonGroup.ButtonColor.eBC_YELLOW, "10421", "GongJi", OnOneClickSaoDangClicked, 24, 1, false);
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_CenterTop, ButtonGroup.ButtonColor.eBC_YELLOW, "10003", "ChaKanXinXi", OnMonsterInfoBtnClicked, 24, 1, false);
        btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CenterTop).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_RightTop, ButtonGroup.ButtonColor.eBC_YELLOW, "10136", "JingJi", OnTeamBtnClicked, 24, 1, false);

        btnSet.SetButton((int)ButtonGroup.eButtonGroupBtnPos.eBP_RightSide, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnReturnBtnClicked, 24, 1, false);
        UIEventListener.Get(mySaoDangInfo.buyButton).onClick += OnBuySaoDangCount;
    }
    /// <summary>
    /// Builds the screen for a level given by location ID. Fixed rewards show the minimum gold and
    /// exp from the sweep config. Random rewards add one unit per fragment, per card rank and per
    /// pet entry, in that order. Units are added under the existing grid children, and each grid is
    /// repositioned after its units are added.
    /// </summary>
    public void SetSaoDangInfo(int LevelID)
    {
        Debuger.Log(LevelID);
        levelDBData = DBManager.GetDBLevel().GetLevelDBDataByLocationID(LevelID);
        mySaoDangInfo.TitleName_.text = GameApp.GetLocalization().GetText("LevelNameLocal", levelDBData.NameID);
        mySaoDangInfo.infoText_.text = GameApp.GetLocalization().GetText("LevelStorylocal", levelDBData.ID);
        // Remaining attempts are the trial's total minus the count used so far; for example, 5
        // total with 2 used formats as 3 of 5.
        mySaoDangInfo.RemainSaodangNum.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10418"), shiLianDbData.Times - MiscData.Instance().GetShiLianInfo(shiLianDbData.ID).m_uTimes, shiLianDbData.Times);
        RefreashAp();
        DB_SaoDangSingle saoDangConfig = DBManager.GetDBSaoDang().GetSaoDangConfigBuyLevelID(levelDBData.ID);
        string SingleStr = string.Empty;
        string ContextStr = string.Empty;

        GameObject tempGrid = null;
        tempGrid = NGUITools.AddChild(this.mySaoDangInfo.GuDingGruid.gameObject, this.mySaoDangInfo.UnitPre);
        SingleStr = "jinbi70";
        ContextStr = GameApp.GetLocalization().GetText("UILocal", 22005) + saoDangConfig.MinGold.ToString();
        tempGrid.GetComponent<singleSaoDangUnits>().SetSingleFormat(SingleStr, ContextStr);

        tempGrid = NGUITools.AddChild(this.mySaoDangInfo.GuDingGruid.gameObject, this.mySaoDangInfo.UnitPre);
        SingleStr = "jinyan70";
        ContextStr = GameApp.GetLocalization().GetText("UILocal", 22004) + saoDangConfig.MinExp.ToString();
        tempGrid.GetComponent<singleSaoDangUnits>().SetSingleFormat(SingleStr, ContextStr);
        mySaoDangInfo.GuDingGruid.Reposition();
        if (saoDangConfig.SuiPianList.Count > 0)
        {
            foreach (string item in saoDangConfig.SuiPianList)
            {
                tempGrid = NGUITools.AddChild(this.mySaoDangInfo.SuiJiGruid.gameObject, this.mySaoDangInfo.UnitPre);
                SingleStr = item + "suipian70";
                ContextStr = GameApp.GetLocalization().GetText("UILocal", 22002) + item.ToString() + GameApp.GetLocalization().GetText("UILocal", 22003);
                tempGrid.GetComponent<singleSaoDangUnits>().SetSingleFormat(SingleStr, ContextStr);

            }
        }

        if (saoDangConfig.CardRankList.Count > 0)
        {
            foreach (string item in saoDangConfig.CardRankList)
            {
                tempGrid = NGUITools.AddChild(this.mySaoDangInfo.SuiJiGruid.gameObject, this.mySaoDangInfo.UnitPre);
                SingleStr = "suijikapai";
                ContextStr = GameApp.GetLocalization().GetText("UILocal", 22002) + item + GameApp.GetLocalization().GetText("UILocal", 22006);
                tempGrid.GetComponent<singleSaoDangUnits>().SetSingleFormat(SingleStr, ContextStr);
            }
        }

        if (saoDangConfig.RenShengList.Count > 0)
        {
            foreach (int petId in saoDangConfig.RenShengList)
            {
                tempGrid = NGUITools.AddChild(this.mySaoDangInfo.SuiJiGruid.gameObject, this.mySaoDangInfo.UnitPre);
                SingleStr = "renshen";
                // The pet is looked up twice, once for its rank and once for its name; the unit
                // reads as rank, a localized joiner, then the name.
                ContextStr = DBManager.GetDBPet().GetPetData(petId).Rank.ToString() + GameApp.GetLocalization().GetText("UILocal", 20576) + DBManager.GetDBPet().GetPetData(petId).Name;
                tempGrid.GetComponent<singleSaoDangUnits>().SetSingleFormat(SingleStr, ContextStr);
            }
        }

        mySaoDangInfo.SuiJiGruid.Reposition();
    }

    /// <summary>
    /// Builds the screen from a trial record and stores it in shiLianDbData, which every fight and
    /// buy path later reads for its ID, title and scene. The fixed grid shows exactly the first two
    /// fixed rewards, so the list needs at least two entries. Each random reward adds a unit
    /// showing its name and count.
    /// </summary>
    public void SetSaoDangInfo(ShiLianLevelData LevelData)
    {
        Debuger.Log(LevelData + "Level basic id : " + LevelData.LevelBasicID);
        // The trial links to a base level through LevelBasicID; that record is what the monster
        // view later fills and shows.
        levelDBData = DBManager.GetDBLevel().GetLevelDBDataByID(LevelData.LevelBasicID);
        shiLianDbData = LevelData;
        mySaoDangInfo.TitleName_.text = LevelData.Title;
        mySaoDangInfo.infoText_.text = LevelData.Fubentitle;
        // Shown as a plain remaining/total pair, unlike the int overload, which uses a localized
        // format.
        mySaoDangInfo.RemainSaodangNum.text = (LevelData.Times - MiscData.Instance().GetShiLianInfo(shiLianDbData.ID).m_uTimes) + "/" + LevelData.Times;
        Debuger.Log(LevelData.Times + ", " + MiscData.Instance().GetShiLianInfo(shiLianDbData.ID).m_uTimes);
        RefreashAp();
        string SingleStr = string.Empty;
        string ContextStr = string.Empty;
        GameObject tempGrid = null;

        tempGrid = NGUITools.AddChild(this.mySaoDangInfo.GuDingGruid.gameObject, this.mySaoDangInfo.UnitPre);
        // A diamond reward gets the diamond icon; every other reward type falls back to the gold
        // icon.
        SingleStr = (LevelData.fixedRewardList[0].rewardData.type == (byte)RewardType.AT_DIAMOND) ? "yuanbaodaoju" : "jinbi70";
        ContextStr = DBRewardRuleManager.GetName(LevelData.fixedRewardList[0].rewardData) + "x" + LevelData.fixedRewardList[0].rewardData.GetNum();
        tempGrid.GetComponent<singleSaoDangUnits>().SetSingleFormat(SingleStr, ContextStr, LevelData.fixedRewardList[0].rewardData);

        tempGrid = NGUITools.AddChild(this.mySaoDangInfo.GuDingGruid.gameObject, this.mySaoDangInfo.UnitPre);
        SingleStr = (LevelData.fixedRewardList[1].rewardData.type == (byte)RewardType.AT_DIAMOND) ? "yuanbaodaoju" : "jinbi70";
        ContextStr = DBRewardRuleManager.GetName(LevelData.fixedRewardList[1].rewardData) + "x" + LevelData.fixedRewardList[1].rewardData.GetNum();
        tempGrid.GetComponent<singleSaoDangUnits>().SetSingleFormat(SingleStr, ContextStr, LevelData.fixedRewardList[1].rewardData);
        mySaoDangInfo.GuDingGruid.Reposition();

        foreach (DBRewardRuleItemData item in LevelData.randomRewardList)
        {
            tempGrid = NGUITools.AddChild(this.mySaoDangInfo.SuiJiGruid.gameObject, this.mySaoDangInfo.UnitPre);
            ContextStr = DBRewardRuleManager.GetName(item) + "x" + item.GetNum();
            tempGrid.GetComponent<singleSaoDangUnits>().SetSingleFormat(SingleStr, ContextStr, item);
        }

        mySaoDangInfo.SuiJiGruid.Reposition();
    }

    /// <summary>
    /// 扫荡数据返回...
    /// </summary>
    public void ReturnSaoDangReward(uint exp, uint gold, uint mopCount, uint ThisSaoDangJuanNum, uint RewardCard, int ReWardSuiPianRank, uint RewardSuiPianID, uint SuiPianNum)
    {
        Debuger.Log("GOINtoSaoDangwnd++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++"
            + exp
            + "gold"
            + gold
            + "mopcont"
            + mopCount
            + "uanzhou"
            + ThisSaoDangJuanNum
            + "reawaredCard"
            + RewardCard);
        isSaoDangEnd = true;

        MySaoDangReward.CardID = (int)RewardCard;
        MySaoDangReward.CanJuan = (int)ThisSaoDangJuanNum;
        MySaoDangReward.Exp = (int)exp;
        MySaoDangReward.Gold = (int)gold;
        MySaoDangReward.SuiPianRank = ReWardSuiPianRank;
        MySaoDangReward.SuiPianID = (int)RewardSuiPianID;
        MySaoDangReward.SuiPianNum = (int)SuiPianNum;

        GameApp.GetMainRole().m_mopUpCount = mopCount;
    }
    /// <summary>
    /// 进入扫荡窗口..的响应
    /// </summary>
    public void SaoDangRespon()
    {
        if (isSaoDangEnd)
        {
            isSaoDangEnd = false;
        }

        // A new object rather than clearing fields, so a reference taken earlier from
        // getSaoDangResultDate keeps the old values.
        MySaoDangReward = new SaoDangReward();

        if (!GameApp.GetUIManager().GetWnd("SaoDangWnd").IsOpen())
            GameApp.GetUIManager().OpenWnd("SaoDangWnd");

        if (mFightShiLianId != 0)
        {
            ShiLianLevelData LevelData = DBManager.GetDBShiLian().GetShiLianLevelDataById(mFightShiLianId);
            SetSaoDangInfo(LevelData);
            mFightShiLianId = 0;
        }
    }

    /// <summary>
    /// Writes AP as current/max. When AP is above the cap, for example 130 against 120, only the
    /// current value is tinted blue and closed with the "[-]" tag; otherwise the whole text is
    /// white.
    /// </summary>
    private void RefreashAp()
    {
        if (GameApp.GetMainRole().AP > GameApp.GetMainRole().MaxAP)
        {
            mySaoDangInfo.lblAp.text = FontMgr.FontColor_Blue + GameApp.GetMainRole().AP + "[-]" + "/" + GameApp.GetMainRole().MaxAP;
        }
        else
        {
            mySaoDangInfo.lblAp.text = FontMgr.FontColor_White + GameApp.GetMainRole().AP + "/" + GameApp.GetMainRole().MaxAP;
        }
    }

    /// <summary>
    /// With no sweeps left it goes to the buy prompt instead of fighting. Otherwise it locks
    /// further sends and requests a battle.
    /// </summary>
    private void OnFightBtnClicked(GameObject go)
    {
        if (!CanSendSaodang)
            return;

        // Returning before CanSendSaodang is cleared keeps the button usable after the buy prompt.
        if (GameApp.GetMainRole().m_mopUpCount == 0)
        {
            //如果次数不够的话，就可以购买！
            buyMopCount(mySaoDangInfo.buyButton);
            return;
        }
        CanSendSaodang = false;
        if (GameApp.Instance().OffLinePVE)
        {
            // The offline path sends a fixed stage ID as a plain PVE fight and does not show the
            // waiting indicator.
            GameApp.GetNetManager().SendReqMsgPVE_GS(99999, 0, enGameFightType.GAME_FIGHT_TYPE_PVE, 0, BattleType.eContest);
        }
        else
        {
            // The online path sends the trial ID as a mop-up fight and sets the battle intro name
            // to the trial title plus a localized suffix.
            GameApp.GetNetManager().SendReqMsgPVE_GS((uint)shiLianDbData.ID, 0, enGameFightType.GAME_FIGHT_TYPE_PVE_MOP_UP, 0, BattleType.eContest);

            string UIString = shiLianDbData.Title;
            GameApp.GetReplayManager().BattlePreAppearUIOtherName = UIString + GameApp.GetLocalization().GetText("UILocal", 10010);

            CommonFunc.SimplyWaiting(true);
        }
    }

    /// <summary>
    /// Clears the send lock once loading is done, allowing another fight request.
    /// </summary>
    public void LoadingCallBack()
    {
        CanSendSaodang = true;
    }

    /// <summary>
    /// Handles a fight report: refreshes the attempt and AP labels, and records the level and trial
    /// IDs for SaoDangRespon. It then asks the waiting window to run CallBackRightReport when it
    /// closes, so the scene change waits for that window.
    /// </summary>
    public void OnFightReportReceive(int levelID)
    {
        mySaoDangInfo.RemainSaodangNum.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10418"), shiLianDbData.Times - MiscData.Instance().GetShiLianInfo(shiLianDbData.ID).m_uTimes, shiLianDbData.Times);

        RefreashAp();

        mFightLevelID = levelID;
        mFightShiLianId = shiLianDbData.ID;

        WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        waiting.SetCallback(new WaitingWnd.WaitingCallback(CallBackRightReport));
        waiting.OnReceiveClose();
    }

    private void CallBackRightReport()
    {
        // Moves the battle scene into the sub scene named by the trial record, so shiLianDbData
        // must still be set when the waiting window closes.
        BattleScene scene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
        Debuger.Log("Going to scene: " + shiLianDbData.SceneName);
        scene.GoSubScene(shiLianDbData.SceneName);
    }

    private void OnMonsterInfoBtnClicked(GameObject go)
    {
        SwitchMonsterView(true);
    }

    //点击一键挑战按钮的时候
    private void OnOneClickSaoDangClicked(GameObject go)
    {
        // During the newbie phase, the sweep unlock level from system-open entry 15 is enforced;
        // outside it, the request is sent with no level check.
        if (GameApp.Instance().NewBie)//新手引导期间等级不足不能一键扫荡
        {
            if (GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(15).PlayerLevel)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd((DBManager.GetDBFileMerge().GetSystemOpen(15).LocalID).ToString(), true);
                return;
            }
        }

        CommonFunc.SimplyWaiting(true);
        GameApp.GetNetManager().SendReqShilianMopup((uint)shiLianDbData.ID);
    }

    /// <summary>
    /// Swaps between the info panel and the monster panel; asking for the current state does
    /// nothing. Entering the view hides the four upper buttons, leaving only return, and loads the
    /// trial's monsters. Leaving it shows those buttons again.
    /// </summary>
    private void SwitchMonsterView(bool state)
    {
        if (isViewMonsterInfo == state)
            return;
        bool isSet = !state;
        NGUITools.SetActive(mySaoDangInfo.gameObject, isSet);
        NGUITools.SetActive(monsterInfoWndComp.gameObject, state);

        if (state)
        {
            btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LeftSide).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LeftTop).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CenterTop).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RightTop).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);

            //副本奖励怪物信息
            levelDBData.Card1ID = shiLianDbData.Card1ID;
            levelDBData.Card2ID = shiLianDbData.Card2ID;
            levelDBData.Card3ID = shiLianDbData.Card3ID;
            levelDBData.Card4ID = shiLianDbData.Card4ID;
            levelDBData.Card5ID = shiLianDbData.Card5ID;
            levelDBData.Card6ID = shiLianDbData.Card6ID;
            
            levelDBData.Card7ID = shiLianDbData.Card7ID;
            levelDBData.Card8ID = shiLianDbData.Card8ID;
            levelDBData.Card9ID = shiLianDbData.Card9ID;

            levelDBData.Card10ID = shiLianDbData.Card10ID;
            levelDBData.Card11ID = shiLianDbData.Card11ID;
            levelDBData.Card12ID = shiLianDbData.Card12ID;

            levelDBData.Card1Level = shiLianDbData.Card1Level;
            levelDBData.Card2Level = shiLianDbData.Card2Level;
            levelDBData.Card3Level = shiLianDbData.Card3Level;
            levelDBData.Card4Level = shiLianDbData.Card4Level;
            levelDBData.Card5Level = shiLianDbData.Card5Level;
            levelDBData.Card6Level = shiLianDbData.Card6Level;
            
            levelDBData.Card7Level = shiLianDbData.Card7Level;
            levelDBData.Card8Level = shiLianDbData.Card8Level;
            levelDBData.Card9Level = shiLianDbData.Card9Level;
            levelDBData.Card10Level = shiLianDbData.Card10Level;
            levelDBData.Card11Level = shiLianDbData.Card11Level;
            levelDBData.Card12Level = shiLianDbData.Card12Level;

            levelDBData.Degree = shiLianDbData.Degree;
            // The trial has one ATK and one HP multiplier, so the same value fills all three slots
            // of each.
            levelDBData.ATKMulti1 = shiLianDbData.ATKMulti;
            levelDBData.ATKMulti2 = shiLianDbData.ATKMulti;
            levelDBData.ATKMulti3 = shiLianDbData.ATKMulti;
            levelDBData.HPMulti1 = shiLianDbData.HPMulti;
            levelDBData.HPMulti2 = shiLianDbData.HPMulti;
            levelDBData.HPMulti3 = shiLianDbData.HPMulti;
            levelDBData.Tupo = shiLianDbData.Tupo;

            monsterInfoWndComp.InitMonsterInfo(levelDBData, null);

        }
        else
        {
            // The fight button comes back usable only while sweeps remain; with none left it stays
            // disabled.
            if (GameApp.GetMainRole().m_mopUpCount > 0)
            {
                btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LeftSide).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LeftSide).SetState(ButtonGroup.ButtonStatus.eBS_DISABLED);
            }

            btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LeftTop).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_CenterTop).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_RightTop).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
        }

        isViewMonsterInfo = state;
    }

    /// <summary>
    /// 点击显示团队的按钮响应...
    /// </summary>
    /// <param name="go"></param>
    private void OnTeamBtnClicked(GameObject go)
    {
        if (IsOpen())
        {
            SetActive(false);
            BaseWnd.sLastOpenWndName = "SaoDangWnd";
        }
        if(GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsClose())
        {
            TeamWndPanel.DefaultShowNum = 0;
            GameApp.GetUIManager().OpenWnd("ZuDuiWnd");
        }
    }

    private void OnMethodBtnClicked(GameObject go)
    {
    }

    /// <summary>
    /// Leaving the monster view comes first. A window opened from the trial preview goes back to
    /// it. Otherwise, if the map or HUD window was hidden by OnOpen, the delayed close is used, and
    /// the plain close is used if neither was. Whichever window is still open is then shown again.
    /// </summary>
    private void OnReturnBtnClicked(GameObject go)
    {

        if (isViewMonsterInfo)
        {
            SwitchMonsterView(false);
            return;
        }
        if(FromScene=="ShiLianPreviewWnd")
        {
            CloseWnd();
            if (!GameApp.GetUIManager().GetWnd("ShiLianPreviewWnd").IsOpen())
                GameApp.GetUIManager().OpenWnd("ShiLianPreviewWnd");
            FromScene = string.Empty;
            return;
        }
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy)
        {
            CloseWndOnlyForDelay();
        }
        else if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() && !GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy)
        {
            CloseWndOnlyForDelay();
        }
        else
        {
            CloseWnd();
        }

        PushMapWnd PushwndTemp = GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;

        if (PushwndTemp.IsOpen())
        {
            PushwndTemp.SetActive(true);
        }

        HUDWnd HUDTemp = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        if (HUDTemp.IsOpen())
        {
            HUDTemp.SetActive(true);
        }
    }

    /// <summary>
    /// Destroys the button group and nulls cached references, so any callback arriving after close
    /// that reads them must be guarded, as buyMopCountRespone does with IsOpen.
    /// </summary>
    protected override void OnClose()
    {
        NGUITools.Destroy(btnSet.gameObject);
        btnSet = null;
        mySaoDangInfo = null;
        levelDBData = null;
        shiLianDbData = null;
        monsterInfoWndComp = null;
    }

    //购买怪物攻城的次数...提示 
    private void buyMopCount(GameObject go)
    {
        if (GameApp.GetMainRole().m_mopUpCount == 5)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28120", true);
            return;
        }

        string tempStr;

        int iPrice = 0;
        //首先判断数据库中时候有这个次数...购买的价格..
        if (DBManager.GetDBSaoDang().GetbuySaoDangDic().ContainsKey((int)(GameApp.GetMainRole().Buy_mopup_count) + 1))
        {
            iPrice = DBManager.GetDBSaoDang().GetbuySaoDangDic()[(int)(GameApp.GetMainRole().Buy_mopup_count) + 1];
        }
        else//其他情况就是说的是大于数据库最大整数时候的情况！
        {
            iPrice = DBManager.GetDBSaoDang().HighBuyMopPrice;
        }
        // Too few diamonds opens the recharge prompt instead of the confirm box.
        if (iPrice > GameApp.GetMainRole().DiamondNum)
        {
            GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
            return;
        }

        tempStr = GameApp.GetLocalization().GetText("UILocal", 28127) + iPrice + GameApp.GetLocalization().GetText("UILocal", 28128);

        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(ComfirmSendBuyMopCount, null, tempStr);
    }

    //购买副本次数
    private void OnBuySaoDangCount(GameObject go)
    {
        int iPrice = MiscData.Instance().GetBuyShiLianCountPrize(shiLianDbData.ID);
        uint iCount = MiscData.Instance().GetRemainBuyShiLianCount(shiLianDbData.ID);

        uint iAlreadyTime = MiscData.Instance().GetShiLianInfo(shiLianDbData.ID).m_uTimes;

        // With nothing used so far, the remaining count equals the total, so a notice is shown
        // instead of a purchase.
        if (shiLianDbData.Times - iAlreadyTime >= shiLianDbData.Times)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("127", true);
            return;
        }

        if (iPrice > GameApp.GetMainRole().DiamondNum)
        {
            GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);
            return;
        }

        // The confirm text formats the price and the number of purchases still allowed.
        string tempStr = string.Format(GameApp.GetLocalization().GetText("UILocal", 10420), iPrice, iCount);

        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(ComfirmSendBuyMopCount, null, tempStr);
    }

    //是需要购买的情况下...调用该函数
    //打开充值界面
    private void _OpenRechargeWnd2(IOSRechargeWnd.RechargeType type)
    {
        Debuger.Log("_OpenRechargeWnd:" + OpenerWndName);
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "SaoDangWnd");
            IOSRechargeWnd wnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            wnd.SetType(type);
        }
    }
    /// <summary>
    /// Recharge prompt callback: records the opener as last window, opens iOS recharge and hides
    /// this window.
    /// </summary>
    private void _CloseWin()
    {
        BaseWnd.sLastOpenWndName = OpenerWndName;
        this._OpenRechargeWnd2(IOSRechargeWnd.RechargeType.IOSRecharge);
        SetActive(false);
    }
    private void _hideWhenIconShow()
    {
        SetActive(false);
    }
    private void _showWhenIconHidden()
    {
        SetActive(true);
    }

    /// <summary>
    /// Sends the trial purchase request and shows the waiting indicator; buyMopCountRespone handles
    /// the reply.
    /// </summary>
    private void ComfirmSendBuyMopCount()
    {
        GameApp.GetNetManager().SendReqBuyShilian((uint)shiLianDbData.ID);
        CommonFunc.SimplyWaiting(true);
    }

    /// <summary>
    /// Ignored when the window is closed, since OnClose has cleared the UI references. If the
    /// waiting window is up, the labels refresh through ReciveBuy when it closes. The fight button
    /// is re-enabled if sweeps now remain.
    /// </summary>
    public void buyMopCountRespone(uint msgNote)
    {
        if (!this.IsOpen())
            return;

        WaitingWnd waiting = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            waiting.SetCallback(new WaitingWnd.WaitingCallback(ReciveBuy));
            waiting.OnReceiveClose();
        }

        if (GameApp.GetMainRole().m_mopUpCount > 0)
        {
            btnSet.GetButtonByPos((int)ButtonGroup.eButtonGroupBtnPos.eBP_LeftSide).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
        }
    }

    /// <summary>
    /// Recomputes the remaining-attempts and AP labels after a purchase.
    /// </summary>
    public void ReciveBuy()
    {
        mySaoDangInfo.RemainSaodangNum.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10418"), shiLianDbData.Times - MiscData.Instance().GetShiLianInfo(shiLianDbData.ID).m_uTimes, shiLianDbData.Times);

        RefreashAp();
    }
    #endregion
}
