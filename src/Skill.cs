/*
 * Plays a configured skill as a chain of events. The Skill constructor looks up the skill's data
 * by id and starts event 0. BeginEvent creates one SkillEvent for each resolved target position
 * and queues it, and Skill.Update moves queued events into the live list before updating each one.
 * Each SkillEvent builds its optional parts (position, direction, action, move, influence, effect,
 * sub-events, cameras) from its data in a fixed order and ticks them every update. It ends once
 * its action, move, effect and sub-events all report an end, and Break passes down the same tree.
 * The data classes read XML attributes through CommonFunc.XmlGetValue, with a default for each
 * missing attribute.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Configuration for a parabola effect, read from XML: the scalar attributes plus optional pos1 and
/// pos2 child elements. SkillEvent.Init hands it to SkillParabolaEffect.
/// </summary>
public class SkillParalodaEffectData : SkillDataBase
{
    public string Name = string.Empty;
    public float H0;
    /// <summary>
    /// Init overwrites this with the "g" attribute, whose fallback is 0, so the 25 only survives
    /// when Init returns early on a null element.
    /// </summary>
    public float Grivaty = 25f;
    /// <summary>
    /// -1 both here and as the XML fallback when "endEventIndex" is absent.
    /// </summary>
    public int EndEventIndex = -1;
    public float DelaySecomds;
    public float Scale = 1f;
    public string SelfAdaptingOfScale = "none";

    public SkillPosData Pos1;
    public SkillPosData Pos2;

    public SkillParalodaEffectData()
    {
        
    }

    public override void Init(System.Xml.XmlElement xmlElem)
    {
        // A null element leaves every field at its initializer value.
        if (xmlElem == null)
        {
            return;
        }

        Name = CommonFunc.XmlGetValue<string>(xmlElem, "name", string.Empty);
        H0 = CommonFunc.XmlGetValue<float>(xmlElem, "h0", 0f);
        Grivaty = CommonFunc.XmlGetValue<float>(xmlElem, "g", 0f);
        EndEventIndex = CommonFunc.XmlGetValue<int>(xmlElem, "endEventIndex", -1);
        DelaySecomds = CommonFunc.XmlGetValue<float>(xmlElem, "delaySeconds", 0f);
        Scale = CommonFunc.XmlGetValue<float>(xmlElem, "scale", 1f);
        SelfAdaptingOfScale = CommonFunc.XmlGetValue<string>(xmlElem, "selfadaptingOfScale", "none");

        // Non-element children such as text or XML comments are skipped before the name switch.
        foreach (XmlNode childnode in xmlElem)
        {
            if (!(childnode is XmlElement))
            {
                continue;
            }

            switch (childnode.Name)
            {
                case "pos1":
                    {
                        // Only the first pos1 child is parsed; later pos1 elements are ignored
                        // because Pos1 is already set.
                        if (Pos1 == null)
                        {
                            Pos1 = new SkillPosData();
                            Pos1.Init(childnode as XmlElement);
                        }
                    }
                    break;
                case "pos2":
                    {
                        if (Pos2 == null)
                        {
                            Pos2 = new SkillPosData();
                            Pos2.Init(childnode as XmlElement);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}

/// <summary>
/// Configuration of one position source: the kind of position (Value), an index, a node name, fixed
/// and random offsets, and whether it follows changes.
/// </summary>
public class SkillPosData : SkillDataBase
{
    public string Value = string.Empty;             //pos值类型
    public int PosIndex = 0;
    public string Node = string.Empty;
    public bool AutoChange = false;
    public Vector3 Offset = Vector3.zero;
    public Vector3 RandomOffset = Vector3.zero;

    public SkillPosData()
    {
    }

    public override void Init(System.Xml.XmlElement xmlElem)
    {
        if (xmlElem == null)
        {
            return;
        }

        // The XML fallback is "self", while the field initializer is empty, so a null element
        // leaves Value empty rather than "self".
        Value = CommonFunc.XmlGetValue<string>(xmlElem, "value", "self");
        PosIndex = CommonFunc.XmlGetValue<int>(xmlElem, "posIndex", 0);
        Node = CommonFunc.XmlGetValue<string>(xmlElem, "node", string.Empty);
        // Both offsets are read as Vector3 values from the "offset" and "random" attributes.
        Offset = CommonFunc.XmlGetVector3Value(xmlElem, "offset");
        RandomOffset = CommonFunc.XmlGetVector3Value(xmlElem, "random");
        AutoChange = CommonFunc.XmlGetValue<bool>(xmlElem, "autoChange", false);
    }
}

/// <summary>
/// Configuration of one sub-event: id, start delay, repeat count and the interval between repeats.
/// </summary>
public class SkillSubEventData : SkillDataBase
{
    public int ID;
    public float Seconds;
    public float IntervalSeconds;
    public int Num = 1;

    public SkillSubEventData()
    {
    }

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
        {
            return;
        }

        ID = CommonFunc.XmlGetValue<int>(xmlElem, "id", 0);
        // Seconds comes from the "delaySeconds" attribute.
        Seconds = CommonFunc.XmlGetValue<float>(xmlElem, "delaySeconds", 0f);
        // Num falls back to 1, so an element without "num" still describes one occurrence.
        Num = CommonFunc.XmlGetValue<int>(xmlElem, "num", 1);
        IntervalSeconds = CommonFunc.XmlGetValue<float>(xmlElem, "intervalSeconds", 0f);
    }
}

/// <summary>
/// Holds the target kind that Skill.BeginEvent switches on; the XML fallback is "none".
/// </summary>
public class SkillTargetData : SkillDataBase
{
    public string Value = string.Empty;

    public SkillTargetData()
    {
    }

    public override void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
        {
            return;
        }

        Value = CommonFunc.XmlGetValue<string>(xmlElem, "value", "none");
    }
}

/// <summary>
/// Runtime instance of one skill cast by PetOwner. It owns the events created for it and is ticked
/// from outside through Update until IsEnd reports true.
/// </summary>
public class Skill
{
    /// <summary>
    /// Stays -1 only until the constructor assigns the id.
    /// </summary>
    private int ID = -1;
    public Pet PetOwner;
    public ReplayActionInfoBase TargetData;
    private SkillData Data;
    /// <summary>
    /// Live events that Update ticks every frame.
    /// </summary>
    private List<SkillEvent> LstSkillEvent = new List<SkillEvent>();
    /// <summary>
    /// Events created by BeginEvent that have not yet been moved into LstSkillEvent. Queuing them
    /// keeps the foreach in Update from seeing its list change, which would throw
    /// InvalidOperationException.
    /// </summary>
    private List<SkillEvent> LstAddedEvent = new List<SkillEvent>();

    public Skill(int id, Pet pet, ReplayActionInfoBase targetData)
    {
        ID = id;
        PetOwner = pet;
        TargetData = targetData;

        // When no data exists for the id, no event is started, both lists stay empty and IsEnd
        // returns true on the first check.
        Data = GameApp.GetSkillManager().GetSkillData(id);
        if (Data == null)
        {
            return;
        }

        // The chain always starts at event index 0 with no previous event.
        BeginEvent(null, 0);
    }

    public void Update()
    {
        // Pending events are flushed first, so an event started during the previous frame is
        // updated for the first time on this frame.
        foreach (SkillEvent ev in LstAddedEvent)
        {
            LstSkillEvent.Add(ev);
        }
        LstAddedEvent.Clear();

        foreach (SkillEvent ev in LstSkillEvent)
        {
            ev.Update();
        }
    }

    /// <summary>
    /// Creates the events for one configured event index and queues them in LstAddedEvent. preEvent
    /// is passed to each new event so that its direction, target and effect can be reused.
    /// </summary>
    public void BeginEvent(SkillEvent preEvent, int eventIndex)
    {
        SkillEventData curEventData = Data.GetEventData(eventIndex);
        // An index with no event data ends the chain quietly without adding anything.
        if (curEventData == null)
        {
            return;                
        }

        // Without a target element, the event gets TargetPos 0, which the parts read as "no
        // target".
        if (curEventData.Target == null)    //兼容：无target的SkillEvent
        {
            SkillEvent evt = new SkillEvent(this, curEventData, 0);
            evt.Init(preEvent);
            LstAddedEvent.Add(evt);
        }
        else
        {
            switch (curEventData.Target.Value)
            {
                case "none":
                    {
                        SkillEvent evt = new SkillEvent(this, curEventData, 0);
                        evt.Init(preEvent);
                        LstAddedEvent.Add(evt);
                    }
                    break;
                case "self":
                    {
                        // "self" targets the owner's own server position.
                        SkillEvent evt = new SkillEvent(this, curEventData, (uint)PetOwner.ServerPetPos);
                        evt.Init(preEvent);
                        LstAddedEvent.Add(evt);
                    }
                    break;
                case "server":
                    {
                        // "server" creates one event for each target position in the replay data;
                        // an empty list adds no event.
                        List<uint> lstTargetPos = TargetData.GetTargetPosList();
                        for (int i = 0; i < lstTargetPos.Count; ++i )
                        {
                            SkillEvent evt = new SkillEvent(this, curEventData, lstTargetPos[i]);
                            evt.Init(preEvent);
                            LstAddedEvent.Add(evt);
                        }
                    }
                    break;
                case "preEvent":
                    {
                        // "preEvent" inherits the previous event's target position, or 0 when
                        // there is no previous event.
                        uint preEventTargetPos = 0;
                        if (preEvent != null)
                        {
                            preEventTargetPos = preEvent.TargetPos;
                        }
                        else
                        {
                            preEventTargetPos = 0;
                        }

                        SkillEvent evt = new SkillEvent(this, curEventData, preEventTargetPos);
                        evt.Init(preEvent);
                        LstAddedEvent.Add(evt);
                    }
                    break;
                //Super技能慢动作冲突处理
                case "Super":
                    {
                        // A pending speed-up time scale greater than 0 is applied once: it becomes
                        // Time.timeScale, is stored as "BaseTimeScale" in PlayerPrefs, and is
                        // reset to 0 so later Super events skip this block.
                        if (GameApp.GetReplayManager().BeginSpeedupSuperSkillTimescale > 0)
                        {    
                            Time.timeScale = GameApp.GetReplayManager().BeginSpeedupSuperSkillTimescale;
                            PlayerPrefs.SetFloat("BaseTimeScale", GameApp.GetReplayManager().BeginSpeedupSuperSkillTimescale);
                            GameApp.GetReplayManager().BeginSpeedupSuperSkillTimescale = 0;

                            //关闭摄像机的动态速度控制
                            GameApp.GetReplayManager().cameraMoveComp.bSuperSkillSpeedup = false;
                        }
                        // While the battle window is open, its speed sprite overrides the time
                        // scale: x1, x2 and x3 give 2, 3 and 4. Any other sprite name keeps the
                        // scale set above.
                        BattleWnd wnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
                        if (wnd.IsOpen() == true)
                        {
                            if (wnd.SpeedupSprite.name.Equals("x1"))
                            {
                                Time.timeScale = 2;
                            }
                            else if (wnd.SpeedupSprite.name.Equals("x2"))
                            {
                                Time.timeScale = 3;
                            }
                            else if (wnd.SpeedupSprite.name.Equals("x3"))
                            {
                                Time.timeScale = 4;
                            }
                        }

                        List<uint> lstTargetPos = TargetData.GetTargetPosList();
                        ReplayInActionInfo SkillActionData = TargetData as ReplayInActionInfo;
                        float influenceDelaySeconds = 0f;
                        // The first target starts with no extra delay. Each later target i adds
                        // the influence time of affectTargetList[i] to a running total, so entry 0
                        // is never added. For three targets whose entries 1 and 2 give 0.5 and 0.8
                        // seconds, the delays are 0, 0.5 and 1.3.
                        for (int i = 0; i < lstTargetPos.Count; ++i)
                        {
                            SkillEvent evt = new SkillEvent(this, curEventData, lstTargetPos[i]);
                            if (i == 0)
                            {
                                evt.Init(preEvent);
                            }
                            else
                            {
                                influenceDelaySeconds = influenceDelaySeconds + CommonFunc.ComputeTotalInfluenceTimeInAction(SkillActionData.affectTargetList[i]);

                                evt.Init(preEvent, influenceDelaySeconds);
                            }
                            
                            LstAddedEvent.Add(evt);
                        }
                    }
                    break;
                // "perInfluence" and unknown values create no event here.
                case "perInfluence":
                    break;
                default:
                    break;
            }
        }
    }

    public int GetID()
    {
        return ID;
    }

    /// <summary>
    /// Pending events count as unfinished, so a skill is not over while anything is queued.
    /// </summary>
    public bool IsEnd()
    {
        if (LstAddedEvent.Count != 0)
        {
            return false;
        }

        foreach (SkillEvent ev in LstSkillEvent)
        {
            if (!ev.IsEnd)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Breaks every unfinished event, both live and still queued.
    /// </summary>
    public void Break()
    {
        foreach (SkillEvent ev in LstSkillEvent)
        {
            if (!ev.IsEnd)
            {
                ev.Break();
            }
        }

        foreach (SkillEvent ev in LstAddedEvent)
        {
            if (!ev.IsEnd)
            {
                ev.Break();
            }
        }
    }
}

/// <summary>
/// Fires a named animation action on a pet through MLEvent 103 and reports its end after the
/// configured ActionDuration.
/// </summary>
public class SkillAction
{
    private SkillActionData Data;
    private SkillEvent EventOwner;
    private float EndTime;
    private bool isEnd = false;
    Vector3 VecTargetPos = Vector3.zero;
    public SkillAction(SkillActionData data, SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;   
        // The end time is fixed at construction, so the duration counts from creation rather than
        // from Init.
        EndTime = Time.time + Data.ActionDuration;
    }

    public bool IsEnd
    {
        get { return isEnd; }
    }

    public void Init()
    {
        // VecTargetPos stays at zero when no pet stands at the event's target position.
        Pet targetPet = GameApp.GetReplayManager().GetPetByPosition(EventOwner.TargetPos);
        if (targetPet != null)
        {
            VecTargetPos = targetPet.GetPosition();
        }

        // The event carries three values, pushed in this order: action name, target world position
        // and target position index.
        MLEvent evt = new MLEvent(103);
        evt.PushUserData(Data.Name);
        evt.PushUserData(VecTargetPos);
        evt.PushUserData(EventOwner.TargetPos);
        // With a "server" target, the event goes to the target pet; in all other cases it goes to
        // the skill owner's pet.
        if (EventOwner.Data.Target != null && EventOwner.Data.Target.Value == "server")
        {
            GameEvent.DispatchEvent(targetPet, evt);   
        }
        else
        {
            GameEvent.DispatchEvent(EventOwner.SkillOwner.PetOwner, evt);   
        }          
    }

    public void Update()
    {
        if (isEnd)
        {
            return;
        }

        // The comparison is strict, so the action ends on the first update after EndTime.
        if (Time.time > EndTime)
        {
            isEnd = true;  
        }
    }

    public void Break()
    {
        isEnd = true;
    }
}

/// <summary>
/// Switches the camera manager into a configured camera mode and ends when the manager reports that
/// the special camera is finished.
/// </summary>
public class SkillCamera
{
    private SkillCameraData Data;
    private SkillEvent EventOwner;
    private bool isEnd = false;
    
    public SkillCamera(SkillCameraData data, SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent; 
    }

    public bool IsEnd
    {
        get { return isEnd; }
    }

    public void Init()
    {
        eCAMERAMode cameraMode = eCAMERAMode.NORMAL_CAMERA;
        // Maps the configured string to a camera mode; unknown strings fall back to the normal
        // camera.
        switch (Data.Value)
        {
            case "normal":
                cameraMode = eCAMERAMode.NORMAL_CAMERA;
                break;

            case "custom":
                cameraMode = eCAMERAMode.CUSTOM_CAMERA;
                break;

            case "follow":
                cameraMode = eCAMERAMode.FOLLOW_CAMERA;
                break;
            case "rotate":
                cameraMode = eCAMERAMode.ROTATE_CAMERA;               
                break;
            case "reset":
                cameraMode = eCAMERAMode.RESET_CAMERA;
                break;
            default:
                cameraMode = eCAMERAMode.NORMAL_CAMERA;
                break;
        }

        // Only the integer 1 counts as true for transition and rotation.
        bool transbool = Data.transition == 1 ? true : false;
        bool rotationbool = Data.rotation == 1 ? true : false;
        // TargetPos 0 means the event has no target, so the camera is aimed at the owner's object
        // instance.
        if (EventOwner.TargetPos == 0) 
        {
            GameApp.GetCameraManager().SetCameraVars(cameraMode, Data.id, Data.t, transbool, Data.Offset, EventOwner.SkillOwner.PetOwner.m_ObjInstance,Data.speed, rotationbool);  
        }
        else //给target设置镜头
        {
            // A missing pet at a nonzero TargetPos falls back to the skill owner.
            Pet targetpet = GameApp.GetReplayManager().GetPetByPosition(EventOwner.TargetPos);
            if (targetpet == null)
            {
                targetpet = EventOwner.SkillOwner.PetOwner;
            }
            GameApp.GetCameraManager().SetCameraVars(cameraMode, Data.id, Data.t, transbool, Data.Offset, targetpet.m_ObjInstance, Data.speed, rotationbool);  

        }
    }

    public void Update()
    {
        if (isEnd)
        {
            return;
        }

        // The end is decided by the camera manager, not by a timer kept here.
        if (GameApp.GetCameraManager().IsSpecialCameraEnd())
        {
            isEnd = true;
        }
    }

    public void Break()
    {
        isEnd = true;
    }
}

/// <summary>
/// Moves a point around a circle of Radius centred on a SkillPos, in the plane perpendicular to a
/// SkillDir. The angle advances by AngleV0 degrees per second until LifeSeconds have passed.
/// </summary>
public class SkillCirclePos
{
    private SkillCirclePosData Data;
    private SkillEvent EventOwner;
    private SkillPos Pos;
    private SkillDir Dir;
    private float Angle;
    private float EndTime;
    public bool IsEnd = false;
    public Vector3 Position = Vector3.zero;

    public SkillCirclePos(SkillCirclePosData data, SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;

        // Without both Pos and Dir, the instance is marked ended at once, and Init and Update
        // return immediately.
        if (Data.Pos == null || Data.Dir == null)
        {
            Debuger.LogWarning("<SkillCirclePos Config Error> Pos or Dir not exist! Skill.ID = "
                              + EventOwner.SkillOwner.GetID());
            IsEnd = true;
            return;
        }

        Pos = new SkillPos(Data.Pos, skillEvent); 
        Dir = new SkillDir(Data.Dir, skillEvent);
    }

    public void Init()
    {
        if (IsEnd)
        {
            return;
        }

        Pos.Init();
        Dir.Init();
        // The start angle is AngleOffset. CalPos already adds one frame of AngleV0 on this first
        // call.
        Angle = Data.AngleOffset;
        CalPos();

        // The lifetime counts from Init, not from construction.
        EndTime = Time.time + Data.LifeSeconds;
    }

    public void Update()
    {
        if (IsEnd)
        {
            return;
        }

        // The update on which the time runs out still refreshes Pos, Dir and Position; only later
        // updates stop.
        if (Time.time > EndTime)
        {
            IsEnd = true;
        }

        Pos.Update();
        Dir.Update();
        CalPos();

    }

    /// <summary>
    /// Example: with Radius 2 and Angle 90, x is 0 and z is 2. The local vector (0, 2, 0) is then
    /// turned from forward onto Dir, so with Dir = forward the point sits 2 units up from the
    /// centre.
    /// </summary>
    private void CalPos()
    {
        Angle += Time.deltaTime * Data.AngleV0;
        float x = Data.Radius * Mathf.Cos(Angle * Mathf.Deg2Rad);
        float z = Data.Radius * Mathf.Sin(Angle * Mathf.Deg2Rad);

        Vector3 dir = Dir.Direction;
        Vector3 relPos = PosOffset(dir, new Vector3(x, z, 0));
        Position = Pos.Position + relPos;
    }

    private Vector3 PosOffset(Vector3 dir, Vector3 pos)
    { 
        // FromToRotation maps forward (the z axis) onto dir, so the local XY plane becomes the
        // plane perpendicular to dir.
        Quaternion rot = Quaternion.FromToRotation(Vector3.forward, dir);
        return rot * pos;
    }
}

/// <summary>
/// Computes a direction vector from the configured Value. Optional Pos1 and Pos2 serve the
/// "twoPoint" mode, and Data.Offset is applied as a rotation on top.
/// </summary>
public class SkillDir
{
    private SkillDirData Data;
    private SkillEvent EventOwner;
    private SkillPos Pos1;
    private SkillPos Pos2;

    /// <summary>
    /// Forward is the result whenever the chosen mode leaves Direction unchanged.
    /// </summary>
    public Vector3 Direction = new Vector3(0, 0, 1);

    public SkillDir(SkillDirData data, SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;

        if (Data.Pos1 != null)
        {
            Pos1 = new SkillPos(Data.Pos1, skillEvent);
        }

        if (Data.Pos2 != null)
        {
            Pos2 = new SkillPos(Data.Pos2, skillEvent);
        }
    }

    /// <summary>
    /// Pos1 and Pos2 are initialized before the switch so that "twoPoint" reads their current
    /// positions.
    /// </summary>
    public void Init()
    {
        if (Data.Pos1 != null)
        {
            Pos1.Init();
        }

        if (Data.Pos2 != null)
        {
            Pos2.Init();
        }

        switch (Data.Value)
        {
            // "preEvent" copies the previous event's direction, or forward when there is no
            // previous event or it has no SkillDir.
            case "preEvent":
                if (EventOwner.PreEvent != null && EventOwner.PreEvent.Dir != null)
                {
                    Direction = EventOwner.PreEvent.Dir.Direction;
                }
                else
                {
                    Direction = Vector3.forward;
                }
                break;

            case "self":
                Direction = EventOwner.SkillOwner.PetOwner.GetFaceDir();
                break;

            case "target":
                // With no target, a warning is logged and Direction keeps its current value, but
                // the offset below is still applied.
                if (EventOwner.TargetPos == 0)
                {
                    Debuger.LogWarning("<SkillPos Config Error> Target = none, But Pos.Value = Target!");
                }
                else
                {
                    Pet targetPet = GameApp.GetReplayManager().GetPetByPosition(EventOwner.TargetPos);
                    if (targetPet != null)
                    {
                        Direction = targetPet.GetFaceDir();
                    }
                    else
                    { 
                        Debuger.LogWarning("<SkillPos Config Error> TargetID not exist, TargetID = "
                                           + EventOwner.TargetPos);
                    }
                }
                break;

            // "ground" flattens the owner's facing onto the horizontal plane by zeroing y.
            // DirOffset below returns a unit vector anyway.
            case "ground":
                Direction = EventOwner.SkillOwner.PetOwner.GetFaceDir();
                Direction.y = 0;
                break;

            // "save" keeps the current Direction. In Update, the offset is applied again to this
            // kept value.
            case "save":
                break;

            case "preEffect":
                if (EventOwner.PreEvent.Effect != null)
                {
                    Direction = EventOwner.PreEvent.Effect.GetDirection();
                }
                break;
            case "twoPoint":
                if (Pos1 != null && Pos2 != null)
                {
                    // Points from Pos1 to Pos2. The length does not matter, because DirOffset only
                    // uses the direction.
                    Direction = Pos2.Position - Pos1.Position;
                }
                else
                {
                    Debuger.LogWarning("<SkillDir Confie Error> Pos1 or Pos2 not exist, but be referenced! skill.id = "
                                       + EventOwner.SkillOwner.GetID());
                }
                break;

            default:
                break;
        }

        Direction = DirOffset(Direction, Data.Offset);
    }

    public void Update()
    {
        // When AutoChange is false, the direction stays as Init computed it.
        if (!Data.AutoChange)
        {
            return;
        }

        if (Pos1 != null)
        {
            Pos1.Update();
        }

        if (Pos2 != null)
        {
            Pos2.Update();
        }

        switch (Data.Value)
        {
            case "preEvent":
                if (EventOwner.PreEvent != null && EventOwner.PreEvent.Dir != null)
                {
                    Direction = EventOwner.PreEvent.Dir.Direction;
                }
                else
                {
                    Direction = Vector3.forward;
                }
                break;

            case "self":
                Direction = EventOwner.SkillOwner.PetOwner.GetFaceDir();
                break;

            case "target":
                // Unlike Init, Update keeps the old direction without a warning when the target is
                // missing.
                if (EventOwner.TargetPos != 0)
                {
                    Pet targetPet = GameApp.GetReplayManager().GetPetByPosition(EventOwner.TargetPos);
                    if (targetPet != null)
                    {
                        Direction = targetPet.GetFaceDir();
                    }
                }
                break;

            case "ground":
                Direction = EventOwner.SkillOwner.PetOwner.GetFaceDir();
                Direction.y = 0;
                break;

            case "save":
                break;

            case "preEffect":
                if (EventOwner.PreEvent.Effect != null)
                {
                    Direction = EventOwner.PreEvent.Effect.GetDirection();
                }
                break;

            case "twoPoint":
                if (Pos1 != null && Pos2 != null)
                {
                    Direction = Pos2.Position - Pos1.Position; 
                }
                break;

            default:
                break;
        }

        Direction = DirOffset(Direction, Data.Offset);
    }

    /// <summary>
    /// The offset is expressed relative to dir. Its Euler angles turn forward into offsetV, and the
    /// rotation from forward to dir then carries offsetV along. Example: offset (0, 90, 0) gives
    /// offsetV = (1, 0, 0), and with dir = forward the result is (1, 0, 0). The output is always a
    /// unit vector.
    /// </summary>
    private Vector3 DirOffset(Vector3 dir, Vector3 offset)
    {    
        Quaternion offsetQ = Quaternion.Euler(offset);
        Vector3 offsetV = offsetQ * Vector3.forward;

        Quaternion dirQ = Quaternion.FromToRotation(Vector3.forward, dir);
        return dirQ * offsetV;
    }
}

/// <summary>
/// Spawns a named visual effect after DelaySecomds, keeps it on its SkillPos and SkillDir while it
/// lives, and deletes it after LifeSeconds. It steps through the State machine once per Update.
/// </summary>
public class SkillEffect : SkillEffectBase 
{
    private SkillEffectData Data;
    private SkillPos Pos;
    private SkillDir Dir;
    private float DelayEndTime;
    private float LifeEndTime;
    private Effect EffectIns;

    public SkillEffect(SkillEffectData data, SkillEvent skillEvent): base(skillEvent)
    {
        Data = data;
        if (data.Pos != null)
        {
            Pos = new SkillPos(data.Pos, skillEvent);
        }
        if (data.Dir != null)
        {
            Dir = new SkillDir(data.Dir, skillEvent);
        }
    }

    /// <summary>
    /// Nothing is set up here. Timing starts on the first Update, and the effect instance is
    /// created in BeginEffect.
    /// </summary>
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
            // The first Update only schedules the delay, so the effect appears no earlier than the
            // following update.
            case State.IsNone:
                
                DelayEndTime = Time.time + Data.DelaySecomds;
                CurState = State.IsDelay;
               
                break;

            case State.IsDelay:
                
                // When the delay expires, the life timer starts and the effect instance is created
                // on the same update.
                if (Time.time > DelayEndTime)
                {
                    LifeEndTime = Time.time + Data.LifeSeconds;
                    CurState = State.IsRuning;
                    BeginEffect();
                }

                break;

            case State.IsRuning:
                
                // Once the life time has passed, the instance is deleted; until then, it follows
                // the position and direction.
                if (Time.time > LifeEndTime)
                {
                    CurState = State.IsEnd;
                    EndEffect();
                }
                else
                {
                    UpdateEffect();
                }

                break;

            default:

                break;
        }
    }

    public override void Release()
    {

    }

    /// <summary>
    /// Pos and Dir are initialized when the effect starts rather than when the event starts, so
    /// they sample positions after the delay.
    /// </summary>
    protected override void BeginEffect()
    {
        if (Pos != null)
        {
            Pos.Init();
        }
        if (Dir != null)
        {
            Dir.Init();
        }
        // The direction is not applied here; SetDir is first called on the next UpdateEffect.
        EffectIns = GameApp.GetEffectManager().CreateEffect(Data.Name);

        if (Pos != null)
        {
            EffectIns.SetPosition(Pos.Position);
        }

        EffectIns.SetScale(Data.Scale);
        // The effect manager is also told to delete the instance after LifeSeconds.
        EffectIns.SetAutoDelete(Data.LifeSeconds);   //为了处理target的技能结束了但是特效还存在需要delete后再显示第二次的是战队标示死亡
        // A life of exactly 9999 seconds registers the instance as a rune effect, keyed by the
        // owner's server position.
        if (Data.LifeSeconds == 9999f)  //符文特效删除问题处理：表格配时间定义
        {
            GameApp.GetEffectManager().AddRuneEffect(EventOwner.SkillOwner.PetOwner.ServerPetPos, EffectIns);
        }
    }

    protected override void EndEffect()
    {
        if (EffectIns != null)
        {
            // Passes false to DeleteEffect, while Break passes true.
            GameApp.GetEffectManager().DeleteEffect(EffectIns, false);
            EffectIns = null;
        }
    }

    protected override void UpdateEffect()
    {
        if (Pos != null)
        {
            Pos.Update();
            EffectIns.SetPosition(Pos.Position);
        }

        if (Dir != null)
        {
            Dir.Update();
            EffectIns.SetDir(Dir.Direction);
        }
    }

    /// <summary>
    /// Before the effect starts and after it ends, the owner's position stands in for the
    /// instance's position; GetDirection below does the same with the owner's facing.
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
    /// Jumps straight to IsEnd and deletes any live instance, whatever the current state.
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

/// <summary>
/// Base class for the effect kinds a SkillEvent can hold. Its virtual methods do nothing, and IsEnd
/// reads CurState.
/// </summary>
public class SkillEffectBase
{
    public enum State
    {
        IsNone,
        IsDelay,
        IsRuning,
        IsEnd
    }

    /// <summary>
    /// Starts at IsNone, the enum's default value.
    /// </summary>
    protected State CurState;
    public SkillEvent EventOwner;

    public SkillEffectBase(SkillEvent skillEvent)
    {
        EventOwner = skillEvent;
    }

    public virtual void Init()
    {

    }

    public virtual void Update()
    {

    }

    public virtual void Release()
    {

    }

    protected virtual void BeginEffect()
    {
    }

    protected virtual void EndEffect()
    {

    }

    protected virtual void UpdateEffect()
    {

    }

    public virtual Vector3 GetPosition()
    {
        return Vector3.zero;
    }

    public virtual Vector3 GetDirection()
    {
        return Vector3.forward;
    }

    public virtual bool IsEnd()
    {
        return CurState == State.IsEnd;    
    }

    public virtual void Break()
    {

    }
}

/// <summary>
/// One occurrence of a configured event against one target position. It creates its parts from data
/// in Init, ticks them in Update, and sets IsEnd once the timed parts finish.
/// </summary>
public class SkillEvent 
{
    public Skill SkillOwner;
    public SkillEventData Data;
    /// <summary>
    /// 0 means no target. SkillCamera and SkillDir both read it that way.
    /// </summary>
    public uint TargetPos;
    public SkillEvent PreEvent;
    public bool IsEnd = false;
    public SkillPos Pos;
    public SkillP2PPos P2PPos;
    public SkillCirclePos CirclePos;
    public SkillDir Dir;
    public SkillAction Action;
    public SkillEffectBase Effect;
    public SkillMove Move;
    public SkillInfluence Influence;
    public SkillCamera kCamera;
    public SkillP2PCamera P2PCamera;
    public List<SkillSubEvent> LstSubEvent = new List<SkillSubEvent>();

    public SkillEvent(Skill skill, SkillEventData data, uint targetPos)
    {
        SkillOwner = skill;
        Data = data;
        TargetPos = targetPos;
    }

    /// <summary>
    /// PreEvent is stored before any part is built, because SkillDir reads it during Init.
    /// influenceDelaySeconds only reaches the influence part.
    /// </summary>
    public void Init(SkillEvent preEvent, float influenceDelaySeconds = 0f)
    {
        if (Data == null)
        {
            return;
        }

        PreEvent = preEvent;

        if (Data.P2PPos != null)
        {
            P2PPos = new SkillP2PPos(Data.P2PPos, this);
            P2PPos.Init();
        }

        if (Data.CirclePos != null)
        {
            CirclePos = new SkillCirclePos(Data.CirclePos, this);
            CirclePos.Init();
        }

        // Pos and Dir are built after P2PPos and CirclePos but before the action, move and effect.
        if (Data.Pos != null)
        {
            Pos = new SkillPos(Data.Pos, this);
            Pos.Init();
        }

        if (Data.Dir != null)
        {
            Dir = new SkillDir(Data.Dir, this);
            Dir.Init();
        }

        if (Data.Action != null)
        {
            Action = new SkillAction(Data.Action, this);
            Action.Init();
        }

        if (Data.Move != null)
        {
            Move = new SkillMove(Data.Move, this);
            Move.Init();
        }

        if (Data.Influence != null)
        {
            Influence = new SkillInfluence(Data.Influence, this);
            Influence.Init(influenceDelaySeconds);
        }
   
        // The three effect kinds share the single Effect slot. If several are configured, the
        // later one replaces the earlier after that one's Init has already run.
        if (Data.Effect != null)
        {
            Effect = new SkillEffect(Data.Effect, this);
            Effect.Init();
        }

        if(Data.P2PEffect != null)
        {
            Effect = new SkillP2PEffect(Data.P2PEffect,this);
            Effect.Init();
        }

        if(Data.ParalodaEffect != null)
        {
            Effect = new SkillParabolaEffect(Data.ParalodaEffect, this);
            Effect.Init();
        }

        // One sub-event is created for each configured entry, in list order.
        if (Data.LstSubEvent != null)
        {
            foreach (SkillSubEventData subData in Data.LstSubEvent)
            {
                SkillSubEvent subEvent = new SkillSubEvent(subData, this);
                subEvent.Init();
                LstSubEvent.Add(subEvent);
            }
  
        }

        if (Data.CameraData != null)
        {
            kCamera = new SkillCamera(Data.CameraData, this);
            kCamera.Init();
        }
        if (Data.P2PCameraData != null)
        {
            P2PCamera = new SkillP2PCamera(Data.P2PCameraData, this);
            P2PCamera.Init();
        }

        // Trifles begin with the event; EndTrifles ends them when the event finishes or is broken.
        if (Data.Trifles != null)
        {                        
            Data.Trifles.BeginTrifles(this);
        }
    }

    public void Update()
    {
        if (IsEnd)
        {
            return;    
        }

        // Positions and the direction update before the action, move and effect, so those read
        // this frame's values.
        if (Pos != null)
        {
            Pos.Update();
        }
        if (P2PPos != null)
        {
            P2PPos.Update();
        }

        if (CirclePos != null)
        {
            CirclePos.Update();
        }

        if (Dir != null)
        {
            Dir.Update();
        }

        if (Action != null)
        {
            Action.Update();
        }

        if (Move != null)
        {
            Move.Update();
        }

        if (Effect != null)
        {
            Effect.Update();
        }

        if (Influence != null)
        {
            Influence.Update();
        }

        foreach (SkillSubEvent subEvent in LstSubEvent)
        {
            subEvent.Update();
        }

        if (kCamera != null)
        {
            kCamera.Update();
        }

        if (P2PCamera != null)
        {
            P2PCamera.Update();
        }

        // IsEnd is set before EndTrifles, and the early return above stops Update from ending the
        // trifles a second time.
        if (IsEventEnd())
        {
            IsEnd = true;

            EndTrifles();
        }
    }

    public void Release()
    {
    }

    /// <summary>
    /// Only the action, move, effect and sub-events decide the end. Positions, direction, influence
    /// and cameras do not count, so an event holding only a Dir and a camera ends on its first
    /// Update.
    /// </summary>
    private bool IsEventEnd()
    {
        if (Action != null && !Action.IsEnd)
        {
            return false;
        }

        if (Move != null && !Move.IsEnd)
        {
            return false;
        }

        if (Effect != null && !Effect.IsEnd())
        {
            return false;
        }

        foreach (SkillSubEvent subEvent in LstSubEvent)
        {
            if (!subEvent.IsEnd)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Breaks the unfinished action, effect and sub-events, then ends the trifles; the other parts
    /// are left as they are.
    /// </summary>
    public void Break()
    {
        if (Action != null && !Action.IsEnd)
        {
            Action.Break();
        }

        if (Effect != null && !Effect.IsEnd())
        {
            Effect.Break();
        }

        foreach (SkillSubEvent subEvent in LstSubEvent)
        {
            if (!subEvent.IsEnd)
            {
                subEvent.Break();
            }
        }

        EndTrifles();
    }

    private void EndTrifles()
    {
        if (Data.Trifles != null)
        {
            Data.Trifles.EndTrifles();
        }
    }
}
