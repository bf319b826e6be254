/*
 * Plays a pre-round counter skill. Begin resolves the target pet and hands timing to the base
 * class. OnBegin then casts the skill as an Action_Pre_CountSkill, carrying the event's attribute
 * changes. Because the base timing drives it, the event honours delaySeconds, and with EndInterval
 * at its default 0 it ends on the frame after the cast.
 */
using UnityEngine;
using System.Collections.Generic;
using battle;

/// <summary>
/// 战前天赋反击技能播放事件
/// </summary>
public class ReplayPreRoundCSEventIns : ReplayEventInsBase
{
    private Pet pet;

    public ReplayPreRoundCSEventIns()
    {
    }

    public PreRoundCounterSkillEvent OwnData
    {
        get
        {
            return Data as PreRoundCounterSkillEvent;
        }
    }

    public override void Begin()
    {
        pet = GameApp.GetReplayManager().GetPetByPosition(OwnData.targetPos);
        if (pet == null)
        {
            Debuger.LogWarning("<ReplayPreRoundCSEventIns Data Error> Target not exist, TargetPos = " + OwnData.targetPos);
			return;
        }

        base.Begin();
    }

    public override void OnBegin()
    {
        base.OnBegin();

        int skillID = 0;
		// Event ID 26 uses the pet's NormalAttackID, and other IDs are mapped through the
		// report-event table.
		if( OwnData.uEventID == 26 )  // 普通攻击技能
		{
			skillID = pet.DBData.NormalAttackID;
		}
		else
		{
			skillID = DBManager.GetDBReportEvent().GetAllSkillID( (int)OwnData.uEventID );
		}

        ReplayActionInfoBase actionInfo = new ReplayActionInfoBase();
        actionInfo.actionType = ReplayActionInfoBase.eActionType.Action_Pre_CountSkill;
        actionInfo.targetList.Add(OwnData.targetPos);
        // The attributes are copied, so the action holds its own list rather than the event's
        // list.
        List<AffectedCardAttr> stAffects = new List<AffectedCardAttr>();
        for (int k = 0; k < OwnData.attrList.Count; k++)
        {
            stAffects.Add(OwnData.attrList[k]);
        }
        actionInfo.AffectedCardAttrList.Add(stAffects);
        if (pet != null)
        {
            pet.SkillComp.UseSkill(skillID, actionInfo);
        }
    }
}
