/*
 * Wraps a pluggable IFlowNode instance as one node of a flow graph, keeping its ID, a parent link
 * and the IDs of successor nodes to follow on success or on failure. A driver can gate the node
 * with CheckConditions, forward lifecycle and update calls to the instance, and then ask
 * GetNextNodes which successor list to follow. CheckConditions compares m_ConditionValue against
 * the parent instance's integer result, and GetNextNodes uses the instance's boolean result. The
 * instance holds the shared state, its result and its current FlowNodeState, which are read and
 * written through this wrapper. Most calls do nothing or return a fallback when no instance is
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseFlowNode
{
	// ===========================
	public int								m_NodeID;			// 节点ID
	/// <summary>
	/// Used by CheckConditions; the constructor leaves it null, so a node without a parent skips
	/// the parent result check.
	/// </summary>
	public BaseFlowNode						m_ParentNode;		// 父节点
	public List<Int32>						m_ParentNodes;		// 父节点列表
	public List<Int32>						m_SuccNextNodes;	// 执行成功后的后续节点
	public List<Int32>						m_FailNextNodes;	// 执行失败后的后续节点
	protected bool							m_bValid;			// 节点是否满足条件
	public bool								m_bEnable;			// 节点开关
	/// <summary>
	/// Value the parent instance's m_iVarResult must equal for this node to be valid; defaults to
	/// 0.
	/// </summary>
	public Int32							m_ConditionValue;
	public string							m_InstanceParam;
	private IFlowNode						m_InstanceNode;		// 节点实例

	// ===========================

	// ===========================
	public BaseFlowNode(int nodeid, IFlowNode instanceNode)
	{
		m_NodeID = nodeid;
		m_ParentNode = null;

		m_bValid = true;
		m_bEnable = true;
		m_ConditionValue = 0;
		m_InstanceParam = "no Param";

		// Gives the instance a back-reference to this wrapper before storing it; a null instance
		// is accepted, and most methods then fall back.
		if (instanceNode != null)
			instanceNode.m_BaseFlowNode = this;

		m_InstanceNode = instanceNode;

		m_SuccNextNodes = new List<int>();
		m_FailNextNodes = new List<int>();
		m_ParentNodes = new List<int>();
	}

	/// <summary>
	/// Copies the flags and the parameter, and replaces the instance with a clone of the other
	/// node's; the node ID, parent link and successor lists are kept as they are.
	/// </summary>
	public void CopyFrom(BaseFlowNode otherNode)
	{
		m_bValid = otherNode.m_bValid;
		m_bEnable = otherNode.m_bEnable;
		m_ConditionValue = otherNode.m_ConditionValue;
		m_InstanceParam = otherNode.m_InstanceParam;

		if (otherNode.m_InstanceNode != null)
		{
			m_InstanceNode = (otherNode.m_InstanceNode as LogicBaseFNode).Clone();
		}
	}
	// ===========================
	public IFlowNode GetInstanceNode()
	{
		return m_InstanceNode;
	}

	public void SetInstanceNode(IFlowNode instanceNode)
	{
		m_InstanceNode = instanceNode;
	}

	// 检查条件
	public virtual bool CheckConditions()
	{
		if (m_bEnable == false)
		{
			m_bValid = false;
			return m_bValid;
		}


		if (m_ParentNode != null && m_ParentNode.m_InstanceNode != null)
		{
			// Example: with m_ConditionValue 1 and a parent result of 0, the node is marked
			// invalid and false is returned.
			if (m_ConditionValue != m_ParentNode.m_InstanceNode.m_FlowNodeResult.m_iVarResult)
			{
				Debug.Log("CheckConditions fail! id:" + m_NodeID.ToString());
				m_bValid = false;
				return m_bValid;
			}
		}
			
		m_bValid = true;
		return m_bValid;
	}

	public List<Int32> GetNextNodes()
	{
		if (m_InstanceNode != null)
		{

			// A true m_bResult selects the success list; the node's own list is returned, so a
			// caller that changes it changes this node's successors.
			if (m_InstanceNode.m_FlowNodeResult.m_bResult == true)
				return m_SuccNextNodes;

			return m_FailNextNodes;
		}

		Debug.LogError("m_InstanceNode=null");
		return null;
	}

	public virtual bool CheckAction()
	{
		if (m_InstanceNode != null)
		{
			// Returns false whenever the instance's IsAction() is true; only otherwise is the
			// instance's own CheckAction consulted.
			if (m_InstanceNode.IsAction())
				return false;

			return m_InstanceNode.CheckAction();
		}

		return false;
	}

	public bool IsActive()
	{
		if (m_InstanceNode != null)
		{
			if (m_InstanceNode.m_CurFlowNodeState == FlowNodeState.FNS_ACTIVE)
				return true;
		}

		return false;
	}


	public virtual void OnBlock()
	{
		if (m_InstanceNode != null)
			m_InstanceNode.OnBlock();
	}

	public virtual void OnAction()
	{
		if (m_InstanceNode != null)
			m_InstanceNode.OnAction();
	}

	public virtual void OnExit()
	{
		if (m_InstanceNode != null)
			m_InstanceNode.OnExit();
	}


	public virtual void LogicUpdate()
	{
		if (m_InstanceNode != null)
			m_InstanceNode.FlowNodeUpdate();
	}

	public FlowNodeState GetCurFlowNodeState()
	{
		if (m_InstanceNode != null)
			return m_InstanceNode.m_CurFlowNodeState;

		// Without an instance, FNS_ERROR is reported.
		return FlowNodeState.FNS_ERROR;
	}

	public void SetCurFlowNodeState(FlowNodeState state)
	{
		if (m_InstanceNode != null)
			m_InstanceNode.m_CurFlowNodeState = state;

		// The logging runs even when no instance exists to receive the state.
		if (state == FlowNodeState.FNS_BlOCK)
			Debug.Log("********************************************** Set Current node's state to be BLOCK");

		if (state == FlowNodeState.FNS_DONE)
			Debug.Log("********************************************** Set Current node's state to be DONE");

	}
}
