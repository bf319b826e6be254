/*
 * Does nothing for any skill trifle: Init reads from XML, then Begin and End surround an event.
 */
using System.Xml;
using UnityEngine;

public class SkillTrifleBase
{
    virtual public void Init(XmlElement xmlElem)
    {

    }

    virtual public void Begin(SkillEvent skillEvent)
    {

    }

    virtual public void End()
    {

    }
}
