/*
 * Runs one treasure-box encounter during exploration, in a copper, silver or gold form chosen by
 * the event data. The base event drives the stages, and this class overrides the hooks for each
 * stage: set-up, advancing, pre-operation, post-operation and over. Each hook switches on the box
 * type. Silver and gold events flag the event at index 0 as upgrading and cross-fade a pair of
 * boxes. The copper event plays the open animation and then a reward callback. Per-frame progress
 * waits while the card or preview window is open.
 */
using System.Collections.Generic;
using UnityEngine;

internal class BoxEvent : BaseExploreEvent
{
    private BoxEventData    mEventData;

    /// <summary>
    /// Both box fields are set only for silver and gold events and stay null for copper.
    /// </summary>
    private BaseExploreObject mCopperBox;
    private BaseExploreObject mSilverBox;

    private bool mbWillUpgrade;

    /// <summary>
    /// Makes the gold event's fragment spawn in PostOpIng run once, on the first frame at or after
    /// one second.
    /// </summary>
    private bool mbItemInitialized;

    private const string mStrBox_Copper = "Box_Gold";
    private const string mStrBox_Silver = "Box_Gold";
    private const string mStrBox_Gold = "Box_Gold";

    public float            mFadeOutTime = 1.5f;
    /// <summary>
    /// Default used by ShowCard when BeginPostOp finds no main object transform to copy.
    /// </summary>
    private Vector3			mBoxPosition = new Vector3( 0.4f, 37.8f, -4.0f );

