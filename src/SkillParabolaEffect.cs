/*
 * Moves a named effect from one resolved position to another along a gravity arc, driven by Update
 * each frame through the states IsNone, IsDelay, IsRuning and IsEnd. After the configured delay it
 * resolves both SkillPos anchors, spawns the effect and computes a flight time from the launch
 * speed H0 and gravity. Each later frame steps the height by kinematics and recomputes the
 * horizontal speed so the effect lands on Pos2 at that time even if Pos2 moves. On landing it
 * deletes the effect and can start a follow-up event. SkillPos turns an anchor description into a
 * world position once in Init, and again each frame when AutoChange is set.
 */
using UnityEngine;


public class SkillParabolaEffect : SkillEffectBase
{
    SkillParalodaEffectData Data = null;
    SkillPos Pos1 = null;
    SkillPos Pos2 = null;
    /// <summary>
    /// DelayEndTime and EndTime are absolute Time.time values. YSpeed is the current vertical
    /// velocity and XZSpeed the current horizontal speed, both in units per second.
    /// </summary>
    float DelayEndTime = 0.0f;
    float YSpeed = 0.0f;
    float XZSpeed = 0.0f;
    float EndTime = 0.0f;
    Effect EffectIns = null;

	/// <summary>
	/// Config errors do not throw: they log and set the state to IsEnd. The gravity check runs even
	/// after a missing position has been reported, and in that case Pos1 and Pos2 stay null.
	/// </summary>
	public SkillParabolaEffect(SkillParalodaEffectData data , SkillEvent skillEvent) : base(skillEvent)
    {
        Data = data;
        if(Data.Pos1 == null || Data.Pos2 == null)
        {
            Debuger.LogWarning("<SkillParabolaEffect Confige Error> Pos1 or Pos2 not exist! SkillID = " + skillEvent.SkillOwner.GetID());
            CurState = State.IsEnd;
        }
        else
        {
            Pos1 = new SkillPos(Data.Pos1, skillEvent);
            Pos2 = new SkillPos(Data.Pos2, skillEvent);
        }

        // Gravity must be positive because CalLifeTime divides by it and takes a square root over
        // it.
        if(Data.Grivaty <= 0.0f)
        {
            Debuger.LogWarning("<SkillParabolaEffect Confige Error> Grivaty <= 0!SkillID = " + skillEvent.SkillOwner.GetID());
            CurState = State.IsEnd;
        }

    }

    public override void Init()
    {

    }

    public override void Update()
    {
        if (IsEnd())
            return;
        switch (CurState)
        {
            case State.IsNone:
                {
                    // The delay is measured from the first Update, not from construction.
                    DelayEndTime = Time.time + Data.DelaySecomds;
                    CurState = State.IsDelay;
                }
                break;
            case State.IsDelay:
                {
                    if (Time.time > DelayEndTime)
                    {
                        CurState = State.IsRuning;

                        // H0 serves as the initial upward speed.
                        YSpeed = Data.H0;
                        // BeginEffect must run before CalLifeTime and the span below, because it
                        // calls Init on both positions. Until then they still hold Vector3.zero.
                        BeginEffect();
                        float tmpLifeTime = CalLifeTime();
                        EndTime = Time.time + tmpLifeTime;

                        Vector3 tmpSpan = Pos2.Position - Pos1.Position;
                        tmpSpan.y = 0;
                        // The initial horizontal speed spreads the flat distance over the whole
                        // flight. For example, a flat span of (3, 0, 4) and a life of 1.3 s gives
                        // 5 / 1.3, about 3.85 units per second.
                        XZSpeed = tmpSpan.magnitude / tmpLifeTime;
                    }
                }
                break;
            case State.IsRuning:
                {
                    if (Time.time > EndTime)
                    {
                        CurState = State.IsEnd;

                        EndEffect();
                        // -1 means no follow-up. Any other value starts the event at that index on
                        // the owning skill once the projectile lands.
                        if(Data.EndEventIndex != -1)
                        {
                            EventOwner.SkillOwner.BeginEvent(EventOwner, Data.EndEventIndex);
                        }
                    }
                    else
                    {
                        UpdateEffect();
                    }
                }
                break;
        }

    }

