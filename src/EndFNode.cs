/*
 * Ends the whole prologue: when activated it calls the flow-end callback, which FlowGraph sets to
 * ExitPrologue on the nodes it starts from its add queue; with no callback set it does nothing.
 */
using UnityEngine;

using System.Xml;

public class EndFNode : LogicBaseFNode
{
    public EndFNode()
    {
        m_ClassName = "EndFNode";
    }
    
    public override IFlowNode Clone()
    {
        EndFNode node = new EndFNode();
        return node;
    }
    public override bool LoadXml(XmlElement xmlElem)
    {
        return true;
    }
    public override bool SaveXml(XmlElement xmlElem)
    {
        return true;
    }
    public override void DrawInspector()
    {
    }

    public override void OnAction()
    {
        base.OnAction();
        
        if(mFlowEndCallback != null)
            mFlowEndCallback();
    }

    public override void FlowNodeUpdate()
    {
        base.FlowNodeUpdate();
    }

}
