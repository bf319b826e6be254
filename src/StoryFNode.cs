/*
 * Holds one dialogue step's settings, round-tripping them through XML attributes: the speaker's
 * character ID, the side the name sits on, a talk ID, fly-in and fly-out flags and an optional
 * duration. Clone copies these settings but leaves the cached indices at -1.
 */
using UnityEngine;

using System.Xml;

///设定头像左右坐标模式
public enum CharNamePosMode
{
    /// <summary>
    /// Stored as its integer value in the NamePos attribute: Left is 0, Right 1, Automaitc 2.
    /// </summary>
    Left = 0,
    Right,
    Automaitc
}
;
//剧情线节点设定 开始 头像/文字
public class StoryFNode : LogicBaseFNode
{
    private int mUniqueID;
    private CharNamePosMode mCharNamePosMode;
    
    private int mCharID;
    private int mCharIndex = -1;
    
    private int mTalkID;
    private int mTalkIndex = -1;

    private bool mbFlyIn = false;
    private bool mbFlyOut = false;

    /// <summary>
    /// This stays -1 unless a Duration attribute is present; SaveXml always writes it, so a saved
    /// node reloads with an explicit value.
    /// </summary>
    private float mDuration = -1;



    public StoryFNode()
    {
        m_ClassName = "StoryFNode";
    }
    
    public override IFlowNode Clone()
    {
        StoryFNode clone = new StoryFNode();
        clone.mUniqueID = this.mUniqueID;
        clone.mCharNamePosMode = this.mCharNamePosMode;
        clone.mCharID = this.mCharID;
        clone.mTalkID = this.mTalkID;
        clone.mbFlyIn = this.mbFlyIn;
        clone.mbFlyOut = this.mbFlyOut;
        clone.mDuration = this.mDuration;
        return clone;
    }
    public override bool LoadXml(XmlElement xmlElem)
    {
        mUniqueID = System.Convert.ToInt32(xmlElem.GetAttribute("Index"));
        mCharNamePosMode = (CharNamePosMode)System.Convert.ToInt32(xmlElem.GetAttribute("NamePos"));
        mCharID = System.Convert.ToInt32(xmlElem.GetAttribute("CharID"));
        mTalkID = System.Convert.ToInt32(xmlElem.GetAttribute("TalkID"));
        // Convert.ToBoolean accepts True or False in any case, which matches what bool.ToString
        // writes in SaveXml.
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
        xmlElem.SetAttribute("NamePos", ((int)mCharNamePosMode).ToString());
        xmlElem.SetAttribute("CharID", mCharID.ToString());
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

        // The direct cast throws InvalidCastException if the window registered as PrologueWnd is
        // of another type.
        PrologueWnd prologWnd = (PrologueWnd)GameApp.GetUIManager().GetWnd("PrologueWnd");
        if (prologWnd != null && prologWnd.IsOpen())
        {}
        
    }

    public override void FlowNodeUpdate()
    {
        base.FlowNodeUpdate();

    }
    
}