    protected override void BeginEffect()
    {
        //判断是否符合抛物线要求
        Pos1.Init();
        Pos2.Init();

        // Requiring Pos1 to be strictly higher keeps the drop in CalLifeTime positive, since the
        // apex is never below Pos1.
        if (Pos1.Position.y <= Pos2.Position.y)
        {
            Debuger.LogWarning("<SkillParabolaEffect Confige Error> Pos1 is not higher than Pos2, which is not allowed! SkillID = " + EventOwner.SkillOwner.GetID());
            CurState = State.IsEnd;
            return;
        }

        // The effect named by Data.Name starts at Pos1 pointed straight at Pos2, and UpdateEffect
        // then steps along this facing.
        EffectIns = GameApp.GetEffectManager().CreateEffect(Data.Name);
        //出生的时候就确定方向
        EffectIns.SetPosition(Pos1.Position);
        EffectIns.SetDir((Pos2.Position - Pos1.Position).normalized);
        EffectIns.SetScale(Data.Scale);
        
    }

    protected override void EndEffect()
    {
        if (EffectIns != null)
            GameApp.GetEffectManager().DeleteEffect(EffectIns, false);
    }

    protected override void UpdateEffect()
    {

        // Positions refresh only when their data sets AutoChange, which lets Pos2 follow a moving
        // target.
        Pos1.Update();
        Pos2.Update();

        float detaTime = Time.deltaTime;

        // The vertical step uses constant-acceleration kinematics, v·dt − ½·g·dt². With v = 5, g =
        // 10 and dt = 0.02, the effect rises 0.098 this frame.
        float tmpY = YSpeed * detaTime + 0.5f * (-Data.Grivaty) * detaTime * detaTime;
        float tmpXZ = XZSpeed * detaTime;
        // Horizontal motion follows the current facing flattened onto the XZ plane, so the height
        // part of the aim never changes the horizontal speed.
        Vector3 tmpDir = EffectIns.GetDir();
        tmpDir.y = 0;
        tmpDir.Normalize();
        Vector3 tmpPos =EffectIns.GetPosition();
        tmpPos += tmpXZ * tmpDir;
        tmpPos.y += tmpY;

        EffectIns.SetPosition(tmpPos);

        // The facing is re-aimed at Pos2 every frame, and that is what steers the next horizontal
        // step toward a moving target.
        Vector3 tmpDir2 = Pos2.Position - EffectIns.GetPosition();
        tmpDir2.Normalize();
        EffectIns.SetDir(tmpDir2);
        
        // Vertical velocity is never recomputed from the targets, so the height profile of the arc
        // is fixed at launch and only the horizontal speed adapts.
        YSpeed += (-Data.Grivaty) * detaTime;

        Vector3 tmpSpan = Pos2.Position - EffectIns.GetPosition();
        tmpSpan.y = 0;
        // Horizontal speed becomes the remaining flat distance over the remaining time, so the
        // effect still arrives at EndTime. For example, 2 units left with 0.5 s to go gives 4
        // units per second.
        XZSpeed = tmpSpan.magnitude / (EndTime - Time.time);
    }

    /// <summary>
    /// Flight time is the rise to the apex plus the fall to Pos2. h1 = H0/g is the rise time, h2 =
    /// ½·g·h1² the rise height, h3 the apex height, h4 the drop from apex to Pos2, and t2 =
    /// √(2·h4/g) the fall time. Example: H0 5, g 10, Pos1.y 2 and Pos2.y 0 give h1 0.5, h2 1.25, h3
    /// 3.25, h4 3.25 and t2 ≈ 0.806, about 1.31 s in total.
    /// </summary>
    float CalLifeTime()
    {
        float h1 = Data.H0 / Data.Grivaty;
        float h2 = 0.5f * Data.Grivaty * h1 * h1;
        float h3 = Pos1.Position.y + h2;
        float h4 = h3 - Pos2.Position.y;
        float t2 = Mathf.Sqrt(h4 * 2.0f / Data.Grivaty);

        return t2 + h1;
    }

