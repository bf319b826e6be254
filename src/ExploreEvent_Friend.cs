/*
 * Runs the friend encounter during exploration. FriendEventData holds the friend's id, name,
 * level, greeting and up to three character ids, stored with the captain's id first. FriendEvent
 * takes that data from the message in InitLocalEvent and randomly picks encounter mode 0 or 1,
 * then moves through the stage hooks it inherits (explore, pre-op, post-op). InitChars spawns the
 * friend's pets once the ids are valid, and it is retried on every Update until that happens. The
 * two modes differ in start position, float-panel target, camera movement and which pets turn
 * around, and Over clears the ids in both this data and the scene manager's friend data.
 */
using UnityEngine;

public class FriendEventData : BaseExploreEventData
{
    /// <summary>
    /// Each slot starts at -1, and ResetCharIDs sets it to 0; IsCharIDValid only counts positive
    /// values, so both of these mean an empty slot.
    /// </summary>
    public long[] mCharIDs = new long[] {-1, -1, -1}; // mark up which char will be used; can be data base id or use pets card id?
	public string mFriendName = string.Empty;
	public string mGreetingWords = string.Empty;
	public int mFriendID = 0;

	public int mEncounterMode = 0; // 0 -> open down gate 1-> open up gate
    public int mEncounterType = 0;

	public int mFriendLevel = 1;

	public FriendEventData()
	{
	
	}

    /// <summary>
    /// Puts the captain's id at index 0 and keeps the other two in their given order after it; e.g.
    /// capatinPos 2 with ids (a, b, c) gives (c, a, b). Any capatinPos outside 0 to 2 leaves
    /// mCharIDs as it was, while name, id, level and greeting are still set.
    /// </summary>
    public void SetCharID(int friendID, string name, int capatinPos, uint charID0, uint charID1, uint charID2, string greetingWords, int friendLevel)
    {
		mFriendID = friendID;
		mFriendName = name;
		mFriendLevel = friendLevel;
        switch (capatinPos)
        {
		case 0:
			mCharIDs[0] = charID0;
			mCharIDs[1] = charID1;
			mCharIDs[2] = charID2;
			break;
		case 1:
			mCharIDs[0] = charID1;
			mCharIDs[1] = charID0;
			mCharIDs[2] = charID2;
			break;
		case 2:
			mCharIDs[0] = charID2;
			mCharIDs[1] = charID0;
			mCharIDs[2] = charID1;
			break;
        }

		// An empty greeting falls back to a localized default text; greetingWords is read through
		// Length, so it must not be null.
		mGreetingWords = greetingWords.Length > 0? greetingWords: GameApp.GetLocalization().GetText("TipsLocal", "202");
    }

    public bool IsCharIDValid()
    {
        // True as soon as any one slot holds a positive id, so a single friend pet is enough to
        // trigger spawning.
        return mCharIDs[0] > 0 || mCharIDs[1] > 0 || mCharIDs[2] > 0;
    }

    public void ResetCharIDs()
    {
        // Setting every slot to 0 makes IsCharIDValid false, so InitChars will not spawn from this
        // data again until SetCharID fills it.
        for (int i = 0; i < mCharIDs.Length; i++ )
        {
            mCharIDs[i] = 0;
        }
    }
}

class FriendEvent : BaseExploreEvent
{
    /// <summary>
    /// Assigned in InitLocalEvent from mMsgData; the later stage hooks read it without a null
    /// check.
    /// </summary>
    FriendEventData mEventData;

	/// <summary>
	/// Sum of the camera's z-moves made by MoveCamera, kept within -mCameraOffsetMaxmium to 0, and
	/// reset to 0 by PrepareParams at BeginExplore.
	/// </summary>
	float mCameraOffset; // camera offset from original position
	float mCameraOffsetMaxmium = 6f;

	/// <summary>
	/// Set before spawning, so the pets are created at most once per event even though InitChars
	/// runs every Update.
	/// </summary>
	bool mbIsCharInitialized = false;

