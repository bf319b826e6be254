/*
 * Plays one pet's debut in two stages, debut skills and then debut runes, each run by its own
 * player built in Init from the record's lists and the pet's position. Begin starts the skill
 * stage, and the rune stage starts only when BeginDebutRune is called. When a stage has nothing to
 * play, its end event is raised directly; this is the same event its player raises on finishing.
 * End without force raises ON_PLAYER_BATTLE_DEBUT_GROUP_END, and a forced End stops the players
 * instead.
 */
using UnityEngine;
using battle;

/// <summary>
/// 对象登场播放实例
/// </summary>
public class ReplayDebutPetIns : ReplayInsBase
{
    //数据
    public ReplayDebutPet Data;
    /// <summary>
    /// Set by End and cleared by Init, so the group-end event or the forced stop happens at most
    /// once per Init.
    /// </summary>
    public bool IsEnd;

    //登场装备技能播放器
    private ReplayDebutSkillIns DebutSkillIns;
    private ReplayDebutRuneIns DebutRuneIns;

    public ReplayDebutPetIns(ReplayDebutPet data)
    {
        Data = data;
    }

    public override void Init()
    {
        if (Data == null)
        {
            return;
        }

        IsEnd = false;
        // A null list leaves the player null; Update, End and both Begin methods check for that.
        if (Data.DebutSkillInfoList != null)
        {
            DebutSkillIns = new ReplayDebutSkillIns(Data.DebutSkillInfoList, Data.debutPetPos);
        }

        if (Data.DebutRuneInfoList != null)
        {
            DebutRuneIns = new ReplayDebutRuneIns(Data.DebutRuneInfoList, Data.debutPetPos);
        }
    }

    public override void Begin()
    {
        BeginDebutSkill();
    }

    public override void Update()
    {
        // Both players are updated every frame, but each returns until its own Begin has set it
        // running, so only a started stage advances.
        if (DebutSkillIns != null)
        {
            DebutSkillIns.Update();
        }
        if (DebutRuneIns != null)
        {
            DebutRuneIns.Update();
        }
    }

    public override void End(bool force = false)
    {
        if (IsEnd)
        {
            return;
        }

        IsEnd = true;
        if (!force)
        {
            MLEvent ev = new MLEvent((int)(BattleEvents.ON_PLAYER_BATTLE_DEBUT_GROUP_END));
            GameApp.GetReplayManager().OnEvent(ev);
        }
        else
        {
            if (DebutSkillIns != null && !DebutSkillIns.IsEnd)
            {
                DebutSkillIns.End(true);
            }
            if (DebutRuneIns != null && !DebutRuneIns.IsEnd)
            {
                DebutRuneIns.End(true);
            }
        }
    }

    public void BeginDebutSkill()
    {
        // Count is fixed from the list at construction, so an empty list and a missing list take
        // the same event path.
        if (DebutSkillIns != null && DebutSkillIns.GetSkillCount() > 0)
        {
            DebutSkillIns.Begin();
        }
        else
        {
            MLEvent ev = new MLEvent((int)(BattleEvents.ON_PLAYER_BATTLE_DEBUT_END));
            GameApp.GetReplayManager().OnEvent(ev);
        }
    }

    public void BeginDebutRune()
    {
        if (DebutRuneIns != null && DebutRuneIns.GetRuneCount() > 0)
        {
            DebutRuneIns.Begin();
        }
        else
        {
            MLEvent ev = new MLEvent((int)(BattleEvents.ON_PLAYER_BATTLE_DEBUT_RUNE_END));
            GameApp.GetReplayManager().OnEvent(ev);
        }
    }
}
