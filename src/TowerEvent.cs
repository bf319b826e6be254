/*
 * Holds a tower encounter's friend data and drives the tower event that presents it. SetCharID
 * stores up to three character IDs with the captain first; TowerEvent reads that data in
 * InitLocalEvent and, in mode 0, spawns the friends as running pets once any ID is valid, retrying
 * from Update until then. In any other mode it shows the player's captain nearly hidden under a
 * portal effect, and EndPreOp moves on to the next tower floor's explore. Update fades the float
 * panel in with the advance progress, and Over zeroes the IDs in both the event data and the scene
 * manager's friend data.
 */
using System;
using UnityEngine;

//爬塔事件数据
public class TowerEventData : BaseExploreEventData
{
    /// <summary>
    /// -1 marks an unset slot; IsCharIDValid counts only IDs above zero.
    /// </summary>
    public long[] charIDs = new long[] { -1, -1, -1 };

    /// <summary>
    /// TowerEvent treats 0 as the friend encounter and any other value as the portal path; only 1
    /// also plays the glow.
    /// </summary>
    public int encounterMode = 0;
	public int friendID = 0;
    public int encounterType = 0;
	public int friendLevel = 0;

    public string friendName = string.Empty;
    public string greetingWords = string.Empty;

	/// <summary>
	/// The uint IDs widen to long, so a zero ID stays 0, which IsCharIDValid treats as empty.
	/// </summary>
	public void SetCharID(int friendID, string name, int capatinPos, uint charID0,uint charID1,uint charID2,string greetingWords, int friendLevel)
	{
		this.friendID = friendID;
		this.friendName = name;
		this.friendLevel = friendLevel;

		// The captain is moved to slot 0, the other two keep their order. For capatinPos 2 with
		// IDs (5,6,7) the result is (7,5,6). Any other position leaves the array unchanged.
		switch(capatinPos)
		{
		case 0:
			charIDs[0]=charID0;
			charIDs[1]=charID1;
			charIDs[2]=charID2;
			break;
		case 1:
			charIDs[0]=charID1;
			charIDs[1]=charID0;
			charIDs[2]=charID2;
			break;
		case 2:
			charIDs[0]=charID2;
			charIDs[1]=charID0;
			charIDs[2]=charID1;
			break;
		}

        // An empty greeting falls back to a localized default text.
        this.greetingWords = greetingWords.Length > 0 ? greetingWords : GameApp.GetLocalization().GetText("TipsLocal", "202");
	}

    /// <summary>
    /// After ResetCharIDs all slots are 0, so this stays false until SetCharID fills them again.
    /// </summary>
    public bool IsCharIDValid()
    {
        return charIDs[0] > 0 || charIDs[1] > 0 || charIDs[2] > 0;
    }

    /// <summary>
    /// Sets the slots to 0 rather than the initial -1; both count as empty.
    /// </summary>
    public void ResetCharIDs()
    {
        for (int i = 0; i < charIDs.Length; i++)
        {
            charIDs[i] = 0;
        }
    }
}

//爬塔事件类
class TowerEvent : BaseExploreEvent
{
    //Message data
    TowerEventData eventData;

    /// <summary>
    /// Running z shift applied by MoveCamera, set back to 0 by PrepareParams at each BeginExplore.
    /// </summary>
    float cameraOffset;
    /// <summary>
    /// Set once InitChars has spawned something, which stops the retries from Update.
    /// </summary>
    bool isCharInitialized = false;

    /// <summary>
    /// Bound for MoveCamera: the total offset may go down to minus this value.
    /// </summary>
    float cameraOffsetMaxmium = 6.0f;
    float floatPanelOffset = 1.4f;

    long[] charIDs = new long[] { -1, -1, -1 };

