/*
 * Plays a pet's in-action entries one after another on a timer, turning each entry's event ID into
 * a skill ID and passing it to the pet's skill component. Begin looks up the pet and starts the
 * run, and Update polls each frame, playing the next entry once the current time passes EndTime.
 * End resets the index and raises the in-action end event through the replay manager. An empty
 * list ends at once in Begin.
 */
using System.Collections.Generic;

public class ReplayInActionIns : ReplayInsBase
{
    public bool IsEnd = false;

    private List<ReplayInActionInfo> DataList;
    private Pet pet;

    private uint PetPos;
    private int Count;
    /// <summary>
    /// Time after which the next entry may play; it starts at 0, so the first Update after Begin
    /// plays the first entry straight away.
    /// </summary>
    private float EndTime;
    int CurIndex;
    bool IsBegin = false;

    public ReplayInActionIns(List<ReplayInActionInfo> data, uint petPos)
    {
        DataList = data;
        PetPos = petPos;
        Count = DataList.Count;
    }

    public override void Begin()
    {
        // The pet is looked up when the phase starts, not at construction.
        pet = GameApp.GetReplayManager().GetPetByPosition(PetPos);

        if (pet == null)
        {
            Debuger.LogWarning("pet is null in ReplayInActionIns");
            return;
        }

        if(Count == 0)
        {
            End();
        }
        else
        {
            IsBegin = true;
        }
    }


    public override void Update()
    {
        if (!IsBegin)
            return;

        // The comparison is strictly greater, so an entry plays on the first frame after EndTime.
        // Once every entry has played and its wait has passed, End is called from here.
        if (UnityEngine.Time.time > EndTime)
        {
            if (CurIndex < DataList.Count)
                IterateEvent();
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
        MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_ATTACK_IN_ACTION_END);
        GameApp.GetReplayManager().OnEvent(stEvent);
    }


    void IterateEvent()
    {
        if (CurIndex < DataList.Count)
        {
            int nSkillID = 0;
            // The physics-attack event ID maps to the pet's own normal attack, and any other ID is
            // resolved through the report-event table.
            if (DataList[CurIndex].eventID == (uint)Skill_Config_ID.PHYSICS_ATTACK)
            {
                nSkillID = pet.DBData.NormalAttackID;
            }
            else
            {
                nSkillID = DBManager.GetDBReportEvent().GetAllSkillID((int)DataList[CurIndex].eventID);
            }

            // A negative skill ID skips the entry, so the next Update moves on to the following one.
            if (nSkillID < 0)
            {
                Debuger.LogWarning("ReplayInActionIns## petpos" + PetPos + "DataList[CurIndex].eventID" + DataList[CurIndex].eventID + "#######skillID" + nSkillID);
                CurIndex++;
                return;
            }

            if (pet != null)
                pet.SkillComp.UseSkill(nSkillID, DataList[CurIndex]);

            CurIndex++;

            // The wait is the skill's configured Time, counted from now. For example, a skill with
            // Time 1.5 played at 10.0 holds the next entry until after 11.5.
            EndTime = UnityEngine.Time.time + GameApp.GetSkillManager().GetSkillData(nSkillID).Time;

			// 计算技能动作结束后, 有Buff影响Action的情况下还需要额外等待的时间
			for (int i = 0; i < DataList[0].affectTargetList.Count; ++i)
			{
				EndTime += CommonFunc.ComputeTotalInfluenceTimeInAction(DataList[0].affectTargetList[i]);
			}
        }
    }
}
