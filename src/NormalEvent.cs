/*
 * An explore event that adds nothing to the base lifecycle: its initialisation, EndPreOp and
 * BeginPostOp bodies are empty, and Update only calls the base.
 */
using UnityEngine;

class NormalEvent : BaseExploreEvent
{
    public NormalEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr) : base(eventMgr, objMgr)
    {
    }
    protected override void InitLocalEvent()
    {
    }

    protected override void InitEvent()
    {
    }

    public override void Update()
    {
        base.Update();
    }

    public override void EndPreOp()
    {

    }

    public override void BeginPostOp()
    {

    }

    public override bool IsExploreBtnEnabled()
    {
        // The explore button stays off until the event reaches eEnd.
        return mStage >= ExploreEventStage.eEnd;
    }
}
