/*
 * Drives the explore scene as a MonoBehaviour. Awake finds named child objects, collects the
 * ground animations, turns RunTime into a speed scale and builds near, middle and far scene layers
 * plus the pets and events managers. Every frame, Update recomputes the speeds, updates the
 * managers, runs the advance timer that ends an explore, handles special entry parameters from the
 * explore scene, times out requests and applies the quality setting. A button request passes
 * guards, may force the current event over and defer itself through that event's over callback,
 * then opens a waiting window and sends a network request. A Handle method closes the waiting
 * window, and Explore passes server data to the events manager, which can start the advance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExploreSceneMgr : MonoBehaviour
{
    // Constant Variables.
    private const float StandRunTime = 7f;      // The standard explore Scene runtime.
    /// <summary>
    /// Base layer speeds for the standard run time. They are multiplied by TimeEpsilon =
    /// StandRunTime / RunTime.
    /// </summary>
    private const float StandFarSpeed = 4f;
    private const float StandMidSpeed = 5f;
    private const float StandNearSpeed = 6f;

    // Additive Scenes.
    private GameObject NearScenes;
    private GameObject MiddleScenes;
    private GameObject FarScenes;

    // Property Variables.
    private float Radius = 37.42f;
    /// <summary>
    /// With the default of 4, TimeEpsilon is 7 / 4 = 1.75, which gives NearSpeed 10.5, MiddleSpeed
    /// 8.75 and FarSpeed 7. UpdateSpeed recomputes these every frame, so a change to RunTime takes
    /// effect on the next frame.
    /// </summary>
    public float RunTime = 4f;
    private float TimeEpsilon = 1f;
    private float FarSpeed = 4f;
    private float MiddleSpeed = 5f;
    private float NearSpeed = 6f;

    // Private infos.
    private GameObject ExploreGround;
    private GameObject Spawns;
    private GameObject GroundParent;
    private GameObject FxObjects;
    private float mExploreGroundRadius;
    private Vector3 mExploreGroundSize = Vector3.zero;
    private Vector3 mExploreGroundCenter = Vector3.zero;
    private List<Animation> mGroundAnims = new List<Animation>();

    // Explore Management.
    private bool mbIsAdvancing;
    /// <summary>
    /// The advance phase: mAdvanceTimer counts up to mAdvanceTime, and IsExploreing compares the
    /// two.
    /// </summary>
    private float mAdvanceTimer;
    private float mAdvanceTime;
    private bool mbIsLevelUpApChecked;

    private ExplorePetsMgr mPetsMgr;
    private ExploreEventMgr mEventsMgr;
    private ExploreWnd mExploreWnd;

    /// <summary>
    /// BeginExplore sets this and nothing in this class clears it. Once set, Update stops applying
    /// EnableMovement to the layers.
    /// </summary>
    private bool mbHasOpreation;

    public bool EnableMovement = false;

    private int mExploreID;

    // SceneModule Management.
    private SceneModuleMgr[] mSceneModuleMgr = new SceneModuleMgr[3];
    
    // Request Management.
    private bool mbIsRequestingExplore;
    /// <summary>
    /// While a request is pending, mRequestTimer counts up. Past mRequestTimeout (0.5 s), the
    /// waiting state ends and a notice is shown.
    /// </summary>
    private float mRequestTimer;
    private float mRequestTimeout = 0.5f;

    // query some module info.
    protected bool mbIsEnablePlayerInfo = true;
    
    // Event Data.
    public ContestEventData mEventData_Contest = new ContestEventData();
    public DebrisEventData mEventData_Debris = new DebrisEventData();
    public FriendEventData mEventData_Friend = new FriendEventData();
    public MonsterEventData mEventData_Monster = new MonsterEventData();
    public BoxEventData mEventData_CopperBox = new BoxEventData(EventBoxType.eCopper);
    public BoxEventData mEventData_SilverBox = new BoxEventData(EventBoxType.eSilver);
    public BoxEventData mEventData_GoldBox = new BoxEventData(EventBoxType.eGold);
    public AccessoryEventData mEventData_Accessory = new AccessoryEventData();
    public TowerEventData mEventData_Tower = new TowerEventData();
    public AutoEventData mEventData_Auto = new AutoEventData();
    public DreamLandEventData mEventData_DreamLand = new DreamLandEventData();



    #region ==================== Initialization ====================
    private void Awake()
    {
        // This must run first, because the ground, layer and spawn fields read below are filled
        // here.
        InitComps();

        if (ExploreGround != null)
        {
            Vector3 groundCenter = ExploreGround.GetComponent<MeshRenderer>().bounds.center;
            Vector3 groundSize = ExploreGround.GetComponent<MeshRenderer>().bounds.size;
            // The mean of the ground bounds' height and depth. For example, a size of (0, 40, 30)
            // gives 35.
            mExploreGroundRadius = (groundSize.y + groundSize.z) * 0.5f;
        }

        if (GroundParent != null)
        {
            // Only direct children that carry an Animation component are collected.
            for (int i = 0; i < GroundParent.transform.childCount; i++)
            {
                Animation anim = GroundParent.transform.GetChild(i).gameObject.GetComponent<Animation>();
                if (anim != null)
                {
                    mGroundAnims.Add(anim);
                }
            }
        }

        // This is the same calculation UpdateSpeed repeats each frame.
        TimeEpsilon = StandRunTime / RunTime;
        NearSpeed = StandNearSpeed * TimeEpsilon;
        MiddleSpeed = StandMidSpeed * TimeEpsilon;
        FarSpeed = StandFarSpeed * TimeEpsilon;

        mSceneModuleMgr[0] = new SceneModuleMgr();
        // All three layers share Radius and each gets its own scaled speed.
        mSceneModuleMgr[0].Init(NearScenes, Radius, 10, NearSpeed);

        mSceneModuleMgr[1] = new SceneModuleMgr();
        mSceneModuleMgr[1].Init(MiddleScenes, Radius, 20, MiddleSpeed);

        mSceneModuleMgr[2] = new SceneModuleMgr();
        mSceneModuleMgr[2].Init(FarScenes, Radius, 50, FarSpeed);
    }

    private void InitComps()
    {
        string compName = string.Empty;
        Transform comp = null;

        // Far.
        compName = "Far";
        // Each lookup searches under this transform by name. A part that is not found leaves its
        // field null.
        comp = CommonFunc.Find(transform, ref compName);
        if (comp != null)
        {
            FarScenes = comp.gameObject;
        }

        // Middle.
        compName = "Middle";
        comp = CommonFunc.Find(transform, ref compName);
        if (comp != null)
        {
            MiddleScenes = comp.gameObject;
        }

        // Near.
        compName = "Near";
        comp = CommonFunc.Find(transform, ref compName);
        if (comp != null)
        {
            NearScenes = comp.gameObject;
        }

        // Ground.
        compName = "tansuo_map_03";
        comp = CommonFunc.Find(transform, ref compName);
        if (comp != null)
        {
            ExploreGround = comp.gameObject;
        }

        // Ground Parent.
        compName = "Ground";
        comp = CommonFunc.Find(transform, ref compName);
        if (comp != null)
        {
            GroundParent = comp.gameObject;
        }

        // FXs
        compName = "FX";
        comp = CommonFunc.Find(transform, ref compName);
        if (comp != null)
        {
            FxObjects = comp.gameObject;
        }

        compName = "Spawns";
        comp = CommonFunc.Find(transform, ref compName);
        if (comp != null)
        {
            Spawns = comp.gameObject;
        }

        mPetsMgr = new ExplorePetsMgr(this, Spawns, 1f);
        // At this point NearSpeed still holds its field default of 6, because Awake computes the
        // speeds only after InitComps returns. UpdateSpeed replaces it on the first frame.
        mEventsMgr = new ExploreEventMgr(this, Spawns, NearSpeed);
    }

    public ExploreWnd GetExploreWnd()
    {
        return mExploreWnd;
    }
    #endregion



    #region ==================== Update ====================
    private void UpdateQuality()
    {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so an unset preference also hides
        // the middle layer and the effects. The check runs every frame.
        if (PlayerPrefs.GetInt("Performance") == 0)
        {
            if (MiddleScenes != null)
            {
                MiddleScenes.SetActive(false);
            }

            if (FxObjects != null)
            {
                FxObjects.SetActive(false);
            }
        }
        else
        {
            if (MiddleScenes != null)
            {
                MiddleScenes.SetActive(true);
            }

            if (FxObjects != null)
            {
                FxObjects.SetActive(true);
            }
        }
    }

    private void UpdateSpeed()
    {
        TimeEpsilon = StandRunTime / RunTime;
        NearSpeed = StandNearSpeed * TimeEpsilon;
        MiddleSpeed = StandMidSpeed * TimeEpsilon;
        FarSpeed = StandFarSpeed * TimeEpsilon;

        // The events manager gets the near-layer speed, so events move with the nearest scenery.
        mSceneModuleMgr[0].SetSpeed(NearSpeed, TimeEpsilon);
        mSceneModuleMgr[1].SetSpeed(MiddleSpeed, TimeEpsilon);
        mSceneModuleMgr[2].SetSpeed(FarSpeed, TimeEpsilon);
        mEventsMgr.SetSpeed(NearSpeed, TimeEpsilon);
    }

    private void UpdateSpecialEvent()
    {
        if (GameApp.GetScenesManager() == null)
            return;

        ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        if (scene != null)
        {
            // Each handled case calls Reset on the explore info, so it runs only once. The
            // level-loaded cases leave Param unchanged until the level loads, and are retried
            // every frame until then.
            switch (scene.GetExploreInfo().Param)
            {
                // Normal Explorise.
                case ExploreParam.eNormal:
                    break;

                // Multi silver to gold.
                case ExploreParam.eSilverToGold:
                    {
                        scene.GetExploreInfo().Reset();

                        ExploreMsgData msgData = new ExploreMsgData();
                        msgData.mEventID = 8;
                        Explore(msgData);
                    }
                    break;

                // Contest return.
                case ExploreParam.eContestReturn:
                    {
                        scene.GetExploreInfo().Reset();

                        ExploreMsgData lastMsgData = new ExploreMsgData();
                        lastMsgData = scene.GetLastExploreMsgData();
                        // The last message is replayed without a rebuild. Its contest data is
                        // marked as post-result and given the win flag that the scene kept from
                        // the battle.
                        lastMsgData.mbNeedBuild = false;

                        // This cast throws InvalidCastException if the stored event data is not
                        // contest data.
                        ContestEventData contestEventData = (ContestEventData)lastMsgData.mEventData;
                        contestEventData.mEventResult = ContestEventOp.ePost;
                        contestEventData.mbWin = scene.GetLastContestResult();
                        mEventsMgr.SetFriendUserInfo((uint)contestEventData.mFriendID, contestEventData.mFriendName);

                        Explore(lastMsgData);
                    }
                    break;

                // Monster return.
                case ExploreParam.eMonsterReturn:
                    {
                        Debuger.Log("========================================== Return from Monster battle scene");
                        scene.GetExploreInfo().Reset();
                    }
                    break;

                // Encounter monster explore event.
                case ExploreParam.eEncounterMonster_FromExplore:
                    {
                        scene.GetExploreInfo().Reset();

                        ExploreMsgData msgData = new ExploreMsgData();
                        msgData.mEventID = 6;
                        msgData.mbNeedBuild = false;

                        MonsterEventData monsterEventData = new MonsterEventData();
                        monsterEventData.mEventOp = MonsterEventOp.eEncounter;
                        monsterEventData.mBattleFrom = MonsterBattleFrom.eExplore;
                        monsterEventData.mbFromInfoPanel = false;

                        msgData.mEventData = monsterEventData;

                        Explore(msgData);
                    }
                    break;

                // Encounter monster information panel.
                case ExploreParam.eEncounterMonster_FromInfoPanel:
                    {
                        if (scene.IsLevelLoaded() == true)
                        {
                            Debuger.Log("========================================== eEncounterMonster_FromInfoPanel");

                            scene.GetExploreInfo().Reset();

                            ExploreMsgData msgData = new ExploreMsgData();
                            msgData.mEventID = 6;
                            msgData.mbNeedBuild = false;

                            MonsterEventData monsterEventData = new MonsterEventData();
                            monsterEventData.mEventOp = MonsterEventOp.eEncounter;
                            monsterEventData.mBattleFrom = MonsterBattleFrom.eInfoPanel;
                            monsterEventData.mbFromInfoPanel = true;

                            msgData.mEventData = monsterEventData;

                            Explore(msgData);
                        }
                    }
                    break;

                case ExploreParam.eMonster_FromInfoPanel_BackToExplore:
                    if (scene.IsLevelLoaded() == true)
                    {
                        // The NewBoxMonUI flag decides which monster info window opens and which
                        // tab it shows.
                        if (GameApp.Instance().NewBoxMonUI)
                        {
                            GameApp.GetUIManager().OpenWnd("MonstersInfoWnd", true, true, eUILayer.MaxLayer);
                            MonstersInfoWnd.Instance.SwitchTab(MonstersInfoWnd.MonstersInfoWndStatus.eMIWS_MONSTERS_INFO);
                        }
                        else
                        {
                            GameApp.GetUIManager().OpenWnd("BoxMonInfoWnd", true, true, eUILayer.MaxLayer);
                            UIBoxMonInfo.Instance.SetTab(BoxMonInfoTab.eMonster);
                        }

                        scene.GetExploreInfo().Reset();
                        UIBoxMonInfo.mbOpenFromExplore = false;
                    }
                    break;
            }
        }
    }

    private void Update()
    {
        UpdateSpeed();

        // EnableMovement pauses or resumes the layers only until the first BeginExplore.
        if (mbHasOpreation == false)
        {
            if (EnableMovement == true)
            {
                for (int i = 0; i < mSceneModuleMgr.Length; i++)
                {
                    mSceneModuleMgr[i].Resume();
                }
            }
            else
            {
                for (int i = 0; i < mSceneModuleMgr.Length; i++)
                {
                    mSceneModuleMgr[i].Pause();
                }
            }
        }
        
        if (mEventsMgr != null)
        {
            mEventsMgr.Update();
        }

        if (mPetsMgr != null)
        {
            mPetsMgr.Update();
        }

        if (mbIsAdvancing)
        {
            // The timer is checked before it is incremented, so the first frame of an advance
            // calls UpdateAdvance with the timer at 0. EndExplore runs on the first frame the
            // timer passes mAdvanceTime.
            if (mAdvanceTimer > mAdvanceTime)
            {
                EndExplore();
                mbIsAdvancing = false;
            }
            else
            {
                UpdateAdvance();
            }

            // This flag is set once per advance, after half a second. InitRunTimeAndSpeed clears
            // it again.
            if (mAdvanceTimer > 0.5f && mbIsLevelUpApChecked == false)
            {
                mbIsLevelUpApChecked = true;
            }

            mAdvanceTimer += Time.deltaTime;
        }

        for (int i = 0; i < mSceneModuleMgr.Length; i++)
        {
            mSceneModuleMgr[i].Update();
        }

        UpdateSpecialEvent();

        UpdateRequest();

        UpdateWnd();

        UpdateQuality();
    }

    private void UpdateWnd()
    {
        // While the events are over and a window is attached, the window is switched to the
        // explore view every frame.
        if (mEventsMgr.IsOver() && mExploreWnd != null)
        {
            mExploreWnd.SwitchWnd(ExploreEventType.eExplore, true);
        }
    }

    private void UpdateRequest()
    {
        if (mbIsRequestingExplore == true)
        {
            // EndWaitingForExplore clears the requesting flag, so the timeout notice appears once
            // and the timer stops counting on later frames.
            if (mRequestTimer > mRequestTimeout)
            {
                EndWaitingForExplore();
                GameApp.GetUIManager().PopNotifyMessageWnd(GameApp.GetLocalization().GetText("UILocal", "30116"), true);
            }

            mRequestTimer += Time.deltaTime;
        }
    }

    private void UpdateAdvance()
    {
        mEventsMgr.UpdateAdvance();
    }
    #endregion



    #region ==================== Getter and Setter ====================
    public float GetAdvanceProgress()
    {
        // The ratio of elapsed time to advance time. For example, 3 s out of 6 s gives 0.5. The
        // value can go slightly past 1 on the frame the advance ends.
        return mAdvanceTimer / mAdvanceTime;
    }

    public void SetExploreWnd(ExploreWnd exploreWnd)
    {
        mExploreWnd = exploreWnd;
    }

    public ExplorePetsMgr GetPetsMgr()
    {
        return mPetsMgr;
    }

    public ExploreEventMgr GetEventsMgr()
    {
        return mEventsMgr;
    }
    #endregion



    #region ==================== Function Button Request ====================
    /// <summary>
    /// The guards run in order: a pending request shows a tip, having no pets does nothing, and an
    /// advance in progress does nothing. An unfinished event is forced over only if it allows that,
    /// and the send is deferred to its over callback. Otherwise the request is sent now.
    /// </summary>
    public void RequestToViewTowerMonsters()
    {
        if (mbIsRequestingExplore == true)
        {
            string content = GameApp.GetLocalization().GetText("TipsLocal", "119");
            GameApp.GetUIManager().PopNotifyMessageWnd(content, true);
            return;
        }

        if (mPetsMgr.GetObjectNums() <= 0)
        {
            return;
        }

        if (IsExploreing() == true)
        {
            return;
        }

        if (mEventsMgr.IsOver() == false)
        {
            // The oreder will be sent in EventCallBcak().
            if (mEventsMgr.GetEvent(0).CanForceOver() == true)
            {
                mEventsMgr.GetEvent(0).ForceOver();
                mEventsMgr.GetEvent(0).SetOverCallback(new BaseExploreEvent.EventOverCallback(SendTowerMonstersReq));
            }
            return;
        }
        
        SendTowerMonstersReq();
    }

    private void SendTowerMonstersReq()
    {
        mRequestTimer = 0f;
        StartWaitingForExplore();

        mEventData_Tower.ResetCharIDs();
        mEventData_Tower.encounterMode = 0;

        ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        TowerData td = TowerData.Instance();
        // No next tower level means the top has been reached. The code shows a notice, ends the
        // wait and, if the explore window is open, plays a local tower event without a server
        // request.
        if (td.NextTowerLevelRecord == null)
        {
            Debuger.Log("You reach the top of tower!!!");
            GameApp.GetUIManager().PopNotifyMessageWnd("274", true);
            EndWaitingForExplore();
            ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
            if (wnd.IsOpen())
            {
                ExploreMsgData msgData = new ExploreMsgData();
                msgData.mEventID = 100;
                msgData.mBaseExp = 0;
                msgData.mBaseGold = 0;
                msgData.mBaseDiamond = 0;
                wnd.GetExploreSceneMgr().mEventData_Tower.SetCharID(0, "Big Boss", 1, 0, 0, 0, "Bite me!!!", 1);
                wnd.Explore(msgData);
            }
        }
        else if (scene.GetExploreInfo().SceneID != td.NextTowerLevelRecord.ExploreID)
        {
            EndWaitingForExplore();
            ExploreMsgData msgData = new ExploreMsgData();
            msgData.mEventID = 100;
            msgData.mBaseExp = 0;
            msgData.mBaseGold = 0;
            msgData.mBaseDiamond = 0;
            if (mExploreWnd.IsOpen())
            {
                mEventData_Tower.encounterMode = 1;
                mExploreWnd.Explore(msgData);
            }
        }
        else
        {
            // The waiting window stays open until HandleClimbTower or the request timeout ends it.
            GameApp.GetNetManager().SendReqMonsterIndexList_GS((uint)td.NextTowerLevelRecord.ID);
        }
    }

    public void RequestToDreamlandExplore()
    {
        if (mbIsRequestingExplore == true)
        {
            string content = GameApp.GetLocalization().GetText("TipsLocal", "119");
            GameApp.GetUIManager().PopNotifyMessageWnd(content, true);
            return;
        }

        if (mPetsMgr.GetObjectNums() <= 0)
        {
            return;
        }

        if (IsExploreing() == true)
        {
            return;
        }

        if (mEventsMgr.IsOver() == false)
        {
            // The oreder will be sent in EventCallBcak().
            if (mEventsMgr.GetEvent(0).CanForceOver() == true)
            {
                mEventsMgr.GetEvent(0).ForceOver();
                mEventsMgr.GetEvent(0).SetOverCallback(new BaseExploreEvent.EventOverCallback(SendDreamlandExploreReq));
            }
            return;
        }

        SendDreamlandExploreReq();
    }

    private void SendDreamlandExploreReq()
    {
        mRequestTimer = 0f;
        StartWaitingForExplore();

        mEventData_DreamLand.ResetCharIDs();
        mEventData_DreamLand.encounterMode = 0;

        ExploreScene scene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        GameApp.GetNetManager().SendReqDreamlandExplore_GS();
    }

    public void HandleClimbTower()
    {
        // This handles the server response: it closes the wait, resets the timer and restores the
        // exploration music.
        EndWaitingForExplore();
        mRequestTimer = 0f;
        GameApp.GetAudioManager().PlayBackgroundMusic("Exploration");
    }

    public void HandleDreamLandExplore()
    {
        EndWaitingForExplore();
        mRequestTimer = 0f;
        GameApp.GetAudioManager().PlayBackgroundMusic("Exploration");
    }

    public void RequestToExplore(int exploreID, bool isAuto = false)
    {
        if (mbIsRequestingExplore == true)
        {
            string content = GameApp.GetLocalization().GetText("TipsLocal", "119");
            GameApp.GetUIManager().PopNotifyMessageWnd(content, true);
            return;
        }

        // The id is stored before the remaining guards. A call rejected because there are no pets
        // or an advance is running still changes the id that a later send uses.
        mExploreID = exploreID;

        if (mPetsMgr.GetObjectNums() <= 0)
        {
            return;
        }

        if (IsExploreing() == true)
        {
            return;
        }

        if (mEventsMgr.IsOver() == false)
        {
            // The oreder will be sent in EventCallBcak().
            if (mEventsMgr.GetEvent(0).CanForceOver() == true)
            {
                mEventsMgr.GetEvent(0).ForceOver();
                // The isAuto flag chooses which send method runs once the forced event finishes.
                if (isAuto)
                {
                    mEventsMgr.GetEvent(0).SetOverCallback(new BaseExploreEvent.EventOverCallback(SendAutoExploreReq));
                }
                else
                {
                    mEventsMgr.GetEvent(0).SetOverCallback(new BaseExploreEvent.EventOverCallback(SendExploreReq));
                }
            }
            return;
        }

        if (isAuto)
        {
            SendAutoExploreReq();
        }
        else
        {
            SendExploreReq();
        }
    }

    public void HandleExplore()
    {
        EndWaitingForExplore();
        mRequestTimer = 0f;

        GameApp.GetAudioManager().PlayBackgroundMusic("Exploration");
    }

    private void ResetOldData()
    {
        // Contest and friend character ids are cleared before each normal or auto request.
        mEventData_Contest.ResetCharIDs();
        mEventData_Friend.ResetCharIDs();
    }

    public void SendExploreReq()
    {
        mRequestTimer = 0f;
        StartWaitingForExplore();

        ResetOldData();

        // The second argument marks the request as auto or normal.
        GameApp.GetNetManager().SendReqExploreGS((uint)mExploreID, false);
        GameApp.GetNetManager().SendReqSilverElemsInfo();
    }

    public void SendAutoExploreReq()
    {
        Debuger.Log("Auto explore msg sent.");
        mRequestTimer = 0f;
        StartWaitingForExplore();

        ResetOldData();

        GameApp.GetNetManager().SendReqExploreGS((uint)mExploreID, true);
        GameApp.GetNetManager().SendReqSilverElemsInfo();
    }

    public void Explore(ExploreMsgData msgData)
    {
        if (mEventsMgr != null)
        {
            EventProcMsgResult result = mEventsMgr.ProcessMsg(msgData);
            // Only an eExplore result starts the advance. Any other result leaves the timers and
            // layers as they are.
            if (result == EventProcMsgResult.eExplore)
            {
                BeginExplore();
            }
        }
    }

    private void StartWaitingForExplore()
    {
        mbIsRequestingExplore = true;
        WaitingWnd window = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // The window is opened only if it is closed, and bSpecial is set before opening it.
        if (window.IsClose())
        {
            window.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    private void EndWaitingForExplore()
    {
        mbIsRequestingExplore = false;
        WaitingWnd window = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (window.IsOpen())
        {
            window.CloseWnd();
        }
    }
    #endregion



    #region ==================== Event Manage ====================
    private void InitRunTimeAndSpeed()
    {
        if (mEventsMgr.GetEvent(0) != null)
        {
            float eventRunTime = mEventsMgr.GetEvent(0).GetEventRunTime();
            if (eventRunTime > -1f)
            {
                mbIsAdvancing = true;
                mAdvanceTimer = 0f;
                // The advance lasts the run time scaled by StandFarSpeed / NearSpeed. For example,
                // a run time of 4 with NearSpeed 10.5 gives 4 × 4 / 10.5 ≈ 1.52 s. An event run
                // time above -1 takes the place of RunTime.
                mAdvanceTime = eventRunTime * (StandFarSpeed / NearSpeed);
            }
            else
            {
                mbIsAdvancing = true;
                mAdvanceTimer = 0f;
                mAdvanceTime = (RunTime) * (StandFarSpeed / NearSpeed);
            }
        }

        mbIsLevelUpApChecked = false;
        // If there is no first event, the advance state is left unchanged and the previous
        // mAdvanceTime is passed on.
        mEventsMgr.InitAdvanceTime(mAdvanceTime);
    }

    public void BeginExplore()
    {
        // From here on, Update no longer applies EnableMovement.
        mbHasOpreation = true;

        InitRunTimeAndSpeed();

        for (int i = 0; i < mSceneModuleMgr.Length; i++)
        {
            mSceneModuleMgr[i].Resume();
        }

        mPetsMgr.BeginExplore();
        mEventsMgr.BeginExplore();
        mExploreWnd.BeginExplore();
        // The message's event id is cast directly to the window event type.
        mExploreWnd.SwitchWnd((ExploreEventType)mEventsMgr.GetMsgData().mEventID, false);
        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        exploreScene.SetExploreMsgData(mEventsMgr.GetMsgData());

        for (int i = 0; i < mGroundAnims.Count; i++)
        {
            if (mGroundAnims[i] != null && mGroundAnims[i].clip != null && mGroundAnims[i][mGroundAnims[i].clip.name] != null)
            {
                // Ground animations play at half the near speed, for example 5.25 when NearSpeed
                // is 10.5. EndExplore and StopExploreMove set them back to 1.
                mGroundAnims[i][mGroundAnims[i].clip.name].speed = NearSpeed * 0.5f;
            }
        }
    }

    private void EndExplore()
    {
        // During auto exploring, the layers, window and ground animations keep running. Only the
        // events end and the pets are forced over.
        if (AutoExploreData.Instance().IsAutoExploring)
        {
            Debuger.Log("Only end the event.");
            mEventsMgr.EndExplore();
            mPetsMgr.ForceOver();
        }
        else
        {
            for (int i = 0; i < mSceneModuleMgr.Length; i++)
            {
                mSceneModuleMgr[i].Pause();
            }

            mPetsMgr.EndExplore();
            mEventsMgr.EndExplore();
            mExploreWnd.EndExplore();

            for (int i = 0; i < mGroundAnims.Count; i++)
            {
                if (mGroundAnims[i] != null && mGroundAnims[i].clip != null && mGroundAnims[i][mGroundAnims[i].clip.name] != null)
                {
                    mGroundAnims[i][mGroundAnims[i].clip.name].speed = 1;
                }
            }
        }
    }

    /// <summary>
    /// This does the same as the non-auto EndExplore except that the events manager is not ended.
    /// </summary>
    public void StopExploreMove()
    {
        for (int i = 0; i < mSceneModuleMgr.Length; i++)
        {
            mSceneModuleMgr[i].Pause();
        }

        mPetsMgr.EndExplore();
        mExploreWnd.EndExplore();

        for (int i = 0; i < mGroundAnims.Count; i++)
        {
            if (mGroundAnims[i] != null && mGroundAnims[i].clip != null && mGroundAnims[i][mGroundAnims[i].clip.name] != null)
            {
                mGroundAnims[i][mGroundAnims[i].clip.name].speed = 1;
            }
        }
    }

    public bool IsPlayerInfoEnabled()
    {
        if (IsExploreing() == true)
        {
            return false;
        }

        if (mbIsEnablePlayerInfo == false)
        {
            return false;
        }

        return true;
    }

    public bool IsFuncBtnEnabled()
    {
        if (IsExploreing() == true)
        {
            return false;
        }

        if (mEventsMgr.IsFuncBtnEnabled() == false)
        {
            return false;
        }

        return true;
    }

    public bool IsExploreBtnEnabled()
    {
        if (IsExploreing() == true)
        {
            return false;
        }

        if (mEventsMgr.IsExploreBtnEnabled() == false)
        {
            return false;
        }

        return true;
    }

    private bool IsExploreing()
    {
        // This is false before any explore, because mAdvanceTime starts at 0. It is true only
        // while the timer is below a positive advance time.
        return mAdvanceTime > 0f && mAdvanceTimer < mAdvanceTime;
    }

    public void ExitExplore()
    {
        if (mEventsMgr != null)
        {
            mEventsMgr.ExitExplore();
        }
    }
    #endregion
}
