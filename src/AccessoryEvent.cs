/*
 * Accessory encounter. On setup it fills the screen with the backdrop and places one accessory
 * effect above the centre spawn point. After the pre-op it opens the info panel and waits for the
 * player to close it. Then it sends a fragment effect flying toward the centre spawn point, fades
 * the scene objects and plays a sound.
 */
using UnityEngine;

public class AccessoryEventData : BaseExploreEventData
{

}

class AccessoryEvent : BaseExploreEvent
{
    private AccessoryEventData mEventData;
    private string mStrDebrisSoundID = "83";

    public AccessoryEvent(ExploreEventMgr eventMgr,BaseExploreObjMgr objMgr) : base(eventMgr,objMgr)
    {

    }

    protected override void InitLocalEvent()
    {
        // The cast throws InvalidCastException if the message carries a different event data type,
        // so this event must only be built for accessory messages.
        mEventData = (AccessoryEventData)mMsgData.mEventData;
    }

    protected override void InitEvent()
    {
        //设置位置，让远景占满整个屏幕
        mObjectMgr.ResetPosition(35f, true);

        //1.添加以前的零件
        Object GO = GameApp.GetResourceManager().Load("LogicPrefab/Effect/TanSuo_ShiPin");
  
        ExploreObj fragmentObj = new ExploreObj(Object.Instantiate(GO) as GameObject, mObjectMgr.GetSpawnPoint(ExploreSpawnType.eCenter), Quaternion.identity);
        fragmentObj.GetInstance().transform.position += new Vector3(0f, 0.5f, 0f);
        mObjectMgr.AddExploreObj(fragmentObj);
    }

    public override  void Over()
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
        // This compares the enum's numeric values, so the button is enabled from the post-op stage
        // onward instead of only at eOver as in the base class.
        return mStage >= ExploreEventStage.ePostOpIng;
    }

    /// <summary>
    /// 之前的操作完成后,弹出信息面板
    /// </summary>
    public override void EndPreOp()
    {
        ExploreWnd wnd = mEventMgr.GetExploreWnd();
        if (wnd != null)
        {
            //弹窗
            wnd.mExploreInfoPanel.Show(mMsgData, -1f, -1f, null);
        }
    }

    /// <summary>
    /// 当前的前置操作,跳转界面等,是否已经完成
    /// </summary>
    /// <returns></returns>
    public override bool ChecOp()
    {
        ExploreWnd wnd = mEventMgr.GetExploreWnd();
        if (wnd != null)
        {
            // Update polls this every frame in the check stage, and post-op begins only once the
            // panel has been closed. With no window it returns false, so the event stays in this
            // stage.
            return !wnd.mExploreInfoPanel.IsShow();
        }

        return false;
    }

    /// <summary>
    /// 之前的前置操作已经完成,开始执行本event的后置操作
    /// </summary>
    public override void BeginPostOp()
    {
        //播放消失的动画
        Object GO1 = GameApp.GetResourceManager().Load("LogicPrefab/Effect/SilverFragment_Move");
        GameObject flyToTargetGO = Object.Instantiate(GO1) as GameObject;

        if (mObjectMgr.GetMainObjTrans() != null)
        {
            flyToTargetGO.transform.position = mObjectMgr.GetMainObjTrans().position;

            TargetFollowComp followComp = flyToTargetGO.AddComponent<TargetFollowComp>();
            // TargetFollowComp receives the 3.5 speed and the offset, and because autoDestroy is
            // true it destroys the effect when it arrives.
            followComp.Init(mObjectMgr.GetSpawnPoint(ExploreSpawnType.eCenter), 3.5f, new Vector3(0f, 0.8f, -0.50f), true);
        }

        PushGameObject(flyToTargetGO);

        mObjectMgr.FadeOut(0.2f, true, null, false);

        //音效
        GameApp.GetAudioManager().PlayUIAudio(mStrDebrisSoundID,0f);
    }
}
