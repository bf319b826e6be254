/*
 * Holds pre-round target data and two replay event players. PreRoundTargetsInfo and
 * PreRoundCounterSkillInfo copy server records into client lists, keeping only the type and new
 * value of each attribute. ReplayDeadEventIns plays a pet's death: it casts the death passive
 * skills and rune events at Begin, then lets the base timing end it after a short interval.
 * ReplayDebutCSEventIns plays a debut counter skill and ends after that skill's configured
 * duration, tracked by its own Update.
 */
using UnityEngine;
using System.Collections.Generic;
using battle;

/// <summary>
/// 战前天赋信息
/// </summary>
public class PreRoundTargetsInfo
{
    public uint uPos;
    /// <summary>
    /// Null when the source record has no counter skills, so any reader has to check for null.
    /// </summary>
    public PreRoundCounterSkillInfo stCountSkills;
    public List<AffectedCardAttr> stAffects;
    public List<ReplayCardDeadInfo> stDeadInfo;

    public PreRoundTargetsInfo()
    {
    }

    public void Init(PreRoundTargets target)
    {
        uPos = target.iPos;
        if (target.counterSkills != null)
        {
            stCountSkills = new PreRoundCounterSkillInfo();
            stCountSkills.Init(target.counterSkills);
        }

        stAffects = new List<AffectedCardAttr>();
        int i = 0;
        for (i = 0; i < target.affects.Count; ++i)
        {
            // Only uAttrType and uNewAttr are copied; any other field of the new AffectedCardAttr
            // keeps what its constructor gives it.
            AffectedCardAttr origineAffect = new AffectedCardAttr();
            origineAffect.uAttrType = target.affects[i].uAttrType;
            origineAffect.uNewAttr = target.affects[i].uNewAttr;
            stAffects.Add(origineAffect);
        }

        // Each death record is converted through ReplayCardDeadInfo.Init, one per source entry and
        // in the same order.
        stDeadInfo = new List<ReplayCardDeadInfo>();
        for (i = 0; i < target.deadInfos.Count; ++i)
        {
            ReplayCardDeadInfo deadInfo = new ReplayCardDeadInfo();
            deadInfo.Init(target.deadInfos[i]);
            stDeadInfo.Add(deadInfo);
        }
    }

    public void Print()
    {
        string space = "**********";
        Debuger.LogWarning("PreRoundTargetsInfo" + space + "target" + uPos);
        foreach (AffectedCardAttr item in stAffects)
        {
            Debuger.Log("PreRoundTargetsInfo" + space + "type" + item.uAttrType + "newAttr" + item.uNewAttr + "\n");
        }
    }
}

/// <summary>
/// 战前天赋反击技能信息
/// </summary>
public class PreRoundCounterSkillInfo
{
    public uint uEventID;
    public List<AffectedCardAttr> stNewAttr;

    public PreRoundCounterSkillInfo()
    {
    }

    public void Init(PreRoundCounterSkill cs)
    {
        // Recreated on every Init, so a second Init replaces the attributes instead of appending
        // to them.
        stNewAttr = new List<AffectedCardAttr>();
        uEventID = cs.uEventId;
        for (int i = 0; i < cs.newAttrs.Count; i++)
        {
            AffectedCardAttr origineAffect = new AffectedCardAttr();
            origineAffect.uAttrType = cs.newAttrs[i].uAttrType;
            origineAffect.uNewAttr = cs.newAttrs[i].uNewAttr;
            stNewAttr.Add(origineAffect);
        }

    }
}

/// <summary>
/// 死亡播放实例
/// </summary>
public class ReplayDeadEventIns : ReplayEventInsBase
{
    private Pet pet;

    public ReplayDeadEventIns()
    {
    }

    public DeadReplayEvent OwnData
    {
        get
        {
            return Data as DeadReplayEvent;
        }
    }

    public override void Begin()
    {
        pet = GameApp.GetReplayManager().GetPetByPosition(OwnData.targetPos);
        if (pet == null)
        {
            Debuger.LogWarning("<ReplayDeadEventIns Data Error> Target not exist, TargetPos = " + OwnData.targetPos);
			return;
        }
        // base.Begin runs before EndInterval is set below. With zero delaySeconds, it calls
        // OnBegin at once and fixes EndTime from the EndInterval held at that moment. The values
        // set below therefore shape the timing only when the start is delayed.
        base.Begin();

        // The passive skills and rune events are cast here at Begin, which comes before OnBegin
        // when a delay is set.
        if (OwnData.deadInfo.stSkillsList.Count > 0)
        {
            Debuger.Log("ReplayDeadEventIns passive begin");
            IterateDeadPassiveSkillEvent();
        }

        if (OwnData.deadInfo.uRunesEventsList.Count > 0)
        {
            IterateRuneEvent();
        }

        // Example, for a delayed start: a death with any passive skill or rune event ends 0.5 s
        // after OnBegin, and one with neither ends 0.01 s after it.
        if ((OwnData.deadInfo.stSkillsList.Count > 0 || OwnData.deadInfo.uRunesEventsList.Count > 0))
        {
            EndInterval = 0.5f;
        }
        else
        {
            EndInterval = 0.01f;
        }
    }

    public override void OnBegin()
    {
        base.OnBegin();

        // Dispatched on the dying pet when its timing starts, not when the event ends.
        MLEvent ev = new MLEvent((int)GameEvent.GE_BATTLE_PET_SKILL_FINISH);
        GameEvent.DispatchEvent(pet, ev);
    }

