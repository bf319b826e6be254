/*
 * Runs the main lobby HUD. On open it builds the player info panel, the click box and the
 * right-hand button group from prefabs, looks up child widgets and wires their click handlers, and
 * in the old layout slides four panels in from off screen. After that, SetActive, the periodic
 * Update and data callbacks keep red-dot badges, arrows and the guide reward countdown in step
 * with game data. Most click handlers open another window and deactivate the HUD. Layout branches
 * on playerInfoWnd.isNewPlayerInfo throughout, and several one-slot callbacks on shared data
 * singletons are assigned here and cleared on deactivate or close.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDWnd : BaseWnd
{
    public bool IsClick = true;

    private GameObject goGiftBtn;
    private GameObject goPhoneRewardBtn;
    private GameObject goLianHua;

    private NotifyLabelCtrl socialNotify;
    private NotifyLabelCtrl pvpRewardNotify;
    private NotifyLabelCtrl ChouJiangNotify;
    public PlayerInfoControl playerInfoWnd;
    private ButtonGroup rightBtnGroup;
    private MulNotifyLabelCtrl actNotifyLabel;

    public GameObject goClickBox;
    /// <summary>
    /// OnOpen sets this to true for the old layout. When true, panels start off screen and tween
    /// in, and the flag is cleared before OnOpen returns. So the arrow refresh in OnOpen runs only
    /// on opens where it was false.
    /// </summary>
    private bool slideIn = true;

    public bool IsHudOpenPvP;

    /// <summary>
    /// SetActive skips its arrow refresh on the first call and clears this flag afterwards.
    /// </summary>
    private bool firstActive = true; // 当前hud是否是第一次激活
    private string enterType;
    //记录引导打开时必须隐藏的对象
    List<GameObject> hideWhenGuideOpen = new List<GameObject>();

    GameObject ProtossNotify;
    GameObject EmptyObject;
    GameObject ArrowEnter;
    GameObject ArrowRoadEnter;
    /// <summary>
    /// Time.time when the current guide reward countdown began. ResponeAwardTime restarts it after
    /// each claim. Being static, it is shared by all HUD instances.
    /// </summary>
    public static float BegianGuideRawardTime = 0;
    /// <summary>
    /// Time.time sampled by Update on each frame that is still counting down. The elapsed part of
    /// the countdown is this value minus BegianGuideRawardTime.
    /// </summary>
    public static float NowGuideRawardTime = 0;
    /// <summary>
    /// Seconds left on the guide reward countdown as Update last computed them, clamped at 0.
    /// OnReChargeGuideReward sends a claim only when this is exactly 0.
    /// </summary>
    float RewardCountTimeSum = 0;
    GameObject GuideAwardObj;
    UISprite GuideAwardObjSpr;
    private GameObject _levelUpRewardBtn;
    MulNotifyLabelCtrl levelUpRewardNotify;

    // daily sign in
    private GameObject goDailySignInNotify;
    private GameObject _DaySignRewardBtn;

    //shopping mall
    private GameObject _shoppingMallBtn;
    private Transform kaiFuDaLiButton;
    private Transform mysteryShopButton;
    private PlayerinfoButton rankButton;

    private GameObject _zhuanJingButton;

    /// <summary>
    /// Preview character whose clicked animation is playing. While it is non-null, further preview
    /// clicks are ignored. Update clears it after crossfading back to Idle.
    /// </summary>
    private GameObject goPlayingObj = null;
    private GameObject arrowDown;//增加监狱长的购买按钮显示引导
    /// <summary>
    /// Click targets for the Left, Middle and Right preview characters, in that index order, filled
    /// by AddEventListener.
    /// </summary>
    private Transform[] tranPreviewCharClickObjs = new Transform[3];

    public bool setOpenGongXun = true;

    #region 原来的功能

    private bool CanOpenStarChange;
    private bool CanOpenZhaoMuButton;
    private bool CanOpenQiangHua;
    private bool setOpenPVP;
    private bool setOpenTower;
    /// <summary>
    /// After _EndExchangeScale clears this, both exchange tween starters return without touching
    /// the button.
    /// </summary>
    private bool _isExchangeScaleActive = true;
    #endregion

    private GameObject _starRewardBtnObj;


    #region BasrWnd override functions
    protected override void OnOpen()
    {
        //正在跳转时不打开hud
        if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen())
        {
            Debuger.Log("hudinit ForceToCloseHud((((((((((((((((((((((((((((((((((((((((((((())))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))))");
            // Closing and returning here skips all widget creation, so none of the setup below
            // runs for this open.
            GameApp.GetUIManager().CloseWnd("HUDWnd");
            return;
        }
        GameApp.GetNetManager().SendReqGetBattleLessonInfo();
        GameApp.GetNetManager().SendGSTReqMajorTaskInfo();
        GameObject playerInfo = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/PlayerInfoWnd") as GameObject;
        // A new player info panel is instantiated under the window root on each open. Its
        // isNewPlayerInfo flag decides which layout every later branch in this class uses.
        playerInfoWnd = NGUITools.AddChild(WndRootGameobject, playerInfo).GetComponent<PlayerInfoControl>();

        GameObject clickboxObj = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/HUD/ClickBox") as GameObject;
        goClickBox = NGUITools.AddChild(WndRootGameobject, clickboxObj);
        HUDClickBox clickCtr = goClickBox.GetComponent<HUDClickBox>();
        // ComplateCout starts at 4, which matches the four MoveIn calls this method makes when
        // sliding. On the sliding path it is reset to 0, and each MoveIn names goClickBox as the
        // target of its OnCompleteMove callback.
        clickCtr.ComplateCout = 4;

        slideIn = !playerInfoWnd.isNewPlayerInfo;

        if (slideIn)
        {
            clickCtr.ComplateCout = 0;
            // Slide offsets: the player info panel starts 200 units below, the button group 200 to
            // the right, Top 200 above and Left 200 to the left. MoveIn tweens each back to local
            // zero over one second.
            playerInfoWnd.transform.localPosition = new Vector3(0, -200, 0);
            MoveIn(playerInfoWnd.gameObject);
        }
        playerInfoWnd.Init(PlayerInfoMode.eFull);
        playerInfoWnd.RegDelegate();
        // The button group must exist before AddReference runs, because AddReference configures
        // its slots 0, 1, 2 and 4 and reads their notify labels.
        rightBtnGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
        if (slideIn)
        {
            rightBtnGroup.transform.localPosition = new Vector3(200, 0, 0);
            MoveIn(rightBtnGroup.gameObject);
        }
        rightBtnGroup.SetDraggable(false);
        UpdateEnterButton();
        // AddReference must run before AddEventListener, because AddEventListener binds
        // _shoppingMallBtn and goLianHua, which AddReference looks up.
        AddReference();
        AddEventListener();
        // If the HUD was closed during the setup above, the remaining setup is skipped.
        if (!GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
        {
            return;
        }
        if (goGiftBtn != null)
        {
            NGUITools.SetActive(goGiftBtn, PrizeData.Instance.PrizeCount > 0);
        }
        if (slideIn)
        {
            GameObject goTop = WndRootGameobject.transform.Find("Top").gameObject;
            GameObject goLeft = WndRootGameobject.transform.Find("Left").gameObject;
            goTop.transform.localPosition = new Vector3(0, 200, 0);
            goLeft.transform.localPosition = new Vector3(-200, 0, 0);
            MoveIn(goTop);
            MoveIn(goLeft);
        }
        DetectGuide();
        GuideButtonActive();
        ArrowEnter = WndRootGameobject.transform.Find("Top/SpriteArrow").gameObject;
        ArrowRoadEnter = WndRootGameobject.transform.Find("Top/SpriteRoadArrow").gameObject;

        if (slideIn)
        {
            slideIn = false;
        }
        else
        {
            // On the non-sliding path the explore arrow shows only when the role is below level
            // 20, the guide has reached OpenGuideReward and the road has no ready mission. For
            // example, level 15 with a ready road mission hides it.
            bool isRoadHaveMission = UpdateRoadState();
            if (GameApp.GetMainRole().Level < 20 && DBGuide.GameNowGuideStep >= DBGuide.OpenGuideReward && !isRoadHaveMission)
            {
                ShowArrow(true);
            }
            else
            {
                ShowArrow(false);
            }
        }
        // Subscribed on each open and removed in OnClose, so the protoss badge follows daily
        // mission changes.
        MissionData.Instance().OnDelegateDailyMission += DailyMissionUpdate;
        List<DailyMission> awardableMissions = MissionData.Instance().GetDailyCanAward();
        SetProtossNum(awardableMissions.Count);

        _SetDaySignInRewardTag();
        _SetRechargeIcon();
        _RegDelegate();

        // goto explore where came from other wnd
        LoginScene loginScene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
        // In the lobby scene the preview characters are reloaded. OnEnable repeats the same check.
        if (null != loginScene && ("LobbyScene" == GameApp.GetScenesManager().CurrentSceneName))
        {
            loginScene.ReloadChars();
        }
    }

    /// <summary>
    /// Checks whether the next main mission, meaning the last completed id plus one (7 gives 8), is
    /// within reach. The mission must exist, the main pet must meet its character level, and the
    /// total protoss must meet its requirement. Returns true only when all of that holds and
    /// ArrowRoadEnter has been found. The road arrow itself is shown only in the old layout.
    /// </summary>
    public bool UpdateRoadState()
    {
        bool isRoadHaveMission = false;
        Pet mainPet = CardData.Instance().GetMainPet();

        int MainLast = MissionData.Instance().ComplateMainLast;
        DBMainMission DBM = DBManager.GetDBMission().GetMainMission(MainLast + 1);
        if (DBM != null && mainPet != null && mainPet.Level >= DBM.mCharLevel && MissionData.Instance().TotalProtoss >= DBM.mProtoss)
        {
            if (ArrowRoadEnter != null)
            {
                // 新UI设计修改
                if (playerInfoWnd.isNewPlayerInfo)
                {
                    ArrowRoadEnter.SetActive(false);
                }
                else
                {
                    ArrowRoadEnter.SetActive(true);
                }
                isRoadHaveMission = true;
            }
        }
        else
        {
            if (ArrowRoadEnter != null)
            {
                ArrowRoadEnter.SetActive(false);
                isRoadHaveMission = false;
            }
        }
        return isRoadHaveMission;
    }

    /// <summary>
    /// Activating re-registers the error handler and refreshes every badge. Deactivating removes
    /// the handler, clears ChipCardData.OnLoaded and drops any pending
    /// DBActivitiesBaseData.OnChanged callback, so a shop or activity reply that arrives afterwards
    /// opens nothing.
    /// </summary>
    public override void SetActive(bool bActive)
    {
        base.SetActive(bActive);
        if (bActive)
        {
            _RegDelegate();
        }
        else
        {
            _RemoveDelegate();
        }
        // Task and mission state are requested on both activation and deactivation.
        GameApp.GetNetManager().SendGSTReqMajorTaskInfo();
        GameApp.GetNetManager().SendGSTReqMajorMissionState();
        if (playerInfoWnd != null)
        {
            playerInfoWnd.Reflesh();
        }
        if (bActive && Camera.main != null)
        {
            // On activation the camera is reset and the main camera's first child, if any, is
            // hidden.
            GameApp.GetCameraManager().SetCameraVars(eCAMERAMode.RESET_CAMERA, 0, 0.0f, true, Vector3.zero);
            if (Camera.main != null && Camera.main.transform.childCount > 0)
            {
                Camera.main.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // The click box follows the HUD's own visibility.
        HideClickBox(bActive);
        UpdateEnterButton();
        List<DailyMission> awardableMissions = MissionData.Instance().GetDailyCanAward();
        SetProtossNum(awardableMissions.Count);

        if (bActive)
        {
            DBActivitiesBaseData.Instance().UpdateAllActState();
            _SetRechargeIcon();
            _SetLevelUpRewardTag();
            _SetDaySignInRewardTag();
            _SetShoppingMallRewardTag();
            _SetKaiFuDaLiTag();
            _SetMysteryShopTag();
        }
        else
        {
            DBActivitiesBaseData.Instance().OnChanged = null;
        }
        // The arrow refresh uses the same rule as OnOpen but is skipped on the very first
        // SetActive call.
        if (!firstActive)
        {
            bool isRoadHaveMission = UpdateRoadState();
            if (GameApp.GetMainRole().Level < 20 && DBGuide.GameNowGuideStep >= DBGuide.OpenGuideReward && !isRoadHaveMission)
            {
                ShowArrow(true);
            }
            else
            {
                ShowArrow(false);
            }
        }
        firstActive = false;
    }
    /// <summary>
    /// In the new layout the explore arrow is always hidden, whatever show says. Otherwise it
    /// follows show. Does nothing until OnOpen has found ArrowEnter.
    /// </summary>
    public void ShowArrow(bool show)
    {
        if (ArrowEnter != null)
        {
            //新UI屏蔽箭头
            if (playerInfoWnd.isNewPlayerInfo)
            {
                ArrowEnter.SetActive(false);
            }
            else
            {
                ArrowEnter.SetActive(show);
            }
        }
    }
    /// <summary>
    /// Removing before adding keeps at most one _DeleRecharge subscription from this window,
    /// however many times the HUD is activated.
    /// </summary>
    private void _RegDelegate()
    {
        MiscData.Instance().OnError -= this._DeleRecharge;
        MiscData.Instance().OnError += this._DeleRecharge;
    }
    private void _RemoveDelegate()
    {
        MiscData.Instance().OnError -= this._DeleRecharge;
        // Also clears the mystery shop load callback, so a chip list reply after deactivation does
        // not open the shop.
        _RemoveRegisterForLevelUPWnd();
    }
    /// <summary>
    /// Undoes the subscriptions made in OnOpen and destroys the button group that OnOpen
    /// instantiated. The guide hide list is emptied first.
    /// </summary>
    protected override void OnClose()
    {
        hideWhenGuideOpen.Clear();
        _RemoveDelegate();
        DBActivitiesBaseData.Instance().OnChanged = null;
        playerInfoWnd.RemoveDelegate();
        if (rightBtnGroup != null)
        {
            Object.Destroy(rightBtnGroup.gameObject);
        }
        rightBtnGroup = null;
        MissionData.Instance().OnDelegateDailyMission -= DailyMissionUpdate;
    }
    public override void OnEnable()
    {
        BaseWnd.sLastOpenWndName = "HUDWnd";

        // GetRankString returns a number here. If it rose above the stored best, the score tweens
        // from old to new: a stored 1200 and a current 1500 animate 1200 to 1500. Otherwise the
        // score is set directly. The new value is then stored, so the tween plays once per rise.
        int currrankstring = DBManager.GetDBRank().GetRankString();
        if (currrankstring > MiscData.Instance().CurMaxBattleScore)
        {
            playerInfoWnd.ItweenGroupScore(MiscData.Instance().CurMaxBattleScore, currrankstring);
        }
        else
        {
            playerInfoWnd.SetGroupScore(currrankstring);
        }
        MiscData.Instance().CurMaxBattleScore = currrankstring;

        // goto explore where came from other wnd
        LoginScene loginScene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
        if (null != loginScene && ("LobbyScene" == GameApp.GetScenesManager().CurrentSceneName))
        {
            loginScene.ReloadChars();
        }
    }
    #endregion

    /// <summary>
    /// Does nothing while the role is below the level that system-open entry 25 requires. Otherwise
    /// the badge shows when any daily mission is claimable or a level reward can be taken. In the
    /// new layout it also sets a count of 1 on the badge's MulNotifyLabelCtrl. Before
    /// AddEventListener has found ProtossNotify, this is a no-op.
    /// </summary>
    public void SetProtossNum(int awardableCount)
    {
        DBSystemOpenData dbdata = DBManager.GetDBFileMerge().GetSystemOpen((byte)25);
        if (dbdata != null && GameApp.GetMainRole().Level < dbdata.PlayerLevel)
        {
            return;
        }
        if (ProtossNotify != null)
        {
            if (awardableCount > 0 || DBManager.GetDBLevelReward().isCanGetReward())
            {
                ProtossNotify.SetActive(true);
                // 新界面中使用基类创建的红点
                if (playerInfoWnd.isNewPlayerInfo)
                {
                    ProtossNotify.GetComponent<MulNotifyLabelCtrl>().SetNotify(MenuNotifyEnum.Activities, 1);
                }
            }
            else
            {
                ProtossNotify.SetActive(false);
            }
        }
    }
    // 检测当前引导是否处于关键阶段
    public void DetectGuide()
    {
        // Opens the guide only when three things hold: the current step has an entry in the guide
        // document, NewBie is set, and the guide window is not already open. It starts from the
        // current step when NowBigSaveID is -1, and from the saved id otherwise.
        if (DBManager.GetDBGuide().GetGuideDoc().ContainsKey(DBGuide.GameNowGuideStep) == true &&
            GameApp.Instance().NewBie == true &&
            GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen() == false)
        {
            Debuger.Log("DetectGuide^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^" + DBGuide.GameNowGuideStep);
            GameApp.GetUIManager().OpenWnd("GuideWnd", false, true, eUILayer.MaxLayer);
            GuideWnd gdw = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
            gdw.GuideInit();
            if (gdw.NowBigSaveID == -1)
            {
                gdw.GuideStart(DBGuide.GameNowGuideStep);
            }
            else
            {
                gdw.GuideStart(gdw.NowBigSaveID);
            }
        }
    }

    /// <summary>
    /// True once the role level reaches the open level of the exploration system.
    /// </summary>
    public bool IsFirstExploreOpen
    {
        get { return GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen((int)SysType.SYSTEM_EXPLORATION).PlayerLevel; }
    }

    public bool SetOpenPVP
    {
        get { return setOpenPVP; }
    }

    /// <summary>
    /// The same level test against system-open entry 12. The social button, its badge and the
    /// social click handlers use it.
    /// </summary>
    public bool SetOpenScoial
    {
        get { return GameApp.GetMainRole().Level >= DBManager.GetDBFileMerge().GetSystemOpen(12).PlayerLevel; }
    }

    /// <summary>
    /// The setter only takes effect while NewBie is set. RestDisAbleButton writes the field
    /// directly.
    /// </summary>
    public bool SetOpenTower
    {
        get { return setOpenTower; }
        set { if (GameApp.Instance().NewBie == true) setOpenTower = value; }
    }
    #region 引导相关
    /// <summary>
    /// Closes every guide gate at once, including the static PlayerInfoControl.CanOpenBox.
    /// </summary>
    public void RestDisAbleButton()
    {
        CanOpenStarChange = false;
        CanOpenZhaoMuButton = false;
        CanOpenQiangHua = false;
        setOpenPVP = false;
        setOpenTower = false;
        PlayerInfoControl.CanOpenBox = false;
    }
    public void SetStarChangeActive(bool isAct)
    {
        CanOpenStarChange = isAct;
    }
    public void SetZhaoMuButtonActive(bool isAct)
    {
        CanOpenZhaoMuButton = isAct;
    }
    public void SetQiangHuaButtonActive(bool isAct)
    {
        CanOpenQiangHua = isAct;
    }
    public void SetFirstExplorAcitve(bool isAct)
    {
    }
    /// <summary>
    /// Like SetOpenTower, this writes only while NewBie is set.
    /// </summary>
    public void SetOpenPVPActive(bool isAct)
    {
        if (GameApp.Instance().NewBie == true)
        {
            setOpenPVP = isAct;
        }
    }
    /// <summary>
    /// In NewBie mode, slot 1 follows CanOpenQiangHua, slot 2 opens once LevelData.MaxLevelID
    /// reaches 500301, and slot 4 follows SetOpenScoial. A locked slot gets eBS_UNOPEN, which the
    /// click handlers check before acting. Outside NewBie mode these states are left as they were.
    /// </summary>
    public void GuideButtonActive()
    {
        if (GameApp.Instance().NewBie && rightBtnGroup != null)
        {
            if (CanOpenQiangHua == true)
            {
                rightBtnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                rightBtnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_UNOPEN);
            }

            if (LevelData.Instance().MaxLevelID >= 500301)
            {
                rightBtnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                rightBtnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_UNOPEN);
            }

            if (SetOpenScoial == true)
            {
                rightBtnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_NORMAL);
            }
            else
            {
                rightBtnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_UNOPEN);
            }
        }
        // 新UI屏蔽左右按钮
        if (playerInfoWnd && playerInfoWnd.isNewPlayerInfo)
        {
            // These four hides apply even outside NewBie mode and override any state set above.
            rightBtnGroup.GetButtonByPos(0).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            rightBtnGroup.GetButtonByPos(1).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            rightBtnGroup.GetButtonByPos(2).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
            rightBtnGroup.GetButtonByPos(4).SetState(ButtonGroup.ButtonStatus.eBS_HIDE);
        }
    }
    #endregion
    /// <summary>
    /// Moves the root to z -200 and keeps x and y at zero.
    /// </summary>
    public void RejustHUDPosition()
    {
        WndRootGameobject.transform.localPosition = new Vector3(.0f, .0f, -200);
    }

    /// <summary>
    /// Runs only while active. The preview animation check runs every frame. Badge refreshes and
    /// base.Update run only on frames whose frameCount is divisible by 5. The guide reward section
    /// runs every frame while the window is open and the reward object exists.
    /// </summary>
    public override void Update()
    {
        if (!IsActive())
        {
            return;
        }
        // When the clicked preview character's animation has ended and it has an Idle clip, this
        // crossfades to Idle and releases goPlayingObj so the next click is accepted. Without an
        // Idle clip, goPlayingObj stays set.
        if (goPlayingObj && !goPlayingObj.GetComponent<Animation>().isPlaying && goPlayingObj.GetComponent<Animation>().GetClip("Idle") != null)
        {
            goPlayingObj.GetComponent<Animation>().CrossFade("Idle");
            goPlayingObj = null;
        }
        if (Time.frameCount % 5 == 0)
        {
            base.Update();
            if (goGiftBtn != null)
            {
                NGUITools.SetActive(goGiftBtn, PrizeData.Instance.PrizeCount > 0);
            }
            goPhoneRewardBtn.SetActive(GameApp.GetMainRole().PhoneGiftState != 1u);

            // For NewBie roles below the social open level the badge is cleared. Otherwise it is
            // set to -1 when there are unchecked applications or claimable guild boss rewards.
            if (!SetOpenScoial && GameApp.Instance().NewBie)
            {
                socialNotify.SetNotify(0);
            }
            else
            {
                socialNotify.SetNotify(SocialData.Instance.UncheckedApplicationCount > 0 ||
                        GuildData.Instance().GetAvailableBossRewardCount() > 0 ? -1 : 0);
            }

            if (PVPData.Instance().IsCanGetReward && pvpRewardNotify != null)
            {
                pvpRewardNotify.SetNotify(-1);
            }
            else
            {
                pvpRewardNotify.SetNotify(0);
            }
            // A positive mop-up count sets the match badge to -1 even when no PVP reward is
            // pending, overriding the clear above.
            if (GameApp.GetMainRole().m_mopUpCount > 0)
            {
                pvpRewardNotify.SetNotify(-1);
            }
            // Activity states are recomputed before the activities badge reads them.
            DBActivitiesBaseData.Instance().UpdateAllActState();
            actNotifyLabel.SetNotify(MenuNotifyEnum.Activities,
                DBActivitiesBaseData.Instance().GetAnyActAvailable() == true ? 1 : 0);
        }

        if (IsClose())
        {
            return;
        }

        // The reward countdown needs a root that is active in the hierarchy and the GuideAwardObj
        // found by AddEventListener.
        if (!WndRootGameobject.activeInHierarchy || GuideAwardObj == null)
            return;

        // While the guide is before OpenGuideReward and the step is not -1, the reward object
        // stays hidden. While the guide window is open, notify labels and tags under the root are
        // hidden and their parents' pulse tweens stopped.
        if (DBGuide.GameNowGuideStep < DBGuide.OpenGuideReward && DBGuide.GameNowGuideStep != -1)
        {
            if (GuideAwardObj.activeInHierarchy) GuideAwardObj.SetActive(false);
            if (GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
            {
                // The list is rebuilt on each pass from what GetComponentsInChildren returns,
                // which by default includes only active components.
                hideWhenGuideOpen.Clear();
                NotifyLabelCtrl[] notifyLabelCtrls = WndRootGameobject.GetComponentsInChildren<NotifyLabelCtrl>();
                NotifyTag[] notifyTags = WndRootGameobject.GetComponentsInChildren<NotifyTag>();
                if (GameObject.Find("UIFX_Rectangle2"))
                {
                    hideWhenGuideOpen.Add(GameObject.Find("UIFX_Rectangle2"));
                    GameObject.Find("UIFX_Rectangle2").SetActive(false);
                }
                foreach (NotifyLabelCtrl notifylab in notifyLabelCtrls)
                {
                    if (notifylab.transform.parent.GetComponent<TweenScale>())
                        notifylab.transform.parent.GetComponent<TweenScale>().enabled = false;
                    notifylab.gameObject.SetActive(false);
                    hideWhenGuideOpen.Add(notifylab.gameObject);
                }
                foreach (NotifyTag nyt in notifyTags)
                {
                    if (nyt.transform.parent.GetComponent<TweenScale>())
                        nyt.transform.parent.GetComponent<TweenScale>().enabled = false;
                    nyt.gameObject.SetActive(false);
                    hideWhenGuideOpen.Add(nyt.gameObject);
                }
            }
        }
        else
        {
            // The countdown shows only for NewBie roles whose next claim index, m_doneTimePrize
            // plus one, has a wait time in the guide exchange table. Otherwise the object is
            // hidden.
            if (GameApp.Instance().NewBie == true && DBManager.GetDBGuide().GetGuideDuiHuanDic().ContainsKey(GameApp.GetMainRole().m_doneTimePrize + 1))
            {
                if (!GuideAwardObj.activeInHierarchy) GuideAwardObj.SetActive(true);
                // Remaining seconds are the table wait minus the time since the last claim, using
                // the NowGuideRawardTime stored on an earlier frame. For example, a wait of 300, a
                // begin time of 100 and a now of 250 leave 150.
                RewardCountTimeSum = DBManager.GetDBGuide().GetGuideDuiHuanDic()[GameApp.GetMainRole().m_doneTimePrize + 1] - (NowGuideRawardTime - BegianGuideRawardTime);
                // At zero or below the value is clamped to 0, which OnReChargeGuideReward
                // requires. The label is blanked, the background sprite hidden, and the object
                // starts pulsing, with Reset restarting the tween from its beginning.
                if (RewardCountTimeSum <= 0)
                {
                    RewardCountTimeSum = 0;
                    GuideAwardObj.GetComponentInChildren<UILabel>().text = string.Empty;
                    if (GuideAwardObjSpr.enabled)
                        GuideAwardObjSpr.enabled = false;
                    if (!GuideAwardObj.GetComponent<TweenScale>().enabled)
                    {
                        GuideAwardObj.GetComponent<TweenScale>().enabled = true;
                        GuideAwardObj.GetComponent<TweenScale>().Reset();
                    }
                }
                else
                {
                    // While still counting, any pulse is stopped and the scale restored to one
                    // before the label is written.
                    if (GuideAwardObj.GetComponent<TweenScale>().enabled)
                    {
                        GuideAwardObjSpr.enabled = true;
                        GuideAwardObj.GetComponent<TweenScale>().enabled = false;
                        GuideAwardObj.transform.localScale = Vector3.one;
                    }
                    NowGuideRawardTime = Time.time;
                    // Formats mm:ss, padding single digits with a leading zero. 150 seconds gives
                    // 2 and 30, shown as 02:30. 65.9 gives 01:05, because both parts are
                    // truncated.
                    string timeMin = ((int)(RewardCountTimeSum / 60)).ToString();
                    string timeSec = ((int)(RewardCountTimeSum % 60)).ToString();
                    if (timeMin.Length < 2)
                    {
                        timeMin = "0" + timeMin;
                    }
                    if (timeSec.Length < 2)
                    {
                        timeSec = "0" + timeSec;
                    }
                    GuideAwardObj.GetComponentInChildren<UILabel>().text = timeMin + ":" + timeSec;
                }
            }
            else
            {
                if (GuideAwardObj.activeInHierarchy)
                    GuideAwardObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// In the new layout the top recharge button is shown through PlayerinfoButton, with one key
    /// pair for roles that have paid before and another for those that have not. The old layout
    /// swaps the left button's background sprite and resizes it to that sprite's native size.
    /// </summary>
    private void _SetRechargeIcon()
    {
        if (WndRootGameobject == null)
        {
            return;
        }

        Transform g;
        if (playerInfoWnd.isNewPlayerInfo)
        {
            g = WndRootGameobject.transform.Find("Top/ChongZhiBtn").transform;
            if (GameApp.GetMainRole().IsChargedRMB() == true)
            {
                if (g.GetComponent<PlayerinfoButton>())
                {
                    g.GetComponent<PlayerinfoButton>().Show("ChongZhi", "IconChongZhi", OnChongZhiBtnClicked);
                }
            }
            else
            {
                if (g.GetComponent<PlayerinfoButton>())
                {
                    g.GetComponent<PlayerinfoButton>().Show("ShouChongShuangBei", "IconShouChongShuangBei", OnChongZhiBtnClicked);
                }
            }
        }
        else
        {
            g = WndRootGameobject.transform.Find("Left/ChongZhiBtn").transform;
            if (GameApp.GetMainRole().IsChargedRMB() == true)
            {
                g.Find("Background").GetComponent<UISprite>().spriteName = "chongzhi";
            }
            else
            {
                g.Find("Background").GetComponent<UISprite>().spriteName = "ShouChong";
            }
            g.Find("Background").GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    public void ResetRechargeIcon()
    {
        _SetRechargeIcon();
    }
    /// <summary>
    /// Finds HUD buttons by path and binds their click handlers. Buttons that carry a
    /// PlayerinfoButton are set up through Show with a text key, an icon key, the handler and
    /// optionally a notify updater. This also assigns fields that Update and the badge setters read
    /// later, such as ProtossNotify, GuideAwardObj and _levelUpRewardBtn.
    /// </summary>
    private void AddEventListener()
    {
        // The top star reward button and the left card exchange button both lead to
        // OnKaPaiDuiHuanClicked. Only the card exchange button gets UpdateExchangeNotify for its
        // badge.
        UIEventListener.Get(WndRootGameobject.transform.Find("Top/StarRewardBtn").gameObject).onClick = this.OnKaPaiDuiHuanClicked;//卡牌兑换
        PlayerinfoButton peg = WndRootGameobject.transform.Find("Left/CardExchangeBtn").GetComponent<PlayerinfoButton>();
        if (peg)
        {
            peg.Show("KaPaiDuiHuan", "IconKaPaiDuiHuan", OnKaPaiDuiHuanClicked, UpdateExchangeNotify);
        }
        UIEventListener.Get(this._shoppingMallBtn).onClick = this._boxBtnOnClick;
        Transform g = WndRootGameobject.transform.Find("Anchor-Top/BonusButton");
        if (null != g)
        {
            UIEventListener.Get(g.gameObject).onClick = this.OnBonusClicked;
        }
        // Top/ButtonActivities is bound when it exists. Top/ActivitiesBtn is set up only when it
        // is absent and the new layout is in use.
        g = WndRootGameobject.transform.Find("Top/ButtonActivities");
        if (null != g)
        {
            UIEventListener.Get(g.gameObject).onClick = this.OnActivitiesClicked;
        }
        else if (playerInfoWnd.isNewPlayerInfo)
        {
            g = WndRootGameobject.transform.Find("Top/ActivitiesBtn");
            PlayerinfoButton activitiesButton = g.GetComponent<PlayerinfoButton>();
            if (activitiesButton)
            {
                activitiesButton.Show("JingCaiHuoDong", "IconJingCaiHuoDong", OnActivitiesClicked);
            }
        }

        if (playerInfoWnd.isNewPlayerInfo)
        {
            this.kaiFuDaLiButton = WndRootGameobject.transform.Find("Top/KaiFuDaLiBtn");
            PlayerinfoButton kaiFuDaLiPeg = this.kaiFuDaLiButton.GetComponent<PlayerinfoButton>();
            if (kaiFuDaLiPeg)
            {
                kaiFuDaLiPeg.Show("KaiFuDaLi", "IconKaiFuDaLi", OnKaiFuDaLiClicked);
                // Raises this button's icon by 10 units. The button is then hidden whenever
                // RoleSevenDayLogin.GetAllStatus returns true.
                Vector3 v = kaiFuDaLiPeg.sprtIcon.transform.localPosition;
                v.y += 10;
                kaiFuDaLiPeg.sprtIcon.transform.localPosition = v;
            }
            bool allstatus = RoleSevenDayLogin.Instance().GetAllStatus();//七天登陆
            kaiFuDaLiButton.gameObject.SetActive(!allstatus);
        }

        if (playerInfoWnd.isNewPlayerInfo)
        {
            this.mysteryShopButton = WndRootGameobject.transform.Find("Left/MysteryShopBtn");
            PlayerinfoButton mysteryShopPeg = this.mysteryShopButton.GetComponent<PlayerinfoButton>();
            if (mysteryShopPeg)
            {
                mysteryShopPeg.Show("ShenMiShangDian", "IconShenMiShangDian", OnMysteryShopClicked);
            }
            this.rankButton = WndRootGameobject.transform.Find("Left/RankButton").GetComponent<PlayerinfoButton>();
            rankButton.Show("PaiHangBang", "IconPaiHangBang", OnRankButtonClicked);
        }

        this._zhuanJingButton = WndRootGameobject.transform.Find("Top/ZhuanJingBtn").gameObject;
        if (null != this._zhuanJingButton)
        {
            UIEventListener.Get(this._zhuanJingButton.gameObject).onClick = this.OnOpenZhuanJing;
        }
        // All three preview targets share one handler, which tells them apart by object name.
        tranPreviewCharClickObjs[0] = WndRootGameobject.transform.Find("CharsClickObjs/Left");
        if (tranPreviewCharClickObjs[0])
        {
            UIEventListener.Get(tranPreviewCharClickObjs[0].gameObject).onClick = this.OnPreviewCharClicked;
        }
        tranPreviewCharClickObjs[1] = WndRootGameobject.transform.Find("CharsClickObjs/Middle");
        if (tranPreviewCharClickObjs[1])
        {
            UIEventListener.Get(tranPreviewCharClickObjs[1].gameObject).onClick = this.OnPreviewCharClicked;
        }
        tranPreviewCharClickObjs[2] = WndRootGameobject.transform.Find("CharsClickObjs/Right");
        if (tranPreviewCharClickObjs[2])
        {
            UIEventListener.Get(tranPreviewCharClickObjs[2].gameObject).onClick = this.OnPreviewCharClicked;
        }

        // ProtossNotify points at the protoss button's label, or in the new layout at the daily
        // mission button's label. SetProtossNum drives whichever one it is.
        ProtossNotify = WndRootGameobject.transform.Find("Top/ProtossBtn/NotifyLabel").gameObject;
        //新界面
        if (playerInfoWnd.isNewPlayerInfo)
        {
            ProtossNotify = WndRootGameobject.transform.Find("Top/DailyMissionBtn/NotifyLabel").gameObject;
        }
        g = WndRootGameobject.transform.Find("Top/ButtonDailyMission");
        if (null != g)
        {
            UIEventListener.Get(g.gameObject).onClick = this.OnDailyMissionClicked;
        }
        g = WndRootGameobject.transform.Find("Top/DailyMissionBtn");
        if (null != g)
        {
            PlayerinfoButton dailyMissionPeg = g.GetComponent<PlayerinfoButton>();
            if (dailyMissionPeg)
            {
                dailyMissionPeg.Show("MeiRiRenWu", "IconMeiRiRenWu", OnDailyMissionClicked);
            }
        }
        // Recharge binding follows the same lookup order as activities: the left button first,
        // then the top button in the new layout.
        g = WndRootGameobject.transform.Find("Left/ChongZhiBtn");
        if (null != g)
        {
            UIEventListener.Get(g.gameObject).onClick = this.OnChongZhiBtnClicked;
        }
        else if (playerInfoWnd.isNewPlayerInfo)
        {
            //左侧按钮，新界面挪到顶部
            g = WndRootGameobject.transform.Find("Top/ChongZhiBtn");
            UIEventListener.Get(g.gameObject).onClick = this.OnChongZhiBtnClicked;
        }
        // GuideAwardObj and its StarBak sprite back the countdown in Update. Clicking the object
        // attempts a claim.
        GuideAwardObj = WndRootGameobject.transform.Find("Top/GuideAwardObj").gameObject;
        if (GuideAwardObj != null)
            UIEventListener.Get(GuideAwardObj).onClick = this.OnReChargeGuideReward;
        GuideAwardObjSpr = WndRootGameobject.transform.Find("Top/GuideAwardObj/StarBak").GetComponent<UISprite>();
        // The level-up button gets a raw click handler and, when it has a PlayerinfoButton, a Show
        // call with the same handler. levelUpRewardNotify is taken from that component and used by
        // the new layout badge.
        _levelUpRewardBtn = WndRootGameobject.transform.Find("Top/LevelUpRewardBtn").gameObject;
        if (_levelUpRewardBtn != null)
        {
            UIEventListener.Get(_levelUpRewardBtn).onClick = this._LevelRewardBtnOnClick;
        }
        if (null != _levelUpRewardBtn)
        {
            PlayerinfoButton levelUpPeg = _levelUpRewardBtn.GetComponent<PlayerinfoButton>();
            if (levelUpPeg)
            {
                levelUpRewardNotify = levelUpPeg.notifyCtrl;
                levelUpPeg.Show("DengJiJiangLi", "IconDengJiJiangLi", _LevelRewardBtnOnClick);
            }
        }
        // The sign-in button and its NotifyLabel child are looked up without null checks.
        // _SetDaySignAnimationGO toggles that label.
        _DaySignRewardBtn = WndRootGameobject.transform.Find("Top/SignInBtn").gameObject;
        goDailySignInNotify = _DaySignRewardBtn.transform.Find("NotifyLabel").gameObject;
        UIEventListener.Get(_DaySignRewardBtn).onClick = this._DaySignInBtnOnClick;

        //练丹路
        if (goLianHua != null)
        {
            // goLianHua comes from AddReference, which is why that method has to run first.
            PlayerinfoButton lianHuaPeg = goLianHua.GetComponent<PlayerinfoButton>();
            if (lianHuaPeg)
            {
                lianHuaPeg.Show("LianDanLu", "IconLianDanLu", WillgoLianHua);
            }
        }
    }
    /// <summary>
    /// Resolves each widget only while its field is null, so repeated calls keep the first lookup.
    /// It then configures the button group. The phone reward button starts hidden, and Update shows
    /// it unless PhoneGiftState is 1.
    /// </summary>
    private void AddReference()
    {
        if (null == actNotifyLabel)
        {
            actNotifyLabel = WndRootGameobject.transform.Find("Top/ActivitiesBtn/NotifyLabel").GetComponent<MulNotifyLabelCtrl>();
        }

        if (null == goGiftBtn)
        {
            goGiftBtn = WndRootGameobject.transform.Find("Anchor-Top/BonusButton").gameObject;
        }

        if (null == goPhoneRewardBtn)
        {
            goPhoneRewardBtn = WndRootGameobject.transform.Find("Left/ButtonPhoneBill").gameObject;
            goPhoneRewardBtn.SetActive(false);
        }

        if (null == playerInfoWnd)
        {
            playerInfoWnd = WndRootGameobject.transform.Find("PlayerInfoWnd").GetComponent<PlayerInfoControl>();
            playerInfoWnd.OpennrWnd = "HUDWnd";
        }

        if (null == goLianHua)
        {
            goLianHua = WndRootGameobject.transform.Find("Left/LianHua").gameObject;
        }

        //监狱长
        if (arrowDown == null)
        {
            // The arrowDown marker is hidden from level 10 on. SetArrowDownShow can show it again
            // while the HUD is open.
            arrowDown = WndRootGameobject.transform.Find("arrowDown").gameObject;
        }
        if (GameApp.GetMainRole().Level >= 10 && arrowDown != null)
        {
            arrowDown.SetActive(false);
        }

        if (this._shoppingMallBtn == null)
        {
            this._shoppingMallBtn = WndRootGameobject.transform.Find("Top/Box").gameObject;
        }
        //ButtonGroup
        rightBtnGroup.SetAutoZoomInFirstButton(false);

        // Slots 0, 1, 2 and 4 are configured, and the last boolean differs only for slot 1. Slot 4
        // then gets its click sound and its notify label becomes socialNotify, and slot 2's label
        // becomes pvpRewardNotify.
        rightBtnGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "0", "NiuDan",
            OnZhaoMuBtnClicked, 24, 1, true);
        rightBtnGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "1", "TuPo",
            this.OnStrongBtnClicked, 24, 1, false);
        rightBtnGroup.SetButton(2, ButtonGroup.ButtonColor.eBC_YELLOW, "2", "TiaoZhan",
            OnMatchBtnClicked, 24, 1, true);
        rightBtnGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_YELLOW, "4", "SheJiao",
            OnSocialBtnClicked, 24, 1, true);

        rightBtnGroup.GetButtonByPos(4).SetClickedSound("0");

        socialNotify = rightBtnGroup.GetButtonByPos(4).notifyLabel;
        socialNotify.Init(0, null);

        pvpRewardNotify = rightBtnGroup.GetButtonByPos(2).notifyLabel;
    }

    /// <summary>
    /// Opens no game window itself. When ChouJiangWnd is closed, it requests draw card data and
    /// shows the waiting window unless it is already showing.
    /// </summary>
    public void OnZhaoMuBtnClicked(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("ChouJiangWnd").IsClose())
        {
            GameApp.GetNetManager().SendTReqMyDrawCardData();
            //请求“宝箱”数据时打开等待界面
            WaitingWnd wtwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            if (wtwnd.IsClose())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }
        }
    }

    /// <summary>
    /// 设置升级活动的红点标识
    /// </summary>
    private void _SetLevelUpRewardTag()
    {
        // Gated by the same entry-25 level as SetProtossNum. Past that level, the badge follows
        // LevelUpRewardManager.IsEnable.
        DBSystemOpenData dbdata = DBManager.GetDBFileMerge().GetSystemOpen((byte)25);
        if (dbdata != null && GameApp.GetMainRole().Level < dbdata.PlayerLevel)
        {
            return;
        }
        bool isActive = LevelUpRewardManager.IsEnable();
        _SetLevelUpAnimationGO(isActive);
    }
    /// <summary>
    /// In the new layout only the badge count, 1 or 0, is set. In the old layout the pulse tween is
    /// started with Reset when turning on and stopped when turning off, and the luo and NotifyLabel
    /// children follow isActive.
    /// </summary>
    private void _SetLevelUpAnimationGO(bool isActive)
    {
        if (_levelUpRewardBtn != null)
        {
            if (playerInfoWnd.isNewPlayerInfo)
            {
                if (levelUpRewardNotify)
                {
                    levelUpRewardNotify.SetNotify(MenuNotifyEnum.Activities, isActive ? 1 : 0);
                }
                return;
            }
            if (isActive && !_levelUpRewardBtn.GetComponent<TweenScale>().enabled)
            {
                _levelUpRewardBtn.GetComponent<TweenScale>().enabled = isActive;
                _levelUpRewardBtn.GetComponent<TweenScale>().Reset();
            }
            else
            {
                if (_levelUpRewardBtn.GetComponent<TweenScale>() && _levelUpRewardBtn.GetComponent<TweenScale>().enabled)
                {
                    _levelUpRewardBtn.GetComponent<TweenScale>().enabled = isActive;
                }
            }

            NGUITools.SetActive(_levelUpRewardBtn.transform.Find("luo").gameObject, isActive);
            NGUITools.SetActive(_levelUpRewardBtn.transform.Find("NotifyLabel").gameObject, isActive);
        }
    }

    /// <summary>
    /// 设置每日签到红点标识
    /// </summary>
    private void _SetDaySignInRewardTag()
    {
        // Asks the sign-in window whether a reward can be claimed. Only the new layout displays
        // the result.
        QianDaoWnd qdWnd = GameApp.GetUIManager().GetWnd("QianDaoWnd") as QianDaoWnd;
        bool isActive = qdWnd.CanGetReward();
        _SetDaySignAnimationGO(isActive);
    }
    private void _SetDaySignAnimationGO(bool isActive)
    {
        if (playerInfoWnd.isNewPlayerInfo)
        {
            if (goDailySignInNotify)
            {
                goDailySignInNotify.SetActive(isActive);
            }
            NGUITools.SetActive(_DaySignRewardBtn.transform.Find("luo").gameObject, isActive);
            return;
        }
    }

    /// <summary>
    /// A slot still in eBS_UNOPEN pops message 159 and stops. Otherwise the window is opened only
    /// if it is closed, and then the HUD is hidden.
    /// </summary>
    public void OnStrongBtnClicked(GameObject go)
    {
        if (rightBtnGroup && rightBtnGroup.GetButtonByPos(1).State == ButtonGroup.ButtonStatus.eBS_UNOPEN)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("159");
            return;
        }

        if (GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").IsClose())
        {
            GameApp.GetUIManager().OpenWnd("CardZhuanJingWnd", true, true, eUILayer.MaxLayer);
            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() == true)
                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same gate with message 504. PeiYangAtlas is loaded after the gate, and both
    /// PushMapWnd and the HUD are deactivated when the arena window opens.
    /// </summary>
    public void OnMatchBtnClicked(GameObject go)
    {
        if (rightBtnGroup.GetButtonByPos(2).State == ButtonGroup.ButtonStatus.eBS_UNOPEN)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("504");
            return;
        }
        AtlasManager.GetInstance().LoadAtlasData("PeiYangAtlas");
        if (GameApp.GetUIManager().GetWnd("AthleticsWnd").IsClose())
        {
            GameApp.GetUIManager().OpenWnd("AthleticsWnd", true, true, eUILayer.MaxLayer);
            if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() == true)
                GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);
            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() == true)
                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
        }
    }
    /// <summary>
    /// Loads the atlas before the gate, checks slot 3 with message 128, then follows the same
    /// open-and-hide pattern.
    /// </summary>
    public void OnFabaoBtnClicked(GameObject go)
    {
        AtlasManager.GetInstance().LoadAtlasData("PeiYangAtlas");
        if (rightBtnGroup && rightBtnGroup.GetButtonByPos(3).State == ButtonGroup.ButtonStatus.eBS_UNOPEN)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("128");
            return;
        }

        if (GameApp.GetUIManager().GetWnd("FaBaoBaseWnd").IsClose())
        {
            GameApp.GetUIManager().OpenWnd("FaBaoBaseWnd", true, true, eUILayer.MaxLayer);
            if (GameApp.GetUIManager().GetWnd("PushMapWnd").IsOpen() == true)
                GameApp.GetUIManager().GetWnd("PushMapWnd").SetActive(false);
            if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() == true)
                GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
        }
    }

    /// <summary>
    /// The lock message id is the LocalID of system-open entry 12, and the lock applies only to
    /// NewBie roles.
    /// </summary>
    public void OnSocialBtnClicked(GameObject go)
    {
        if (!SetOpenScoial && GameApp.Instance().NewBie)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen((byte)12).LocalID.ToString());
            return;
        }
        GameApp.GetUIManager().OpenWnd("SocialSelectWnd", true, true, eUILayer.MaxLayer);
    }

    /// <summary>
    /// Returns early while a social fetch is in progress. Otherwise it clears all social data,
    /// requests the friend list and shows the waiting window marked bSpecial.
    /// </summary>
    public void OnSocialEntrySelected(GameObject go)
    {
        if (!SetOpenScoial && GameApp.Instance().NewBie)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen((byte)12).LocalID.ToString());
            return;
        }
        if (SocialData.Instance.IsFetchingSocialData)
        {
            return;
        }
        SocialData.Instance.ClearAll(true);
        GameApp.GetNetManager().SendReqGetFriendList_GS();
        WaitingWnd wtwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wtwnd.IsClose())
        {
            wtwnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    //卡牌兑换
    public void OnKaPaiDuiHuanClicked(GameObject go)
    {
        // The lock applies only to NewBie roles below entry 24's level. CurentWnd is set before
        // OpenWnd so the window opens on the chip tab. When an instance exists, its tab is also
        // switched directly.
        DBSystemOpenData dbdata = DBManager.GetDBFileMerge().GetSystemOpen((byte)24);
        if (GameApp.GetMainRole().Level < dbdata.PlayerLevel && GameApp.Instance().NewBie == true)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(dbdata.LocalID.ToString());
            return;
        }
        (GameApp.GetUIManager().GetWnd("LevelRewardWnd") as LevelRewardWnd).CurentWnd = ExchangeWndStatus.eCWS_CHIP;
        GameApp.GetUIManager().OpenWnd("LevelRewardWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
        if (null != LevelRewardWnd.Instance)
        {
            LevelRewardWnd.Instance.FrameWndComp.SetCurrTab(ExchangeWndStatus.eCWS_CHIP);
        }
    }

    /// <summary>
    /// Requests rank data with argument 1 and shows a simple wait. Nothing else is opened here.
    /// </summary>
    public void OnRankButtonClicked(GameObject go)
    {
        GameApp.GetNetManager().SendReqUserIndicatorRankMsg(1);
        CommonFunc.SimplyWaiting(true);
    }

    /// <summary>
    /// 神秘商店
    /// </summary>
    /// <param name="go">商店按钮</param>
    public void OnMysteryShopClicked(GameObject go)
    {
        // The lock uses entry 2. Past it, _RequestChipListForShop opens the shop once chip data
        // has loaded.
        DBSystemOpenData dbdata = DBManager.GetDBFileMerge().GetSystemOpen((byte)2);
        if (GameApp.GetMainRole().Level < dbdata.PlayerLevel && GameApp.Instance().NewBie == true)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(dbdata.LocalID.ToString());
            return;
        }
        this._RequestChipListForShop();
    }

    /// <summary>
    /// Sets the static QianDaoWnd.isFromHud flag before requesting the sign-in config. No window is
    /// opened here.
    /// </summary>
    private void _DaySignInBtnOnClick(GameObject go)
    {
        if (GameApp.GetUIManager().GetWnd("QianDaoWnd").IsClose())
        {
            QianDaoWnd.isFromHud = true;
            GameApp.GetNetManager().DoReqLoginSignConfMsg();
        }
    }

    /// <summary>
    /// OnChanged holds a single callback, so whichever of the mall or activities buttons was
    /// clicked last wins. The config request is sent only when the waiting window is not already
    /// up, but the callback is replaced either way.
    /// </summary>
    private void _boxBtnOnClick(GameObject go)
    {
        DBActivitiesBaseData.Instance().OnChanged = this._OpenShoppingMallWnd;
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqActConfigs(DBActivitiesBaseData.Instance().ActConfigVersion);
        }
    }

    private void _ReqMysticalShopItem()
    {
        GameApp.GetNetManager().ReqMysticalShopItem();
    }

    private void _RequestChipList()
    {
        (GameApp.GetUIManager().GetWnd("LevelRewardWnd") as LevelRewardWnd).CurentWnd = ExchangeWndStatus.eCWS_CHIP;
        GameApp.GetUIManager().OpenWnd("LevelRewardWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
        if (null != LevelRewardWnd.Instance)
        {
            LevelRewardWnd.Instance.FrameWndComp.SetCurrTab(ExchangeWndStatus.eCWS_CHIP);
        }
    }

    /// <summary>
    /// Skipped entirely while the waiting window is open. Otherwise it sends the shop item request
    /// and the chip list request, setting OnLoaded before the second so _OpenMysteryShopWnd runs on
    /// load.
    /// </summary>
    private void _RequestChipListForShop()
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            this._ReqMysticalShopItem();
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            ChipCardData.Instance().OnLoaded = this._OpenMysteryShopWnd;
            GameApp.GetNetManager().ReqChipList(GameApp.GetMainRole().UserID);
        }
    }

    private void _RemoveRegisterForLevelUPWnd()
    {
        ChipCardData.Instance().OnLoaded = null;
    }

    /// <summary>
    /// Closes the wait first, then opens the exchange window on its shop tab, also switching an
    /// existing instance's tab.
    /// </summary>
    private void _OpenMysteryShopWnd()
    {
        this._CloseWaitingWnd();
        (GameApp.GetUIManager().GetWnd("LevelRewardWnd") as LevelRewardWnd).CurentWnd = ExchangeWndStatus.eCWS_SHOP;
        GameApp.GetUIManager().OpenWnd("LevelRewardWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
        if (null != LevelRewardWnd.Instance)
        {
            Debuger.Log("Calling set tab to shop...");
            LevelRewardWnd.Instance.FrameWndComp.SetCurrTab(ExchangeWndStatus.eCWS_SHOP);
        }
    }

    /// <summary>
    /// Applies the scene culling mask, opens the window if it is not open, and deactivates
    /// ZhandouWnd and the HUD if they are open.
    /// </summary>
    private void WillgoLianHua(GameObject go)
    {
        GameApp.GetScenesManager().SetCullingMask();
        if (!GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("ShiPinLianHuaWnd", true, true, eUILayer.MaxLayer);
        }

        if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen() == true)
            GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(false);
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() == true)
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
    }

    /// <summary>
    /// BonusWnd.Instance is used right after OpenWnd to fill the list, before any window is hidden.
    /// </summary>
    private void OnBonusClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("BonusWnd", true, true, eUILayer.MaxLayer);
        BonusWnd.Instance.FillBonusList();
        if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen() == true)
            GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(false);
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() == true)
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
    }

    /// <summary>
    /// Gated by entry 25's level for every role, unlike the locks that apply only to NewBie roles.
    /// </summary>
    public void OnDailyMissionClicked(GameObject go)
    {
        DBSystemOpenData dbdata = DBManager.GetDBFileMerge().GetSystemOpen((byte)25);
        if (dbdata != null && GameApp.GetMainRole().Level < dbdata.PlayerLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd(dbdata.LocalID.ToString());
            return;
        }
        GameApp.GetUIManager().OpenWnd("DailyMissionWnd", true, true, eUILayer.MaxLayer);
        if (GameApp.GetUIManager().GetWnd("ZhandouWnd").IsOpen() == true) GameApp.GetUIManager().GetWnd("ZhandouWnd").SetActive(false);
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() == true) GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);

    }
    /// <summary>
    /// Looks the HUD up through the UI manager instead of using this, then deactivates it if it is
    /// open.
    /// </summary>
    public void OnOpenZhuanJing(GameObject go)
    {
        if (!GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("CardZhuanJingWnd", true, true, eUILayer.MaxLayer);
        }
        HUDWnd hudwnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        if (hudwnd.IsOpen())
        {
            hudwnd.SetActive(false);
        }
    }

    /// <summary>
    /// Works only in the lobby scene, with a login scene present and no preview animation running.
    /// Left maps to type 1, Middle to 0 and Right to 2. Any other name passes -1.
    /// </summary>
    private void OnPreviewCharClicked(GameObject go)
    {
        LoginScene loginScene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
        if ((null == goPlayingObj) && (null != loginScene) && ("LobbyScene" == GameApp.GetScenesManager().CurrentSceneName))
        {
            int type = -1;
            if ("Left" == go.name)
            {
                type = 1;
            }
            else if ("Middle" == go.name)
            {
                type = 0;
            }
            else if ("Right" == go.name)
            {
                type = 2;
            }
            goPlayingObj = loginScene.PlayPreviewCharAnim(type);
        }
    }

    /// <summary>
    /// Uses the same single-slot OnChanged pattern as the mall button. _OpenWnd opens the
    /// activities window when the configs arrive.
    /// </summary>
    private void OnActivitiesClicked(GameObject go)
    {
        DBActivitiesBaseData.Instance().OnChanged = _OpenWnd;
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetNetManager().ReqActConfigs(DBActivitiesBaseData.Instance().ActConfigVersion);
        }
    }

    /// <summary>
    /// Opens the activities window directly on page 25 without a config request, records HUDWnd as
    /// the last open window and hides the HUD.
    /// </summary>
    private void OnKaiFuDaLiClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("ActivitiesWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
        BaseWnd.sLastOpenWndName = "HUDWnd";
        ActivitiesWnd.Instance.GoToWnd(25);
        SetActive(false);
    }

    /// <summary>
    /// Closes the waiting window only if it is open, so callers can call this unconditionally.
    /// </summary>
    private void _CloseWaitingWnd()
    {
        WaitingWnd wtwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wtwnd.IsOpen())
        {
            wtwnd.CloseWnd();
        }
    }

    /// <summary>
    /// Clears OnChanged before opening, so a later config change does not reopen the mall.
    /// </summary>
    private void _OpenShoppingMallWnd()
    {
        this._CloseWaitingWnd();
        DBActivitiesBaseData.Instance().OnChanged = null;
        GameApp.GetUIManager().OpenWnd("ShoppingMallWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
        BaseWnd.sLastOpenWndName = "HUDWnd";
        SetActive(false);
    }

    private void _OpenWnd()
    {
        this._CloseWaitingWnd();
        DBActivitiesBaseData.Instance().OnChanged = null;
        GameApp.GetUIManager().OpenWnd("ActivitiesWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
        BaseWnd.sLastOpenWndName = "HUDWnd";
        SetActive(false);
    }
    /// <summary>
    /// If the recharge window is already open it is just reactivated and keeps its current type.
    /// SetType is applied only on a fresh open.
    /// </summary>
    private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
    {
        if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
        }
        else
        {
            GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
            IOSRechargeWnd wnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
            wnd.SetType(type);
        }
    }

    public void OnChongZhiBtnClicked(GameObject go)
    {
        this._Rechange();
    }

    /// <summary>
    /// Handler for MiscData.OnError. It passes PopRechargeWnd the _DeleCloseWin callback plus two
    /// callbacks that show and hide this HUD.
    /// </summary>
    private void _DeleRecharge()
    {
        GameApp.GetUIManager().PopRechargeWnd(this._DeleCloseWin, _showWhenIconHidden, _hideWhenIconShow);
    }

    private void _hideWhenIconShow()
    {
        this.SetActive(false);
    }

    private void _showWhenIconHidden()
    {
        this.SetActive(true);
    }

    /// <summary>
    /// Roles that have never paid go to activities page 10 through _GotoTheFirstRecharge. Roles
    /// that have paid get the recharge window.
    /// </summary>
    private void _Rechange()
    {
        if (!GameApp.GetMainRole().IsChargedRMB())
        {
            this._GotoTheFirstRecharge();
        }
        else
        {
            this._DeleCloseWin();
        }
    }

    private void _GotoTheFirstRecharge()
    {
        this._CloseWaitingWnd();
        DBActivitiesBaseData.Instance().OnChanged = null;
        GameApp.GetUIManager().OpenWnd("ActivitiesWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
        BaseWnd.sLastOpenWndName = "HUDWnd";
        ActivitiesWnd.Instance.GoToWnd(10);
        SetActive(false);
    }

    /// <summary>
    /// Opens the recharge window with the IOSRecharge type, hides the HUD if it is open and records
    /// HUDWnd as the last open window.
    /// </summary>
    private void _DeleCloseWin()
    {
        this._OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);
        if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen() == true)
            GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(false);
        BaseWnd.sLastOpenWndName = "HUDWnd";
    }

    private void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }

    #region exchange scale animation

    /// <summary>
    /// Blocks future exchange tweens and switches any existing tween to Once, so a looping pulse
    /// stops repeating.
    /// </summary>
    private void _EndExchangeScale()
    {
        _isExchangeScaleActive = false;
        if (null == _starRewardBtnObj)
        {
            return;
        }
        TweenScale scale = _starRewardBtnObj.GetComponent<TweenScale>();
        if (null != scale)
        {
            scale.style = UITweener.Style.Once;
        }
    }

    private void _StartExchangeScale()
    {
        _StartExchangeScaleITween();
    }

    /// <summary>
    /// Scans star reward entries for levels up to LevelData.AlreadyID and returns true at the first
    /// card not yet exchanged. Returns false when nothing qualifies or the table is empty.
    /// </summary>
    private bool _isEnableStarChange()
    {
        Dictionary<int, List<StarRewardData>> dataList = DBManager.GetDBStarReward().GetLevelDBData();
        foreach (KeyValuePair<int, List<StarRewardData>> kv in dataList)
        {
            if (kv.Key <= LevelData.Instance().AlreadyID)
            {
                foreach (StarRewardData data in kv.Value)
                {
                    if (!CardRewardData.Instance().IsCardExchanged((byte)data.MapID, (uint)data.CardID))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Looks up the star reward button on first use and starts the pulse only when some exchange is
    /// available.
    /// </summary>
    private void _StartExchangeScaleITween()
    {
        if (null == _starRewardBtnObj)
        {
            _starRewardBtnObj = WndRootGameobject.transform.Find("Left/StarRewardBtn").gameObject;
        }

        if (this._isEnableStarChange())
        {
            this._StartExchangeScaleHTL();
        }
    }

    /// <summary>
    /// Configures a looping ease-in-out pulse from 1.1 down to 1 scale, one second per cycle after
    /// a one-second delay. A TweenScale is added if the button has none.
    /// </summary>
    private void _StartExchangeScaleHTL()
    {
        if (!_isExchangeScaleActive)
        {
            return;
        }
        if (null == _starRewardBtnObj)
        {
            _starRewardBtnObj = WndRootGameobject.transform.Find("Left/StarRewardBtn").gameObject;
        }
        TweenScale scale = _starRewardBtnObj.GetComponent<TweenScale>();
        if (null == scale)
        {
            scale = _starRewardBtnObj.AddComponent<TweenScale>();
        }
        scale.delay = 1f;
        scale.from = new Vector3(1.1f, 1.1f, 1);
        scale.to = new Vector3(1f, 1f, 1);
        scale.style = UITweener.Style.Loop;
        scale.method = UITweener.Method.EaseInOut;
        scale.duration = 1;
        scale.enabled = true;
    }

    /// <summary>
    /// Plays once from scale 1 up to 1.1, linearly, then names _StartExchangeScaleHTL as the finish
    /// callback so the looping pulse takes over.
    /// </summary>
    private void _StartExchangeScaleLTH()
    {
        if (!_isExchangeScaleActive)
        {
            return;
        }

        if (null == _starRewardBtnObj)
        {
            _starRewardBtnObj = WndRootGameobject.transform.Find("Left/StarRewardBtn").gameObject;
        }
        TweenScale scale = _starRewardBtnObj.GetComponent<TweenScale>();
        if (null == scale)
        {
            scale = _starRewardBtnObj.AddComponent<TweenScale>();
        }
        scale.delay = 1f;
        scale.from = new Vector3(1f, 1f, 1);
        scale.to = new Vector3(1.1f, 1.1f, 1f);
        scale.style = UITweener.Style.Once;
        scale.method = UITweener.Method.Linear;
        scale.duration = 1;
        scale.callWhenFinished = "_StartExchangeScaleHTL";
        scale.enabled = true;
    }
    #endregion

    /// <summary>
    /// The new layout toggles the luo sibling of the activities badge. When the old
    /// Top/ButtonActivities exists, it pulses while active. Its UIFX_Rectangle2 effect shows only
    /// if the Performance preference is non-zero, and since PlayerPrefs.GetInt returns 0 for a
    /// missing key, the effect stays hidden until that preference is set.
    /// </summary>
    public void SetActiveAnimationGO(bool isActive)
    {
        //设置活动红点
        if (playerInfoWnd.isNewPlayerInfo)
        {
            NGUITools.SetActive(actNotifyLabel.transform.parent.Find("luo").gameObject, isActive);
        }

        if (null == WndRootGameobject.transform.Find("Top/ButtonActivities"))
        {
            return;
        }
        Transform tran = WndRootGameobject.transform.Find("Top/ButtonActivities");
        if (isActive && !tran.GetComponent<TweenScale>().enabled)
        {
            tran.GetComponent<TweenScale>().enabled = isActive;
            tran.GetComponent<TweenScale>().Reset();
        }
        else
        {
            if (tran.GetComponent<TweenScale>().enabled)
            {
                tran.GetComponent<TweenScale>().enabled = isActive;
            }
        }

        GameObject specialEffectObj = tran.transform.Find("UIFX_Rectangle2").gameObject;
        if (PlayerPrefs.GetInt("Performance") == 0)
        {
            NGUITools.SetActive(specialEffectObj, false);
        }
        else
        {
            NGUITools.SetActive(specialEffectObj, isActive);
        }
    }

    public void HideClickBox(bool active)
    {
        if (goClickBox != null)
        {
            goClickBox.SetActive(active);
        }
    }

    /// <summary>
    /// Asks the click box to refresh its button state. Does nothing before OnOpen has created the
    /// click box.
    /// </summary>
    public void UpdateEnterButton()
    {
        if (goClickBox != null)
        {
            HUDClickBox click = goClickBox.GetComponent<HUDClickBox>();
            if (click != null)
            {
                click.UpButtonState();
            }
        }
    }

    /// <summary>
    /// 引导奖励领取返回
    /// </summary>
    /// <param name="duiHuanTime">兑换领取次数</param>
    public void ResponeAwardTime(byte duiHuanTime, List<DBRewardRuleItemData> thisList)
    {
        // Handles the reply to a guide reward claim. The waiting window closes, the claim count is
        // stored so the next index becomes count plus one, and BegianGuideRawardTime restarts the
        // countdown that Update shows.
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
        GameApp.GetMainRole().m_doneTimePrize = duiHuanTime;
        BegianGuideRawardTime = Time.time;
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
        string title = GameApp.GetLocalization().GetText("UILocal", "20577");
        ActiveRewardWnd.Instance.Show(title, thisList, ActiveRewardWnd.WinStyle.Blue);
    }
    private void OnReChargeGuideReward(GameObject go)
    {
        // A claim needs a table entry for the next index and a finished countdown, meaning
        // RewardCountTimeSum is exactly 0 as clamped by Update. Otherwise message 505 pops. The id
        // is sent as a byte.
        if (DBManager.GetDBGuide().GetGuideDuiHuanDic().ContainsKey(GameApp.GetMainRole().m_doneTimePrize + 1) && RewardCountTimeSum == 0)
        {
            int send_ID = GameApp.GetMainRole().m_doneTimePrize + 1;
            GameApp.GetNetManager().SendGSReqDoTimePrize((byte)send_ID);
            WaitingWnd wtwnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            wtwnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
        else
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("505");
        }
    }

    private void _LevelRewardBtnOnClick(GameObject go)
    {
        SetActive(false);
        GameApp.GetUIManager().OpenWnd("LevelUpRewardWnd", "HUDWnd", true, true, eUILayer.MaxLayer);
    }

    /// <summary>
    /// Tweens to local zero over one second with easeInOutBack. When it finishes, iTween calls
    /// OnCompleteMove on goClickBox, so goClickBox must exist before the first MoveIn.
    /// </summary>
    private void MoveIn(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("time", 1.0f, "position", Vector3.zero,
        "easeType", iTween.EaseType.easeInOutBack, "oncomplete", "OnCompleteMove", "oncompletetarget", goClickBox,
        "islocal", true
        ));
    }

    /// <summary>
    /// Closes the arena window if it is open, passes the received PVP data on to PVPWnd and clears
    /// IsHudOpenPvP.
    /// </summary>
    public void FadeInOpenPvP()
    {
        if (GameApp.GetUIManager().GetWnd("AthleticsWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("AthleticsWnd");
        }
        PVPWnd pvpWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
        pvpWnd.OnPVPDataReceive();
        IsHudOpenPvP = false;
    }


    /// <summary>
    /// Callback registered in OnOpen. It recounts claimable daily missions and refreshes the
    /// protoss badge.
    /// </summary>
    public void DailyMissionUpdate()
    {
        List<DailyMission> awardableMissions = MissionData.Instance().GetDailyCanAward();
        SetProtossNum(awardableMissions.Count);
    }

    //商城与活动
    #region shopping Mall & Activity

    private void _SetShoppingMallRewardTag()
    {
        // The mall button's luo child and its badge both follow GetAnyActAvailable called with 1.
        bool isActive = DBActivitiesBaseData.Instance().GetAnyActAvailable((byte)1);
        _SetShoppingMallAnimationGO(isActive);
    }

    private void _SetShoppingMallAnimationGO(bool isActive)
    {
        NGUITools.SetActive(_shoppingMallBtn.transform.Find("luo").gameObject, isActive);
        _shoppingMallBtn.GetComponent<PlayerinfoButton>().notifyCtrl.SetNotify(MenuNotifyEnum.Activities, isActive ? 1 : 0);
    }

    private void _SetKaiFuDaLiTag()
    {
        // Skipped when the button is missing or hidden, including in the old layout, where
        // AddEventListener never looks it up.
        if (this.kaiFuDaLiButton != null && this.kaiFuDaLiButton.gameObject.activeSelf)
        {
            bool isActive = DBActivitiesBaseData.Instance().GetActNotifyState(25);
            this.kaiFuDaLiButton.GetComponent<PlayerinfoButton>().notifyCtrl.SetNotify(
                MenuNotifyEnum.Activities, isActive ? 1 : 0);
        }
    }

    private void _SetMysteryShopTag()
    {
        // The free refresh count is 2 plus the VIP level's JuBaoGeNum. The badge shows above level
        // 9 when the remaining refreshes equal that count. For example, a JuBaoGeNum of 3 gives 5,
        // and a left count of 5 lights the badge.
        int count = 2 + DBManager.GetDBVIP().GetVIPDataByLevel(
            GameApp.GetMainRole().VIPLevel).JuBaoGeNum;
        bool isCanFreeRefresh = GameApp.GetMainRole().Level > 9 && ((long)RoleMystericalShop.Instance().LeftRefleshedTimes) == count;

        if (this.mysteryShopButton != null)
        {
            this.mysteryShopButton.GetComponent<PlayerinfoButton>().notifyCtrl.SetNotify(MenuNotifyEnum.Activities, isCanFreeRefresh ? 1 : 0);
        }
    }
    #endregion

    public void SetArrowDownShow()
    {
        if (IsOpen() && WndRootGameobject != null && arrowDown != null)
        {
            arrowDown.SetActive(true);
        }
    }

    /// <summary>
    /// Checks chip lists for races 1 to 4 and lights the badge when any of them is enabled and the
    /// role is above level 9. It is called through the PlayerinfoButton that AddEventListener sets
    /// up.
    /// </summary>
    private void UpdateExchangeNotify(MulNotifyLabelCtrl ntfCtrl)
    {
        bool isCanExchange = false;

        List<DBCardChipData> resultList = DBManager.GetDBCardChip().GetChipDataByRace(1u);
        if (ChipCardData.Instance().IsChipDataListEnable(resultList, false))
        {
            isCanExchange = true;
        }
        resultList = DBManager.GetDBCardChip().GetChipDataByRace(2u);
        if (ChipCardData.Instance().IsChipDataListEnable(resultList, false))
        {
            isCanExchange = true;
        }
        resultList = DBManager.GetDBCardChip().GetChipDataByRace(3u);
        if (ChipCardData.Instance().IsChipDataListEnable(resultList, false))
        {
            isCanExchange = true;
        }
        resultList = DBManager.GetDBCardChip().GetChipDataByRace(4u);
        if (ChipCardData.Instance().IsChipDataListEnable(resultList, false))
        {
            isCanExchange = true;
        }
        ntfCtrl.SetNotify(MenuNotifyEnum.Activities,
            GameApp.GetMainRole().Level > 9 && isCanExchange ? 1 : 0);
    }
}
