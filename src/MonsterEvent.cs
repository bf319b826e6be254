/*
 * Runs one monster step of exploration. For the eEncounter op it swaps in the battle music and
 * spawns the monster model from data queued on the explore scene. It then moves the camera to a
 * fixed close-up and shows the monster's HP with a floating challenge button, whose click sends a
 * PVM battle request to the game server. The eNormal op only keeps the objects at a reset position
 * and, when its post phase ends, asks ExploreWnd to start an encounter. The class overrides
 * BaseExploreEvent hooks for init, pre-op, check and post-op phases; InitMonster runs from Update,
 * and the camera pose it or EndPreOp captures is later read by RevertCamera in the post phase.
 * Over removes what was spawned and restores the earlier music unless the over mode was switched
 * to battle.
 */
using UnityEngine;

//遭遇士兵事件
class MonsterEvent : BaseExploreEvent
{
    /// <summary>
    /// Minimum real-time seconds between two accepted challenge clicks, compared against
    /// mLastChallangeTime in OnChallangeBtnClicked.
    /// </summary>
    const float mChallangeInterval = 1.5f;
    /// <summary>
    /// Minimum seconds between two requests sent by EnterBattlePVM; because mLastReqPVMTime is
    /// static, this throttle is shared by every MonsterEvent and by static callers.
    /// </summary>
    const float mReqPVMInterval = 1.5f;

    /// <summary>
    /// Cast from the message data in InitLocalEvent; carries the op, where the battle came from and
    /// the monster info that InitMonster fills in.
    /// </summary>
    MonsterEventData mEventData;
    /// <summary>
    /// Set once InitMonster has dequeued a monster so later Update calls skip spawning; while the
    /// scene's queue is empty it stays false and spawning is retried every frame.
    /// </summary>
    bool mbIsCharInitialized = false;

    /// <summary>
    /// Pose captured by SwitchCamera just before it moves the camera; RevertCamera uses it as the
    /// end point of its interpolation.
    /// </summary>
    Vector3 mCameraOrgPosition;
    Quaternion mCameraOrgRotation;

    /// <summary>
    /// Fixed close-up pose used while the monster is shown and the start point of RevertCamera.
    /// </summary>
    Vector3 mCameraMonPosition = new Vector3(2.146f, 38.364f, -12.639f);
    Quaternion mCameraMonRotation = Quaternion.Euler(new Vector3(0.5596f, 343.861f, 359.898f));

    /// <summary>
    /// True when the dequeued monster has type 4; the change flag below is true only when the
    /// info's check flag is also set, and it selects the two-model spawn and the ShineOutExMonster
    /// effect.
    /// </summary>
    bool mbIsMonsterEx = false;
    bool mbIsChangeToMonsterEx = false;

    /// <summary>
    /// Guards ShineOutMonsterPost so its effect objects are created once; Over destroys both
    /// objects.
    /// </summary>
    bool mbIsShineOutEffect2 = false;
    GameObject mShineOutObject;
    GameObject mShineOutEffObj;

    /// <summary>
    /// Starts as eBack so Over restores the previous music; OnChallangeBtnClicked switches it to
    /// eBattle before requesting a battle so the battle music keeps playing.
    /// </summary>
    MosnterEncounterOverMode mEncounterOverMode = MosnterEncounterOverMode.eBack;
    /// <summary>
    /// Track that was playing before InitEvent replaced it; if it stays empty, Over restores
    /// nothing.
    /// </summary>
    string mCurMusicName = string.Empty;

    /// <summary>
    /// Whether the pre phase plays the white glow; InitMonster overwrites it from the monster info.
    /// </summary>
    bool mbNeedShineOut = true;


    float mLastChallangeTime = 0;