    public TowerEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr) : base(eventMgr, objMgr)
    {
        mbCanForcedOver = true;
    }

    /// <summary>
    /// Assumes the message carries TowerEventData; any other type makes the cast throw. Battle
    /// readiness is cleared here and set again only by BeginExplore in mode 0.
    /// </summary>
    protected override void InitLocalEvent()
    {
        eventData = (TowerEventData)mMsgData.mEventData;

        if (eventData.encounterMode == 0)
        {
            // Mode 0 shows friends with no pre-op wait; other modes keep the wait for the portal
            // glow.
            mPreOpTime = 0.0f;
        }

        TowerData.Instance().IsReadyForBattle = false;
    }

    /// <summary>
    /// First spawn attempt; if the friend IDs have not arrived yet, Update keeps calling InitChars.
    /// </summary>
    protected override void InitEvent()
    {
        mbPopBasicInfo = false;
        mObjectMgr.ResetPosition(35, true);
        InitChars();
    }

    /// <summary>
    /// Mode 0 stays uninitialised until some ID is valid; any other mode initialises on the first
    /// call.
    /// </summary>
    private void InitChars()
    {
        if (!isCharInitialized && eventData != null)
        {
            if (eventData.encounterMode == 0)
            {
                if (eventData.IsCharIDValid())
                {
                    isCharInitialized = true;
                    ExplorePet exPet = null;
                    int nSpawnPtIdx = 0;
                    // Only valid IDs take a spawn point, so the used points stay contiguous from
                    // 0.
                    for (int i = 0; i < 3; i++)
                    {
                        // For IDs (0, 8, 9), pet 8 takes spawn point 0 and pet 9 takes point 1.
                        if (eventData.charIDs[i] > 0)
                        {
                            exPet = new ExplorePet(new Pet((int)eventData.charIDs[i], 0), mObjectMgr.GetSpawnPoint(nSpawnPtIdx));
                            exPet.PlayAnim(ExplorePetAnim.eRun, 1.0f);
                            mObjectMgr.AddExploreObj(exPet);
                            ++nSpawnPtIdx;
                        }
                    }

                    ((ExplorePetsMgr)(mObjectMgr)).TurnAround(3.14159f, false, 0.5f);
    				Debuger.Log("====================================== InitChars: " + eventData.charIDs[0] + ", " + eventData.charIDs[1] + ", " + eventData.charIDs[2]);
                }
            }
            else
            {
                isCharInitialized = true;
                // Non-zero modes show the player's own captain instead of friends.
                Pet pet = new Pet(CardData.Instance().GetCaptainDBID(), 0);
                // The captain is near-invisible and shrunk to 0.05 so only the attached portal
                // effect shows.
                pet.SetTransparent(0.01f);

                ExplorePet exPet = new ExplorePet(pet, mObjectMgr.GetSpawnPoint(0));
                mObjectMgr.AddExploreObj(exPet);
                mObjectMgr.FadeOut(0.0f, false);

                pet.m_ObjInstance.transform.localScale = Vector3.one * 0.05f;

                UnityEngine.Object loadedEffect = GameApp.GetResourceManager().Load("LogicPrefab/Effect/TowerGate");
                GameObject newGameObject = GameObject.Instantiate(loadedEffect) as GameObject;
                // Parented so the portal follows the captain; the local scale of 20 below cancels
                // the parent's 0.05, since 20 × 0.05 = 1.
                newGameObject.transform.parent = pet.m_ObjInstance.transform;
                // This offset is in the captain's scaled space, so with the 0.05 scale it becomes
                // 1.75 up and 3.25 back.
                newGameObject.transform.localPosition = new Vector3(0.0f, 35.0f, -65f);
                // The portal is scaled by 20 and sits under a parent scaled by 0.05.
                newGameObject.transform.localScale = Vector3.one * 20.0f;
                newGameObject.transform.localRotation = Quaternion.identity;
            }
        }
    }

    public override void Over()
    {
        base.Over();

        // Zeroing makes IsCharIDValid false, so a later mode-0 event cannot reuse these friends.
        if (eventData != null)
        {
            eventData.ResetCharIDs();
        }

        if (mEventMgr.GetExploreWnd() != null 
            && mEventMgr.GetExploreWnd().GetExploreSceneMgr() != null)
        {
            // The scene manager's friend data is cleared too so the same friends do not show
            // again.
            mEventMgr.GetExploreWnd().GetExploreSceneMgr().mEventData_Friend.ResetCharIDs();
        }
    }

    public override void Update()
    {
        base.Update();

        // Keeps retrying each frame until the characters have been spawned.
        InitChars();

        ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();


        if (exploreWnd != null && exploreWnd.IsOpen() )
        {
            float progress = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetAdvanceProgress();
            // Fades the panel in between 60% and 80% of the advance. For progress 0.7 the alpha is
            // 0.5; above 0.8 the value exceeds 1.
            progress = Mathf.Max(0, progress - 0.6f) / 0.2f;
            exploreWnd.mExploreFloatPanel.SetAlpha(progress);
        }
    }

    /// <summary>
    /// The camera range in MoveCamera is measured from the pose at the start of each explore.
    /// </summary>
    void PrepareParams()
    {
        cameraOffset = 0.0f;
    }

    public override void BeginExplore()
    {
        base.BeginExplore();

        PrepareParams();


        if (mObjectMgr != null)
        {
            mObjectMgr.BeginExplore();
            mObjectMgr.PlayDefaultAnim();
        }

        // Other modes leave readiness false, as InitLocalEvent set it.
        if (eventData.encounterMode == 0)
        {
            TowerData.Instance().IsReadyForBattle = true;
        }
    }

    public override void EndExplore()
    {
        base.EndExplore();

        if (mObjectMgr != null)
        {
            mObjectMgr.EndExplore();
        }
    }

    public override void BeginPreOp()
    {
        base.BeginPreOp();
        // Only mode 1 shows the glow; other non-zero modes reach EndPreOp without it.
        if (eventData.encounterMode == 1)
        {
            ShineOut();
        }
    }

    public override void PreOpIng()
    {
        base.PreOpIng();
    }

    public override void EndPreOp()
    {
        base.EndPreOp();
        if (eventData.encounterMode == 0)
        {
            ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
            if (exploreWnd != null)
            {
            }
        }
        else
        {
            ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            // Non-friend mode leads straight into the next tower floor's explore.
            exploreScene.Explore(TowerData.Instance().NextTowerLevelRecord.ExploreID, true );
        }
    }

    /// <summary>
    /// Always false, so the event never ends its check stage on its own.
    /// </summary>
    public override bool ChecOp()
    {
        return false;
    }

    /// <summary>
    /// Function buttons are enabled from the eCheckOp stage onward.
    /// </summary>
    public override bool IsFuncBtnEnabled()
    {
        return mStage >= ExploreEventStage.eCheckOp;
    }

    public override void BeginPostOp()
    {
        base.BeginPostOp();
    }

    public override void PostOpIng()
    {
        base.PostOpIng();
    }

    /// <summary>
    /// With speed -2 and deltaTime 0.5 the step is -1; from offset -5.5 the move to -6.5 leaves the
    /// range and is skipped, so the camera stops short of the bound rather than reaching it. Any
    /// positive speed from offset 0 is skipped too.
    /// </summary>
    public void MoveCamera(float speed)
    {
        float delta = speed * Time.deltaTime;

        // Keeps the total offset within -6 to 0; a step that would leave the range is skipped
        // whole.
        if (cameraOffset + delta >= -cameraOffsetMaxmium
            && cameraOffset + delta <= 0)
        {
            Camera.main.transform.position += new Vector3(0, 0, speed * Time.deltaTime);
            cameraOffset += delta;
        }
    }

    public override void EndPostOp()
    {
        base.EndPostOp();
        // Objects fade over half a second and the float panel is hidden.
        mObjectMgr.FadeOut(0.5f, true);
        ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
        if(exploreWnd != null)
        {
            exploreWnd.mExploreFloatPanel.Show(false);
        }
    }

    public override void ShowFriendAddEffect()
    {
        // The effect is placed at the main pet of the scene manager's pets manager, reached
        // through the window, not at mObjectMgr.
        ExplorePetsMgr exPetsMgr = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr();
        UnityEngine.Object loadedEffect = GameApp.GetResourceManager().Load("LogicPrefab/Effect/MailSending");
        GameObject newGameObject = GameObject.Instantiate(loadedEffect) as GameObject;
        newGameObject.transform.position = exPetsMgr.GetMainObjTrans().transform.position;
        // Destroyed after 2 seconds; the UI sound plays at once.
        GameObject.Destroy(newGameObject, 2.0f);

        PushGameObject(newGameObject);

        GameApp.GetAudioManager().PlayUIAudio("87", 0.0f);
    }

    private void ShineOut()
    {
        // Same glow and sound as the monster encounter's shine-out.
        UnityEngine.Object loadedEffect = GameApp.GetResourceManager().Load("LogicPrefab/Effect/WhiteGlowForExplore");
        GameObject newGameObject = GameObject.Instantiate(loadedEffect) as GameObject;
        // Viewport centre with z 0.5 puts the glow half a world unit in front of the camera.
        newGameObject.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));

        // Removed after 4 seconds.
        GameObject.Destroy(newGameObject, 4f);
        PushGameObject(newGameObject);

        GameApp.GetAudioManager().PlayUIAudio("88", 0.0f);
    }
}
