/*
 * Shows a silver fragment found during exploration, then plays its pickup or vanish effect.
 * InitLocalEvent takes the DebrisEventData, and InitEvent spawns a glow 0.5 above the center spawn
 * point. EndPreOp opens the info panel, and ChecOp reports true once that panel is closed.
 * BeginPostOp then plays an effect chosen by mDebrisOp, fades the objects and plays the fragment
 * sound, and Over removes all objects.
 */
using System;
using UnityEngine;

public class DebrisEventData : BaseExploreEventData
{
    /// <summary>
    /// Selects the post-op effect: 0 flies the fragment, 1 plays the disappear effect, and any
    /// other value plays neither.
    /// </summary>
    public int mDebrisOp;
    public int mDebrisID;
    public int mDebrisType = 1;
};

class DebrisEvent : BaseExploreEvent
{
    DebrisEventData mEventData;

    private string mStrDebrisSoundID = "83";

    public DebrisEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr)
        : base(eventMgr, objMgr)
    {
    }

    protected override void InitLocalEvent()
    {
        mEventData = (DebrisEventData)mMsgData.mEventData;
    }

    protected override void InitEvent()
    {
        mObjectMgr.ResetPosition(35.0f, true);
        UnityEngine.Object conGlow = GameApp.GetResourceManager().Load("LogicPrefab/Effect/SilverFragment_New");
        ExploreObj glowObj = new ExploreObj(UnityEngine.Object.Instantiate(conGlow) as GameObject, mObjectMgr.GetSpawnPoint(ExploreSpawnType.eCenter), Quaternion.identity);
        glowObj.GetInstance().transform.position += new Vector3(0.0f, 0.5f, 0.0f);
        mObjectMgr.AddExploreObj(glowObj);
    }

    public override void Over()
    {
        base.Over();

        mObjectMgr.RemoveAll();
    }

    public override void Update()
    {
        base.Update();
    }

    public override bool IsFuncBtnEnabled()
    {
        // Depends on enum order: the button is enabled from ePostOpIng onward.
        if (mStage >= ExploreEventStage.ePostOpIng)
        {
            return true;
        }

        return false;
    }

    public override void EndPreOp()
    {
        ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
        if (exploreWnd != null)
        {
            exploreWnd.mExploreInfoPanel.Show(mMsgData);
        }
    }

    public override bool ChecOp()
    {
        ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();

        if (exploreWnd != null)
        {
            // True only while a window exists and its info panel is hidden. With no window it
            // stays false.
            return !exploreWnd.mExploreInfoPanel.IsShow();

        }

        return false;
    }

    public override void BeginPostOp()
    {
        switch (mEventData.mDebrisOp)
        {
            case 0:
                UnityEngine.Object debrisGlow = GameApp.GetResourceManager().Load("LogicPrefab/Effect/SilverFragment_Move");
                GameObject fragment = UnityEngine.Object.Instantiate(debrisGlow) as GameObject;

                if (mObjectMgr.GetMainObjTrans() != null)
                {
                    fragment.transform.position = mObjectMgr.GetMainObjTrans().position;

                    var targetTrace = fragment.AddComponent<TargetFollowComp>();

                    // The moving fragment follows the center spawn point with a speed of 3.5 and a
                    // small raised offset.
                    targetTrace.Init(mObjectMgr.GetSpawnPoint(ExploreSpawnType.eCenter), 3.5f, new Vector3(0.0f, 0.8f, -0.5f), true);
                }
                PushGameObject(fragment);
                break;
            case 1:
                UnityEngine.Object debrisDisappear = GameApp.GetResourceManager().Load("LogicPrefab/Effect/SilverFragment_Disappear");
                GameObject disappear = UnityEngine.Object.Instantiate(debrisDisappear) as GameObject;
                if (mObjectMgr.GetMainObjTrans() != null)
                {
                    disappear.transform.position = mObjectMgr.GetMainObjTrans().position;
                    // The disappear effect is destroyed after 1 second only when it was
                    // positioned. It is pushed either way.
                    UnityEngine.Object.Destroy(disappear, 1.0f);
                }
                PushGameObject(disappear);
                break;
            default:
                break;
        }

        mObjectMgr.FadeOut(0.2f, true);

        GameApp.GetAudioManager().PlayUIAudio(mStrDebrisSoundID);
    }
}
