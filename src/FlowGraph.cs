/*
 * Runs a prologue as a graph of steps loaded from an XML text asset under DB/Prologue.
 * CreateFlowGraph builds one BaseFlowNode per element, keyed by ID, with a logic instance created
 * by class name, and it activates the node whose ID is 0. On each enabled frame, Update first
 * applies the removals and additions queued on the previous frame, then reads every active node's
 * state. Finished and failed nodes are queued for removal, and a finished node's successors that
 * pass their conditions are queued for addition. Update also moves the cut-scene manager forward,
 * and ExitPrologue, reached from an end step, releases spawned objects and reports back through
 * the prologue callback.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Reflection;

using UnityEngine;

public class FlowGraph : MonoBehaviour
{
    public delegate void PrologueCallback();

    /// <summary>
    /// This gates Update; EnterPrologue sets it from CreateFlowGraph's result and ExitPrologue
    /// clears it.
    /// </summary>
    public bool m_bEnable;

    protected BaseFlowNode m_StartNode;
    protected Dictionary<int, BaseFlowNode> m_AllNodes;
    protected List<BaseFlowNode> m_CurActiveNodes;
    /// <summary>
    /// This list and the next are filled while m_CurActiveNodes is scanned and are applied at the
    /// start of the next Update, so that list never changes inside its own loop.
    /// </summary>
    protected List<BaseFlowNode> m_RemoveNodes;
    protected List<BaseFlowNode> m_AddNodes;

    //剧情播放完成回调
    private PrologueCallback mPrologueCallback = null;

    private FlowGraphObjectMgr mPrologueObjMgr = null;
    public FlowGraphObjectMgr GetObjectMgr()
    {
        return mPrologueObjMgr;
    }

    private CutSceneMgr mCutSceneMgr = new CutSceneMgr();

    public Dictionary<int,BaseFlowNode> GetAllNodes()
    {
        return m_AllNodes;
    }

	// Use this for initialization
	void Awake () {
        // The graph object survives scene loads, so a running prologue keeps its nodes and state
        // across them.
        DontDestroyOnLoad(transform);

        m_bEnable = false;
        // The collections exist only after Awake, so EnterPrologue must not run before it.
        m_AllNodes = new Dictionary<int,BaseFlowNode>();
        m_CurActiveNodes = new List<BaseFlowNode>();
        m_RemoveNodes = new List<BaseFlowNode>();
        m_AddNodes = new List<BaseFlowNode>();
        mPrologueObjMgr = new FlowGraphObjectMgr();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Nothing moves while a level loads: node states, queues and the cut-scene all stay
        // frozen.
        if (Application.isLoadingLevel)
        {
            return;
        }

        if (false == m_bEnable)
        {
            return;
        }

        // Removals come before additions, and OnExit runs on each removed node.
        for (int i = 0; i < m_RemoveNodes.Count; i++)
        {
            BaseFlowNode node = m_RemoveNodes[i];
            RemoveActiveNode(node);
        }
	
        for(int i=0;i<m_AddNodes.Count;i++)
        {
            BaseFlowNode node = m_AddNodes[i];
            // Only nodes that arrive through this queue get ExitPrologue as their end callback;
            // the start node added by CreateFlowGraph does not.
            if (node.GetInstanceNode() is LogicBaseFNode)
            {
                ((LogicBaseFNode)node.GetInstanceNode()).SetFlowEndCallback(ExitPrologue);
            }
            AddActiveNode(m_AddNodes[i]);
        }

        m_RemoveNodes.Clear();
        m_AddNodes.Clear();

            // Timing: a node that reaches FNS_DONE in one frame is removed on the next frame, and
            // its successors get OnAction then too, so each hop costs one frame.
            for (int i = 0; i < m_CurActiveNodes.Count; i++)
            {
                BaseFlowNode curNode = m_CurActiveNodes[i];

                switch (curNode.GetCurFlowNodeState())
                {
                    case FlowNodeState.FNS_ERROR:
                        m_RemoveNodes.Add(curNode);
                        break;
                    case FlowNodeState.FNS_ACTIVE:
                        curNode.LogicUpdate();
                        break;
                    case FlowNodeState.FNS_BlOCK:
                        // This loop leaves a blocked node's state unchanged; once IsActive reports
                        // true, OnAction is called on every frame the node is still blocked.
                        if (curNode.IsActive())
                        {
                            curNode.OnAction();
                        }
                        break;
                    case FlowNodeState.FNS_DONE:
                        m_RemoveNodes.Add(curNode);

                    {
                        // Nothing filters repeats: a successor of two nodes that finish in the
                        // same frame is queued once for each, if its conditions pass both times.
                        List<int> listNextNodes = curNode.GetNextNodes();
                        for (int f = 0; f < listNextNodes.Count; f++)
                        {
                            // An ID missing from the graph throws KeyNotFoundException here.
                            BaseFlowNode tempNode = m_AllNodes[listNextNodes[f]];
                            // The parent link is set before CheckConditions runs, and it stays set
                            // even when the conditions fail.
                            tempNode.m_ParentNode = curNode;
                            if (true == tempNode.CheckConditions())
                            {
                                m_AddNodes.Add(tempNode);
                            }

                        }
                    }
                        break;

                }
            }
            // The cut-scene moves only on frames when the graph is enabled and no level is
            // loading.
            mCutSceneMgr.Update();
    }

    public CutSceneMgr GetCutSceneMgr()
    {
        return mCutSceneMgr;
    }

    /// <summary>
    /// Give this the four bar transforms, ordered top, bottom, left, right, before any cut-scene
    /// starts.
    /// </summary>
    public void InitCutSceneMgr(Transform[] sceneCuts)
    {
        if (mCutSceneMgr == null)
        {
            mCutSceneMgr = new CutSceneMgr();
        }
        mCutSceneMgr.Reset(sceneCuts);
    }



    public void EnterPrologue(string prologueFileName,PrologueCallback prologueCallback=null)
    {
        // The objects are cleared before the graph is built: a start node runs OnAction during
        // CreateFlowGraph, so anything it spawns right away must outlive the clearing.
        mPrologueObjMgr.RemoveAll();
        // This is false when the asset is missing or a node fails to load, and the graph then
        // stays disabled; a file with no nodes still returns true.
        m_bEnable = CreateFlowGraph(prologueFileName);
        mPrologueCallback = prologueCallback;
        // Step timers use Time.deltaTime, which stays zero while timeScale is 0, so play speed is
        // set back to normal.
        Time.timeScale = 1.0f;
    }

    public void ExitPrologue()
    {
        // Disabling first stops Update from running further nodes or the cut-scene during the
        // teardown below.
        m_bEnable = false;
        mPrologueObjMgr.RemoveAll();
        mCutSceneMgr.Clear();
        GameApp.GetUIManager().CloseWnd("PrologueWnd");

        if (mPrologueCallback != null)
        {
            // The caller's callback runs after the objects, cut-scene and window are gone, but
            // before the custom camera is ended.
            mPrologueCallback();
        }

        GameApp.GetCameraManager().ForceEndCustomCamera();
    }
    
    bool CreateFlowGraph(string strPrologueFileName)
    {

        // Resources.Load takes a path without extension, relative to a Resources folder.
        string strPath = "DB/Prologue/" + strPrologueFileName;

        // Nodes from an earlier graph are dropped without OnExit.
        m_AllNodes.Clear();
        m_CurActiveNodes.Clear();
        m_RemoveNodes.Clear();
        m_AddNodes.Clear();
        
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched during parsing.
        xmlDoc.XmlResolver = null;
        TextAsset textAsset = Resources.Load(strPath, typeof(TextAsset)) as TextAsset;
        if(textAsset == null)
        {
            m_bEnable = false;
            return false;
        }
        
        xmlDoc.Load(new StringReader(textAsset.text));
        XmlElement rootElem = xmlDoc.DocumentElement;


        XmlNodeList childList = rootElem.ChildNodes;
        foreach(XmlNode child in childList)
        {
            // The cast needs every child of the root to be an element; a comment or text node
            // there throws InvalidCastException.
            XmlElement childElem = (XmlElement) child;

            int nodeID = System.Convert.ToInt32(childElem.GetAttribute("ID"));
            String strInstanceClass = childElem.GetAttribute("InstanceClassName");
            int instanceType = System.Convert.ToInt32(childElem.GetAttribute("InstanceClassType"));

            IFlowNode instanceNode = null;

            string strInstanceParam = string.Empty;
            // An element with an empty InstanceClassName is skipped and never enters the graph.
            if (strInstanceClass.Length > 0)
            {
                XmlElement param = (XmlElement)childElem.SelectSingleNode("Parameter");

                switch ((FlowNodeType)instanceType)
                {
                    case FlowNodeType.FNT_LOGIC:
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        // CreateInstance needs the full type name from this assembly and a public
                        // parameterless constructor, and it returns null when the type is not
                        // found.
                        instanceNode = (IFlowNode)assembly.CreateInstance(strInstanceClass);
                        if (instanceNode == null)
                        {
                            Debug.Log("CreateFlowGraph IFNode==null,FNT_LOGIC:" + strInstanceClass);
                            return false;
                        }
                        ((LogicBaseFNode)instanceNode).LoadXml(param);
                        break;
                    // Trigger and UI types create no instance, so the check below ends the load
                    // for them.
                    case FlowNodeType.FNT_TRIGGER:
                        break;
                    case FlowNodeType.FNT_UI:
                        break;
                }


                if (instanceNode == null)
                {
                    Debug.Log("CreateFlowGraph IFNode==null Name" + strInstanceParam);
                    return false;
                }


                BaseFlowNode flowNode = new BaseFlowNode(nodeID, instanceNode);
                flowNode.m_InstanceParam = strInstanceParam;

                // A duplicate ID makes Dictionary.Add throw ArgumentException.
                m_AllNodes.Add(flowNode.m_NodeID, flowNode);

                // SuccNextNodes, FailNextNodes and ParentNodes must each be present, even when
                // empty.
                XmlNodeList succNodeList = childElem.SelectSingleNode("SuccNextNodes").ChildNodes;
                foreach (XmlNode succNode in succNodeList)
                {
                    XmlElement succNodeElem = (XmlElement)succNode;
                    int nextNodeID = System.Convert.ToInt32(succNodeElem.GetAttribute("ID"));

                    flowNode.m_SuccNextNodes.Add(nextNodeID);
                }

                XmlNodeList failNodeList = childElem.SelectSingleNode("FailNextNodes").ChildNodes;
                foreach (XmlNode failNode in failNodeList)
                {
                    XmlElement failNodeElem = (XmlElement)failNode;
                    int nextNodeID = System.Convert.ToInt32(failNodeElem.GetAttribute("ID"));

                    flowNode.m_FailNextNodes.Add(nextNodeID);
                }

                XmlNodeList parentNodeList = childElem.SelectSingleNode("ParentNodes").ChildNodes;
                foreach (XmlNode parentNode in parentNodeList)
                {
                    XmlElement parentNodeElem = (XmlElement)parentNode;
                    int parentNodeID = System.Convert.ToInt32(parentNodeElem.GetAttribute("ID"));

                    flowNode.m_ParentNodes.Add(parentNodeID);
                }
            }
        }


        // The start node is the one whose ID is 0, not the first element in the file.
        if (m_AllNodes.Count > 0)
        {
            m_StartNode = m_AllNodes[0];
            // The start node is activated at once, so its OnAction runs inside EnterPrologue.
            AddActiveNode(m_StartNode);
            m_bEnable = true;
        }

        return true;
    }

    void AddActiveNode(BaseFlowNode flownode)
    {
        switch (flownode.GetInstanceNode().m_FlowNodeType)
        {
            case FlowNodeType.FNT_LOGIC:
                break;
            case FlowNodeType.FNT_TRIGGER:
                break;
            case FlowNodeType.FNT_UI:
                break;
        }
        m_CurActiveNodes.Add(flownode);

        // A node that passes CheckAction starts active and acts at once; otherwise it waits as
        // blocked and Update tries it again.
        if (flownode.CheckAction())
        {
            flownode.SetCurFlowNodeState(FlowNodeState.FNS_ACTIVE);
            flownode.OnAction();
        }
        else
        {
            flownode.SetCurFlowNodeState(FlowNodeState.FNS_BlOCK);
            flownode.OnBlock();
        }
    }

    void RemoveActiveNode(BaseFlowNode flownode)
    {
        switch (flownode.GetInstanceNode().m_FlowNodeType)
        {
            case FlowNodeType.FNT_LOGIC:
                break;
            case FlowNodeType.FNT_TRIGGER:
                break;
            case FlowNodeType.FNT_UI:
                break;
        }

        // OnExit runs before the node leaves the list, and Remove drops only its first occurrence.
        flownode.OnExit();
        m_CurActiveNodes.Remove(flownode);

    }
	
	
	void OnLevelWasLoaded (int level)
	{
		// Each scene load while this object lives starts the UI fade-out.
		GameApp.GetUIManager().StartFadeOut();
	}

	public void OnLevelDestroy()
	{
		// Only the active list is cleared; queued changes and m_bEnable stay as they are.
		m_CurActiveNodes.Clear();
	}
}
