/*
 * Defines the states of a pet's finite state machine and the links between them. Each link names a
 * target state, the event ID that triggers it and named conditions checked through the
 * PsFsmCondition singleton, and GetNextStateName returns the first link's target that matches. A
 * state is driven by OnBegin when entered, Update each tick and OnEnd when left, and the
 * subclasses cast Owner to Pet to play an animation or set movement. Timed states end themselves
 * by dispatching a PET_EVENT_DEFAULT_END event to their owner, so a link keyed on that event can
 * lead onward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FsmLinkState
{
    public int EventId = 0;
    public string StateName = string.Empty;
    /// <summary>
    /// Maps a condition name to its string parameters; every registered condition must pass for the
    /// link to be taken.
    /// </summary>
    public Dictionary<string, List<string>> DicConditions = new Dictionary<string, List<string>>();
}

/// <summary>
/// 状态基类：每个实体都会固有后边的状态
/// </summary>
public class PsFsmStateBase
{
    public PsGameObject Owner;
    public int StateID;
    protected string StateName = string.Empty;                      // 状态名称
    protected string DefaultActionName = string.Empty;              // 动作名称
    protected float LiveTime = 1.0f;                                // 该状态存活时间, -1表示永久存在，需要外界删除
    public List<FsmLinkState> LstLinkState = new List<FsmLinkState>(); // 状态转移条件

    /// <summary>
    /// Sets LiveTime to -100 and StateID to 0; subclasses fill in StateName and DefaultActionName
    /// in their own constructors.
    /// </summary>
    public PsFsmStateBase()
    {
        LiveTime = -100.0f;
        StateID = 0;
    }

    public virtual void Update()
    {

    }

    public virtual void OnBegin(MLEvent mlEvent)
    {

    }

    public virtual void OnEnd()
    {

    }

    public virtual void OnEvent(MLEvent mlEvent)
    {

    }

    /// <summary>
    /// States with a fixed animation play this name in OnBegin; SetAction replaces it.
    /// </summary>
    public virtual string GetAction()
    {
        return DefaultActionName;
    }

    public virtual void SetAction(string actionName)
    {
        DefaultActionName = actionName;
    }

    public string GetStateName()
    {
        return StateName;
    }

    public string GetNextStateName(MLEvent mlEvent)
    {
        // Links are tried in list order, and the first whose event ID matches and whose conditions
        // all pass wins; no match gives an empty string.
        foreach (FsmLinkState linkState in LstLinkState)
        {
            // 判断Key-Value 是否满足 Condition
            if ((linkState.EventId == mlEvent.m_iEventID) && PsFsmCondition.Instance().AllConditionPass(linkState, mlEvent))
            {
                return linkState.StateName;
            }
        }

        return string.Empty;
    }
}


public class StateDeath : PsFsmStateBase
{
    float DisappearTime = 0.0f;         // 死亡消失的时间
    bool bDeath = false;
    /// <summary>
    /// Uses an as-cast, so it yields null when Owner is not a Pet.
    /// </summary>
    Pet PetOwner {
        get {
            return Owner as Pet;
        }
    }

    public StateDeath()
    {
        StateName = @"StateDeath";
        DefaultActionName = @"Dead1";
    }

    public override void OnBegin(MLEvent mlEvent)
    {
        base.OnBegin(mlEvent);
        // The pet is removed half a second after death begins, which Update checks each tick.
        DisappearTime = Time.time + 0.5f;
        PetOwner.AnimationComp.PlayAnimation(DefaultActionName, true);

        PlayDeathEffect();
        bDeath = true;
    }

    public override void Update()
    {
        base.Update();
        if (bDeath && Time.time > DisappearTime)
        {
            GameApp.GetWorldManager().DeletePetImmediately(PetOwner.ServerPetPos);
            PetOwner.RendererComp.SetVisible(false);
            // Cleared after the removal so it happens only once per death.
            bDeath = false;
        }
    }

    void PlayDeathEffect()
    {
        int SkillId = 0;
        // Each race value 1 to 4 selects a fixed skill ID for the death effect; any other race
        // logs a warning and plays no effect.
        if (PetOwner.DBData.Race == 1)
        {
            SkillId = 304;
        }
        else if (PetOwner.DBData.Race == 2)
        {
            SkillId = 301;
        }
        else if (PetOwner.DBData.Race == 3)
        {
            SkillId = 303;
        }
        else if (PetOwner.DBData.Race == 4)
        {
            SkillId = 302;
        }
        else
        {
            Debug.LogWarning("wrong");
            return;
        }

        ReplayActionInfoBase actionInfo = new ReplayActionInfoBase();
        actionInfo.actionType = ReplayActionInfoBase.eActionType.Action_None;
        // The pet's own server position is the only target of the effect skill.
        actionInfo.targetList.Add((uint)PetOwner.ServerPetPos);

        PetOwner.SkillComp.UseSkill(SkillId, actionInfo);
    }
}

public class StateDodge : PsFsmStateBase
{
    public enum DodgeStage
    {
        None        = 0,
        Away        = 1,
        Back        = 2,
        End         = 3,
    };

    Pet PetOwner
    {
        get
        {
            return Owner as Pet;
        }
    }

    float        ActionEndTime  = 0.0f;       // 播放动作至结束
    DodgeStage   Stage          = DodgeStage.None;

    float AwayBeginTime         = 0.0f;
    float BackBeginTime         = 0.0f;

    /// <summary>
    /// Both the outward and the return leg last this long.
    /// </summary>
    float AwayDuration          = 0.2f;       //往前闪0.2s                   
    float MoveSpeed             = 10f;

    public StateDodge()
    {
        StateName = "StateDodge";
        DefaultActionName = "Idle1";
    }

    public override void OnBegin(MLEvent mlEvent)
    {
        base.OnBegin(mlEvent);
        Stage = DodgeStage.Away;
        AwayBeginTime = Time.time;

        Vector3 vecMoveDir = PetOwner.GetFaceDir();
        vecMoveDir.y = 0.0f;
        vecMoveDir.Normalize();
        vecMoveDir = MoveSpeed * vecMoveDir;
        // The speed is negated, so the pet moves opposite its facing direction; example: facing
        // (0,0,1) gives an x/z speed of (0,-10).
        PetOwner.MovementComp.SetHorizonSpeed(-vecMoveDir.x, -vecMoveDir.z);
        PetOwner.MovementComp.SetHorizonAlpha(Vector2.zero);
    }

    public override void Update()
    {
        base.Update();

        switch (Stage)
        {
            case DodgeStage.None:
                break;
            case DodgeStage.Away:
                {
                    if (Time.time > AwayBeginTime + AwayDuration)
                    {
                        Stage = DodgeStage.Back;
                        BackBeginTime = Time.time;

                        // The parent transform's position is the spot to return to.
                        Vector3 org = PetOwner.m_ObjInstance.transform.parent.position;
                        Vector3 cur = PetOwner.GetPosition();
                        Vector3 vecTemp = org - cur;
                        vecTemp.y = 0.0f;
                        // Dividing the remaining offset by AwayDuration sets a speed that covers
                        // it in one leg; after about 0.2 s at speed 10 the offset is about 2
                        // units, so the return speed is about 10.
                        Vector3 speed = 1.0f / AwayDuration * vecTemp;
                        PetOwner.MovementComp.SetHorizonSpeed(speed.x, speed.z);
                    }
                }
                break;
            case DodgeStage.Back:
                {
                    if (Time.time > BackBeginTime + AwayDuration)
                    {
                        Stage = DodgeStage.End;
                        PetOwner.MovementComp.SetHorizonSpeed(0.0f, 0.0f);
                        // Snaps to the origin in case the timed return did not land exactly on it.
                        PetOwner.MovementComp.SetPosition(PetOwner.m_ObjInstance.transform.parent.position);

                    }
                }
                break;
            case DodgeStage.End:
                // Reset to None before dispatching, so the end event is sent only once.
                Stage = DodgeStage.None;
                MLEvent newEvent = new MLEvent((int)PetEvent.PET_EVENT_DEFAULT_END);
                GameEvent.DispatchEvent(Owner, newEvent);
                break;
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        PetOwner.MovementComp.SetHorizonAlpha(Vector2.zero);
        PetOwner.MovementComp.SetHorizonSpeed(Vector2.zero);
        // Leaving the state at any stage clears movement and returns the pet to its origin.
        PetOwner.MovementComp.SetPosition(PetOwner.m_ObjInstance.transform.parent.position);
    }
}

// 飞行状态1
public class StateFly1 : PsFsmStateBase
{
    Pet PetOwner
    {
        get
        {
            return Owner as Pet;
        }
    }

    public StateFly1()
    {
        StateName = @"StateFly1";
        DefaultActionName = @"Fly1";
    }

    public override void OnBegin(MLEvent mlEvent)
    {
        base.OnBegin(mlEvent);
        // The three fly states differ only in their state name and animation.
        PetOwner.AnimationComp.PlayAnimation(DefaultActionName, true);
    }
}

// 飞行状态2
public class StateFly2 : PsFsmStateBase
{
    Pet PetOwner
    {
        get
        {
            return Owner as Pet;
        }
    }

    public StateFly2()
    {
        StateName = @"StateFly2";
        DefaultActionName = @"Fly2";
    }

    public override void  OnBegin(MLEvent m2Event)
    {
        base.OnBegin(m2Event);
        PetOwner.AnimationComp.PlayAnimation(DefaultActionName, true);
    }
}

// 飞行状态3
public class StateFly3 : PsFsmStateBase
{
    Pet PetOwner
    {
        get
        {
            return Owner as Pet;
        }
    }

    public StateFly3()
    {
        StateName = @"StateFly3";
        DefaultActionName = @"Fly3";
    }

    public override void OnBegin(MLEvent m2Event)
    {
        base.OnBegin(m2Event);
        PetOwner.AnimationComp.PlayAnimation(DefaultActionName, true);
    }
}

public class StateHurt : PsFsmStateBase
{
    Pet PetOwner
    {
        get
        {
            return Owner as Pet;
        }
    }

    float        ActionEndTime = 0.0f;       // 播放动作至结束

    public StateHurt()
    {
        StateName = @"StateHurt";
        DefaultActionName = @"Hurt";
    }

    public override void OnBegin(MLEvent mlEvent)
    {
        base.OnBegin(mlEvent);

        // The end time comes from the length of the hurt animation.
        ActionEndTime = Time.time + PetOwner.AnimationComp.GetDuration(DefaultActionName);
        PetOwner.AnimationComp.PlayAnimation(DefaultActionName, false);
    }

    public override void Update()
    {
        base.Update();
        // Once past the end time, every Update dispatches the end event for as long as this state
        // stays current.
        if (Time.time > ActionEndTime)
        {
            MLEvent VEvent = new MLEvent((int)PetEvent.PET_EVENT_DEFAULT_END);
            GameEvent.DispatchEvent(Owner, VEvent);
        }
    }
}

// 待机状态
public class StateIdle : PsFsmStateBase
{
    Pet PetOwner
    {
        get
        {
            return Owner as Pet;
        }
    }

    public StateIdle()
    {
        StateName = @"StateIdle";
        DefaultActionName = @"Idle";
    }

    public override void  OnBegin(MLEvent mlEvent)
    {
        base.OnBegin(mlEvent);
        PetOwner.AnimationComp.PlayAnimation(DefaultActionName, true);
    }
}

//////////////////////////////////////////////////////////////////////////
// 跳跃
public class StateJump : PsFsmStateBase
{
    Pet PetOwner
    {
        get
        {
            return Owner as Pet;
        }
    }
    float Seconds = 1.0f;
    Vector3 TargetPos = Vector3.zero;

    float XSpeed = 0.0f;
    float ZSpeed = 0.0f;
    float YSpeed = 0.0f;
    float YAlpha = 0.0f;
    float EndTime = 0.0f;

    public StateJump()
    {
        StateName = @"StateJump";
        DefaultActionName = @"Idle1";
    }

    public override void OnBegin(MLEvent mlEvent)
    {
        base.OnBegin(mlEvent);

        // Event user data is read by index: 0 duration, 1 and 2 horizontal x and z speed, 3
        // vertical speed, 4 YAlpha, 5 landing position.
        Seconds = mlEvent.GetUserData<float>(0);
        XSpeed = mlEvent.GetUserData<float>(1);
        ZSpeed = mlEvent.GetUserData<float>(2);

        YSpeed = mlEvent.GetUserData<float>(3);
        YAlpha = mlEvent.GetUserData<float>(4);
        TargetPos = mlEvent.GetUserData<Vector3>(5);
        // Example: starting at time 10 with Seconds 0.5, the jump ends once Time.time passes 10.5.
        EndTime = Time.time + Seconds;

        PetOwner.MovementComp.SetHorizonSpeed(XSpeed, ZSpeed);
        PetOwner.MovementComp.SetHorizonAlpha(Vector2.zero);

        PetOwner.MovementComp.SetVerticalAlpha(YAlpha);
        PetOwner.MovementComp.SetVerticalSpeed(YSpeed);
        PetOwner.AnimationComp.PlayAnimation(DefaultActionName, true);
    }

    public override void Update()
    {
        base.Update();
        // As in StateHurt, the end event is sent on every Update after EndTime while this state
        // stays current.
        if(Time.time > EndTime )
        {
            MLEvent VEvent = new MLEvent((int)PetEvent.PET_EVENT_DEFAULT_END);
            GameEvent.DispatchEvent(Owner, VEvent);
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        PetOwner.MovementComp.SetHorizonAlpha(Vector2.zero);
        PetOwner.MovementComp.SetHorizonSpeed(Vector2.zero);
        // The pet is placed exactly at TargetPos on leaving, wherever the simulated arc reached.
        PetOwner.MovementComp.SetPosition(TargetPos);
    }

}

public class StateSkill : PsFsmStateBase
{
    Pet pet;
    float ActionEndTime = 0.0f;             // 播放动作至结束
    uint TargetPos;
    string ActionName = string.Empty;
    Vector3 VecTargetPos = Vector3.zero;
    Pet PetOwner
    {
        get
        {
            return Owner as Pet;
        }
    }

    public StateSkill()
    {
        StateName = @"StateSkill";
        DefaultActionName = @"PhyATK";
    }

    public override void OnBegin(MLEvent mlEvent)
    {
        base.OnBegin(mlEvent);
        // User data is read by index: 0 animation name, 1 target position, 2 target server
        // position; the length of that named animation sets the end time.
        ActionName = mlEvent.GetUserData<string>(0);
        VecTargetPos = mlEvent.GetUserData<Vector3>(1);
        TargetPos = mlEvent.GetUserData<uint>(2);
        ActionEndTime = Time.time + PetOwner.AnimationComp.GetDuration(ActionName);

        // 播放动画
        if (ActionName.Equals("Hurt") || ActionName.Equals("FallHurt"))
        {
            PetOwner.AnimationComp.PlayAnimation(ActionName, false);
        }
        else
        {
            PetOwner.AnimationComp.PlayAnimation(ActionName, true);
        }
    }

    public override void Update()
    {
        base.Update();

        // Like the other timed states, the end event goes to the owner on each Update after the
        // end time.
        if (Time.time > ActionEndTime)
        {
            MLEvent ml2Event = new MLEvent((int)PetEvent.PET_EVENT_DEFAULT_END);
            GameEvent.DispatchEvent(PetOwner, ml2Event);
        }
    }
}
