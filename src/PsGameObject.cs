/*
 * Wraps one Unity GameObject together with a network object ID and a list of event-handling
 * components. Components added through AddComponent get a back-reference to this wrapper and join
 * the list, and DispatchEvent hands each event to every one of them in the order they were added.
 * After Release destroys the instance, GetPosition returns zero and SetTransparent does nothing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class PsGameObject:IMLEventObj
{
    public GameObject m_ObjInstance = null;
    public ulong m_NetObjectID = 0;
    public List<IEventHandler> m_ML2ComponentList = new List<IEventHandler>();
    public PsGameObject()
    {
    }

    /// <summary>
    /// The reference is nulled after Destroy, so a second call does nothing.
    /// </summary>
    public virtual void Release()
    {
       if (m_ObjInstance != null)
        {
            UnityEngine.Object.Destroy(m_ObjInstance);
            m_ObjInstance = null;
        }
    } 
    /// <summary>
    /// Stamps this object as the receiver, then calls every component without stopping early; the
    /// result is true if any handler returned true.
    /// </summary>
    public virtual bool DispatchEvent(MLEvent mlEvent)
    {
        bool result = false; 
        mlEvent.Receiver = this; 
        for (int i = 0; i < m_ML2ComponentList.Count; ++i)
        {
            result |= m_ML2ComponentList[i].OnEvent(mlEvent); 
        } 
        return result;
    }
    public UnityEngine.Component AddComponent(string ComponentName)
    {
        if (m_ObjInstance != null)
        {
            // The added component must implement IEventHandler or the cast throws. Setting
            // m_PsGameObject and listing the component is what lets DispatchEvent reach it.
            IEventHandler comp = (IEventHandler)m_ObjInstance.AddComponent(ComponentName);
            if (comp == null)  
            {
                UnityEngine.Debug.LogError("AddComponent Error comp=null!!!");  
                return null;
            }  
            comp.m_PsGameObject = this;
            m_ML2ComponentList.Add(comp);
            return (UnityEngine.Component)comp;
        }
        else
        {
            UnityEngine.Debug.LogError("AddComponent Error m_ObjInstance=null!!!");
            return null;
        }
    }

    public Vector3 GetPosition() 
    {
        if (m_ObjInstance == null)
        {
            return Vector3.zero;
        }
        else
        {
            return m_ObjInstance.transform.position;
        }
    }
    
    public void SetTransparent(float alpha)
    {
        if (m_ObjInstance == null)
        {
            return;
        }
        // A zero or negative alpha hides the whole object instead of setting the value; any
        // positive alpha reactivates it first.
        if (alpha <= 0)
        {
            m_ObjInstance.SetActive(false);
            return;
        }

        m_ObjInstance.SetActive(true);
        // Reading materials gives each renderer its own material instances, so the change affects
        // only this object's renderers.
        Component[] renderComponentList = m_ObjInstance.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        foreach (SkinnedMeshRenderer renderer in renderComponentList)
        {
            for (int i = 0; i < renderer.materials.Length; ++i)
            {
                renderer.materials[i].SetFloat("_Transparent", alpha); 
            }
        }

        Component[] meshRenderComponentList = m_ObjInstance.GetComponentsInChildren(typeof(MeshRenderer));
        MeshRenderer meshRenderer;      
        for (int j = 0; j < meshRenderComponentList.Length; j++)
        {
            meshRenderer = (MeshRenderer)meshRenderComponentList[j];
            for (int i = 0; i < meshRenderer.materials.Length; ++i)
            {
                meshRenderer.materials[i].SetFloat("_Transparent", alpha);
            }
        }
    }
}
