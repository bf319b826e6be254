/// <summary>
/// Flow node contract: exposes type, result and state, links a BaseFlowNode, and declares check,
/// action, block, exit and update callbacks.
/// </summary>
public interface IFlowNode
{
    string ClassName { get; }
    FlowNodeType m_FlowNodeType { get; }
    FlowNodeResult m_FlowNodeResult { get; set; }
    FlowNodeState m_CurFlowNodeState { get; set; }
    BaseFlowNode m_BaseFlowNode { get; set; }

    bool CheckAction();
	bool IsAction();
	void OnBlock();
	void OnAction();
	void OnExit();
	void FlowNodeUpdate();
}
