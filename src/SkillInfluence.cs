/*
 * Turns the skill owner's recorded replay action data into replay event instances and queues them
 * on the replay manager's event list. Init checks that a target exists, adds any extra delay, then
 * calls IterateEvent, which asks GenerateEventIns to build events for the action type. Side events
 * such as death, kill, counter-skill, caster and self-passive events are initialized, begun and
 * queued inside GenerateEventIns. The single hurt instance is returned and queued last by
 * IterateEvent. DelaySeconds is the shared start offset for all these events, and one branch
 * pushes it later as it goes.
 */
using UnityEngine;
using battle;

public class SkillInfluence
{
    /// <summary>
    /// Only read by the constructor, where it supplies the starting DelaySeconds.
    /// </summary>
    private SkillInfluenceData Data;
    private SkillEvent EventOwner;
    /// <summary>
    /// Recorded action info taken from the skill owner in Init; GenerateEventIns casts it to the
    /// subclass matching its actionType before reading per-position target info.
    /// </summary>
    private ReplayActionInfoBase Target;

    /// <summary>
    /// Every path through Init sets this to true, so a caller polling it sees the influence
    /// finished as soon as Init returns.
    /// </summary>
    public bool IsEnd;

    /// <summary>
    /// Start offset in seconds for every event built here: data value plus Init's argument, later
    /// raised inside the Action_In branch by counter-skill casters.
    /// </summary>
    private float DelaySeconds;

    public SkillInfluence(SkillInfluenceData data, SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;
        IsEnd = false;
        DelaySeconds = Data.DelaySeconds;

    }

    /// <summary>
    /// The argument is added to the configured delay, e.g. data 0.3 plus argument 0.2 gives events
    /// a base delay of 0.5 seconds.
    /// </summary>
    public void Init(float delaySeconds = 0f)
    {
        // The event-level target is checked first; when it is missing the influence logs the skill
        // ID and ends with no events and no delay change.
        if (EventOwner.Data.Target == null)
        {
            Debuger.Log("<SkillInfluence Parse Failed!> Target not exist, so can't contain Influence! SkillID = " + EventOwner.SkillOwner.GetID());
            IsEnd = true;
            return;
        }
        DelaySeconds += delaySeconds;
        // Target data comes from the skill owner rather than the event; when it is null the
        // influence ends without building anything.
        Target = EventOwner.SkillOwner.TargetData;
        if (Target == null)
        {
            IsEnd = true;
            return;
        }
        IterateEvent();

    }

    /// <summary>
    /// Has no per-frame work, because every event is produced synchronously during Init.
    /// </summary>
    public void Update()
    {
        if (IsEnd)
        {
            return;
        }

    }

    /// <summary>
    /// Builds and queues everything in one pass, then marks the influence finished whether or not a
    /// hurt event was produced.
    /// </summary>
    private void IterateEvent()
    {
        ReplayEventInsBase ins = GenerateEventIns(Target.actionType);

        if (ins != null)
        {
            // GenerateEventIns has already queued its side events, so the hurt instance lands
            // after them in the list; a null result simply queues nothing.
            GameApp.GetReplayManager().LstReplayEvent.Add(ins);
        }

        IsEnd = true;
    }


