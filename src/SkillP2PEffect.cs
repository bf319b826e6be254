/*
 * Flies a visual effect from one skill position toward another, accelerating and steering toward
 * the second point every frame. Update drives a state sequence: first frame schedules the delay,
 * delay expiry spawns the effect, then it moves until it passes the target. On arrival it deletes
 * the effect and can start a follow-up skill event. Missing positions end it at construction.
 */
using UnityEngine;


public class SkillP2PEffect : SkillEffectBase
{
    private SkillP2PEffectData Data;

    private SkillPos Pos1;
    private SkillPos Pos2;

    private float DelayEndTime;

    /// <summary>
    /// Current speed along the path; starts at V0 when the effect spawns and grows by Alpha each
    /// second.
    /// </summary>
    private float CurSpeed;

    private Effect EffectIns;
    public SkillP2PEffect(SkillP2PEffectData data, SkillEvent skillEvent)
        : base(skillEvent)
    {
        Data = data;

        if (Data.Pos1 == null || Data.Pos2 == null)
        {
            Debug.LogWarning("<SkillP2PEffect Confige Error> Pos1 or Pos2 not exist! SkillID = " + skillEvent.SkillOwner.GetID());
            // Setting the state to end here makes Update return immediately, so the null Pos1 and
            // Pos2 are never used.
            CurState = State.IsEnd;
        }
        else
        {
            Pos1 = new SkillPos(Data.Pos1, skillEvent);
            Pos2 = new SkillPos(Data.Pos2, skillEvent);
        }
    }
    public override void Init()
    {

    }

    public override void Update()
    {
        if (IsEnd())
        {
            return;
        }

        switch (CurState)
        {
            case State.IsNone:
                // The delay is measured from the first Update, not from construction.
                DelayEndTime = Time.time + Data.DelaySecomds;
                CurState = State.IsDelay;
                break;
            case State.IsDelay:
                if (Time.time > DelayEndTime)
                {
                    CurState = State.IsRuning;
                    CurSpeed = Data.V0;
                    BeginEffect();
                }
                break;
            case State.IsRuning:
                if (ArrivePos2())
                {
                    CurState = State.IsEnd;
                    EndEffect();
                    if (Data.EndEventIndex != -1)
                    {
                        EventOwner.SkillOwner.BeginEvent(EventOwner, Data.EndEventIndex);
                    }
                }
                else
                {
                    UpdateEffect();
                }

                break;
        }
    }

    /// <summary>
    /// Arrival is detected by overshoot. The effect's stored heading still points to where Pos2
    /// was. Once the vector from the effect to Pos2 points against that heading, the dot product
    /// goes negative.
    /// </summary>
    private bool ArrivePos2()
    {
        if (EffectIns == null)
        {
            return false;
        }
        Vector3 dir1 = Pos2.Position - EffectIns.GetPosition();
        Vector3 dir2 = EffectIns.GetDir();
        if (Vector3.Dot(dir1, dir2) < 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both endpoints are resolved only when the delay ends, so moving pets are sampled at launch
    /// rather than at construction.
    /// </summary>
    protected override void BeginEffect()
    {
        Pos1.Init();
        Pos2.Init();
        EffectIns = GameApp.GetEffectManager().CreateEffect(Data.Name);
        EffectIns.SetPosition(Pos1.Position);
        EffectIns.SetDir((Pos2.Position - Pos1.Position).normalized);

        EffectIns.SetScale(Data.Scale);
    }

    protected override void EndEffect()
    {
        if (EffectIns != null)
        {
            GameApp.GetEffectManager().DeleteEffect(EffectIns, false);
        }
    }

    /// <summary>
    /// Re-aims at Pos2 every frame so the effect homes on a moving target. Speed is raised before
    /// the step, e.g. V0 10, Alpha 2 and dt 0.1 give speed 10.2 and a step of 1.02 + 0.01 = 1.03.
    /// </summary>
    protected override void UpdateEffect()
    {
        Pos1.Update();
        Pos2.Update();

        Vector3 moveDir = Pos2.Position - EffectIns.GetPosition();
        moveDir.Normalize();
        EffectIns.SetDir(moveDir);

        float deltaTime = Time.deltaTime;
        CurSpeed += Data.Alpha * deltaTime;
        float moveDis = CurSpeed * deltaTime + 0.5f * Data.Alpha * deltaTime * deltaTime;
        Vector3 newPos = EffectIns.GetPosition();
        newPos += moveDis * moveDir;
        EffectIns.SetPosition(newPos);
    }

    /// <summary>
    /// Before the effect spawns, the caster's position and facing stand in as the effect's position
    /// and direction.
    /// </summary>
    public override Vector3 GetPosition()
    {
        if (EffectIns != null)
        {
            return EffectIns.GetPosition();
        }

        return EventOwner.SkillOwner.PetOwner.GetPosition();
    }

    public override Vector3 GetDirection()
    {
        if (EffectIns != null)
        {
            return EffectIns.GetDir();
        }

        return EventOwner.SkillOwner.PetOwner.GetFaceDir();
    }

    /// <summary>
    /// Unlike the normal end, Break deletes with the other flag value, clears the instance and
    /// never starts the end event.
    /// </summary>
    public override void Break()
    {
        if (IsEnd())
        {
            return;
        }

        CurState = State.IsEnd;
        if (EffectIns != null)
        {
            GameApp.GetEffectManager().DeleteEffect(EffectIns, true);
            EffectIns = null;
        }
    }
}
