/*
 * Plays a list of caster entries within a round, one at a time, each as a skill cast by the pet at
 * that entry's position against the event's target. Begin sets the first wait. Update casts the
 * next entry each time the wait has passed, and each cast sets a fixed 0.65-second wait. When the
 * last wait is over, End marks the event done. This class keeps its own EndTime and IsBegin and
 * does not call the base Begin or Update, so delaySeconds only sets the first wait and EndInterval
 * is not used.
 */
using UnityEngine;
using System.Collections.Generic;
using battle;
/// <summary>
/// 战局中反击技能施法者播放实例事件
/// </summary>
public class ReplayInRoundCCCastersEventIns : ReplayEventInsBase
{
    private int Count;
    /// <summary>
    /// Hides the base EndTime; only this field times the entries.
    /// </summary>
    private float EndTime;
    private int CurIndex;
    private bool IsBegin = false;

    public ReplayInRoundCCCastersEventIns()
    {
    }

    public InRoundCCCastersEvent OwnData
    {
        get
        {
            return Data as InRoundCCCastersEvent;
        }
    }

    public override void Begin()
    {
        Count = OwnData.ccCasterInfoList.Count;
        if (Count == 0)
        {
            End(false);
        }
        else
        {
            IsBegin = true;
			
			// The first entry's event ID picks the first wait: ID 30 waits a fixed second, and any
			// other ID waits delaySeconds.
			if( OwnData.ccCasterInfoList[0].uEventID == 30 ) // 反击技能ID
			{
				EndTime = Time.time + 1f;
			}
			else 
			{
				EndTime = Time.time + Data.delaySeconds;
			}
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
        CurIndex = 0;
        IsBegin = false;
    }

    private void IterateEvent()
    {
        if (CurIndex < Count)
        {
            Pet pet = GameApp.GetReplayManager().GetPetByPosition(OwnData.ccCasterInfoList[CurIndex].uPos);
            // A missing pet skips this entry and moves on to the next one.
            if (pet == null)
            {
                // A skipped entry leaves EndTime unchanged, so the next entry is tried on the
                // following Update.
                Debuger.LogWarning("pet is null in ReplayInRoundCCCastersEventIns");
                CurIndex++;
                return;
            }

            int skillID = 0;

            // An event ID of 0 leaves skillID at 0, and it is still passed to UseSkill.
            if (OwnData.ccCasterInfoList[CurIndex].uEventID > 0)
            {
                skillID = DBManager.GetDBReportEvent().GetAllSkillID((int)OwnData.ccCasterInfoList[CurIndex].uEventID);
            }
            
            ReplayActionInfoBase cs_target = new ReplayActionInfoBase();
            cs_target.actionType = ReplayActionInfoBase.eActionType.Action_In_CCCaster_Effect;
            cs_target.targetList.Add(OwnData.targetPos);
            // The entry's affects are copied into a fresh list: one list for the single target
            // added above.
            List<AffectedCardAttr> stAffects = new List<AffectedCardAttr>();
            for (int i = 0; i < OwnData.ccCasterInfoList[CurIndex].stAffectsList.Count; i++)
            {
                stAffects.Add(OwnData.ccCasterInfoList[CurIndex].stAffectsList[i]);
            }
            cs_target.AffectedCardAttrList.Add(stAffects);
            pet.SkillComp.UseSkill(skillID, cs_target);
            CurIndex++;

			EndTime = Time.time;
			// Example: three entries begun at t=5 with the first ID 30 are cast near t=6, 6.65 and
			// 7.3, and End runs just after t=7.95.
			EndTime += 0.65f;
        }
    }
}
