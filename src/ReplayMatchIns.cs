/*
 * Drives a whole replay match by playing its pets one at a time. Init wraps each ReplayPet in a
 * ReplayPetIns, and Begin starts the first of them through BeginPet. Update forwards frames only
 * to the current pet. The three On...End methods move the current pet from pre-action to in-action
 * to post-action and then end it. BeginPet moves to the next pet and ends the match, raising the
 * match-end event, once the list runs out. CurPetIndex and LstPetIns are the shared state, and End
 * clears both.
 */
using System;
using System.Collections.Generic;


public class ReplayMatchIns : ReplayInsBase
{
    private ReplayMatch Data;
    private List<ReplayPetIns> LstPetIns = new List<ReplayPetIns>();
    private int CurPetIndex = -1;
    /// <summary>
    /// Starts true, so Begin on an instance that never got valid data raises the match-end event
    /// instead of playing.
    /// </summary>
    private bool IsEnd = true;

    public void Init(ReplayMatch data)
    {
        //重置本控制器状态
        if (data == null)
        {
            Debuger.Log("<ReplayMatchIns.Init Failed> data == null");
            IsEnd = true;
            return;
        }

        Data = data;
        IsEnd = false;
        // -1 means no current pet. BeginPet increments before it indexes, so the first call lands
        // on 0.
        CurPetIndex = -1;

        foreach (ReplayPet info in Data.ReplayPetList)
        {
            ReplayPetIns petIns = new ReplayPetIns(info);

            petIns.Init();
            LstPetIns.Add(petIns);
        }
    }

    public override void Begin()
    {
        if (IsEnd)
        {
            MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_MATCH_END);
            GameApp.GetReplayManager().OnEvent(stEvent);
            return;
        }

        BeginPet();
    }

    public override void Update()
    {
        if (IsEnd)
        {
            return;
        }

        // Covers the time before the first BeginPet and after End, when the index is -1 or past
        // the list.
        if (CurPetIndex >= 0 && CurPetIndex < LstPetIns.Count)
        {
            LstPetIns[CurPetIndex].Update();
        }
    }

    public override void End(bool force = false)
    {
        IsEnd = true;

        // A non-forced End is the normal finish and announces the match end. A forced End stops
        // the current pet with force and clears state without raising the event.
        if (!force)
        {
            CurPetIndex = -1;
            LstPetIns.Clear();

            MLEvent stEvent = new MLEvent((int)BattleEvents.ON_PLAYER_BATTLE_MATCH_END);
            GameApp.GetReplayManager().OnEvent(stEvent);
        }
        else
        {
            if (CurPetIndex >= 0 && CurPetIndex < LstPetIns.Count)
            {
                LstPetIns[CurPetIndex].End(true);
            }

            CurPetIndex = -1;
            LstPetIns.Clear();
        }
    }

    public void BeginPet()
    {
        CurPetIndex++;
        // This branch runs when there are no pets or the index has moved past the last one. For
        // example, with 3 pets the fourth call moves the index to 3 and ends the match.
        if (LstPetIns.Count <= 0 || CurPetIndex >= LstPetIns.Count)
        {
            End();
            return;
        }

        //刷新Label上的回合数
        BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
        // The time scale follows the speed-up sprite's name: x1 gives 2, x2 gives 3 and x3 gives
        // 4. Any other name leaves it unchanged.
        if (battleWnd.IsOpen())
        {
            if (battleWnd.SpeedupSprite.name.Equals("x1"))
            {
                UnityEngine.Time.timeScale = 2;
            }
            else if (battleWnd.SpeedupSprite.name.Equals("x2"))
            {
                UnityEngine.Time.timeScale = 3;
            }
            else if (battleWnd.SpeedupSprite.name.Equals("x3"))
            {
                UnityEngine.Time.timeScale = 4;
            }
        }
        // A round number of 0 or less leaves the label as it is.
        if (LstPetIns.Count > 0 && LstPetIns[CurPetIndex].Data.RoundNum > 0)
        {
            battleWnd.UpdateRoundNum(LstPetIns[CurPetIndex].Data.RoundNum);
        }
        LstPetIns[CurPetIndex].Begin();
    }

    /// <summary>
    /// These handlers index the current pet without a range check, so BeginPet must already have
    /// chosen a pet.
    /// </summary>
    public void OnPreActionEnd()
    {
        LstPetIns[CurPetIndex].BeginInAction();
    }

    public void OnInActionEnd()
    {
        LstPetIns[CurPetIndex].BeginPostAction();
    }

    public void OnPostActionEnd()
    {
        LstPetIns[CurPetIndex].End();
    }

    /// <summary>
    /// Returns 0 when no pet is current.
    /// </summary>
    public uint GetCurPetPos()
    {
        if (CurPetIndex >= 0 && CurPetIndex < LstPetIns.Count)
        {
            return LstPetIns[CurPetIndex].Data.PetPos;
        }

        return 0;
    }
}
