/*
 * Plays a pet's post-action entries one after another on a timer and raises the post-action end
 * event when they are done. Each entry waits for its skill's Time, and the last one waits one
 * second more before End runs.
 */
using System.Collections.Generic;

public class ReplayPostActionIns : ReplayInsBase
{
    public bool IsEnd = false;

    private List<ReplayPostActionInfo> DataList;
    private Pet pet;
    private uint PetPos;
    private int Count;
    /// <summary>
    /// Starts at 0, so the first Update after Begin plays the first entry at once.
    /// </summary>
    private float EndTime;
    int CurIndex;
    bool IsBegin = false;

    public ReplayPostActionIns(List<ReplayPostActionInfo> data, uint petPos)
    {
        DataList = data;
        PetPos = petPos;
        Count = DataList.Count;
    }

    public override void Begin()
    {
        pet = GameApp.GetReplayManager().GetPetByPosition(PetPos);

        if (pet == null)
        {
            UnityEngine.Debug.LogWarning("pet is null in ReplayPostActionIns");
            return;
        }

        if(Count==0)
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

        // Entries play only after EndTime has passed. End fires on the first frame past the last
        // entry's wait.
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
        MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_ATTACK_POST_ACTION_END);
        GameApp.GetReplayManager().OnEvent(stEvent);
    }


    void IterateEvent()
    {
        if (CurIndex < DataList.Count)
        {
            int nSkillID = 0;
            // The physics-attack event uses the pet's normal attack ID, and other events come from
            // the report-event table.
            if (DataList[CurIndex].eventID == (uint)Skill_Config_ID.PHYSICS_ATTACK)
                nSkillID = pet.DBData.NormalAttackID;
            else
                nSkillID = DBManager.GetDBReportEvent().GetAllSkillID((int)DataList[CurIndex].eventID);

            if (pet != null)
                pet.SkillComp.UseSkill(nSkillID, DataList[CurIndex]);

            CurIndex++;

            EndTime = UnityEngine.Time.time + GameApp.GetSkillManager().GetSkillData(nSkillID).Time;
            // An extra second follows the final entry. For example, a final skill with Time 2
            // played at 5.0 makes End run after 8.0.
            if (CurIndex == DataList.Count)
            {
                EndTime += 1;
            }
        }
    }
}