    public override void End(bool force = false)
    {
		// Only marks the event done; the skills cast in Begin are left to play out.
		IsEnd = true;
    }

    private void IterateDeadPassiveSkillEvent()
    {
        // Example: two skills with three targets and one target make four UseSkill calls, each
        // with one target and its own copied affect list.
        for (int i = 0; i < OwnData.deadInfo.stSkillsList.Count; i++)
        {
            for (int j = 0; j < OwnData.deadInfo.stSkillsList[i].stTargetsList.Count; j++)
            {
                ReplayActionInfoBase actionInfo = new ReplayActionInfoBase();
                actionInfo.actionType = ReplayActionInfoBase.eActionType.Action_DeadPassiveSkill;
                actionInfo.targetList.Add(OwnData.deadInfo.stSkillsList[i].stTargetsList[j].uPos);
                List<AffectedCardAttr> stAffects = new List<AffectedCardAttr>();
                for (int k = 0; k < OwnData.deadInfo.stSkillsList[i].stTargetsList[j].stAffects.Count; k++)
                {
                    stAffects.Add(OwnData.deadInfo.stSkillsList[i].stTargetsList[j].stAffects[k]);
                }
				actionInfo.AffectedCardAttrList.Add(stAffects);
				
				// The same skill ID is looked up again for every target of a skill.
				int skillID = DBManager.GetDBReportEvent().GetAllSkillID((int)OwnData.deadInfo.stSkillsList[i].uEventID);
                if(this.pet != null)
				{
					this.pet.SkillComp.UseSkill(skillID, actionInfo);
				}
				
            }
        }
    }

    private void IterateRuneEvent()
    {
        for (int i = 0; i < OwnData.deadInfo.uRunesEventsList.Count; i++)
        {
            //UInt32转化为skill表的id
            int skillID = DBManager.GetDBReportEvent().GetAllSkillID((int)OwnData.deadInfo.uRunesEventsList[i]);

            ReplayActionInfoBase actionInfo = new ReplayActionInfoBase();
            actionInfo.actionType = ReplayActionInfoBase.eActionType.Action_None;
            // Each rune skill targets the dead pet's own position.
            actionInfo.targetList.Add(OwnData.targetPos);

            pet.SkillComp.UseSkill(skillID, actionInfo);
        }
    }
}

/// <summary>
/// 登场天赋反击技能播放事件
/// </summary>
public class ReplayDebutCSEventIns : ReplayEventInsBase
{
    private Pet pet;
    /// <summary>
    /// Hides the base EndTime; this class times its end only with this field.
    /// </summary>
    private float EndTime;
    private int skillID;

    private bool IsBegin = false;

    public ReplayDebutCSEventIns()
    {
    }

    public DebutCounterSkillEvent OwnData
    {
        get
        {
            return Data as DebutCounterSkillEvent;
        }
    }

    public override void Begin()
    {
        pet = GameApp.GetReplayManager().GetPetByPosition(OwnData.targetPos);
        if (pet == null)
        {
            Debug.LogWarning("<ReplayDebutCSEventIns Data Error> Target not exist, TargetPos = " + OwnData.targetPos);
            // With no pet, End marks the event done at once, so it finishes without playing
            // anything.
            End();
            return;
        }
        // With delaySeconds at 0, base.Begin calls OnBegin straight away. OnBegin works out its
        // own skillID, so the cast does not depend on the lookup below.
        base.Begin();
        IsBegin = true;

        if (OwnData.uEventID == 26)  // 普通攻击技能
        {
            skillID = pet.DBData.NormalAttackID;
        }
        else
        {
            skillID = DBManager.GetDBReportEvent().GetAllSkillID((int)OwnData.uEventID);
        }

        // The duration clock starts at Begin, not at OnBegin. Example: a skill with data Time 2
        // begun at t=8 ends on the first Update after t=10.
        EndTime = Time.time + GameApp.GetSkillManager().GetSkillData(skillID).Time;
    }

    public override void OnBegin()
    {
        base.OnBegin();

        ReplayActionInfoBase actionInfo = new ReplayActionInfoBase();
        actionInfo.actionType = ReplayActionInfoBase.eActionType.Action_Debut_CountSkill;
        actionInfo.targetList.Add(OwnData.targetPos);
        List<AffectedCardAttr> stAffects = new List<AffectedCardAttr>();
        for (int k = 0; k < OwnData.attrList.Count; k++)
        {
            stAffects.Add(OwnData.attrList[k]);
        }
        actionInfo.AffectedCardAttrList.Add(stAffects);

        if (OwnData.uEventID == 26)  // 普通攻击技能
        {
            skillID = pet.DBData.NormalAttackID;
        }
        else
        {
            skillID = DBManager.GetDBReportEvent().GetAllSkillID((int)OwnData.uEventID);
        }

        if (pet != null)
        {
            pet.SkillComp.UseSkill(skillID, actionInfo);
        }
    }

    /// <summary>
    /// Replaces the base Update entirely, so only the EndTime set in Begin decides the end; bBegin,
    /// DelayTime and EndInterval are not checked here.
    /// </summary>
    public override void Update()
    {
        if (!IsBegin)
        {
            return;
        }

        if (Time.time > EndTime)
        {
            End();
        }
    }

    public override void End(bool force = false)
    {
        IsBegin = false;
        IsEnd = true;
    }
}
