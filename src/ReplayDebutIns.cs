/*
 * Plays the debut phase of a replay. Init wraps each debut pet record in a ReplayDebutPetIns, and
 * BeginDebutPet steps through those pets one at a time. Update forwards only to the pet at
 * CurPetIndex. OnDebutSkillEnd moves that pet from its skill stage to its rune stage, and
 * OnDebutRuneEnd ends it. The next pet starts only through another BeginDebutPet call. Once the
 * index runs past the list, End clears state and raises ON_PLAYER_BATTLE_DEBUT_START to the replay
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 登场播放实例
/// </summary>
public class ReplayDebutIns : ReplayInsBase
{
    private ReplayDebut Data;
    private List<ReplayDebutPetIns> LstPetIns = new List<ReplayDebutPetIns>();
    /// <summary>
    /// -1 means no pet has started yet; BeginDebutPet increments before use, so its first call
    /// plays index 0.
    /// </summary>
    private int CurPetIndex = -1;
    /// <summary>
    /// Starts true, so an instance whose Init was never given data does nothing in Update and only
    /// raises the event in Begin.
    /// </summary>
    private bool IsEnd = true;

    public ReplayDebutIns()
    {
    }

    public void Init(ReplayDebut data)
    {
        if (data == null)
        {
            Debuger.LogWarning("<ReplayRoundIns.Init Failed> data == null");
            IsEnd = true;
            return;
        }

        Data = data;
        IsEnd = false;
        // Each pet player is built and initialised here, before playback, so its skill and rune
        // players already exist when it begins.
        foreach (ReplayDebutPet replayDebutPet in Data.ReplayDebutPetList)
        {
            ReplayDebutPetIns ins = new ReplayDebutPetIns(replayDebutPet);
            ins.Init();
            LstPetIns.Add(ins);
        }
    }

    public override void Begin()
    {
        // With no data, Init left IsEnd true, so Begin skips the pets and raises the same event a
        // normal End would.
        if (IsEnd)
        {
            MLEvent ev = new MLEvent((int)(BattleEvents.ON_PLAYER_BATTLE_DEBUT_START));
            GameApp.GetReplayManager().OnEvent(ev);
        }
        else
        {
            BeginDebutPet();
        }
    }

    public override void Update()
    {
        if (IsEnd)
        {
            return;
        }

        if (CurPetIndex >= 0 && CurPetIndex < LstPetIns.Count)
        {
            LstPetIns[CurPetIndex].Update();
        }
    }

    public override void End(bool force = false)
    {
        IsEnd = true;
        if (!force)
        {
            CurPetIndex = -1;
            LstPetIns.Clear();
            MLEvent ev = new MLEvent((int)(BattleEvents.ON_PLAYER_BATTLE_DEBUT_START));
            GameApp.GetReplayManager().OnEvent(ev);
        }
        else
        {
            // A forced stop ends the running pet with force, which stops its players without
            // raising ON_PLAYER_BATTLE_DEBUT_GROUP_END; no debut event is raised here either.
            if (CurPetIndex >= 0 && CurPetIndex < LstPetIns.Count)
            {
                LstPetIns[CurPetIndex].End(true);
            }

            CurPetIndex = -1;
            LstPetIns.Clear();
            // 移除对象技能播放，收尾工作不做
        }
    }

    public void BeginDebutPet()
    {
        CurPetIndex++;
        // Example: with two pets, successive calls give index 0, then 1, then 2; index 2 fails the
        // bound and ends the debut. An empty list ends on the first call.
        if (LstPetIns.Count > 0 && CurPetIndex < LstPetIns.Count)
        {
            LstPetIns[CurPetIndex].Begin();
        }
        else
        {
            End();
        }
    }

    public void OnDebutSkillEnd()
    {
        // Expects a pet in progress: CurPetIndex must lie within 0..Count-1, as it does after a
        // BeginDebutPet call that found a pet.
        LstPetIns[CurPetIndex].BeginDebutRune();
    }

    public void OnDebutRuneEnd()
    {
        LstPetIns[CurPetIndex].End();
    }
}