    /// <summary>
    /// Each branch reads the target info at the event's TargetPos and fills the matching event
    /// data. It calls Init then Begin on each instance before queuing it. Only the hurt instance is
    /// returned, so it is the one event not queued here. Action types without a case produce no
    /// events.
    /// </summary>
    private ReplayEventInsBase GenerateEventIns(ReplayActionInfoBase.eActionType type)
    {
        ReplayEventInsBase retVal = null;
        switch (type)
        {
            case ReplayActionInfoBase.eActionType.Action_Rebut_Skill:
                ReplayDebutSkillInfo debutInfo = Target as ReplayDebutSkillInfo;
                // A hurt event is built only when the target has affected attributes; unlike the
                // Pre, In and Post branches, no hurtByWhichSkillID is set here.
                if (debutInfo.GetTargetInfoByPos(EventOwner.TargetPos).AffectedCardAttrList.Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = debutInfo.GetTargetInfoByPos(EventOwner.TargetPos).targetPos;
                    evt.delaySeconds = DelaySeconds;
                    foreach (AffectedCardAttr attr in debutInfo.GetTargetInfoByPos(EventOwner.TargetPos).AffectedCardAttrList)
                    {
                        evt.stAffectslist.Add(attr);
                    }

                    retVal.Init(evt);
                    retVal.Begin();
                }
                break;
            case ReplayActionInfoBase.eActionType.Action_Rebut_Rune:
                // 增加反击技能伤害
                ReplayDebutRuneInfo dInfo = Target as ReplayDebutRuneInfo;
                // Rune rebuttals build the same hurt event as skill rebuttals, gated on a
                // non-empty affected-attribute list.
                if (dInfo.GetTargetInfoByPos(EventOwner.TargetPos).AffectedCardAttrList.Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = dInfo.GetTargetInfoByPos(EventOwner.TargetPos).targetPos;
                    evt.delaySeconds = DelaySeconds;
                    foreach (AffectedCardAttr attr in dInfo.GetTargetInfoByPos(EventOwner.TargetPos).AffectedCardAttrList)
                    {
                        evt.stAffectslist.Add(attr);
                    }

                    retVal.Init(evt);
                    retVal.Begin();
                }
                // A counter-skill event is added only for a positive event ID. It reuses the same
                // attribute list as the hurt event and sets no delay.
                if (dInfo.GetTargetInfoByPos(EventOwner.TargetPos).counterSkill.uEventID > 0)
                {
                    ReplayDebutCSEventIns csEvent = new ReplayDebutCSEventIns();
                    DebutCounterSkillEvent evt = new DebutCounterSkillEvent();
                    evt.targetPos = dInfo.GetTargetInfoByPos(EventOwner.TargetPos).targetPos;
                    evt.uEventID = dInfo.GetTargetInfoByPos(EventOwner.TargetPos).counterSkill.uEventID;
                    foreach (AffectedCardAttr attr in dInfo.GetTargetInfoByPos(EventOwner.TargetPos).AffectedCardAttrList)
                    {
                        evt.attrList.Add(attr);
                    }
                
                    csEvent.Init(evt);
                    csEvent.Begin();
                    GameApp.GetReplayManager().LstReplayEvent.Add(csEvent);
                }


                break;
            case ReplayActionInfoBase.eActionType.Action_Pre:
                ReplayPreActionInfo preInfo = Target as ReplayPreActionInfo;
                // Both a null and an empty stAffects skip the hurt event, since the Pre target
                // info may omit the list.
                if (preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stAffects != null && preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stAffects.Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = preInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos;
                    evt.hurtByWhichSkillID = EventOwner.SkillOwner.GetID();
                    evt.delaySeconds = DelaySeconds;
                    foreach (AffectedCardAttr attr in preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stAffects)
                    {
                        evt.stAffectslist.Add(attr);
                    }

                    retVal.Init(evt);
                    retVal.Begin();
                }
                // The counter-skill attributes come from stCountSkills.stNewAttr rather than
                // stAffects, and a null block or an event ID of zero skips it.
                if (preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stCountSkills != null && preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stCountSkills.uEventID > 0)
                {
                    ReplayPreRoundCSEventIns csEvent = new ReplayPreRoundCSEventIns();
                    PreRoundCounterSkillEvent evt = new PreRoundCounterSkillEvent();
                    evt.targetPos = preInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos;
                    evt.uEventID = preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stCountSkills.uEventID;
                    foreach (AffectedCardAttr attr in preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stCountSkills.stNewAttr)
                    {
                        evt.attrList.Add(attr);
                    }
                    csEvent.Init(evt);
                    csEvent.Begin();
                    GameApp.GetReplayManager().LstReplayEvent.Add(csEvent);
                }
                // Only the first death record is turned into an event, played 0.25 seconds after
                // the base delay, e.g. base 0.5 gives 0.75.
                if (preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfo != null && preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfo.Count > 0)
                {
                    ReplayDeadEventIns deadEvent = new ReplayDeadEventIns();
                    DeadReplayEvent evt = new DeadReplayEvent();
                    evt.targetPos = preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfo[0].uDeadPos;
                    evt.deadInfo = preInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfo[0];
                    evt.delaySeconds = DelaySeconds + 0.25f;
                    evt.actionType = ReplayActionInfoBase.eActionType.Action_Pre;

                    deadEvent.Init(evt);
                    deadEvent.Begin();
                    GameApp.GetReplayManager().LstReplayEvent.Add(deadEvent);
                }
                break;
            case ReplayActionInfoBase.eActionType.Action_In:
                ReplayInActionInfo inInfo = Target as ReplayInActionInfo;
                // This hurt event captures DelaySeconds before the counter-skill branch below can
                // raise it, so it keeps the earlier start.
                if (inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stAffectsList != null && inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stAffectsList.Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos;
                    evt.hurtByWhichSkillID = EventOwner.SkillOwner.GetID();
                    evt.delaySeconds = DelaySeconds;

                    foreach (AffectedCardAttr attr in inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stAffectsList)
                    {
                        evt.stAffectslist.Add(attr);
                    }

                    retVal.Init(evt);
                    retVal.Begin();
                }
                // Kill events use the event's raw TargetPos instead of the info's uPos and carry
                // no delay.
                if (inInfo.GetTargetInfoByPos(EventOwner.TargetPos).uKillEventID > 0)
                {
                    ReplayKillEventIns killEvent = new ReplayKillEventIns();
                    KillReplayEvent evt = new KillReplayEvent();
                    evt.killEventID = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).uKillEventID;
                    evt.targetPos = EventOwner.TargetPos;

                    killEvent.Init(evt);
                    killEvent.Begin();
                    GameApp.GetReplayManager().LstReplayEvent.Add(killEvent);
                }
                // Only the first caster of the first counter-skill entry decides the branch. One
                // of the two listed event IDs yields a caster event holding that caster list. Any
                // other ID yields a counter-skill event holding the whole stcsList.
                if (inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stcsList.Count > 0)
                {
                    if (inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stcsList[0].stCastersList.Count > 0 &&
                        (inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stcsList[0].stCastersList[0].uEventID == 32 ||
                        inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stcsList[0].stCastersList[0].uEventID == 44))
                    {
                        ReplayInRoundCCCastersEventIns ccCampCasterEvent = new ReplayInRoundCCCastersEventIns();
                        InRoundCCCastersEvent evt = new InRoundCCCastersEvent();
                        evt.ccCasterInfoList = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stcsList[0].stCastersList;
                        evt.targetPos = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos;
                        evt.delaySeconds = this.DelaySeconds;

                        ccCampCasterEvent.Init(evt);
                        ccCampCasterEvent.Begin();
                        GameApp.GetReplayManager().LstReplayEvent.Add(ccCampCasterEvent);
                    }
                    else
                    {
                        ReplayInRoundCounterSkillEventIns csEvent = new ReplayInRoundCounterSkillEventIns();
                        InRoundCounterSkillEvent evt = new InRoundCounterSkillEvent();
                        evt.targetPos = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos;
                        evt.counterSkillInfoList = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stcsList;
                        evt.delaySeconds = DelaySeconds;

                        csEvent.Init(evt);
                        csEvent.Begin();
                        GameApp.GetReplayManager().LstReplayEvent.Add(csEvent);

                        // Later events wait for each counter-skill caster, e.g. 3 casters and a
                        // skill time of 0.6 raise DelaySeconds by 1.8. The new value persists in
                        // the field and feeds the self-passive and death events below. The caster
                        // branch above does not raise it.
                        int counterSkillCasterNum = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stcsList[0].stCastersList.Count;
                        DelaySeconds += counterSkillCasterNum * CommonFunc.GetSkillTimeByEventID(30);
                    }
                }

                if (inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stSelfSkillsList.Count > 0)
                {
                    ReplayInRoundSelfPassiveSkillEventIns ssEvent = new ReplayInRoundSelfPassiveSkillEventIns();
                    InRoundSelfPassiveSkillEvent evt = new InRoundSelfPassiveSkillEvent();
                    evt.selfPassiveSkillInfoList = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stSelfSkillsList;
                    for (int i = 0; i < evt.selfPassiveSkillInfoList.Count; ++i)
                    {
                        // The two listed event IDs target the casting pet's server position; all
                        // other self-passive entries target the info's uPos.
                        if (evt.selfPassiveSkillInfoList[i].uEventID == 102 || evt.selfPassiveSkillInfoList[i].uEventID == 103)
                        {
                            evt.selfPassiveSkillInfoList[i].targetPos = (uint)EventOwner.SkillOwner.PetOwner.ServerPetPos;
                        }
                        else
                        {
                            evt.selfPassiveSkillInfoList[i].targetPos = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos;
                        }
                    }
                    evt.targetPos = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos;
                    evt.delaySeconds = DelaySeconds;

                    // When counter skills were present, self-passive events get an extra second on
                    // top of the caster push, e.g. 0.5 raised to 2.3 then plays at 3.3.
                    if (inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stcsList.Count > 0)
                    {
                        evt.delaySeconds = DelaySeconds + 1.0f; 
                    }
                    
                    ssEvent.Init(evt);
                    ssEvent.Begin();
                    GameApp.GetReplayManager().LstReplayEvent.Add(ssEvent);
                }
                if (inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfoList.Count > 0)
                {
                    for (int i = 0; i < inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfoList.Count; ++i)
                    {
                        ReplayDeadEventIns deadEvent = new ReplayDeadEventIns();
                        DeadReplayEvent event1 = new DeadReplayEvent();
                        event1.targetPos = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfoList[i].uDeadPos;
                        event1.deadInfo = inInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfoList[i];

                        // Deaths are staggered only once: with base 1.0 the first plays at 1.35
                        // and every later one at 1.8.
                        if (i > 0)
                        {
                            event1.delaySeconds = DelaySeconds + 0.8f;
                        }
                        else
                        {
                            event1.delaySeconds = DelaySeconds + 0.35f;
                        }

                        event1.actionType = ReplayActionInfoBase.eActionType.Action_In;

                        deadEvent.Init(event1);
                        deadEvent.Begin();
                        GameApp.GetReplayManager().LstReplayEvent.Add(deadEvent);
                    }
                }
                break;
            case ReplayActionInfoBase.eActionType.Action_Post:
                ReplayPostActionInfo postInfo = Target as ReplayPostActionInfo;
                // The Post hurt event is gated on a positive uPos rather than on attribute count,
                // so it can be built with an empty attribute list.
                if (postInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = postInfo.GetTargetInfoByPos(EventOwner.TargetPos).uPos;
                    evt.hurtByWhichSkillID = EventOwner.SkillOwner.GetID();
                    evt.delaySeconds = DelaySeconds;
                    
                    foreach (AffectedCardAttr attr in postInfo.GetTargetInfoByPos(EventOwner.TargetPos).stAffects)
                    {
                        evt.stAffectslist.Add(attr);
                    }

                    retVal.Init(evt);
                    retVal.Begin();
                }
                // Every Post death record becomes its own event, all at the same 0.25-second
                // offset.
                if (postInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfo.Count > 0)
                {
                    for (int i = 0; i < postInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfo.Count; ++i)
                    {
                        ReplayDeadEventIns deadEvent = new ReplayDeadEventIns();
                        DeadReplayEvent event1 = new DeadReplayEvent();
                        event1.targetPos = postInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfo[i].uDeadPos;
                        event1.deadInfo = postInfo.GetTargetInfoByPos(EventOwner.TargetPos).stDeadInfo[i];
                        event1.delaySeconds = DelaySeconds + 0.25f;
                        event1.actionType = ReplayActionInfoBase.eActionType.Action_Post;

                        deadEvent.Init(event1);
                        deadEvent.Begin();
                        GameApp.GetReplayManager().LstReplayEvent.Add(deadEvent);
                    }
                }


                break;
            case ReplayActionInfoBase.eActionType.Action_Debut_CountSkill:
                // Here the base Target lists are read directly. Attribute group 0 is paired with
                // target 0, and no skill ID is recorded.
                if (Target.AffectedCardAttrList.Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = Target.targetList[0];
                    evt.delaySeconds = DelaySeconds;

                    foreach (AffectedCardAttr attr in Target.AffectedCardAttrList[0])
                    {
                        evt.stAffectslist.Add(attr);
                    }

                    retVal.Init(evt);
                    retVal.Begin();
                }

                break;
            case ReplayActionInfoBase.eActionType.Action_DeadPassiveSkill:
                // Only the target count is checked before attribute group 0 is read.
                if (Target.targetList.Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = Target.targetList[0];
                    evt.hurtByWhichSkillID = EventOwner.SkillOwner.GetID();
                    evt.delaySeconds = DelaySeconds;
                    
                    foreach (AffectedCardAttr attr in Target.AffectedCardAttrList[0])
                    {
                        evt.stAffectslist.Add(attr);
                    }
                    retVal.Init(evt);
                    retVal.Begin();
                }
                break;
            case ReplayActionInfoBase.eActionType.Action_In_CounterSkill_Effect:
                InRoundCounterSkillTargetsInfo csTargetsInfo = Target as InRoundCounterSkillTargetsInfo;
                // Requires both a first target and a non-empty first attribute group before
                // building the hurt event.
                if (csTargetsInfo.targetList.Count > 0
                    && csTargetsInfo.AffectedCardAttrList[0].Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = csTargetsInfo.targetList[0];
                    evt.delaySeconds = DelaySeconds;

                    foreach (AffectedCardAttr attr in csTargetsInfo.AffectedCardAttrList[0])
                    {
                        evt.stAffectslist.Add(attr);
                    }

                    retVal.Init(evt);
                    retVal.Begin();
                }
                // The caster event is aimed at the first target and carries no delay.
                if (csTargetsInfo.ccCasterInfoList.Count > 0)
                {
                    ReplayInRoundCCCastersEventIns ccCampCasterEvent = new ReplayInRoundCCCastersEventIns();
                    InRoundCCCastersEvent evt = new InRoundCCCastersEvent();
                    evt.ccCasterInfoList = csTargetsInfo.ccCasterInfoList;
                    evt.targetPos = csTargetsInfo.targetList[0];

                    ccCampCasterEvent.Init(evt);
                    ccCampCasterEvent.Begin();
                    GameApp.GetReplayManager().LstReplayEvent.Add(ccCampCasterEvent);
                }
                break;
            case ReplayActionInfoBase.eActionType.Action_In_CCCaster_Effect:
                if (Target.targetList.Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = Target.targetList[0];
                    evt.hurtByWhichSkillID = EventOwner.SkillOwner.GetID();
                    // A fixed 0.05-second delay is used, ignoring DelaySeconds and any extra delay
                    // passed to Init.
                    evt.delaySeconds = 0.05f;

                    foreach (AffectedCardAttr attr in Target.AffectedCardAttrList[0])
                    {
                        evt.stAffectslist.Add(attr);
                    }

                    retVal.Init(evt);
                    retVal.Begin();
                }
                break;
            case ReplayActionInfoBase.eActionType.Action_Pre_CountSkill:
            case ReplayActionInfoBase.eActionType.Action_In_SelfPassiveSkill_Effect:
            case ReplayActionInfoBase.eActionType.Action_In_CounterPassiveSkill_Effect:
                // Three action types share this branch: first target, first attribute group, the
                // skill's ID and the base delay.
                if (Target.targetList.Count > 0)
                {
                    retVal = new ReplayHurtEventIns();
                    HurtReplayEvent evt = new HurtReplayEvent();
                    evt.targetPos = Target.targetList[0];
                    evt.hurtByWhichSkillID = EventOwner.SkillOwner.GetID();
                    evt.delaySeconds = DelaySeconds;

                    foreach (AffectedCardAttr attr in Target.AffectedCardAttrList[0])
                    {
                        evt.stAffectslist.Add(attr);
                    }
                    retVal.Init(evt);
                    retVal.Begin();
                }
                break;
            // Unhandled types return null, so Init still ends the influence without queuing
            // anything.
            default:
                break;
        }

        return retVal;
    }

}
