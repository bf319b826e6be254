/*
 * Plays an in-round list of recorded self passive skills, one entry at a time. Begin reads the
 * list size and arms a start time delaySeconds ahead; once that time passes, Update calls
 * IterateEvent for the next entry until CurIndex reaches Count, then calls End. Each entry makes
 * the pet at its target position cast the mapped skill on itself, and may then cast a counter
 * skill at the event's target position. An empty list ends straight from Begin.
 */
using UnityEngine;
using System.Collections.Generic;
using battle;
/// <summary>
/// 战局中自身被动技能
/// </summary>
public class ReplayInRoundSelfPassiveSkillEventIns : ReplayEventInsBase
{
    /// <summary>
    /// Set once in Begin; the index is checked against this rather than the live list.
    /// </summary>
    private int Count;
    /// <summary>
    /// Set in Begin, and moved later only by a crit entry.
    /// </summary>
    private float EndTime;
    private int CurIndex;
    /// <summary>
    /// Gates Update: false until Begin sees a non-empty list, and cleared again by End.
    /// </summary>
    private bool IsBegin = false;

    public ReplayInRoundSelfPassiveSkillEventIns()
    {
    }

    public InRoundSelfPassiveSkillEvent OwnData
    {
        get
        {
            return Data as InRoundSelfPassiveSkillEvent;
        }
    }
    /// <summary>
    /// Timing is like the counter skill event: one entry per frame after the first delay.
    /// </summary>
    public override void Begin()
    {
        Count = OwnData.selfPassiveSkillInfoList.Count;
        if (Count == 0)
        {
            End(false);
        }
        else
        {
            IsBegin = true;
            EndTime = Time.time + OwnData.delaySeconds;
        }
    }

    public override void Update()
    {
        if (!IsBegin)
        {
            return;
        }

        if (Time.time > EndTime)
        {
            if (CurIndex < Count)
            {
                IterateEvent();
            }
            else
            {
                End();
            }
        }
    }

    public override void End(bool force = false)
    {
        IsEnd = true;
        // Resetting the index means a later Begin would replay from the first entry.
        CurIndex = 0;
        IsBegin = false;
    }

    private void IterateEvent()
    {
        if (CurIndex < Count)
        {
            Pet pet = GameApp.GetReplayManager().GetPetByPosition(OwnData.selfPassiveSkillInfoList[CurIndex].targetPos);
            // A missing pet skips this entry so the event can still end.
            if( pet == null )
            {
                Debuger.LogWarning( "pet is null in ReplayInRoundSelfPassiveSkillEventIns" );
                CurIndex++;
                return;
            }

            int skillID = 0;
			
			// An id of 0 keeps skillID at 0 with no table lookup, and UseSkill still runs with it.
			if( OwnData.selfPassiveSkillInfoList[CurIndex].uEventID > 0)
            {
                skillID = DBManager.GetDBReportEvent().GetAllSkillID((int)OwnData.selfPassiveSkillInfoList[CurIndex].uEventID);
            }

            ReplayActionInfoBase cs_target = new ReplayActionInfoBase();
            cs_target.actionType = ReplayActionInfoBase.eActionType.Action_In_SelfPassiveSkill_Effect;
            // The entry's own position is the target, so the passive skill lands on the caster.
            cs_target.targetList.Add(OwnData.selfPassiveSkillInfoList[CurIndex].targetPos);
            List<AffectedCardAttr> stAffects = new List<AffectedCardAttr>();
            for (int i = 0; i < OwnData.selfPassiveSkillInfoList[CurIndex].stAffectsList.Count; i++)
            {
                stAffects.Add(OwnData.selfPassiveSkillInfoList[CurIndex].stAffectsList[i]);
            }
            cs_target.AffectedCardAttrList.Add(stAffects);
            pet.SkillComp.UseSkill(skillID, cs_target);

			// A crit (id 39) pushes the next entry back by the crit skill's time and skips any
			// counter attack on it.
			if( OwnData.selfPassiveSkillInfoList[CurIndex].uEventID == 39 ) //暴击技能ID
			{
				// The wait is added to the old EndTime, not to Time.time: with EndTime 5.0 and a
				// crit time of 1.2, the next entry waits for 6.2, or plays on the next frame if
				// that has already passed.
				EndTime = EndTime + CommonFunc.GetSkillTimeByEventID( 39 );
				CurIndex++;
				return;
			}
			// 攻击反击
			if ( OwnData.selfPassiveSkillInfoList[CurIndex].stCounterSkills.uEventID > 0 )
			{
                skillID = DBManager.GetDBReportEvent().GetAllSkillID((int)OwnData.selfPassiveSkillInfoList[CurIndex].stCounterSkills.uEventID);

                ReplayActionInfoBase cs_target2 = new ReplayActionInfoBase();
                cs_target2.actionType = ReplayActionInfoBase.eActionType.Action_In_CounterPassiveSkill_Effect;
                // The counter skill is cast by the same pet but aimed at the event-level target
                // position.
                cs_target2.targetList.Add(OwnData.targetPos);
                List<AffectedCardAttr> stAffects2 = new List<AffectedCardAttr>();
                for (int i = 0; i < OwnData.selfPassiveSkillInfoList[CurIndex].stCounterSkills.stAffectsList.Count; i++)
                {
                    stAffects2.Add(OwnData.selfPassiveSkillInfoList[CurIndex].stCounterSkills.stAffectsList[i]);
                }
                cs_target2.AffectedCardAttrList.Add(stAffects2);
                pet.SkillComp.UseSkill(skillID, cs_target2);
			}
				

            // Only non-crit entries reach this increment, after any counter skill.
            CurIndex++;
        }
    }
}
