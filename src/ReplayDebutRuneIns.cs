/*
 * Plays a debut pet's rune events in sequence, each as a skill cast by the pet at the given
 * position. Begin resolves the pet, clears its rune effects and starts the run. Update casts the
 * next entry once the previous skill's duration has passed, and calls End after the last entry's
 * time is up. End raises ON_PLAYER_BATTLE_DEBUT_RUNE_END in all these cases, including a missing
 * pet or an empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using battle;
/// <summary>
/// 登场播放实例
/// </summary>
public class ReplayDebutRuneIns : ReplayInsBase
{
    public bool IsEnd;
    private List<ReplayDebutRuneInfo> DataList;
    private Pet pet;
    private uint DebutPetPos;
    private int Count;
    /// <summary>
    /// The Time.time after which the next entry may play; it is 0 on a fresh instance, so the first
    /// entry does not wait.
    /// </summary>
    private float EndTime;
    private int CurIndex;
    private bool IsBegin = false;

    public ReplayDebutRuneIns(List<ReplayDebutRuneInfo> data, uint debutPetPos)
    {
        DataList = data;
        DebutPetPos = debutPetPos;
        Count = DataList.Count;
    }

    public override void Begin()
    {
        // The pet is looked up here rather than in the constructor, so it has to be on the field
        // when the rune stage starts.
        pet = GameApp.GetReplayManager().GetPetByPosition(DebutPetPos);
        if (pet == null)
        {
            Debuger.LogWarning("<pet is null in ReplayDebutRuneIns>");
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

			//启动符文死亡处理
			HandleDeathRune();
        }
    }
    public int GetRuneCount()
    {
        return Count;
    }
    public override void Update()
    {
        if (!IsBegin)
        {
            return;
        }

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

        MLEvent ev = new MLEvent((int)(BattleEvents.ON_PLAYER_BATTLE_DEBUT_RUNE_END));
        GameApp.GetReplayManager().OnEvent(ev);
    }

    private void IterateEvent()
    {
        if (CurIndex < DataList.Count)
        {
            int skillID = 0;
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
            // Example: a skill whose data Time is 1.2, cast at t=10, holds the next entry until
            // Time.time passes 11.2.
            EndTime = Time.time + GameApp.GetSkillManager().GetSkillData(skillID).Time;
            CurIndex++;
        }
    }
	
	// 符文死亡特效处理
	private void HandleDeathRune()
	{
		GameApp.GetEffectManager().DeleteRuneEffect( pet.ServerPetPos );
	}
}