    /// <summary>
    /// Before the effect exists, or after Break clears it, position and direction fall back to the
    /// caster pet. SkillPos reads these values for "preEffect" anchors.
    /// </summary>
    public override Vector3 GetPosition()
    {
        if (EffectIns != null)
            return EffectIns.GetPosition();
        return EventOwner.SkillOwner.PetOwner.GetPosition();
    }

    public override Vector3 GetDirection()
    {
        if (EffectIns != null)
            return EffectIns.GetDir();
        return EventOwner.SkillOwner.PetOwner.GetFaceDir();
    }

    /// <summary>
    /// Break does not start the EndEventIndex follow-up, and it passes true to DeleteEffect where a
    /// normal finish passes false.
    /// </summary>
    public override void Break()
    {
        if (IsEnd())
            return;
        CurState = State.IsEnd;
        if (EffectIns != null)
        {
            GameApp.GetEffectManager().DeleteEffect(EffectIns,true);
            EffectIns = null;
        }
    }
}

/// <summary>
/// Resolves one anchor, named by Data.Value and Data.Node, into a world position plus an offset
/// rotated into a facing direction. When the anchor cannot be found, Position keeps its last value,
/// which is Vector3.zero at first.
/// </summary>
public class SkillPos
{
    //位置的具体定义
    public Vector3 Position = Vector3.zero;
    SkillPosData Data = null;
    SkillEvent EventOwner = null;

	public SkillPos(SkillPosData data , SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;
    }

