/*
 * Tracks a point moving from one skill position to another with initial speed V0 and acceleration
 * Alpha, exposing it through Position. Init samples both endpoints and must run before Update.
 * Update follows the second endpoint as it moves and ends by snapping to it, either on arrival or
 * when a positive lifetime runs out.
 */
using UnityEngine;

public class SkillP2PPos
{
    private SkillP2PPosData Data;
    private SkillEvent EventOwner;
    private SkillPos Pos1;
    private SkillPos Pos2;

    public Vector3 Position = Vector3.zero;

    private float BeginTime;
    private float V;

    public bool IsEnd;

    public SkillP2PPos(SkillP2PPosData data, SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;

        if (Data.Pos1 == null || Data.Pos2 == null)
        {
            Debug.LogWarning("<SkillP2PPos Confige Error> Pos1 or Pos2 not exist! SkillID = " + skillEvent.SkillOwner.GetID());
            IsEnd = true;
        }
        else
        {
            Pos1 = new SkillPos(Data.Pos1, skillEvent);
            Pos2 = new SkillPos(Data.Pos2, skillEvent);
        }
    }

    public void Init()
    {
        if (IsEnd)
        {
            return;
        }
        Pos1.Init();
        Pos2.Init();

        Position = Pos1.Position;
        BeginTime = Time.time;

        V = Data.V0;
    }

    public void Update()
    {
        if (IsEnd)
        {
            return;
        }

        // A LifeSeconds of zero or less disables the time limit, so only arrival ends the motion.
        if (Data.LifeSeconds > 0 && Time.time > BeginTime + Data.LifeSeconds)
        {
            IsEnd = true;
            Position = Pos2.Position;
            return;
        }

        Pos2.Update();
        
        float deltaTime = Time.deltaTime;
        float DeltaDis = V * deltaTime + 0.5f * Data.Alpha * deltaTime * deltaTime;

        Vector3 Dis = Pos2.Position - Position;

        // A step that would reach or pass Pos2 snaps onto it, e.g. speed 4, Alpha 0 and dt 0.5
        // give a step of 2 against 1.5 remaining, so it ends there.
        if (DeltaDis >= Dis.magnitude)
        {
            IsEnd = true;
            Position = Pos2.Position;
        }
        else
        {
            Dis.Normalize();
            Position += DeltaDis * Dis;
        }
        // Speed is raised after the step, so each step uses the speed at the start of the frame.
        V += Data.Alpha * deltaTime;
    }

}
