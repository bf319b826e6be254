/*
 * Runs an exploration event in which a three-character party is met for a contest. It runs one of
 * two flows chosen by mEventResult: eNormal asks the player to accept the contest, and ePost shows
 * a won or lost result. For eNormal, InitLocalEvent rolls mEncounterMode to 0 or 1, which sets the
 * layout. In mode 0 the party is placed ahead and turns around. In mode 1 it is placed behind, the
 * player's pets turn instead, and the camera pulls back by up to 6 units and then returns. Dialog
 * callbacks set two flags, and IsFuncBtnEnabled reads these flags to enable the function button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ContestEvent : BaseExploreEvent
{
    /// <summary>
    /// Taken from the message in InitLocalEvent. mEventResult picks the eNormal or ePost flow, and
    /// mEncounterMode (0 or 1) picks the layout.
    /// </summary>
    private ContestEventData mEventData;

    /// <summary>
    /// The camera's z offset from its rest position. MoveCamera keeps it between
    /// -mCameraOffsetMaxmium and 0, and EndExplore sets it directly to the lower bound when it
    /// snaps the camera.
    /// </summary>
    private float mCameraOffset;
    private float mCameraOffsetMaxmium = 6.0f;

    private float mFloatPanelOffset;

    /// <summary>
    /// Set once the three characters are spawned, so the repeated InitChars calls from Update add
    /// them only once.
    /// </summary>
    private bool mbIsCharInitialized;
    private bool mbItemInitialized;

    /// <summary>
    /// Set when either button of the accept-or-refuse box is pressed. Together with mbIsWinDlgPoped
    /// it gates IsFuncBtnEnabled.
    /// </summary>
    private bool mbIsAskDlgPoped = false;
    /// <summary>
    /// Set when the ePost result has been shown: at once on a loss, or by WinContestCallback after
    /// the win tip is touched.
    /// </summary>
    private bool mbIsWinDlgPoped = false;

    public ContestEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr)
        : base(eventMgr, objMgr)
    {
        mbCanForcedOver = true;
    }

    protected override void InitLocalEvent()
    {
        mEventData = (ContestEventData)mMsgData.mEventData;

        switch (mEventData.mEventResult)
        {
            case ContestEventOp.eNormal:
                // Random.Range with int arguments excludes the upper bound, so the mode is 0 or 1.
                // Only eNormal rolls it, so ePost keeps whatever mode the data already holds.
                mEventData.mEncounterMode = UnityEngine.Random.Range(0, 2);
                break;
            case ContestEventOp.ePost:
                mbPopBasicInfo = false;
                break;
        }
    }

    protected override void InitEvent()
    {
        switch (mEventData.mEventResult)
        {
            case ContestEventOp.eNormal:
                // Mode 0 places the party ahead at 35. Mode 1 places it at -6 with the false flag
                // and adds a 0.8 post-op time, during which PostOpIng moves the camera back.
                if (mEventData.mEncounterMode == 0)
                {
                    mObjectMgr.ResetPosition(35.0f, true);
                }
                else
                {
                    mObjectMgr.ResetPosition(-6.0f, false);

                    mPostOpTime = 0.8f;
                }

                // Nothing spawns here if the character IDs are not valid yet, and Update retries
                // InitChars every frame.
                InitChars();
                break;
            case ContestEventOp.ePost:
                if (mEventData.mEncounterMode == 0)
                {
                    // ePost uses a much closer start position than eNormal's 35.
                    mObjectMgr.ResetPosition(7.0f, true);
                }
                else
                {
                    mObjectMgr.ResetPosition(-6.0f, false);

                    mPostOpTime = 0.8f;
                }

                mPreOpTime = 0.8f;

                mRunTime = 0.0f;

                InitChars();
                break;
            default:
                break;
        }
    }

    private void InitChars()
    {
        if (mbIsCharInitialized == false && mEventData != null)
        {
            if (mEventData.IsCharIDValid() == true)
            {
                mbIsCharInitialized = true;

                ExplorePet pet;

                // Exactly three characters are spawned: mCharIDs[0..2] pair with spawn points
                // 0..2, and each starts in the run animation.
                for (int Nums = 0; Nums < 3; ++Nums)
                {
                    pet = new ExplorePet(new Pet((int)mEventData.mCharIDs[Nums]), mObjectMgr.GetSpawnPoint(Nums));
                    pet.PlayAnim(ExplorePetAnim.eRun);
                    mObjectMgr.AddExploreObj(pet);
                }

                Debuger.Log("====================================== InitChars: " + mEventData.mCharIDs[0] + ", " + mEventData.mCharIDs[1] + ", " + mEventData.mCharIDs[2]);
            }
        }
    }

    public override void Over()
    {
        base.Over();

        if (mEventData != null)
        {
            // Clears the character IDs on this event's data and, when the window and scene manager
            // exist, on the scene manager's mEventData_Contest too.
            mEventData.ResetCharIDs();
        }

        if (mEventMgr.GetExploreWnd() != null &&
            mEventMgr.GetExploreWnd().GetExploreSceneMgr() != null)
        {
            mEventMgr.GetExploreWnd().GetExploreSceneMgr().mEventData_Contest.ResetCharIDs();
        }
    }

    public override void Update()
    {
        base.Update();

        InitChars();

        ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
        if (exploreWnd != null)
        {
            float advanceProgress = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetAdvanceProgress();
            // Maps advance progress to the float panel's alpha: 0.6 or less gives 0, 0.7 gives 0.5
            // and 0.8 gives 1, so the panel fades in near the end of the advance.
            advanceProgress = Mathf.Max(0.0f, advanceProgress - 0.6f) / 0.2f;
            exploreWnd.mExploreFloatPanel.SetAlpha(advanceProgress);
        }
    }

    private void PrepareParams()
    {
        mCameraOffset = 0.0f;
    }

    public override void BeginExplore()
    {
        base.BeginExplore();

        // Zeroes the camera offset, so MoveCamera's bounds are measured from the camera's position
        // at this point.
        PrepareParams();

        if (mObjectMgr != null)
        {
            mObjectMgr.BeginExplore();
        }

        // Only eNormal shows the greeting. The two modes differ only in what the bubble follows:
        // the contest party in mode 0, the player's pets in mode 1.
        if (mEventData.mEventResult == ContestEventOp.eNormal)
        {
            if (mEventData.mEncounterMode == 0)
            {
                ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
                if (exploreWnd != null)
                {
                    string helloMsg = GameApp.GetLocalization().GetText("UILocal", "30302");
                    exploreWnd.mExploreFloatPanel.Popup(helloMsg);
                    exploreWnd.mExploreFloatPanel.SetFollowTarget(mObjectMgr, new Vector3(0.0f, BaseExploreObjMgr.mObjectHeightOffest, 0.0f));
                }
            }
            else
            {
                ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
                if (exploreWnd != null)
                {
                    string helloMsg = GameApp.GetLocalization().GetText("UILocal", "30302");
                    exploreWnd.mExploreFloatPanel.Popup(helloMsg);
                    exploreWnd.mExploreFloatPanel.SetFollowTarget(
                        mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr(),
                        new Vector3(0.0f, BaseExploreObjMgr.mObjectHeightOffest, 0.0f));
                }
            }
        }
    }

    public override void EndExplore()
    {
        base.EndExplore();

        if (mObjectMgr != null)
        {
            mObjectMgr.EndExplore();

            switch (mEventData.mEventResult)
            {
                case ContestEventOp.eNormal:
                    // Turns by 3.14159: in mode 0 the contest party turns with false, and in mode
                    // 1 the player's pets turn with true. The last argument is 0.5 in eNormal and
                    // 0.0 in ePost.
                    if (mEventData.mEncounterMode == 0)
                    {
                        ((ExplorePetsMgr)mObjectMgr).TurnAround(3.14159f, false, 0.5f);
                    }
                    else
                    {
                        mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr().TurnAround(3.14159f, true, 0.5f);
                    }
                    break;
                case ContestEventOp.ePost:
                    if (mEventData.mEncounterMode == 0)
                    {
                        ((ExplorePetsMgr)mObjectMgr).TurnAround(3.14159f, false, 0.0f);
                    }
                    else
                    {
                        mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr().TurnAround(3.14159f, true, 0.0f);

                        // ePost mode 1 skips the gradual pull-back. The camera jumps straight to
                        // the full -6 z offset, and mCameraOffset records it so PostOpIng can move
                        // it back within bounds.
                        Camera.main.transform.position += new Vector3(0.0f, 0.0f, -mCameraOffsetMaxmium);
                        mCameraOffset = -mCameraOffsetMaxmium;

                    }

                    ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
                    // Both ePost modes switch the window to the contest result view.
                    exploreWnd.SwitchWnd(ExploreEventType.eContestPost, true);
                    break;
                default:
                    break;
            }
        }
    }

    public override void BeginPreOp()
    {
        base.BeginPreOp();

        switch (mEventData.mEventResult)
        {
            case ContestEventOp.eNormal:
                break;
            case ContestEventOp.ePost:
                // On a win, each object of the contest party plays KneelDown followed by the
                // queued Kneel animation. Every object is cast to ExplorePet.
                if (mEventData.mbWin == true)
                {
                    List<BaseExploreObject> petlist = mObjectMgr.GetObjects();
                    for (int Nums = 0; Nums < petlist.Count; ++Nums)
                    {
                        ExplorePet pet = ((ExplorePet)petlist[Nums]);
                        if (pet != null &&
                            pet.GetAnimation() != null)
                        {
                            pet.GetAnimation().CrossFade("KneelDown");
                            pet.GetAnimation().CrossFadeQueued("Kneel");
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    public override void PreOpIng()
    {
        base.PreOpIng();

        switch (mEventData.mEventResult)
        {
            case ContestEventOp.eNormal:

                if (mEventData.mEncounterMode != 0)
                {
                    // In mode 1 the camera pulls back at 12 units per second until it reaches the
                    // -6 bound, and PostOpIng reverses this.
                    MoveCamera(-12.0f);
                }
                break;
            case ContestEventOp.ePost:
                break;
            default:
                break;
        }
    }

    public override void EndPreOp()
    {
        base.EndPreOp();

        switch (mEventData.mEventResult)
        {
            case ContestEventOp.eNormal:
                {
                    ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
                    if (exploreWnd != null)
                    {
                        exploreWnd.mExploreFloatPanel.Show(false);

                        string acceptText = GameApp.GetLocalization().GetText("TipsLocal", "113");
                        // The first mFriendName.Length characters, which are the name, are colored
                        // red. When the popup completes, PopCompleteFunc opens the
                        // accept-or-refuse box.
                        string popText = mEventData.mFriendName + ": " + acceptText;
                        exploreWnd.mExploreFloatPanel.Popup(popText,
                            new SegColoredFont[] { new SegColoredFont(FontMgr.eFontColor.Red, 0, mEventData.mFriendName.Length) },
                            PopCompleteFunc);
                        exploreWnd.mExploreFloatPanel.SetFollowTarget(mObjectMgr, new Vector3(0.0f, BaseExploreObjMgr.mObjectHeightOffest, 0.0f));
                    }

                } break;
            case ContestEventOp.ePost:
                {
                    ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
                    if (exploreWnd != null)
                    {
                        exploreWnd.mExploreFloatPanel.Show(false);

                        if (mEventData.mbWin == true)
                        {
                            mMsgData.mEventID = 12;

                            int rewardFragment = mEventData.mDebrisID;
                            //策划需求，随机给碎片
                            if (rewardFragment == 0)
                            {
                                Debuger.Log("====================================================================== Receive fragment 0 from server!");
                                // Random.Range(1, 9) gives an int from 1 to 8. The value is used
                                // only in the displayed text.
                                rewardFragment = UnityEngine.Random.Range(1, 9);
                            }
                            string strFormat = GameApp.GetLocalization().GetText("TipsLocal", "114");
                            string strNumFormat = GameApp.GetLocalization().GetText("UILocal", "10106");
                            // param1 becomes the friend name and param2 the fragment number. A
                            // second line adds the main role's current and maximum silver fragment
                            // counts, and touching the tip calls WinContestCallback.
                            string strToShow = strFormat.Replace("param1", mEventData.mFriendName).Replace("param2", rewardFragment.ToString());
                            string strNumToShow = string.Format(strNumFormat, GameApp.GetMainRole().CurrentSilverFragmentNum, GameApp.GetMainRole().MaxSilverFragmentNum);
                            GameApp.GetUIManager().PopTouchTipsWnd(WinContestCallback, strToShow + "\n" + strNumToShow);

                        }
                        else
                        {
                            // On a loss there is no tip to touch, so the flag is set at once, and
                            // the bubble shows the name, the level text and a message.
                            mbIsWinDlgPoped = true;
                            string levelWord = GameApp.GetLocalization().GetText("UILocal", "30309").Replace("param1", mEventData.mFriendLevel.ToString());
                            string strAddition = GameApp.GetLocalization().GetText("TipsLocal", "122");
                            string strOutPut = mEventData.mFriendName + levelWord + ": " + strAddition;
                            exploreWnd.mExploreFloatPanel.Popup(strOutPut, new SegColoredFont[] { new SegColoredFont(FontMgr.eFontColor.Red, 0, mEventData.mFriendName.Length) });
                            exploreWnd.mExploreFloatPanel.SetFollowTarget(mObjectMgr, new Vector3(0.0f, BaseExploreObjMgr.mObjectHeightOffest, 0.0f));
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    private void PopCompleteFunc()
    {
        string strFormat = GameApp.GetLocalization().GetText("TipsLocal", "102");
        string strMsg = strFormat.Replace("param1", mEventData.mFriendName).Replace("param2", mEventData.mFriendLevel.ToString());
        // Both buttons mark the box as answered, but only accept calls ExploreWnd.AcceptContest.
        GameApp.GetUIManager().PopOkCancelMsgBoxWnd(OnAcceptContestFromMsgBox, OnRefuseContestFromMsgBox, strMsg);
    }

    void WinContestCallback()
    {
        mbIsWinDlgPoped = true;
        // The flag is set before the fragment effect, so the function button is enabled as soon as
        // the win tip is touched.
        FollwingDebris();
    }

    void OnRefuseContestFromMsgBox()
    {
        mbIsAskDlgPoped = true;
    }

    void OnAcceptContestFromMsgBox()
    {
        mbIsAskDlgPoped = true;
        ExploreWnd.AcceptContest();
    }

    public override bool ChecOp()
    {
        return false;
    }

    public override void BeginPostOp()
    {
        base.BeginPostOp();

        switch (mEventData.mEventResult)
        {
            case ContestEventOp.eNormal:
                // In mode 1 the player's pets turn by the opposite half circle, undoing the turn
                // from EndExplore.
                if (mEventData.mEncounterMode != 0)
                {
                    mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr().TurnAround(-3.14159f, true, 0.5f);
                }
                break;
            case ContestEventOp.ePost:
                if (mEventData.mEncounterMode != 0)
                {
                    mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr().TurnAround(-3.14159f, true, 0.5f);
                }
                break;
            default:
                break;
        }
    }

    public override void PostOpIng()
    {
        base.PostOpIng();

        if (mEventData.mEncounterMode != 0)
        {
            MoveCamera(12.0f);
        }
    }

    public void MoveCamera(float speed)
    {
        // A step is applied only if the new offset stays within [-6, 0], and a step that would
        // cross a bound is dropped whole. So the offset can stop short: at -5.9, a step of -0.2
        // would give -6.1 and is skipped.
        float offsetDelta = speed * Time.deltaTime;

        if (mCameraOffset + offsetDelta >= -mCameraOffsetMaxmium &&
            mCameraOffset + offsetDelta <= 0.0f)
        {
            Camera.main.transform.position += new Vector3(0.0f, 0.0f, offsetDelta);
            mCameraOffset += offsetDelta;
        }
    }

    public override void EndPostOp()
    {
        base.EndPostOp();

        // Fades out the contest party and hides the float panel as the post-op phase ends.
        mObjectMgr.FadeOut(0.5f, true);

        ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
        if (exploreWnd != null)
        {
            exploreWnd.mExploreFloatPanel.Show(false);
        }
    }

    public override bool IsFuncBtnEnabled()
    {
        // Enabled once the ePost result has been shown, or once the stage is past ePostOpIng in
        // enum order and the accept-or-refuse box has been answered.
        if ((mEventData.mEventResult == ContestEventOp.ePost && mbIsWinDlgPoped == true) ||
            (mStage > ExploreEventStage.ePostOpIng && mbIsAskDlgPoped == true))
        {
            return true;
        }

        return false;
    }

    public override void ShowFriendAddEffect()
    {
        ExplorePetsMgr petMgr = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr();
        // The mode picks one of two mail effect prefabs. Either one is placed at the player's
        // pets' main object and destroyed after 2 seconds.
        if (mEventData.mEncounterMode == 0)
        {
            UnityEngine.Object responderBundle = GameApp.GetResourceManager().Load("LogicPrefab/Effect/MailSending");
            GameObject responder = UnityEngine.Object.Instantiate(responderBundle) as GameObject;
            responder.transform.position = petMgr.GetMainObjTrans().transform.position;
            UnityEngine.Object.Destroy(responder, 2.0f);
            PushGameObject(responder);
        }
        else
        {
            UnityEngine.Object responderBundle = GameApp.GetResourceManager().Load("LogicPrefab/Effect/MailSending2");
            GameObject responder = UnityEngine.Object.Instantiate(responderBundle) as GameObject;
            responder.transform.position = petMgr.GetMainObjTrans().transform.position;
            UnityEngine.Object.Destroy(responder, 2.0f);
            PushGameObject(responder);
        }

        GameApp.GetAudioManager().PlayUIAudio("87");
    }

    private void FollwingDebris()
    {
        UnityEngine.Object debrisGlow = GameApp.GetResourceManager().Load("LogicPrefab/Effect/SilverFragment_Move");
        GameObject fragment = UnityEngine.Object.Instantiate(debrisGlow) as GameObject;

        // The fragment starts 0.8 above the contest party's main object and follows the player's
        // pets' main object. If the party's main transform is null, the effect is left unplaced
        // and unfollowed but is still pushed.
        if (mObjectMgr.GetMainObjTrans() != null)
        {
            fragment.transform.position = mObjectMgr.GetMainObjTrans().position + new Vector3(0.0f, 0.8f, 0.0f);

            var targetTrace = fragment.AddComponent<TargetFollowComp>();
            targetTrace.Init(mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr().GetMainObjTrans(), 3.5f, new Vector3(0.0f, 0.8f, -0.5f), true);
        }
        PushGameObject(fragment);

        GameApp.GetAudioManager().PlayUIAudio("83");
    }
}
