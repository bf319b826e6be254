/*
 * A graph step that releases a spawned prologue object by its ID after a delay, then finishes at
 * once.
 */
using UnityEngine;

using System.Xml;

public class DestroyObjectFNode : LogicBaseFNode
{
    private int     mUniqueID;
    private float   mDelay;
    
    public DestroyObjectFNode()
    {
        m_ClassName = "DestroyObjectFNode";
    }

    
    public override IFlowNode Clone()
    {
        DestroyObjectFNode node = new DestroyObjectFNode();
        node.mUniqueID = this.mUniqueID;
        node.mDelay = this.mDelay;
        return node;
    }
    public override bool LoadXml(XmlElement xmlElem)
    {
        mUniqueID = System.Convert.ToInt32(xmlElem.GetAttribute("Index"));
        // Delay is parsed with the invariant culture, so the attribute uses a dot as decimal point
        // whatever the device locale.
        mDelay = System.Convert.ToSingle(xmlElem.GetAttribute("Delay"), System.Globalization.CultureInfo.InvariantCulture);
        return true;
    }
    public override bool SaveXml(XmlElement xmlElem)
    {
        xmlElem.SetAttribute("Index", mUniqueID.ToString());
        xmlElem.SetAttribute("Delay", mDelay.ToString(System.Globalization.CultureInfo.InvariantCulture));
        return true;
    }
    public override void DrawInspector()
    {
    }

    public override void OnAction()
    {
        base.OnAction();
        // Remove ignores an ID that has no object.
        GameApp.GetPrologueMgr().GetObjectMgr().Remove(mUniqueID,mDelay);
    }

    public override void FlowNodeUpdate()
    {
        // The step is done on its first update, so the graph moves on without waiting for the
        // delay to pass.
        m_CurFlowNodeState = FlowNodeState.FNS_DONE;
        base.FlowNodeUpdate();
    }
}
