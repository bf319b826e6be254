/*
 * Plays a debut pet's skill events in order. Each is cast as a skill of the pet at the given
 * position, and the player waits out that skill's configured duration before the next. Begin
 * resolves the pet and starts the run, or ends at once if the pet is missing or the list is empty.
 * End resets the index and raises ON_PLAYER_BATTLE_DEBUT_END, which marks the skill stage of a
 * debut as over.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using battle;
/// <summary>
/// 登场播放实例
/// </summary>
public class ReplayDebutSkillIns : ReplayInsBase
{
    public bool IsEnd;
    private List<ReplayDebutSkillInfo> DataList;
    private Pet pet;
    private uint DebutPetPos;
    /// <summary>
    /// Fixed at construction from the list passed in; GetSkillCount reports it so the owner can
    /// skip an empty stage.
    /// </summary>
    private int Count;
    private float EndTime;
    private int CurIndex;
    private bool IsBegin = false;

    public ReplayDebutSkillIns(List<ReplayDebutSkillInfo> data, uint debutPetPos)
    {
        DataList = data;
        DebutPetPos = debutPetPos;
        Count = DataList.Count;
    }

    public override void Begin()
    {
        pet = GameApp.GetReplayManager().GetPetByPosition(DebutPetPos);
        if (pet == null)
        {
            Debuger.LogWarning("<pet is null in ReplayDebutSkillIns>");
            End();
            return;
        }

        if (Count == 0)
        {
            End();
        }
        else
        {
            IsBegin = true;
        }
    }
    public int GetSkillCount()
    {
        return Count;
    }
    public override void Update()
    {
        if (!IsBegin)
        {
            return;
        }

        // After the last entry the player still waits out that skill's duration, so End comes one
        // duration after the final cast.
        if (Time.time > EndTime)
        {
            if (CurIndex < DataList.Count)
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
        CurIndex = 0;
        IsBegin = false;

        MLEvent ev = new MLEvent((int)(BattleEvents.ON_PLAYER_BATTLE_DEBUT_END));
        GameApp.GetReplayManager().OnEvent(ev);
    }

    private void IterateEvent()
    {
        if (CurIndex < DataList.Count)
        {
            int skillID = 0;
			// Event ID 26 takes the pet's own NormalAttackID, and every other ID is mapped through
			// the report-event table.
			if( DataList[CurIndex].eventID == 26 )  // 普通攻击技能
			{
				skillID = pet.DBData.NormalAttackID;
			}
			else
			{
				skillID = DBManager.GetDBReportEvent().GetAllSkillID( (int)DataList[CurIndex].eventID );
			}

            if (pet != null)
            {
                pet.SkillComp.UseSkill(skillID, DataList[CurIndex]);
            }
            CurIndex++;
            EndTime = Time.time + GameApp.GetSkillManager().GetSkillData(skillID).Time;
        }
    }
}