    //固定位置最关键的不会发生变化的要素应该在这里算好了,以后每帧调用的时候只做微调
    public void Init()
    {
        // Init runs once at launch from the effect. A missing owner leaves Position unchanged.
        if(EventOwner == null)
        {
            Debuger.LogWarning("EventOwner == null in skillpos");
            return;
        }
        switch(Data.Value)
        {
            case "preEvent":
                {
                    if(EventOwner.PreEvent != null && EventOwner.PreEvent.Pos != null)
                    {
                        
                        // The offset is turned by the previous event's direction, or by world
                        // forward when that event has none.
                        Position = EventOwner.PreEvent.Pos.Position;
                        Vector3 tmpDir = Vector3.forward;
                        if (EventOwner.PreEvent.Dir != null)
                        {
                            tmpDir = EventOwner.PreEvent.Dir.Direction;
                        }
                        Position += DirOffset(tmpDir, Data.Offset);
                    }
                    else
                    {
                        Debuger.LogWarning("<SkillPos Config Error> PreEvent or PreEvent.Pos not exist! Skill.ID = " + EventOwner.SkillOwner.GetID());
                    }
                }
                break;
            case "self":
                {
                    // "center" picks the caster's own side's center and "othercenter" the opposite
                    // side's, both chosen by whether the caster IsSelf. Any other node name is
                    // looked up as a dummy node on the caster.
                    if (Data.Node == "center")
                    {
                        Transform tmpTransform = null;
                        if (EventOwner.SkillOwner.PetOwner.IsSelf())
                        {
                            tmpTransform = GameApp.GetScenesManager().GetSelfCenter();
                        }
                        else
                        {
                            tmpTransform = GameApp.GetScenesManager().GetOtherCenter();
                        }
                        if(tmpTransform != null)
                        {
                            Position = tmpTransform.position;
                            Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(),Data.Offset);
                        }
                    }
                    else if (Data.Node == "othercenter")
                    {
                        Transform tmpTransform = null;
                        if (EventOwner.SkillOwner.PetOwner.IsSelf())
                        {
                            tmpTransform = GameApp.GetScenesManager().GetOtherCenter();
                        }
                        else
                        {
                            tmpTransform = GameApp.GetScenesManager().GetSelfCenter();
                        }
                        if (tmpTransform != null)
                        {
                            Position = tmpTransform.position;
                            Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(), Data.Offset);
                        }
                    }
                    else
                    {
                        Transform tmpTransform = EventOwner.SkillOwner.PetOwner.GetDummyNode(Data.Node);
                        if (tmpTransform != null)
                        {
                            Position = tmpTransform.position;
                            Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(), Data.Offset);
                        }
                    }
                }
                break;
            case "target":
                {
                    // For a target, "center" means the side opposite the caster. Otherwise
                    // TargetPos 0 means no target was given. For any other value, the pet at that
                    // position supplies the node, and its own facing rotates the offset.
                    if (Data.Node == "center")
                    {
                        Transform tmpTransform = null;
                        if (EventOwner.SkillOwner.PetOwner.IsSelf())
                        {
                            tmpTransform = GameApp.GetScenesManager().GetOtherCenter();
                        }
                        else
                        {
                            tmpTransform = GameApp.GetScenesManager().GetSelfCenter();
                        }
                        if (tmpTransform != null)
                        {
                            Position = tmpTransform.position;
                            Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(), Data.Offset);
                        }

                    }
                    else
                    {
                        if (EventOwner.TargetPos == 0)
                        {
                            Debuger.LogWarning("<SkillPos Config Error> Target = none, But Pos.Value = Target!");
                        }
                        else
                        {
                            Pet tmpPet = GameApp.GetReplayManager().GetPetByPosition((uint)EventOwner.TargetPos);
                            if (tmpPet != null)
                            {
                                Transform tmpTransform = tmpPet.GetDummyNode(Data.Node);
                                if (tmpTransform != null)
                                {
                                    Position = tmpTransform.position;
                                    Position += DirOffset(tmpPet.GetFaceDir(), Data.Offset);
                                }
                            }
                            else
                            {
                                Debuger.LogWarning("<Get skill target failed!> TargetID not exist!");
                            }
                        }
                    }
                }
                break;
            case "preEffect":
                {
                    if (EventOwner.PreEvent.Effect != null)
                    {
                        Position = EventOwner.PreEvent.Effect.GetPosition();
                        Position += DirOffset(EventOwner.PreEvent.Effect.GetDirection(), Data.Offset);
                    }
                }
                break;
            case "event":
                {
                    Position = EventOwner.Pos.Position ;
                    // "event" and "center" pass a zero direction instead of a facing.
                    Position += DirOffset(Vector3.zero, Data.Offset);
                }
                    break;
            case "center":
                {
                    Position = GameApp.GetScenesManager().GetCenter().position;
                    Position += DirOffset(Vector3.zero, Data.Offset);
                }
                break;
            case "ground":
                {
                    // Any vertical part of the offset is discarded, because y is set to 0 after
                    // the offset is added.
                    Position = EventOwner.SkillOwner.PetOwner.GetPosition();
                    Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(),Data.Offset);
                    Position.y = 0; //特意设置到地上
                }
                break;
            case "p2pPos":
                {
                    if(EventOwner.P2PPos == null)
                    {
                        Debuger.LogWarning("<SkillPos Confie Error> P2PPos not exist, but be referenced! skill.id = " + EventOwner.SkillOwner.GetID());
                    }
                    else
                    {
                        Position = EventOwner.P2PPos.Position;
                        Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(), Data.Offset);
                    }
                }
                break;
            case "circlePos":
                {
                    if (EventOwner.CirclePos == null)
                    {
                        Debuger.LogWarning("<SkillPos Confie Error> circlePos not exist, but be referenced! skill.id = " + EventOwner.SkillOwner.GetID());
                    }
                    else
                    {
                        Position = EventOwner.CirclePos.Position;
                        Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(), Data.Offset);
                    }
                }
                break;
            // Unknown values leave Position unchanged.
            default:
                break;
        }
    }

    public void Update()
    {
        // Without AutoChange the position stays as Init set it. Anchors stop following once the
        // event or position they track reports IsEnd, and "event" is never refreshed here.
        if (Data.AutoChange)
        {
            switch (Data.Value)
            {
                case "preEvent":
                    {
                        if (EventOwner.PreEvent != null && EventOwner.PreEvent.Pos != null && EventOwner.PreEvent.IsEnd == false)
                        {
                            Position = EventOwner.PreEvent.Pos.Position;
                            Vector3 tmpDir = Vector3.forward;
                            if (EventOwner.PreEvent.Dir != null)
                            {
                                tmpDir = EventOwner.PreEvent.Dir.Direction;
                            }
                            Position += DirOffset(tmpDir, Data.Offset);
                            
                        }
                    }
                    break;
                case "self":
                    {
                        // Only the node named "center" is skipped here, because the side centers
                        // are taken as fixed.
                        if (Data.Node != "center")
                        {
                            if(EventOwner.SkillOwner.PetOwner == null)
                            {
                                Debuger.LogWarning("EventOwner.SkillOwner.PetOwner == null");
                            }
                            Transform tmpTransform = EventOwner.SkillOwner.PetOwner.GetDummyNode(Data.Node);
                            if (tmpTransform != null)
                            {
                                Position = tmpTransform.position;
                                Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(), Data.Offset);
                            }
                        }
                    }
                    break;
                case "target":
                    {
                        if (Data.Node != "center")
                        {
                            if (EventOwner.TargetPos != 0)
                            {
                                Pet tmpPet =  GameApp.GetReplayManager().GetPetByPosition((uint)EventOwner.TargetPos);
                                if (tmpPet != null)
                                {
                                    Transform tmpTransform = tmpPet.GetDummyNode(Data.Node);
                                    if (tmpTransform != null)
                                    {
                                        Position = tmpTransform.position;
                                        Position += DirOffset(tmpPet.GetFaceDir(), Data.Offset);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case "center":
                    {
                        Position = GameApp.GetScenesManager().GetCenter().position;
                        Position += DirOffset(Vector3.zero, Data.Offset);
                    }
                    break;
                case "preEffect":
                    {
                        if (EventOwner.PreEvent.Effect != null && !EventOwner.PreEvent.Effect.IsEnd())
                        {
                            Position = EventOwner.PreEvent.Effect.GetPosition();
                            Position += DirOffset(EventOwner.PreEvent.Effect.GetDirection(), Data.Offset);
                        }
                    }
                    break;
                case "ground":
                    {
                        Position = EventOwner.SkillOwner.PetOwner.GetPosition();
                        Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(),Data.Offset);
                        Position.y = 0; //特意设置到地上
                    }
                    break;
                case "p2pPos":
                    {
                        if(EventOwner.P2PPos != null && EventOwner.P2PPos.IsEnd == false)
                        {
                            Position = EventOwner.P2PPos.Position;
                            Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(), Data.Offset);
                        }
                    }
                    break;
                case "circlePos":
                    {
                        if (EventOwner.CirclePos != null && EventOwner.CirclePos.IsEnd == false)
                        {
                            Position = EventOwner.CirclePos.Position;
                            Position += DirOffset(EventOwner.SkillOwner.PetOwner.GetFaceDir(), Data.Offset);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Each nonzero RandomOffset axis adds a fresh value between −r and r on every call, so
    /// AutoChange anchors jitter from frame to frame. The offset is written in a frame where +Z is
    /// forward and is rotated so +Z points along dir. For example, offset (0, 0, 1) with dir (1, 0,
    /// 0) becomes (1, 0, 0).
    /// </summary>
    Vector3 DirOffset(Vector3 dir, Vector3 offset)
    {
        Vector3 tmpOffset = offset;

        //随机偏移:
        if (Data.RandomOffset.x != 0)
        {
            tmpOffset.x += Random.Range(-Data.RandomOffset.x, Data.RandomOffset.x);
        }
        if (Data.RandomOffset.y != 0)
        {
            tmpOffset.y += Random.Range(-Data.RandomOffset.y, Data.RandomOffset.y);
        }
        if (Data.RandomOffset.z != 0)
        {
            tmpOffset.z += Random.Range(-Data.RandomOffset.z, Data.RandomOffset.z);
        }

        //最后转到朝向上去:
        Quaternion tmpQua = Quaternion.FromToRotation(Vector3.forward, dir);
        return tmpQua * tmpOffset;
    }
}
