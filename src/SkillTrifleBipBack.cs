/*
 * Reads an integer flag from the value attribute. On Begin it resets the caster's Bip01 through
 * its skill component only when the flag is 1; a missing attribute reads as 0.
 */
using System.Xml;
using UnityEngine;

public class SkillTrifleBipBack : SkillTrifleBase
{
    public int nBack;

    override public void Init(XmlElement xmlElem)
    {
        if (xmlElem == null)
            return;

        nBack = CommonFunc.XmlGetValue<int>(xmlElem, "value", 0);
    }

    override public void Begin(SkillEvent skillEvent)
    {
        base.Begin(skillEvent);
        if (nBack == 1)
        {
            skillEvent.SkillOwner.PetOwner.SkillComp.Bip01Reset();
        }
    }

    override public void End()
    {
        base.End();


    }
}
