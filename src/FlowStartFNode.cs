/*
 * The graph's first step: when activated it resets the camera manager's data if one exists, and on
 * its first update it marks itself done so its successors start.
 */
using UnityEngine;

using System.Xml;

public class FlowStartFNode : LogicBaseFNode
{
    public FlowStartFNode()
    {
        m_ClassName = "FlowStartFNode";
    }

    public override IFlowNode Clone()
    {
        return null;
    }

    public override void OnAction()
    {
        // A missing camera manager is skipped.
        CameraManager pCam = GameApp.GetCameraManager();
        if (pCam != null)
        {
            pCam.dataInit();
        }
        base.OnAction();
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

    public override void FlowNodeUpdate()
    {
        m_CurFlowNodeState = FlowNodeState.FNS_DONE;
        base.FlowNodeUpdate();
    }
}
