/*
 * Plays the kill effect on a target pet. Begin maps killEventID through the report-event table and
 * at once has the pet cast that skill on its own position. The class calls no base Begin and adds
 * no Update. On a fresh instance the base Update therefore runs OnBegin on the default timing
 * fields and marks IsEnd on a later frame.
 */
using UnityEngine;
/// <summary>
/// 杀死播放实例
/// </summary>
public class ReplayKillEventIns : ReplayEventInsBase
{
    public ReplayKillEventIns()
    {
    }

    public KillReplayEvent OwnData
    {
        get
        {
            return Data as KillReplayEvent;
        }
    }

    public override void Begin()
    {
        Pet pet = GameApp.GetReplayManager().GetPetByPosition(OwnData.targetPos);
        if (pet == null)
        {
            Debug.LogWarning("pet is null in ReplayKillEventIns");
            return;
        }
        //UInt32转化为skill表的id
        int skillID = DBManager.GetDBReportEvent().GetAllSkillID((int)OwnData.killEventID);
        ReplayActionInfoBase actionInfo = new ReplayActionInfoBase();
        actionInfo.actionType = ReplayActionInfoBase.eActionType.Action_None;
        actionInfo.targetList.Add(OwnData.targetPos);
        pet.SkillComp.UseSkill(skillID, actionInfo);
    }
}
