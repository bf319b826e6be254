/*
 * Moves the casting pet in a parabolic hop to a point chosen by the configured position keyword.
 * Init resolves the destination, then programs the pet's movement component with constant
 * horizontal speed and a vertical launch speed and gravity. Together these make the arc peak at
 * the configured height halfway and land at the arrival time. Update waits for that time, snaps
 * the pet onto the destination, stops horizontal motion and can chain the next skill event.
 */
using System.Collections.Generic;
using UnityEngine;


public class SkillMove
{
    private SkillMoveData Data;
    private SkillEvent EventOwner;
    private float EndTime;
    private bool isEnd;

    /// <summary>
    /// Pet standing at the event's target position; when null, most keywords fall back to the
    /// caster's own position, giving a zero-length move.
    /// </summary>
    private Pet pet;

    private Vector3 TargetPos = Vector3.zero;
    private static Dictionary<string, int> s_PetPosID;

    public SkillMove(SkillMoveData data, SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;
        isEnd = false;
    }

    public bool IsEnd
    {
        get { return isEnd; }
    }

    /// <summary>
    /// Must run before Update, since it sets EndTime and the movement component's speeds.
    /// </summary>
    public void Init()
    {
        TargetPos = Vector3.zero;
        pet = GameApp.GetReplayManager().GetPetByPosition(EventOwner.TargetPos);
        switch (Data.Pos)
        {
            // The offset is built in a forward-facing frame, rotated to the target's facing and
            // added to the target's position; the caster also starts turning toward the target.
            case "target":
                if (pet != null)
                {
                    TargetPos = PosOffset(pet.GetFaceDir(), Data.Offset + new Vector3(pet.GetFaceDir().x, 0f, 7));

                    EventOwner.SkillOwner.PetOwner.RotateComp.Begin(pet.m_ObjInstance.transform.position, 0f, 0f, 20);

                    TargetPos += pet.GetPosition();
                }
                else
                {
                    TargetPos = EventOwner.SkillOwner.PetOwner.GetPosition();
                }
                break;
            case "targetFront":
                if (pet != null)
                {
                    // When the stand transform is missing, TargetPos stays zero and the pet moves
                    // toward the world origin.
                    Transform t = GameApp.GetScenesManager().GetStandPosition(pet.SquarePos);
                    if (t != null)
                    {
                        TargetPos = PosOffset(t.forward, Data.Offset + new Vector3(0f, 0f, 7));
                        TargetPos += t.position;
                    }
                }
                else
                {
                    TargetPos = EventOwner.SkillOwner.PetOwner.GetPosition();
                }
                break;
            case "back":
                // Returns the caster to its parent transform's position and clears any rotation
                // started by a "target" move.
                TargetPos = EventOwner.SkillOwner.PetOwner.m_ObjInstance.transform.parent.position;
                EventOwner.SkillOwner.PetOwner.RotateComp.Reset();
                break;
            case "selfcenter":
                Transform selfPos = null;
                // The center is chosen relative to the caster's side: "selfcenter" uses the
                // caster's own side, and "othercenter" below uses the opposite one.
                if (EventOwner.SkillOwner.PetOwner.IsSelf())
                {
                    selfPos = GameApp.GetScenesManager().GetSelfCenter();
                }
                else
                {
                    selfPos = GameApp.GetScenesManager().GetOtherCenter();
                }
                TargetPos = PosOffset(selfPos.forward, Data.Offset + new Vector3(0f, 0f, 7));
                TargetPos += selfPos.position;
                break;
            case "othercenter":
                Transform otherPos = null;
                if (EventOwner.SkillOwner.PetOwner.IsSelf())
                {
                    otherPos = GameApp.GetScenesManager().GetOtherCenter();
                }
                else
                {
                    otherPos = GameApp.GetScenesManager().GetSelfCenter();
                }
                TargetPos = PosOffset(otherPos.forward, Data.Offset + new Vector3(0f, 0f, 7));
                TargetPos += otherPos.position;
                break;
            case "allFront":
                if (pet != null)
                {
                    // Keeps the first character of the target's square name and appends "2", e.g.
                    // "B3" becomes "B2".
                    string pp = pet.SquarePos.Substring(0, 1) + "2";
                    Transform t = GameApp.GetScenesManager().GetStandPosition(pp);
                    if (t != null)
                    {
                        TargetPos = PosOffset(t.forward, Data.Offset + new Vector3(0f, 0f, 7));
                        TargetPos += t.position;
                    }
                }
                else
                {
                    TargetPos = EventOwner.SkillOwner.PetOwner.GetPosition();
                }
                break;
            default:
                break;
        }

        // Height difference is dropped, so only horizontal distance sets the travel time.
        Vector3 Dis = TargetPos - EventOwner.SkillOwner.PetOwner.GetPosition();
        Dis.y = 0f;

        float D = Dis.magnitude;
        float T = D / Data.SpeedXZ;

        Dis.Normalize();

        float SpeedX = Dis.x * Data.SpeedXZ;
        float SpeedZ = Dis.z * Data.SpeedXZ;
        // With A = 8H/T² and V = A·T/2, height peaks at exactly H when t = T/2 and returns to zero
        // at T. For example, distance 10 and SpeedXZ 5 give T = 2; Height 1 then gives A = 2 and V
        // = 2.
        float A = T > 0f ? 2 * Data.Height / (T * T * 0.25f) : 0f;
        float V = A * T * 0.5f;

        EventOwner.SkillOwner.PetOwner.MovementComp.SetHorizonSpeed(SpeedX, SpeedZ);
        EventOwner.SkillOwner.PetOwner.MovementComp.SetHorizonAlpha(Vector2.zero);
        EventOwner.SkillOwner.PetOwner.MovementComp.SetVerticalAlpha(-A);
        EventOwner.SkillOwner.PetOwner.MovementComp.SetVerticalSpeed(V);

        // A SpeedXZ of 0 makes T infinite, so A and V become
        // non-finite.
        EndTime = Time.time + T;
    }

    /// <summary>
    /// Once EndTime passes, the move ends in one step. Snapping to TargetPos makes the final spot
    /// exact regardless of frame timing. An EndEventIndex of -1 means no follow-up event.
    /// </summary>
    public void Update()
    {
        if (isEnd)
        {
            return;
        }

        if (Time.time > EndTime)
        {
            isEnd = true;
            if (Data.EndEventIndex != -1)
            {
                EventOwner.SkillOwner.BeginEvent(EventOwner, Data.EndEventIndex);
            }
            EventOwner.SkillOwner.PetOwner.MovementComp.SetHorizonAlpha(Vector2.zero);
            EventOwner.SkillOwner.PetOwner.MovementComp.SetHorizonSpeed(Vector2.zero);
            EventOwner.SkillOwner.PetOwner.MovementComp.SetPosition(TargetPos);

        }
    }

    /// <summary>
    /// Rotates an offset written relative to +Z so that +Z aligns with dir.
    /// </summary>
    private Vector3 PosOffset(Vector3 dir, Vector3 offset)
    {
        Quaternion q = Quaternion.FromToRotation(Vector3.forward, dir);
        return q * offset;
    }

    /// <summary>
    /// Stops without snapping position, resetting speeds or starting the end event.
    /// </summary>
    public void Break()
    {
        isEnd = true;
    }

}