    public BoxEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr) : base(eventMgr, objMgr)
    {
        // Field initializers run before the constructor body, so this starts at 1.5; silver and
        // gold events replace it in BeginPreOp.
        mPostOpTime = mFadeOutTime;
    }

    protected override void InitLocalEvent()
    {
        mEventData = (BoxEventData)mMsgData.mEventData;
        switch (mEventData.mBoxType)
        {
            case EventBoxType.eCopper:
            {
            }break;
            case EventBoxType.eSilver:
            {
                // When the event at index 0 is a BoxEvent, it is marked as upgrading, which flips
                // the two flags it passes to FadeOut in BeginPostOp.
                mbPopBasicInfo = false;

                BaseExploreEvent copperBoxEvent = mEventMgr.GetEvent(0);
                if (copperBoxEvent is BoxEvent)
                {
                    ((BoxEvent)copperBoxEvent).SetUpgrade(true);
                }
            }break;
            case EventBoxType.eGold:
            {
                // Only the gold case zeroes mRunTime.
                mRunTime = 0;

                mbPopBasicInfo = false;

                BaseExploreEvent copperBoxEvent = mEventMgr.GetEvent(0);
                if (copperBoxEvent is BoxEvent)
                {
                    ((BoxEvent)copperBoxEvent).SetUpgrade(true);
                }
            }break;
        }
    }

    protected override void InitEvent()
    {
        switch(mEventData.mBoxType)
        {
            case EventBoxType.eCopper:
            case EventBoxType.eSilver:
            {
                // Copper and silver reset the object manager with 35 and true, gold with 7 and
                // false, and then the boxes are spawned.
                mObjectMgr.ResetPosition(35.0f, true);
            }break;
            case EventBoxType.eGold:
            {
                mObjectMgr.ResetPosition(7.0f, false);
            }break;
        }

        InitBox();
    }

    public override void Over()
    {
        base.Over();
        // Clears every object this event added, after the base class has finished its own end
        // handling.
        mObjectMgr.RemoveAll();
    }

    public void SetUpgrade(bool bUpgrade)
    {
        mbWillUpgrade = bUpgrade;
    }

    private BaseExploreObject AddBox(string strBoxRes)
    {
        // Places the box at the center spawn point, shifts it 0.5 on local x and turns it 180
        // degrees about y, then registers it so the manager's fades and RemoveAll reach it.
        Object objPrefab = GameApp.GetResourceManager().Load(strBoxRes);
        ExploreObj copperBox = new ExploreObj(Object.Instantiate(objPrefab) as GameObject, mObjectMgr.GetSpawnPoint(ExploreSpawnType.eCenter), Quaternion.Euler(0, 0, 0));
        copperBox.GetInstance().transform.localPosition += new Vector3(0.5f, 0, 0.0f);
        copperBox.GetInstance().transform.localEulerAngles = new Vector3(0.0f, 180f, 0.0f);
        mObjectMgr.AddExploreObj(copperBox);

        // shadow
        Object shadowObj = GameApp.GetResourceManager().Load("LogicPrefab/Other/Shadow");
        GameObject shadow = Object.Instantiate(shadowObj) as GameObject;
        // The shadow is parented to the box, so it moves with the box and is destroyed with it.
        shadow.transform.parent = copperBox.GetInstance().transform;
        shadow.transform.localPosition = new Vector3(0.1f, 0.05f, 0.1f);
        shadow.transform.localScale = new Vector3(0.06f, 0.06f, 0.05f);
        shadow.transform.localRotation = Quaternion.identity;

        return copperBox;
    }

    private void InitBox()
    {
        switch(mEventData.mBoxType)
        {
            case EventBoxType.eCopper:
            {
                AddBox("LogicPrefab/Effect/Box_Gold");

                // Each box type starts its boxes at transparency 0, and later stages raise the
                // value from there.
                mObjectMgr.SetTransparent(0.0f, false);

            }break;
            case EventBoxType.eSilver:
            {
                mCopperBox = AddBox("LogicPrefab/Effect/Box_Gold");
                mSilverBox = AddBox("LogicPrefab/Effect/Box_Gold");

                mObjectMgr.SetTransparent(0.0f, false);
            }break;
            case EventBoxType.eGold:
            {
                mCopperBox = AddBox("LogicPrefab/Effect/Box_Gold");
                mSilverBox = AddBox("LogicPrefab/Effect/Box_Gold");

                mObjectMgr.SetTransparent(0.0f, false);
            }break;
        }
    }

    public override void Update()
    {
        // base.Update runs only while both windows are closed, so the event stays paused while
        // ShowCard (opened by ShowCard below) or the preview is on screen.
        if (!(GameApp.GetUIManager().GetWnd( "ShowCardWnd" ).IsClose() && GameApp.GetUIManager().GetWnd( "PreviewWnd" ).IsClose())) {
            return;
        }

        base.Update();
    }

    public override void Advancing()
    {
        base.Advancing();

        switch(mEventData.mBoxType)
        {
            case EventBoxType.eCopper:
            {
                // The copper box's transparency follows the scene's advance progress, rising from
                // the 0 set in InitBox until BeginPreOp sets it to 1.
                mObjectMgr.SetTransparent(mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetAdvanceProgress(), false);
            }break;
            case EventBoxType.eSilver:
            {
            }break;
            case EventBoxType.eGold:
            {
            }break;
        }
    }

    public override void BeginPreOp()
    {
        base.BeginPreOp();
        switch(mEventData.mBoxType)
        {
            case EventBoxType.eCopper:
            {
                mObjectMgr.SetTransparent(1f, false);
            }break;
            case EventBoxType.eSilver:
            {
                // Of the managers at indices 0 and 1, the one that is not this event's is cleared,
                // so only this event's boxes stay in the scene.
                if (mEventMgr.GetObjMgr(0) == mObjectMgr)
                {
                    mEventMgr.GetObjMgr(1).RemoveAll();
                }
                else
                {
                    mEventMgr.GetObjMgr(0).RemoveAll();
                }

                mPreOpTime = 1.5f;
                mPostOpTime = 1.0f;

                if (mCopperBox != null)
                {
                    mCopperBox.SetTransparent(1f, false);
                }

                Object objEffectPrefab = GameApp.GetResourceManager().Load( "LogicPrefab/Effect/Box_CopperIntoSilver" );
                GameObject effectGameObj = Object.Instantiate(objEffectPrefab) as GameObject;
                // The merge effect sits 0.1 left of the copper box and is destroyed after 4
                // seconds; it is also handed to PushGameObject.
                effectGameObj.transform.position = mCopperBox.GetInstance().transform.position + new Vector3(-0.1f, 0.0f, 0.0f);
                Object.Destroy(effectGameObj,4.0f);

                PushGameObject(effectGameObj);

                GameApp.GetAudioManager().PlayUIAudio("89");
            }break;
            case EventBoxType.eGold:
            {
                mPreOpTime = 1.5f;
                mPostOpTime = 3.0f;

                if (mCopperBox != null)
                {
                    mCopperBox.SetTransparent(1f, false);
                }

                Object objEffectPrefab = GameApp.GetResourceManager().Load( "LogicPrefab/Effect/Box_SilverIntoGold" );
                GameObject effectGameObj = Object.Instantiate(objEffectPrefab) as GameObject;
                effectGameObj.transform.position = mCopperBox.GetInstance().transform.position;
                Object.Destroy(effectGameObj,4.0f);

                PushGameObject(effectGameObj);

                GameApp.GetAudioManager().PlayUIAudio("90");
            }break;
        }
    }

    public override void PreOpIng()
    {
        base.PreOpIng();
        if (mCopperBox != null && mSilverBox != null)
        {
            // With mPreOpTime 1.5 and mPreOpTimer 0.75, ratio is 0.5, so the copper box is at 0.5
            // on its way down and the silver box at 0.5 on its way up.
            float ratio = mPreOpTimer / mPreOpTime;
            mCopperBox.SetTransparent(1f - ratio, true);
            mSilverBox.SetTransparent(ratio, false);
        }
    }

    public override void EndPreOp()
    {
        ExploreWnd wnd = mEventMgr.GetExploreWnd();
        if (wnd != null)
        {
            switch(mEventData.mBoxType)
            {
                case EventBoxType.eCopper:
                {
                    string strInfo = GameApp.GetLocalization().GetText("TipsLocal", "105");
                    // The text key adds 105 to the box type's integer value and formats it through
                    // the enum's ToString, which gives the decimal number when no member has that
                    // value; the result replaces param1 in tip 105.
                    string strBoxLev = GameApp.GetLocalization().GetText("TipsLocal", ((EventBoxType)(105 + (int)mEventData.mBoxType)).ToString());
                    strInfo = strInfo.Replace("param1", strBoxLev);
                    GameApp.GetUIManager().PopNotifyMessageWnd(strInfo);

                    // The copper info panel gets an extra 1.5 argument, and every object that has
                    // an animation switches to BoxIdle.
                    wnd.mExploreInfoPanel.Show(mMsgData, 1.5f);

                    List<BaseExploreObject> objects = mObjectMgr.GetObjects();
                    for (int i = 0; i < objects.Count; ++i)
                    {
                        if (objects[i] == null || objects[i].GetAnimation() == null)
                            continue;
                        objects[i].GetAnimation().Play("BoxIdle");
                    }
                } break;
                case EventBoxType.eSilver:
                {
                    wnd.mExploreInfoPanel.Show(mMsgData);
                } break;
                case EventBoxType.eGold:
                {
                    wnd.mExploreInfoPanel.Show(mMsgData);
                } break;
            }
        }
    }

    public override bool ChecOp()
    {
        // Always reports the operation as allowed.
        return true;
    }

    public override void BeginPostOp()
    {
        switch(mEventData.mBoxType)
        {
            case EventBoxType.eCopper:
            {
                List<BaseExploreObject> objects = mObjectMgr.GetObjects();
                for (int i = 0; i < objects.Count; ++i)
                {
                    if (objects[i] == null || objects[i].GetAnimation() == null)
                        continue;
                    objects[i].GetAnimation().Play("BoxOpen");
                }

                // The box position is stored before the fade, because ShowCard runs as the fade's
                // callback and reads mBoxPosition rather than the object.
                if (mObjectMgr.GetMainObjTrans() != null)
                    mBoxPosition = mObjectMgr.GetMainObjTrans().position;
                // Only one reward display is chosen, in the order chip, then experience, then
                // gold, and the card display is the fallback.
                if( CardData.Instance().IsGainedChip() )
                {
                    mObjectMgr.FadeOut(mFadeOutTime, !mbWillUpgrade, ShowChip, mbWillUpgrade);
                }
                else if( CardData.Instance().IsGainedExp() )
                {
                    mObjectMgr.FadeOut(mFadeOutTime, !mbWillUpgrade, ShowExp, mbWillUpgrade);
                }
                else if( CardData.Instance().IsGainedGold() )
                {
                    mObjectMgr.FadeOut(mFadeOutTime, !mbWillUpgrade, ShowGold, mbWillUpgrade);
                }
                else
                {
                    mObjectMgr.FadeOut(mFadeOutTime, !mbWillUpgrade, ShowCard, mbWillUpgrade);
                }
            }break;
            case EventBoxType.eSilver:
            {
            }break;
            case EventBoxType.eGold:
            {
            }break;
        }
    }

    public override void PostOpIng()
    {
        base.PostOpIng();
        switch(mEventData.mBoxType)
        {
            case EventBoxType.eCopper:
            {
            }break;
            case EventBoxType.eSilver:
            {
                if (mSilverBox != null)
                {
                    // For silver, mPostOpTime is 1.0, so the silver box's transparency falls from
                    // 1 to 0 over the post-operation.
                    mSilverBox.SetTransparent(1 - (mPostOpTimer / mPostOpTime), true);
                }
            }break;
            case EventBoxType.eGold:
            {
                // For gold, mPostOpTime is 3.0 but the fade runs only for the first second; at a
                // timer of 0.9 the value is 1 - 0.3 = 0.7, so it ends near 0.67 before both boxes
                // are destroyed.
                if (mPostOpTimer < 1f)
                {
                    if (mSilverBox != null)
                    {
                        mSilverBox.SetTransparent(1 - (mPostOpTimer / mPostOpTime), true);
                    }
                }
                else if( !mbItemInitialized )
                {
                    mbItemInitialized = true;

                    Object.Destroy(mCopperBox.GetInstance());
                    Object.Destroy(mSilverBox.GetInstance());

                    // Add Silver Fragment
                    Object objEffectPrefab = GameApp.GetResourceManager().Load( "LogicPrefab/Effect/SilverFragment_Move" );
                    GameObject effectGameObj = Object.Instantiate(objEffectPrefab) as GameObject;
                    if (mObjectMgr.GetMainObjTrans() != null)
                    {
                        effectGameObj.transform.parent = GameApp.GetUIManager().GetUICamera().transform;
                        // The box's world position goes through the main camera to a viewport
                        // point, and then through the UI camera at depth 0.5 back to a world
                        // point, so the fragment appears over the box on the UI layer.
                        Vector3 wndPoint = Camera.main.WorldToViewportPoint(mObjectMgr.GetMainObjTrans().position);
                        wndPoint.z = 0.5f;
                        effectGameObj.transform.position = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(wndPoint);
                        CommonFunc.SetLayer(effectGameObj.transform, (int)GlobalSetting.Layer.UILayer);

                        TargetFollowComp comp = effectGameObj.AddComponent<TargetFollowComp>();
                        // The fragment then follows the box info label's transform, with the 1.5
                        // and the -0.25 y offset passed on to TargetFollowComp.
                        comp.Init(mEventMgr.GetExploreWnd().GetPlayerInfoCtrl().GetBoxInfoLabelTrans(), 1.5f, new Vector3(0.0f, -0.25f, 0.0f), true);
                    }

                    PushGameObject(effectGameObj);
                }
            }break;
        }
    }

    public override bool IsExploreBtnEnabled()
    {
        // The explore button is enabled only once the stage is eOvering or later.
        return mStage >= ExploreEventStage.eOvering;
    }

    public override void EndPostOp()
    {
        switch(mEventData.mBoxType)
        {
            case EventBoxType.eCopper:
            {
            }break;
            case EventBoxType.eSilver:
            {
                // Silver performs the box removal and fragment flight that gold performs in
                // PostOpIng, but here it happens once, at the end of the post-operation.
                Object.Destroy(mCopperBox.GetInstance());
                Object.Destroy(mSilverBox.GetInstance());

                // Add Silver Fragment
                Object objEffectPrefab = GameApp.GetResourceManager().Load( "LogicPrefab/Effect/SilverFragment_Move" );
                GameObject effectGameObj = Object.Instantiate(objEffectPrefab) as GameObject;
                if (mObjectMgr.GetMainObjTrans() != null)
                {
                    effectGameObj.transform.parent = GameApp.GetUIManager().GetUICamera().transform;
                    Vector3 wndPoint = Camera.main.WorldToViewportPoint(mObjectMgr.GetMainObjTrans().position);
                    wndPoint.z = 0.5f;
                    effectGameObj.transform.position = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(wndPoint);
                    CommonFunc.SetLayer(effectGameObj.transform, (int)GlobalSetting.Layer.UILayer);

                    TargetFollowComp comp = effectGameObj.AddComponent<TargetFollowComp>();
                    comp.Init(mEventMgr.GetExploreWnd().GetPlayerInfoCtrl().GetBoxInfoLabelTrans(), 1.5f, new Vector3(0.0f, -0.25f, 0.0f), true);
                }

                PushGameObject(effectGameObj);

                GameApp.GetAudioManager().PlayUIAudio("83");
            } break;
            case EventBoxType.eGold:
            {
                Debuger.Log("================================= End Post Operation");
                GameApp.GetAudioManager().PlayUIAudio("83");
            }break;
        }
    }

    private void ShowCard()
    {
        Debuger.Log("===================================================== Main Obj Trans:" + mBoxPosition);
        // The card window is centered on the viewport point 2.5 units above the stored box
        // position; nothing opens when the last added card ID is 0.
        Vector3 center = Camera.main.WorldToViewportPoint(mBoxPosition + new Vector3(0.0f, 2.5f, 0.0f));
        ulong uCardDBID = CardData.Instance().GetLastAddedCard();
        if (uCardDBID > 0)
        {
            GameApp.GetUIManager().OpenWnd("ShowCardWnd" , true, true, eUILayer.MaxLayer);
            ShowCardWnd wnd = (ShowCardWnd)GameApp.GetUIManager().GetWnd("ShowCardWnd");
            if (wnd != null)
            {   
                wnd.InitCards(new CardShowParam[]{new CardShowParam((uint)uCardDBID,false,false,false)}, center);
            }
        }
    }


	
	private void ShowChip()
	{
        CardData.GainChipData chip = CardData.Instance().GetLastGainedChip();
        Debuger.Log("(===================================================== What the hell?");
        // A card ID of 0 selects the generic "any" text; the pet's name is read only in the other
        // branch of the conditional, so data is dereferenced only when the ID is nonzero.
        bool isAny = (0 == chip.cardDBID);
        DBPetData data = DBManager.GetDBPet().GetPetData((int)chip.cardDBID);
		// The tip fills param1 with the star type, param2 with the "any" text or the pet name, and
		// param3 with the chip count.
		string tipText = GameApp.GetLocalization().GetText("UILocal","10162").Replace("param1", chip.starType.ToString()).Replace("param2",isAny?GameApp.GetLocalization().GetText("UILocal","10161"):data.Name).Replace("param3",chip.count.ToString());
        GameApp.GetUIManager().PopTouchTipsWnd(null, tipText, string.Empty, "3");
	}
	
	private void ShowExp()
	{
        ExploreWnd wnd = ExploreWnd.Instance;
        if (wnd != null)
        {
            // ShowExp and ShowGold pass the same experience and gold amounts and differ only in
            // the reward type.
            wnd.mPopExploreRewardComps.PopupReward(PopRewardType.eExp, (int)CardData.Instance().GetGainedExp(), (int)CardData.Instance().GetGainedGold());
        }
	}
	
	private void ShowGold()
	{
        ExploreWnd wnd = ExploreWnd.Instance;
        if (wnd != null)
        {
            wnd.mPopExploreRewardComps.PopupReward(PopRewardType.eGold, (int)CardData.Instance().GetGainedExp(), (int)CardData.Instance().GetGainedGold());
        }
	}
}
