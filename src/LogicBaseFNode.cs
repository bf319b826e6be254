/*
 * Base for every graph step's logic: it keeps the step's state, a result, a link back to its
 * BaseFlowNode and the end-of-flow callback, and leaves XML load and save, inspector drawing and
 * cloning to subclasses. A step starts in FNS_SLEEP and counts as acting in FNS_ACTIVE. It signals
 * that it is finished by setting FNS_DONE, as NodeDoneNotify does, and goes back to FNS_SLEEP in
 * OnExit.
 */
#define _CLIENT_DEBUGER_


using System.Xml;


//IFlowNode的逻辑实体，继承于IFlowNode接口


public abstract class LogicBaseFNode:IFlowNode
{
    public delegate void FlowEndCallback();

    /// <summary>
    /// This is null unless the graph set it; EndFNode calls it to end the prologue.
    /// </summary>
    protected FlowEndCallback mFlowEndCallback;

    private BaseFlowNode            mbaseFlowNode;
    private FlowNodeResult          mflowNodeResult;
    private FlowNodeState           mcurFlowNodeStatet;

    protected string                m_ClassName;
    protected FlowNodeType          mflownodetype;

    public abstract bool LoadXml(XmlElement xmlElem);
    public abstract bool SaveXml(XmlElement xmlElem);
    public abstract void DrawInspector();
    public abstract IFlowNode Clone();

    public BaseFlowNode m_BaseFlowNode
    {
        get { return mbaseFlowNode; }
        set { mbaseFlowNode = value; }
    }
    public FlowNodeResult m_FlowNodeResult
    {
        get { return mflowNodeResult; }
        set { mflowNodeResult = value; }
    }
    public FlowNodeState m_CurFlowNodeState
    {
        get { return mcurFlowNodeStatet; }
        set { mcurFlowNodeStatet = value; }
    }

    public string ClassName
    {
        get { return m_ClassName; }
    }
    public FlowNodeType m_FlowNodeType
    {
        get { return mflownodetype; }
    }

    protected void NodeDoneNotify()
    {
        m_CurFlowNodeState = FlowNodeState.FNS_DONE;
    }

    public void SetFlowEndCallback(FlowEndCallback flowEndCallback)
    {
        mFlowEndCallback = flowEndCallback;
    }

    public LogicBaseFNode()
    {
        mcurFlowNodeStatet = FlowNodeState.FNS_SLEEP;
        mflownodetype = FlowNodeType.FNT_LOGIC;
        // The result defaults to success with a value of 0.
        mflowNodeResult.m_bResult = true;
        mflowNodeResult.m_iVarResult = 0;
    }

    /// <summary>
    /// This is true by default, so steps start active unless a subclass overrides it.
    /// </summary>
    public virtual bool CheckAction()
    {
        return true;
    }
    
    public virtual bool IsAction()
    {
        return mcurFlowNodeStatet == FlowNodeState.FNS_ACTIVE;
    }
    
    public virtual void OnBlock()
    {

    }

    public virtual void OnAction()
    {

    }
    public virtual void OnExit()
    {
        mcurFlowNodeStatet = FlowNodeState.FNS_SLEEP;
    }
    /// <summary>
    /// Does nothing by default; subclasses set FNS_DONE here or from a callback.
    /// </summary>
    public virtual void FlowNodeUpdate()
    {

    }


    public virtual void SetCtrlBoss(string bossTrigger, int bossIndex){}
    /// <summary>
    /// This is the signature of CutSceneMgr's completion callback.
    /// </summary>
    public delegate void NodeDoneCallback();

}