    /// <summary>
    /// Sets base flags so the event can be forced over and the window is not switched
    /// automatically; for encounters EndPreOp calls SwitchWnd itself.
    /// </summary>
    public MonsterEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr) : base(eventMgr, objMgr)
    {
        mbCanForcedOver = true;
        mbAutoSwitchWnd = false;
    }

    /// <summary>
    /// Static so the PVM request throttle also applies across instances and to EnterBattlePVM
    /// called without an instance.
    /// </summary>
    static float mLastReqPVMTime = 0;

    /// <summary>
    /// The cast throws if the message does not carry a MonsterEventData; the one-second pre and
    /// post times set here are defaults that InitEvent and InitMonster change.
    /// </summary>
    protected override void InitLocalEvent()
    {
        mEventData = (MonsterEventData)mMsgData.mEventData;

        mPreOpTime = 1.0f;
        mPostOpTime = 1.0f;
    }

    /// <summary>
    /// For eNormal the pre phase is skipped and the post phase lasts 0.5 s. For eEncounter the pre
    /// time is 0 until InitMonster raises it to 1 s when a shine-out is needed, and the current
    /// music is saved before the battle scene's music replaces it.
    /// </summary>
    protected override void InitEvent()
    {
        switch( mEventData.mEventOp )
        {
            case MonsterEventOp.eNormal:
                mObjectMgr.ResetPosition(35, true);
                mPreOpTime = 0.0f;
                mPostOpTime = 0.5f;
                break;
            case MonsterEventOp.eEncounter:
                mObjectMgr.ResetPosition(7, true);
                mRunTime = 0.0f;

                mPreOpTime = 0.0f;
                mPostOpTime = 1.0f;

                mbPopBasicInfo = false;


                // Read back in Over when the over mode is still eBack.
                mCurMusicName = GameApp.GetAudioManager().GetCurMusicName();
                BattleScene battleScene = GameApp.GetScenesManager().GetBattleScene() as BattleScene;
                GameApp.GetAudioManager().PlayBackgroundMusic(battleScene.MusicName);

                // The window root is hidden here and activated again in EndPreOp once the monster
                // is shown.
                if (ExploreWnd.Instance != null && ExploreWnd.Instance.IsOpen() == true)
                {
                    ExploreWnd.Instance.WndRootGameobject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// eBack makes Over restore the saved track; eBattle leaves whatever music is playing.
    /// </summary>
    public void SetOverMode(MosnterEncounterOverMode backMode)
    {
        mEncounterOverMode = backMode;
		Debuger.Log("===================================================== Set Monster Event Over Mode:  Battle");
    }

    /// <summary>
    /// Clearing the scene's extra data empties the queue that InitMonster dequeues from, so a later
    /// encounter needs new data.
    /// </summary>
    public override void Over()
    {
        base.Over();

        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        if (exploreScene != null)
        {
            exploreScene.GetExtraDataInfo().Reset();
        }

        mObjectMgr.RemoveAll();

        // eBattle does nothing here, so the music already set up for the battle is not replaced.
        switch( mEncounterOverMode )
        {
            case MosnterEncounterOverMode.eBack:
                if (mCurMusicName.Length > 0)
                {
                    GameApp.GetAudioManager().PlayBackgroundMusic(mCurMusicName);
                }
                break;
            case MosnterEncounterOverMode.eBattle:
                break;
        }

        // These objects exist only if ShineOutMonsterPost ran, which happens only in the
        // change-to-ex case.
        if (mShineOutObject != null)
        {
            GameObject.Destroy(mShineOutObject);
        }

        if (mShineOutEffObj != null)
        {
            GameObject.Destroy(mShineOutEffObj);
        }

        ExploreWnd.Instance.IsNeedHideBonusExploreTips = false;
    }

    /// <summary>
    /// Dequeues one monster and spawns its model, once per event. When the change flag is set,
    /// shine-out is forced and the camera switches now, because EndPreOp will play the ex effect
    /// instead. Without shine-out the pre time becomes 0 and the camera switches immediately. With
    /// a plain shine-out the camera waits for EndPreOp, after the glow has played.
    /// </summary>
    private void InitMonster()
    {
        if (!mbIsCharInitialized)
        {
            ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;

            if (!exploreScene.GetExtraDataInfo().IsEmpty())
            {
                mbIsCharInitialized = true;
                mEventData.mMonsterBaseInfo = exploreScene.GetExtraDataInfo().DequeueMonsterInfo();

                // The DB entry's NameID is read in EndPreOp to build the notify text.
                mEventData.mMonsterBaseInfo.mDBPetData = DBManager.GetDBPet().GetPetData((int)mEventData.mMonsterBaseInfo.GetCardDBID());

				Debuger.Log("================================================================ Card DBID: " + (int)mEventData.mMonsterBaseInfo.GetCardDBID());

                if (mEventData.mMonsterBaseInfo.mbCheckEx)
                {
                    // Evaluated only when mbCheckEx is set; otherwise the change flag keeps its
                    // false default.
                    mbIsChangeToMonsterEx = mEventData.mMonsterBaseInfo.mMonsterType == 4;
                }

                mbIsMonsterEx = mEventData.mMonsterBaseInfo.mMonsterType == 4;

                if (mbIsChangeToMonsterEx)
                {
                    mbNeedShineOut = true;
                }
                else
                {
                    mbNeedShineOut = mEventData.mMonsterBaseInfo.mbNeedShineOut;
                }

                // SwitchCamera is called here only when shine-out is off or the change flag is
                // set; EndPreOp covers the remaining case, so the two conditions are
                // complementary.
                if (mbNeedShineOut)
                {
                    mPreOpTime = 1.0f;
                    if (mbIsChangeToMonsterEx)
                    {
                        SwitchCamera();
                    }
                }
                else
                {
                    mPreOpTime = 0.0f;
                    SwitchCamera();
                }

                ExplorePet exPet = null;
                if ( mbIsChangeToMonsterEx )
                {
                    // Example: a card DBID of 10123 builds this first pet from 123 and the second
                    // from 10123. Both go to spawn point 0 in this order, and ShineOutMonsterPost
                    // relies on it by reading objects 0 and 1.
                    exPet = new ExplorePet(new Pet((int)mEventData.mMonsterBaseInfo.GetCardDBID() - 10000, 0), mObjectMgr.GetSpawnPoint(0));
                    exPet.PlayAnim(ExplorePetAnim.eIdle, 1.0f);
                    mObjectMgr.AddExploreObj(exPet);
                    // Every model starts fully transparent; EndPreOp sets object 0 to opaque.
                    exPet.SetTransparent(0);
                    exPet.SetScale(2.0f, 0.2f);

                    exPet = new ExplorePet(new Pet((int)mEventData.mMonsterBaseInfo.GetCardDBID(), 0), mObjectMgr.GetSpawnPoint(0));
                    exPet.PlayAnim(ExplorePetAnim.eIdle, 1.0f);
                    mObjectMgr.AddExploreObj(exPet);
                    exPet.SetTransparent(0);
                    exPet.SetScale(2.0f, 0);
                }
                else if ( mbIsMonsterEx )
                {
                    exPet = new ExplorePet(new Pet((int)mEventData.mMonsterBaseInfo.GetCardDBID(), 0), mObjectMgr.GetSpawnPoint(0));
                    exPet.PlayAnim(ExplorePetAnim.eIdle, 1.0f);
                    mObjectMgr.AddExploreObj(exPet);
                    exPet.SetTransparent(0);
                    exPet.SetScale(2.0f, 0);
                }
                else
                {
                    exPet = new ExplorePet(new Pet((int)mEventData.mMonsterBaseInfo.GetCardDBID(), 0), mObjectMgr.GetSpawnPoint(0));
                    exPet.PlayAnim(ExplorePetAnim.eIdle, 1.0f);
                    mObjectMgr.AddExploreObj(exPet);
                    exPet.SetTransparent(0);
                    exPet.SetScale(2.0f, 0);
                }

                ((ExplorePetsMgr)(mObjectMgr)).TurnAround(-3.1415f, false, 0);
            }

        }
    }

    /// <summary>
    /// Every frame, eEncounter retries InitMonster until queued data appears and pins the object
    /// group to a fixed position. The cast requires the object manager to be an ExplorePetsMgr.
    /// </summary>
    public override void Update()
    {
        base.Update();

        switch(mEventData.mEventOp)
        {
            case MonsterEventOp.eNormal:
                mObjectMgr.ResetPosition(35, true);
                break;
            case MonsterEventOp.eEncounter:
                InitMonster();
                ((ExplorePetsMgr)(mObjectMgr)).ForcePlace(new Vector3( 0.0f, -0.1846098f, 4.507306f ));
                break;
        }
    }

    /// <summary>
    /// Spawns the white-glow prefab at the centre of the main camera's viewport, half a unit in
    /// front, lets Unity destroy it after 4 seconds, and registers it with PushGameObject. It then
    /// plays UI audio "88".
    /// </summary>
    void ShineOutMonster()
    {
        if ( !mbIsChangeToMonsterEx )
        {
            UnityEngine.Object loadedEffect = GameApp.GetResourceManager().Load("LogicPrefab/Effect/WhiteGlowForExplore");
            GameObject newGameObject = GameObject.Instantiate(loadedEffect) as GameObject;
            newGameObject.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
            GameObject.Destroy(newGameObject, 4f);
            PushGameObject(newGameObject);
        }
        else
        {
            UnityEngine.Object loadedEffect = GameApp.GetResourceManager().Load("LogicPrefab/Effect/WhiteGlowForExplore");
            GameObject newGameObject = GameObject.Instantiate(loadedEffect) as GameObject;
            newGameObject.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
            GameObject.Destroy(newGameObject, 4f);
            PushGameObject(newGameObject);
        }

        GameApp.GetAudioManager().PlayUIAudio("88", 0.0f);
    }

    /// <summary>
    /// Needs at least two spawned objects, which InitMonster creates only in the change case, and
    /// EndPreOp calls it only then. The effect object returned by Init is registered as well, so
    /// Over can destroy it.
    /// </summary>
    void ShineOutMonsterPost()
    {
        if (!mbIsShineOutEffect2)
        {
            mbIsShineOutEffect2 = true;
            mShineOutObject = new GameObject("ShineOutObj");
            PushGameObject(mShineOutObject);
            ShineOutExMonster shineOutObj = mShineOutObject.AddComponent<ShineOutExMonster>();
            mShineOutEffObj = shineOutObj.Init(mObjectMgr, mObjectMgr.GetObjects()[0], mObjectMgr.GetObjects()[1]);
            PushGameObject(mShineOutEffObj);
        }
    }

    /// <summary>
    /// Captures the current pose before overwriting it. A second call in the same event would store
    /// the close-up pose as the original, so that RevertCamera would no longer move the camera.
    /// </summary>
    void SwitchCamera()
    {
        mCameraOrgPosition = Camera.main.transform.position;
        mCameraOrgRotation = Camera.main.transform.rotation;
        Camera.main.transform.position = mCameraMonPosition;
        Camera.main.transform.rotation = mCameraMonRotation;
    }

    /// <summary>
    /// Epsilon 0 leaves the close-up pose and 1 restores the captured pose; Unity's Lerp clamps
    /// epsilon to 0..1. Example: a timer of 0.25 with a post time of 1.0 moves the camera a quarter
    /// of the way back.
    /// </summary>
    void RevertCamera(float epsilon)
    {
        Camera.main.transform.position = Vector3.Lerp(mCameraMonPosition, mCameraOrgPosition, epsilon);
        Camera.main.transform.rotation = Quaternion.Lerp(mCameraMonRotation, mCameraOrgRotation, epsilon);
    }

    /// <summary>
    /// For encounters the glow plays at the start of the pre phase, and EndPreOp switches the
    /// camera after it for the non-change case.
    /// </summary>
    public override void BeginPreOp()
    {
        base.BeginPreOp();


        switch(mEventData.mEventOp)
        {
            case MonsterEventOp.eNormal:
                mObjectMgr.ResetPosition(35, true);
                break;
            case MonsterEventOp.eEncounter:
                if ( mbNeedShineOut )
                {
                    ShineOutMonster();
                }
                break;
        }
    }

    /// <summary>
    /// Neither op does anything while the pre phase runs.
    /// </summary>
    public override void PreOpIng()
    {
        switch(mEventData.mEventOp)
        {
            case MonsterEventOp.eNormal:
                break;
            case MonsterEventOp.eEncounter:
                break;
        }
    }

    /// <summary>
    /// For encounters this shows the spawned model and the encounter UI. It optionally pops a tip
    /// naming the monster, switches the explore window to the encounter type, fills the monster
    /// panel and HP bar, and places the challenge button over the main object. It ends with the ex
    /// effect in the change case.
    /// </summary>
    public override void EndPreOp()
    {
        switch(mEventData.mEventOp)
        {
            case MonsterEventOp.eNormal:
                mObjectMgr.ResetPosition(35, true);
                break;
            case MonsterEventOp.eEncounter:
                if (mbNeedShineOut && (!mbIsChangeToMonsterEx))
                {
                    SwitchCamera();
                }

                // Object 0 is the first pet added by InitMonster; the checks cover the case where
                // the queue was still empty and nothing was spawned.
                if (((ExplorePetsMgr)(mObjectMgr)).GetObjects() != null && ((ExplorePetsMgr)(mObjectMgr)).GetObjects().Count > 0 && ((ExplorePetsMgr)(mObjectMgr)).GetObjects()[0] != null)
                {
                    ((ExplorePetsMgr)(mObjectMgr)).GetObjects()[0].SetTransparent(1.0f);
                }

                ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();

                if (exploreWnd != null)
                {
                    switch (mEventData.mBattleFrom)
                    {
                        case MonsterBattleFrom.eExplore:
                            bool bShowMessage = true;

                            DBPetData petDBData = DBManager.GetDBPet().GetPetData((int)mEventData.mMonsterBaseInfo.GetCardDBID());
                            if (petDBData != null)
                            {
                                // The monster's HP is computed from the DB entry and the card
                                // level; if it exceeds the current HP the monster is already
                                // damaged and the tip is suppressed. Example: computed 500 and
                                // current 320 gives no tip, while current 500 shows it. With no DB
                                // entry the tip is always shown.
                                uint defHP = (uint)DBManager.GetDBPet().GetMonsterRealHp( petDBData, (int)mEventData.mMonsterBaseInfo.mCardLevel, -1, 100);
                                if( defHP > mEventData.mMonsterBaseInfo.mCurrentHP )
                                {
                                    bShowMessage = false;
                                }
                            }

                            if(bShowMessage==true)
                            {
                                // The placeholder "param1" in the localized tip is replaced by the
                                // card name looked up through mDBPetData, which InitMonster set.
                                string petname = GameApp.GetLocalization().GetText("CardNameLocal", mEventData.mMonsterBaseInfo.mDBPetData.NameID);
                                string msgDesc = GameApp.GetLocalization().GetText("TipsLocal", "104").Replace("param1", petname );
                                GameApp.GetUIManager().PopNotifyMessageWnd(msgDesc, true, null);
                            }
                            break;
                        case MonsterBattleFrom.eInfoPanel:
                            break;
                    }
                }

                if (exploreWnd != null)
                {
                    // The panel flag picks which encounter window variant is shown.
                    if(mEventData.mbFromInfoPanel)
                    {
                        exploreWnd.SwitchWnd(ExploreEventType.eMonsterEncounter_FromPanel, true);
                    }
                    else
                    {
                        exploreWnd.SwitchWnd(ExploreEventType.eMonsterEncounter, true);
                    }

                    exploreWnd.WndRootGameobject.SetActive(true);
                    exploreWnd.IsNeedHideBonusExploreTips = true;

                    ReplayInitPetInfo tmpInfo = new ReplayInitPetInfo();
                    tmpInfo.DBID = mEventData.mMonsterBaseInfo.GetCardDBID();
                    tmpInfo.HP = mEventData.mMonsterBaseInfo.mCurrentHP;
                    tmpInfo.MaxHP = mEventData.mMonsterBaseInfo.mMaxHP;
                    tmpInfo.Level = mEventData.mMonsterBaseInfo.mCardLevel;

                    exploreWnd.GetMonsterInfoComp().InitComp(tmpInfo, false);

                    DBPetData petData = DBManager.GetDBPet().GetPetData((int)tmpInfo.DBID);

                    exploreWnd.SetMonHpInfo(tmpInfo.HP, tmpInfo.MaxHP);

                    // "Above 19" means level 20 or higher, the same threshold that
                    // OnChallangeBtnClicked uses for its cooling-time check.
                    bool bIsShowBattleStamina = GameApp.GetMainRole().Level > 19;
                    exploreWnd.mLabel_CoolDown.enabled = bIsShowBattleStamina;
                    exploreWnd.mLabel_EnergyCost.enabled = bIsShowBattleStamina;
                    exploreWnd.mLabel_EnergyNoCost.enabled = !bIsShowBattleStamina;
                }

                if ( exploreWnd != null && mObjectMgr.GetMainObjTrans() != null )
                {
                    // Puts a 200 by 200 clickable area at the main object's world position;
                    // clicking it runs OnChallangeBtnClicked.
                    exploreWnd.SetFloatClkObj(mObjectMgr.GetMainObjTrans().position, new Vector2(200, 200), OnChallangeBtnClicked);
                }




                if (mbIsChangeToMonsterEx)
                {
                    ShineOutMonsterPost();
                }


                break;
        }
    }

    /// <summary>
    /// Returns true only for eNormal; eEncounter and any other op return false.
    /// </summary>
    public override bool ChecOp()
    {
        switch (mEventData.mEventOp)
        {
            case MonsterEventOp.eNormal:
                return true;
            case MonsterEventOp.eEncounter:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// For encounters the models fade out over the whole post time while PostOpIng moves the camera
    /// back.
    /// </summary>
    public override void BeginPostOp()
    {
        switch(mEventData.mEventOp)
        {
            case MonsterEventOp.eNormal:
                mObjectMgr.ResetPosition(35, true);
                break;
            case MonsterEventOp.eEncounter:
                mObjectMgr.FadeOut(mPostOpTime, true);
                break;
        }
    }

    /// <summary>
    /// The progress ratio is the post timer over the post time; when the post time is 0 the camera
    /// jumps straight back, which also avoids dividing by zero.
    /// </summary>
    public override void PostOpIng()
    {
        switch(mEventData.mEventOp)
        {
            case MonsterEventOp.eNormal:
                mObjectMgr.ResetPosition(35, true);
                break;
            case MonsterEventOp.eEncounter:
                //top down to shoulder
                if (mPostOpTime > 0)
                {
                    float lerpFloat = mPostOpTimer / mPostOpTime;
                    RevertCamera(lerpFloat);
                }
                else
                {
                    RevertCamera(1.0f);
                }
                break;
        }
    }

    /// <summary>
    /// Only eNormal coming from exploration starts an encounter, passing the monster's map ID; the
    /// info-panel source does nothing here.
    /// </summary>
    public override void EndPostOp()
    {
        switch(mEventData.mEventOp)
        {
            case MonsterEventOp.eNormal:
                switch(mEventData.mBattleFrom)
                {
                    case MonsterBattleFrom.eExplore:
                        ExploreWnd.EncounterMonster(ExploreParam.eEncounterMonster_FromExplore, mEventData.mMonsterBaseInfo.mMapID);
                        break;
                    case MonsterBattleFrom.eInfoPanel:
                        break;
                }
                break;
            case MonsterEventOp.eEncounter:
                break;
        }
    }

    /// <summary>
    /// True once the stage is eCheckOp or any stage after it in the enum's order.
    /// </summary>
    public override bool IsFuncBtnEnabled()
    {
        return mStage >= ExploreEventStage.eCheckOp;
    }

    /// <summary>
    /// Clears the hide-tips flag and closes all windows. Then it changes to the scene named by the
    /// login scene, passing a previous-scene value that records where the battle came from. For the
    /// info panel opened from exploration it instead returns to the explore scene.
    /// </summary>
    public void OnEventReturnBtnClicked(GameObject go)
    {
        ExploreWnd.Instance.IsNeedHideBonusExploreTips = false;

        switch(mEventData.mBattleFrom)
        {
            case MonsterBattleFrom.eExplore:
                {
                    GameApp.GetUIManager().CloseAllWnd();
                    GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eMonsterBattle_FromExplore);
                }
                break;
            case MonsterBattleFrom.eInfoPanel:
                {
                    GameApp.GetUIManager().CloseAllWnd();
                    if (UIBoxMonInfo.IsOpenFromExplore())
                    {
                        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
                        exploreScene.ReturnExplore(PreviousSceneEnum.eExplore_InfoPanel_Battle);
                    }
                    else
                    {
                        GameApp.GetScenesManager().ChangeScene(GameApp.GetScenesManager().GetLoginScene().SceneName, PreviousSceneEnum.eMonsterBattle_FromInfoPanel);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Example: clicks at 10.0 s and 11.0 s drop the second one (1.0 &lt; 1.5), and a click at 11.6
    /// s is accepted. EnterBattlePVM then applies its own shared 1.5 s throttle.
    /// </summary>
    public void OnChallangeBtnClicked(GameObject go)
    {
        if (Time.realtimeSinceStartup - mLastChallangeTime < mChallangeInterval)
        {
            return;
        }

        mLastChallangeTime = Time.realtimeSinceStartup;

        // At level 20 or above with a cooling time under 3, no battle is requested; the energy
        // area is opened and the floating button is enabled again.
        if ( GameApp.GetMainRole().Level >= 20
            && GameApp.GetMainRole().CoolingTime < 3.0f)
        {
            ExploreWnd explorePanelWnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
            explorePanelWnd.GetPlayerInfoCtrl().OnEnergyAreaClicked(null);
            if (explorePanelWnd != null)
            {
                explorePanelWnd.EnableFloatClickObj(true);
            }
            return;
        }
        // guide hack
        GuideWnd guidewnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        // A non-empty fight report stored by the guide window takes priority and is replayed
        // offline; clearing it afterwards makes the next challenge go to the normal request.
        if (guidewnd.GetFightReportStr() != string.Empty)
        {
            FakeEnterBattlePVM( guidewnd.GetFightReportStr(), mEventData.mMonsterBaseInfo.mMonsterUUID );
            guidewnd.clearGuideFight();
            return;
        } 



        
        // The waiting window is opened only if it is closed, so repeated clicks do not open it
        // twice.
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsClose() == true)
        {
            waitingWnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true,eUILayer.MaxLayer);
        }
        
        Debuger.Log("============================OnChallangeBtnClicked from Monster Event ");

        // Set before the request so that Over, when it runs, keeps the battle music.
        SetOverMode(MosnterEncounterOverMode.eBattle);
        EnterBattlePVM(mEventData.mMonsterBaseInfo.mMonsterUUID, mEventData.mBattleFrom);
    }

    /// <summary>
    /// Drops any call made within 1.5 s of the last one, across all instances. It maps the battle
    /// source to a BattleType for SendReqMsgPVM_GS; any other source sends nothing but still
    /// updates LevelWnd. It then copies the explore window's level location into LevelWnd and
    /// blocks the next music switch.
    /// </summary>
    public static void EnterBattlePVM(ulong unMonsterID, MonsterBattleFrom battleFrom)
    {
        if ( Time.realtimeSinceStartup - mLastReqPVMTime < mReqPVMInterval)
        {
            return;
        }
        mLastReqPVMTime = Time.realtimeSinceStartup;

        switch (battleFrom)
        {
            case MonsterBattleFrom.eExplore:
                GameApp.GetNetManager().SendReqMsgPVM_GS(0, unMonsterID, BattleType.eMonster_FromExplore);
                break;
            case MonsterBattleFrom.eInfoPanel:
                GameApp.GetNetManager().SendReqMsgPVM_GS(0, unMonsterID, BattleType.eMonster_FromInfoPanel);
                break;
        }
        ExploreWnd explorePanelWnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
        LevelWnd levelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
        levelWnd.LocationID = explorePanelWnd.GetLevelLocation();
        GameApp.GetAudioManager().DisableNextMusicSwitch();
    }

    /// <summary>
    /// Sends the same request as an exploration battle, then replays a stored offline lesson fight
    /// chosen by name. "boss1" finishes through FakeReportCallBackNoDead, while "boss2" and "boss3"
    /// use FakeReportCallBackDead_Dead_Dead. Any other name only sends the request.
    /// </summary>
    public void FakeEnterBattlePVM( string fightName , ulong unMonsterID )
    {
        Debuger.Log("============================OnChallangeBtnClicked from Monster Event FakeFakeFakeFakeFakeFakeFake(((((())))))" + fightName );

        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsClose() == true)
        {
            waitingWnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }

        // fake begin
        GameApp.GetNetManager().SendReqMsgPVM_GS(0, unMonsterID, BattleType.eMonster_FromExplore);

        ExploreWnd explorePanelWnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
        LevelWnd levelWnd = GameApp.GetUIManager().GetWnd("LevelWnd") as LevelWnd;
        levelWnd.LocationID = explorePanelWnd.GetLevelLocation();
        GameApp.GetAudioManager().DisableNextMusicSwitch();
        if (fightName == "boss1")
        {
            GameApp.GetReplayManager().PlayOfflineFight(fightName,enOfflineFightType.OFFLINE_FIGHT_TYPE_LESSON,levelWnd.levelDBData.SceneName, FakeReportCallBackNoDead);
        }
        if (fightName == "boss2")
        {
            GameApp.GetReplayManager().PlayOfflineFight(fightName, enOfflineFightType.OFFLINE_FIGHT_TYPE_LESSON, levelWnd.levelDBData.SceneName, FakeReportCallBackDead_Dead_Dead);
        }
        if (fightName == "boss3")
        {
            GameApp.GetReplayManager().PlayOfflineFight(fightName, enOfflineFightType.OFFLINE_FIGHT_TYPE_LESSON, levelWnd.levelDBData.SceneName, FakeReportCallBackDead_Dead_Dead);
        }
        // fake end
    }
    /// <summary>
    /// Returns to exploration and, if more monsters are still queued, starts the next encounter
    /// with the next monster's map ID.
    /// </summary>
    public void FakeReportCallBackNoDead()
    {
        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        exploreScene.ReturnExplore(PreviousSceneEnum.eMonsterBattle_FromExplore);

        if (!exploreScene.GetExtraDataInfo().IsEmpty())
        {
            ExploreWnd.EncounterMonster(ExploreParam.eEncounterMonster_FromExplore, exploreScene.GetExtraDataInfo().GetNextMonsterMapId());
        }
    }

    /// <summary>
    /// Sets the battle result on BattleWnd and calls SetCardReward with -1 for both arguments
    /// before returning to exploration. The next queued encounter, if there is one, uses
    /// eMonsterReturn instead of the from-explore parameter.
    /// </summary>
    public void FakeReportCallBackDead_Dead_Dead()
    {
        ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
        battleWnd.SetBattleResult();
        battleWnd.SetCardReward(-1, -1);

        exploreScene.ReturnExplore(PreviousSceneEnum.eMonsterBattle_FromExplore);

        if (!exploreScene.GetExtraDataInfo().IsEmpty())
        {
            ExploreWnd.EncounterMonster(ExploreParam.eMonsterReturn, exploreScene.GetExtraDataInfo().GetNextMonsterMapId());
        }
    }

    public static void ApplyAtkMonster()
    {

    }
}
