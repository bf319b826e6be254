/*
 * Plays counter-skill entries within a round. After an initial wait of delaySeconds from Begin,
 * each Update casts one entry's skill from the pet at that entry's position, targeting that same
 * position. No wait follows a cast, so entries play on consecutive frames and End runs on the
 * frame after the last one. The class keeps its own EndTime and IsBegin and bypasses the base
 * Begin and Update, so EndInterval plays no part. End only marks IsEnd and resets the run.
 */
using UnityEngine;
using System.Collections.Generic;
using battle;
/// <summary>
/// 战局中反击技能播放事件
/// </summary>
public class ReplayInRoundCounterSkillEventIns : ReplayEventInsBase
{
    private int Count;
    private float EndTime;
    private int CurIndex;
    private bool IsBegin = false;

    public ReplayInRoundCounterSkillEventIns()
    {
    }

    public InRoundCounterSkillEvent OwnData
    {
        get
        {
            return Data as InRoundCounterSkillEvent;
        }
    }
    
    public override void Begin()
    {
        // Count is read once here, and Update and IterateEvent use it rather than the live list
        // size.
        Count = OwnData.counterSkillInfoList.Count;
        Debuger.Log("ReplayInRoundCounterSkillEventIns begin   " + Count);
        if (Count == 0)
        {
            End(false);
        }
        else
        {
            IsBegin = true;
            EndTime = Time.time + Data.delaySeconds;
        }
    }

    public override void Update()
    {
        if (!IsBegin)
        {
            return;
        }

        // EndTime only changes in Begin, so after the first wait this test passes every frame and
        // one entry is cast per Update.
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
            Pet pet = GameApp.GetReplayManager().GetPetByPosition(OwnData.counterSkillInfoList[CurIndex].uPos);
            // A missing pet skips this entry and moves on to the next one.
            if (pet == null)
            {
                Debuger.LogWarning("pet is null in ReplayInRoundCounterSkillEventIns");
                CurIndex++;
                return;
            }

			int skillID = 0;

            if (OwnData.counterSkillInfoList[CurIndex].uEventID > 0)
            {
                skillID = DBManager.GetDBReportEvent().GetAllSkillID ((int)OwnData.counterSkillInfoList[CurIndex].uEventID);
            }
			
			Debuger.Log("ReplayInRoundCounterSkillEventIns skillID " + skillID);
			// For this entry, a dodge popup with no number shows over the caster before its skill
			// plays.
			if( OwnData.counterSkillInfoList[CurIndex].uEventID == 29 ) //闪避技能ID
			{
				pet.PopBloodComp.SetBloodNum( 0, string.Empty, ePopBloodType.Dodge );
			}

            InRoundCounterSkillTargetsInfo cs_target = new InRoundCounterSkillTargetsInfo();
            cs_target.actionType = ReplayActionInfoBase.eActionType.Action_In_CounterSkill_Effect;
            Debuger.Log("OwnData.counterSkillInfoList[CurIndex].uPos  " + OwnData.counterSkillInfoList[CurIndex].uPos);
            // The target is the caster's own position, not OwnData.targetPos as in the
            // cross-caster event.
            cs_target.targetList.Add(OwnData.counterSkillInfoList[CurIndex].uPos);
            // The entry's caster list is assigned by reference, while its affects are copied below
            // into a new list.
            cs_target.ccCasterInfoList = OwnData.counterSkillInfoList[CurIndex].stCastersList;
            List<AffectedCardAttr> stAffects = new List<AffectedCardAttr>();
            for (int i = 0; i < OwnData.counterSkillInfoList[CurIndex].stAffectsList.Count; i++)
            {
                stAffects.Add(OwnData.counterSkillInfoList[CurIndex].stAffectsList[i]);
            }

            cs_target.AffectedCardAttrList.Add(stAffects);

            pet.SkillComp.UseSkill(skillID, cs_target);
            CurIndex++;
        }
    }
}
