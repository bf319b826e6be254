using UnityEngine;

using System.Xml;

/// <summary>
/// A step that shows full-screen text by TalkID. It becomes done when the window calls
/// NodeDoneNotify, or at once when the window is not open.
/// </summary>
public class FullScreenTextFNode : LogicBaseFNode
{
    private int mUniqueID;
    private int mTalkID;
    /// <summary>
    /// mTalkIndex is not loaded or copied here.
    /// </summary>
    private int mTalkIndex = -1;
    private bool mbFlyIn = false;
    private bool mbFlyOut = false;
    /// <summary>
    /// -1 is kept when the Duration attribute is missing. That value is passed to the window as-is.
    /// </summary>
    private float mDuration = -1;

    public FullScreenTextFNode()
    {
        m_ClassName = "FullScreenTextFNode";
    }
    
    public override IFlowNode Clone()
    {
        FullScreenTextFNode node = new FullScreenTextFNode();
        node.mUniqueID = this.mUniqueID;
        node.mTalkID = this.mTalkID;
        node.mbFlyIn = this.mbFlyIn;
        node.mbFlyOut = this.mbFlyOut;
        node.mDuration = this.mDuration;
        return node;
    }
    public override bool LoadXml(XmlElement xmlElem)
    {
        mUniqueID = System.Convert.ToInt32(xmlElem.GetAttribute("Index"));
        mTalkID = System.Convert.ToInt32(xmlElem.GetAttribute("TalkID"));
        // Convert.ToBoolean accepts only "True" or "False", case-insensitive. An empty or missing
        // attribute throws.
        mbFlyIn = System.Convert.ToBoolean(xmlElem.GetAttribute("FlyIn"));
        mbFlyOut = System.Convert.ToBoolean(xmlElem.GetAttribute("FlyOut"));
        if (xmlElem.HasAttribute("Duration"))
        {
            mDuration = System.Convert.ToSingle(xmlElem.GetAttribute("Duration"), System.Globalization.CultureInfo.InvariantCulture);
        }
        return true;
    }
    public override bool SaveXml(XmlElement xmlElem)
    {
        xmlElem.SetAttribute("Index", mUniqueID.ToString());
        xmlElem.SetAttribute("TalkID", mTalkID.ToString());
        xmlElem.SetAttribute("FlyIn",mbFlyIn.ToString());
        xmlElem.SetAttribute("FlyOut",mbFlyOut.ToString());
        xmlElem.SetAttribute("Duration",mDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
        return true;
    }
    public override void DrawInspector()
    {
    }

    public override void OnAction()
    {
        base.OnAction();

        PrologueWnd prologWnd = (PrologueWnd)GameApp.GetUIManager().GetWnd("PrologueWnd");
        // If the window is closed or missing, there is no text to wait for, so the node is done.
        if (prologWnd != null && prologWnd.IsOpen())
        {
            prologWnd.ShowFullScreenText(mTalkID,mDuration,NodeDoneNotify);
        }
        else
        {
            NodeDoneNotify();
        }
        
    }

    public override void FlowNodeUpdate()
    {
        base.FlowNodeUpdate();
    }





}