	float mFloatPanelOffset = 1.4f;

	long[] mCharIDs = new long[] {-1, -1, -1}; // mark up which char will be used; can be data base id or use pets card id?

    public FriendEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr) : base(eventMgr, objMgr) { mbCanForcedOver = true; }

    /// <summary>
    /// Called from InitEvent and from every Update, so the pets still appear if the ids only become
    /// valid after the event has started.
    /// </summary>
    void InitChars()
    {
        if (!mbIsCharInitialized && mEventData != null && mEventData.IsCharIDValid()) // 如果未初始化，强制初始化角色， 在更新里
        {
			mbIsCharInitialized = true;
            
			// push chars
           
            ExplorePet pet = null;
			// Counts only the pets actually spawned, so spawn points are filled in order from 0
			// even when a slot is empty; e.g. ids (5, 0, 9) use spawn points 0 and 1.
			int deltaSpawnPoint = 0;
			for (int i = 0; i < 3; ++i)
			{
                if (mEventData.mCharIDs[i] > 0)
                {
                    pet = new ExplorePet( new Pet((int)mEventData.mCharIDs[i], 0), mObjectMgr.GetSpawnPoint(deltaSpawnPoint));
                    pet.PlayAnim(ExplorePetAnim.eRun);
                    mObjectMgr.AddExploreObj(pet);
                    deltaSpawnPoint++;
                }
			}
            Debuger.Log("====================================== InitChars: " + mEventData.mCharIDs[0] + ", " + mEventData.mCharIDs[1] + ", " + mEventData.mCharIDs[2]);
        }
    }

    protected override void InitLocalEvent() 
    {
		mEventData = (FriendEventData)mMsgData.mEventData;

		// With int arguments Random.Range leaves out the upper bound, so the mode is always 0 or
		// 1.
		mEventData.mEncounterMode = UnityEngine.Random.Range(0, 2);
    }

    protected override void InitEvent() 
    {
        // Mode 0 places the friend's objects at 35 with the flag true; mode 1 places them at -6
        // with the flag false and sets the post-op time to 0.8.
        if (mEventData.mEncounterMode == 0)
        {
            mObjectMgr.ResetPosition(35f, true); // move near
        }
        else
        {
            mObjectMgr.ResetPosition(-6f, false);
            mPostOpTime = 0.8f;
        }

		InitChars(); // 如果已初始化过了，会返回,如果没有初始化那么需要在 stageupdate 里不断调用初始化, 例如bgm设置切换引起图像切换postprocessEffect再刷出

    }

    public override void Over()
    {
        // After the base Over, the ids are cleared both in this event's data and in the scene
        // manager's friend data, so that neither one can spawn the same pets again.
        base.Over();

        if (mEventData!=null)
        {
            mEventData.ResetCharIDs();
        }

        if (mEventMgr.GetExploreWnd() != null && mEventMgr.GetExploreWnd().GetExploreSceneMgr() != null)
        {
            mEventMgr.GetExploreWnd().GetExploreSceneMgr().mEventData_Friend.ResetCharIDs();
        }
    }

    public override void Update()
    {
        base.Update();

		InitChars(); // check valid char ids, 如果valid 且没有初始化过，那么初始化

        // float panel update
        ExploreWnd w = mEventMgr.GetExploreWnd();
        if (w != null)
        {
            float ratio = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetAdvanceProgress();
            // Turns advance progress into panel alpha: 0.6 or less gives 0, 0.7 gives 0.5, 0.8
            // gives 1, and values above 0.8 give more than 1 because nothing clamps them here.
            ratio = (Mathf.Max((ratio - 0.6f), 0f) / 0.2f);
            mEventMgr.GetExploreWnd().mExploreFloatPanel.SetAlpha(ratio);
        }
    }

	void PrepareParams()
	{
		mCameraOffset = 0;
	}

    /// <summary>
    /// Resets the camera offset, starts the object manager and pops up a localized label on the
    /// float panel. In mode 0 the panel follows the friend's object manager; in mode 1 it follows
    /// the player's pets manager.
    /// </summary>
    public override void BeginExplore()
    {
        base.BeginExplore();

		PrepareParams();

        if (mObjectMgr != null)
        {
            mObjectMgr.BeginExplore();
        }

        // float panel start notify
		
        
        if (mEventData.mEncounterMode == 0)
        {
            
            ExploreWnd w = mEventMgr.GetExploreWnd();
            if (w != null)
            {
                string friendString = GameApp.GetLocalization().GetText("UILocal", "30302");
                w.mExploreFloatPanel.Popup(friendString);
                w.mExploreFloatPanel.SetFollowTarget(mObjectMgr, new Vector3(0, BaseExploreObjMgr.mObjectHeightOffest, 0));
            }
            
        }
        else
        {
            ExploreWnd w = mEventMgr.GetExploreWnd();
            if (w != null)
            {
                string friendString = GameApp.GetLocalization().GetText("UILocal", "30302");
                w.mExploreFloatPanel.Popup(friendString);
                w.mExploreFloatPanel.SetFollowTarget(mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr(), new Vector3(0, BaseExploreObjMgr.mObjectHeightOffest, 0));
            }
            
        }
    }

    public override void EndExplore()
    {
        base.EndExplore();
        if (mObjectMgr != null)
        {
            mObjectMgr.EndExplore();
      
             // Both modes turn by about pi over 0.5: mode 0 turns the friend's pets, casting
             // mObjectMgr to ExplorePetsMgr, and mode 1 turns the player's pets.
             if (mEventData.mEncounterMode == 0)
             {
                ((ExplorePetsMgr)mObjectMgr).TurnAround(3.14159f, false, 0.5f);
             }
             else
             {
                mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr().TurnAround(3.14159f, true, 0.5f);
             }
        }
    }

    public override bool IsFuncBtnEnabled()
    {
        // Relies on the order of ExploreEventStage: every stage from eCheckOp onward enables the
        // button.
        return mStage >= ExploreEventStage.eCheckOp;
    }

    public override void BeginPreOp()
    {
        base.BeginPreOp();
    }

    public override void PreOpIng()
    {
        base.PreOpIng();
        if (mEventData.mEncounterMode == 0)
        {
            
        }
        else
        {
            // The move is scaled by Time.deltaTime at -12 per second and stops once the offset
            // would pass -mCameraOffsetMaxmium (6).
            MoveCamera(-12f);
        }
    }

    public override void EndPreOp()
    {
        base.EndPreOp();

		// float panel popup in
        ExploreWnd w = mEventMgr.GetExploreWnd();
        if (w != null)
        {
            // Builds "<name><level text>: <greeting>"; the red segment runs from 0 to the name's
            // length, so only the friend's name is coloured.
            string specialString = GameApp.GetLocalization().GetText("UILocal", "30309").Replace("param1", mEventData.mFriendLevel.ToString());
            string format = mEventData.mFriendName + specialString +": " + mEventData.mGreetingWords;
            w.mExploreFloatPanel.Popup( format,
                                                new SegColoredFont[] { new SegColoredFont(FontMgr.eFontColor.Red, 0, mEventData.mFriendName.Length)});        
            w.mExploreFloatPanel.SetFollowTarget(mObjectMgr, new Vector3(0, BaseExploreObjMgr.mObjectHeightOffest, 0));
        }

        if (w != null)
        {
            // show notify
            string notifyText;
            // The first nonzero total among AP, VP and EP picks the message, and if all are zero
            // the message shows the friend's name and level instead. Only the AP branch also
            // raises the main role's AP by 1.
            if (CardData.Instance().TotalGainedAP_Friend > 0)
            {
                notifyText = GameApp.GetLocalization().GetText("TipsLocal", "173").Replace("param1", mEventData.mFriendName).Replace("param2",CardData.Instance().GetGainedAP_Friend().ToString());
                GameApp.GetMainRole().UpdateAP(GameApp.GetMainRole().AP + 1);
            }
            else if (CardData.Instance().TotalGainedVP_Friend > 0)
                notifyText = GameApp.GetLocalization().GetText("TipsLocal", "174").Replace("param1", mEventData.mFriendName).Replace("param2", CardData.Instance().GetGainedVP_Friend().ToString());
            else if (CardData.Instance().TotalGainedEp_Friend > 0)
                notifyText = GameApp.GetLocalization().GetText("TipsLocal", "365").Replace("param1", mEventData.mFriendName).Replace("param2", CardData.Instance().GetGainedEP_Friend().ToString());
            else
                notifyText = GameApp.GetLocalization().GetText("TipsLocal", "101").Replace("param1", mEventData.mFriendName).Replace("param2",mEventData.mFriendLevel.ToString());
        
            GameApp.GetUIManager().PopNotifyMessageWnd(notifyText);
        }

    }

    public override bool ChecOp()
    {
        // Always false, so this event never passes its operation check.
        return false;
    }

    public override void BeginPostOp()
    {
        base.BeginPostOp();

        if (mEventData.mEncounterMode == 0)
        {
        }
        else
        {
            // Turns the player's pets by -pi to undo the turn made in EndExplore for mode 1.
            mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr().TurnAround(-3.14159f, true, 0.5f);
        }
    }

    public override void PostOpIng()
    {
        base.PostOpIng();

        if (mEventData.mEncounterMode == 0)
        {
        }
        else
        {
			// Moves the camera back at +12 per second; MoveCamera stops it once the offset would
			// go above 0.
			MoveCamera(12f);
        }
    }

	public void MoveCamera(float speed)
	{
		float moveDelta = speed * Time.deltaTime;
		// A step that would cross either bound is skipped as a whole, not clamped; e.g. offset
		// -5.9 with delta -0.2 would reach -6.1, so the camera stays at -5.9.
		if (mCameraOffset + moveDelta >= -mCameraOffsetMaxmium && mCameraOffset + moveDelta <= 0)
		{
			Camera.main.transform.position += new Vector3(0f, 0f, speed * Time.deltaTime);
			mCameraOffset += moveDelta;
		}
	}

    public override void EndPostOp()
    {
        base.EndPostOp();

		// Fades the friend's objects out over 0.5 and hides the float panel.
		mObjectMgr.FadeOut(0.5f, true);
		ExploreWnd w = mEventMgr.GetExploreWnd();
		if (w != null)
		{
			w.mExploreFloatPanel.Show(false);
		}
    }

    public override void ShowFriendAddEffect()
    {
		// Places the mail effect for the chosen mode at the player's main pet, destroys it after 2
		// seconds, registers it through PushGameObject, and then plays a UI sound.
		ExplorePetsMgr petsMgr = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr();
        // show friend send mail effect
        if (mEventData.mEncounterMode == 0)
        {
			Object effectPrefab = GameApp.GetResourceManager().Load("LogicPrefab/Effect/MailSending");
			GameObject go = Object.Instantiate(effectPrefab) as GameObject;
			go.transform.position = petsMgr.GetMainObjTrans().transform.position;

			Object.Destroy(go, 2f);
			PushGameObject(go);
        }
        else
        {
            Object effectPrefab = GameApp.GetResourceManager().Load("LogicPrefab/Effect/MailSending2");
            GameObject go = Object.Instantiate(effectPrefab) as GameObject; 
            // put effect at the position of the pets
			go.transform.position = petsMgr.GetMainObjTrans().transform.position;
			Object.Destroy(go, 2f);
			PushGameObject(go);
        }
        GameApp.GetAudioManager().PlayUIAudio("87", 0f); 
    }

}
