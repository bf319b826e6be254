/*
 * Plays a pet's pre-action entries on a timer and raises the pre-action end event once all have
 * played. Begin finds the pet and starts the run, Update plays the next entry each time the
 * current time passes EndTime, and End resets the index and announces the end. In the skill test
 * scene, the skill set on the SkillConfig object replaces each entry's skill. Outside that scene,
 * an entry whose targets include dead info waits an extra 1.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReplayPreActionIns : ReplayInsBase
{
    public bool IsEnd = false;

    private List<ReplayPreActionInfo> DataList;
    private Pet pet;
    private uint PetPos;
    private int Count;
    /// <summary>
    /// Starts at 0, so the first entry plays on the first Update after Begin.
    /// </summary>
    private float EndTime;
    int CurIndex;
    bool IsBegin = false;

    public ReplayPreActionIns(List<ReplayPreActionInfo> data, uint petPos)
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
            Debuger.LogWarning("pet is null in ReplayPreActionIns");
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

    public override void Update()
    {
        if (!IsBegin)
            return;

        if (UnityEngine.Time.time > EndTime)
        {
            if (CurIndex < Count)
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
        MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_ATTACK_PRE_ACTION_END);
        GameApp.GetReplayManager().OnEvent(stEvent);
    }


    void IterateEvent()
    {
        if (CurIndex < DataList.Count)
        {
            int nSkillID = 0;
            if (DataList[CurIndex].eventID == (uint)Skill_Config_ID.PHYSICS_ATTACK)
                nSkillID = pet.DBData.NormalAttackID;
            else
                nSkillID = DBManager.GetDBReportEvent().GetAllSkillID((int)DataList[CurIndex].eventID);

            // In the skill test scene the skill ID comes from the scene's SkillEditorConfig and
            // overrides the table lookup.
            if(GlobalSetting.bSkillTestScene)
            {
                GameObject go = GameObject.Find("SkillConfig");
                SkillEditorConfig cfg = go.GetComponent("SkillEditorConfig") as SkillEditorConfig;
                nSkillID = cfg.UseWhichSkill;
            }

            if (pet != null) 
                pet.SkillComp.UseSkill(nSkillID, DataList[CurIndex]);

            // The wait is the skill's Time from now. For example, Time 1.0 played at 20.0, plus
            // 1.5 for a target with dead info, lets the next entry play after 22.5.
            EndTime = UnityEngine.Time.time + GameApp.GetSkillManager().GetSkillData(nSkillID).Time;

            // 计算技能动作结束后, 有Buff影响Action的情况下还需要额外等待的时间
            if(CurIndex < Count && !GlobalSetting.bSkillTestScene)
            {
                for(int i = 0; i < DataList[CurIndex].affectTargetList.Count; i++)
                {
                    // One target with dead info is enough; break keeps the 1.5 seconds from being
                    // added once per dead target.
                    if(DataList[CurIndex].affectTargetList[i].stDeadInfo.Count > 0)
                    {
                        EndTime += 1.5f;
                        break;
                    }
                }
            }
            // The index moves on only after the dead-info check, which reads the entry that just
            // played.
            CurIndex++;
        }
    }
}
