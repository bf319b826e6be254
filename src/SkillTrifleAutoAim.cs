/*
 * Reads a rotation setup from XML and, when a skill event begins, turns the caster toward a target
 * through its rotation component. The timings passed along come from the t, towardTime and
 * backTime attributes.
 */
using System;
using System.Xml;
using UnityEngine;

public class SkillTrifleAutoAim : SkillTrifleBase
{
    public float time;
    public float towardTime;
    public float backTime;
    public String targetType = string.Empty;

    override public void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;
        time = CommonFunc.XmlGetValue<float>(xmlElem, "t", 0);
        towardTime = CommonFunc.XmlGetValue<float>(xmlElem, "towardTime", 0);
        backTime = CommonFunc.XmlGetValue<float>(xmlElem, "backTime", 0);
        targetType = CommonFunc.XmlGetValue<string>(xmlElem, "type", string.Empty);
    }

    override public void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        Transform tmpTarget = null;
        // Type matching is case-sensitive. "selfcenter" is the caster's own side's center and
        // "othercenter" the opposite one. Anything else, including an empty type, aims at the pet
        // at the event's TargetPos.
        if (targetType.Equals("selfcenter"))
        {
            if (skillEvent.SkillOwner.PetOwner.IsSelf())
            {
                tmpTarget = GameApp.GetScenesManager().GetSelfCenter();
            }
            else
            {
                tmpTarget = GameApp.GetScenesManager().GetOtherCenter();
            }
        }
        else if (targetType.Equals("othercenter"))
        {
            if (skillEvent.SkillOwner.PetOwner.IsSelf())
            {
                tmpTarget = GameApp.GetScenesManager().GetOtherCenter();
            }
            else
            {
                tmpTarget = GameApp.GetScenesManager().GetSelfCenter();
            }
        }
        else
        {
            Pet tmpPet = GameApp.GetReplayManager().GetPetByPosition(skillEvent.TargetPos);
            // A missing pet logs a warning and skips the turn. A missing side center skips it
            // silently at the null check below.
            if (tmpPet == null)
            {
                Debug.LogWarning("target is null!");
                return;
            }
            tmpTarget = tmpPet.m_ObjInstance.transform;
        }
        if (tmpTarget == null)
            return;
        skillEvent.SkillOwner.PetOwner.RotateComp.Begin(tmpTarget.position, time, towardTime, backTime);
    }

    override public void End()
    {
        base.End();


    }
}
