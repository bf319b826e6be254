/*
 * Plays a scripted camera sequence for a skill, built from configured sub-camera nodes and their
 * durations, focused on the target pet or the caster. It finishes when the camera manager reports
 * the special camera has ended.
 */
using UnityEngine;


public class SkillP2PCamera
{
    private SkillP2PCameraData Data;
    private SkillEvent EventOwner;
    private bool isEnd;
    public SkillP2PCamera(SkillP2PCameraData data, SkillEvent skillEvent)
    {
        Data = data;
        EventOwner = skillEvent;

    }

    public bool IsEnd
    {
        get
        {
            return isEnd;
        }
    }

    public void Init()
    {
        CustomCameraGroup Group = new CustomCameraGroup();

        float timeall = 0f;
        // Durations and node IDs are appended in step so entry i of each list belongs together;
        // e.g. times 0.5 and 1.0 give a total duration of 1.5.
        foreach (SkillP2PSubCameraData data in Data.LstSubCameraList)
        {
            timeall += data.t;
            Group.DurationTimeList.Add(data.t);
            Group.mCameraNodeList.Add(data.id);

        }
        Group.mDuration = timeall;

        // A TargetPos of 0 focuses the caster; otherwise the pet at that position is used, falling
        // back to the caster when none stands there.
        if (EventOwner.TargetPos == 0)
        {
            GameApp.GetCameraManager().SetOffsetTarget(EventOwner.SkillOwner.PetOwner.m_ObjInstance);
        }
        else
        {
            Pet pet = GameApp.GetReplayManager().GetPetByPosition(EventOwner.TargetPos);
            if (pet == null)
            {
                pet = EventOwner.SkillOwner.PetOwner;
            }
            GameApp.GetCameraManager().SetOffsetTarget(pet.m_ObjInstance);
        }

        GameApp.GetCameraManager().BeginCustomCamera(Group, string.Empty);
    }

    public void Update()
    {
        if (isEnd)
        {
            return;
        }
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
