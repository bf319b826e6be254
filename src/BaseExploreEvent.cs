/*
 * Base class for explore events. ProcessMsg stores the message and calls InitLocalEvent, then
 * InitEvent. BeginExplore sets the exploring stage, and EndExplore calls PopExp, which sets
 * eBeginPreOp and so starts the stage machine in Update. Update steps through the pre-op, a check
 * that may wait, the post-op and the over stage, calling each begin and end hook once and each
 * timed hook every frame, and finally the over callback. Objects registered with PushGameObject
 * are destroyed by ExitExplore.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseExploreEventData
{

}

public abstract class BaseExploreEvent
{
    public delegate void EventOverCallback();

    /// <summary>
    /// Read by CanForceOver; subclasses set it to allow forcing an event to its post-op.
    /// </summary>
    protected bool mbCanForcedOver = false;
    protected BaseExploreObjMgr mObjectMgr;
    protected ExploreEventMgr mEventMgr;
    //之前的前置操作的总时间
    protected float mPreOpTime = 1.7f;
    /// <summary>
    /// Accumulates Time.deltaTime during the pre-op, and Update compares it with mPreOpTime before
    /// adding the current frame's time.
    /// </summary>
    protected float mPreOpTimer = 0f;

    protected float mPostOpTimer = 0f;
    /// <summary>
    /// Even with the default of 0, the post-op lasts two frames, because the timer is compared
    /// before it is increased.
    /// </summary>
    protected float mPostOpTime = 0f;

    protected ExploreEventStage mStage;
    protected ExploreMsgData mMsgData;
    //遭遇的帮助信息是否打开了
    protected bool mbPopBasicInfo = true;

    private EventOverCallback mFuncOverCallback = null;
    //结束探索时是否自动切换窗口
    protected bool mbAutoSwitchWnd = true;

    //此事件的运行总时间
    protected float mRunTime = -1f;

    protected bool mbBasicInfoPoped = false;

    protected List<GameObject> mEventObjects = new List<GameObject>();

    private string mStrExpSoundID = "82";

    public BaseExploreEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr)
    {
        mEventMgr = eventMgr;
        mObjectMgr = objMgr;
    }

    //local env
    protected float mAdvanceTime = -1f;
    protected float mAdvanceTimer = 0f;

    protected virtual void InitLocalEvent()
    {

    }

    public float GetEventRunTime()
    {
        return mRunTime;
    }

    public void SetOverCallback(EventOverCallback funcOverCallback)
    {
        mFuncOverCallback = funcOverCallback;
    }

    #region Init
    public virtual void ProcessMsg(ExploreMsgData msgData)
    {
        //保存msg数据(mmsg.Content和Config无关,因此不用MsgInstance类)
        mMsgData = msgData;
        // InitLocalEvent runs first so that subclasses have their typed event data before
        // InitEvent uses it.
        InitLocalEvent();

        InitEvent();
    }

    protected virtual void InitEvent()
    {
        //SetPosition
        if (mObjectMgr != null)
        {
            mObjectMgr.ResetPosition(35f, true);
        }
    }
    #endregion 

    #region PopExp
    public virtual void PopExp()
    {
        // Setting eBeginPreOp here replaces the eEnd stage that EndExplore has just set, so the
        // stage machine starts on the next Update.
        mStage = ExploreEventStage.eBeginPreOp;

        if (mbPopBasicInfo)
        {
            ExploreWnd wnd = mEventMgr.GetExploreWnd();
            if (wnd != null)
            {
                wnd.mPopExploreRewardComps.PopupReward(PopRewardType.eDefault, mMsgData.mBaseExp, mMsgData.mBaseGold, mMsgData.mBaseDiamond, 0f, string.Empty);
                GameApp.GetAudioManager().PlayUIAudio(mStrExpSoundID,0f);
            }
        }
    }
    #endregion

    #region Update
    public virtual void Advancing()
    {

    }


    /// <summary>
    /// 开始前置操作(移动动画)
    /// </summary>
    public virtual void BeginPreOp()
    {

    }

    /// <summary>
    /// 前置操作,移动动画
    /// </summary>
    public virtual void PreOpIng()
    {

    }

    /// <summary>
    /// 结束前置操作
    /// </summary>
    public virtual void EndPreOp()
    {

    }

    /// <summary>
    /// 检查是否完成前置操作
    /// </summary>
    public virtual bool ChecOp()
    {
        return true;
    }

    /// <summary>
    /// 开始后置操作
    /// </summary>
    public virtual void BeginPostOp()
    {

    }

    /// <summary>
    /// 后置操作(例如镜头运动,背景变化等)
    /// </summary>
    public virtual void PostOpIng()
    {

    }

    /// <summary>
    /// 结束后置操作
    /// </summary>
    public virtual void EndPostOp()
    {

    }

    /// <summary>
    /// 完成探索,销毁物体等
    /// </summary>
    public virtual void Over()
    {

    }

    /// <summary>
    /// Event的Update,因为每个Event的逻辑都差不多,因此统一实现他们的阶段
    /// </summary>
    public virtual void Update()
    {
        switch (mStage)
        {
            //探索中(滑动,摄像机移动,前景后景移动和透明度/模糊处理等)
            case ExploreEventStage.eExploring:
                //事件的前置操作(UFO,原地转圈.飘浮)
                Advancing();
                break;
            //其他的事件的前置操作开始
            case ExploreEventStage.eBeginPreOp:
                BeginPreOp();
                mStage = ExploreEventStage.ePreOpIng;
                break;
            //前置操作
            case ExploreEventStage.ePreOpIng:
                //相机移动,Panel动画弹出
                PreOpIng();
                // 超过前置操作时间后结束操作
                if (mPreOpTimer > mPreOpTime)
                {
                    mStage = ExploreEventStage.eEndPreOp;
                }
                // Because the timer is increased after the comparison, the stage changes on the
                // first frame that sees a total already past the limit, and PreOpIng still runs on
                // that frame.
                mPreOpTimer += Time.deltaTime;
                break;
            //前置操作结束
            case ExploreEventStage.eEndPreOp:
                EndPreOp();
                mStage = ExploreEventStage.eCheckOp;
                break;
            //检查
            case ExploreEventStage.eCheckOp:
                // The event stays in this stage, calling ChecOp every frame, until ChecOp returns
                // true.
                if (ChecOp())
                {
                    mStage = ExploreEventStage.eBeginPostOp;
                }
                break;
            //后置操作开始
            case ExploreEventStage.eBeginPostOp:
                BeginPostOp();
                mStage = ExploreEventStage.ePostOpIng;
                break;
            //后置操作(处理发现事件后的结果,如获得礼品等冲散动画等与事件相关)
            case ExploreEventStage.ePostOpIng:
                PostOpIng();
                if (mPostOpTimer > mPostOpTime)
                {
                    mStage = ExploreEventStage.eEndPostOp;
                }
                mPostOpTimer += Time.deltaTime;
                break;
            case ExploreEventStage.eEndPostOp:
                EndPostOp();
                mStage = ExploreEventStage.eOvering;
                break;
            //Over(销毁物体等)
            case ExploreEventStage.eOvering:
                // Over runs before the callback. The final eOver stage is what IsOver and the base
                // IsFuncBtnEnabled report.
                Over();
                if (mFuncOverCallback != null)
                {
                    mFuncOverCallback();
                }
                mStage = ExploreEventStage.eOver;
                break;
        }
    }
    #endregion

    public virtual void BeginExplore()
    {
        ExploreWnd wnd = mEventMgr.GetExploreWnd();
        wnd.SwitchWnd(ExploreEventType.eExplore, true);
        mStage = ExploreEventStage.eExploring;
    }

    /// <summary>
    /// 发现事件完成,开始事件后置操作
    /// </summary>
    public virtual void EndExplore()
    {
        mStage = ExploreEventStage.eEnd;
        PopExp();

        if (mbAutoSwitchWnd)
        {
            ExploreWnd wnd = mEventMgr.GetExploreWnd();
            wnd.SwitchWnd((ExploreEventType)mMsgData.mEventID, true);
        }
    }

    public void InitAdvanceTime(float advanceTime)
    {
        mAdvanceTime = advanceTime;
    }

    public virtual bool IsOver()
    {
        return mStage == ExploreEventStage.eOver;
    }

    public virtual bool IsFuncBtnEnabled()
    {
        return mStage == ExploreEventStage.eOver;
    }


    public virtual bool IsExploreBtnEnabled()
    {
        return true;
    }

    public virtual void ForceOver()
    {
        // Jumps straight to the post-op, so EndPreOp and ChecOp are skipped.
        mStage = ExploreEventStage.eBeginPostOp;
    }

    /// <summary>
    /// The range test compares the enum's numeric values, so it depends on eBeginPreOp coming
    /// before eBeginPostOp in the enum's declaration order.
    /// </summary>
    public bool CanForceOver()
    {
        // Allowed only while in pre-op or check, so post-op and Over never run twice.
        return mbCanForcedOver && mStage >= ExploreEventStage.eBeginPreOp && mStage < ExploreEventStage.eBeginPostOp;
    }

    public virtual void ShowFriendAddEffect()
    {

    }

    //退出探索
    public virtual void ExitExplore()
    {
        foreach (GameObject eventGO in mEventObjects)
        {
            // Destroys only the objects registered through PushGameObject; objects held by the
            // object manager are left to it.
            Object.Destroy(eventGO);
        }
    }

    protected void PushGameObject(GameObject go)
    {
        mEventObjects.Add(go);
    }
}
