/*
 * Base event-handling MonoBehaviour; OnEvent accepts every event unless overridden.
 */
using UnityEngine;

public class IEventHandler : MonoBehaviour,IMLEvent
{
    public PsGameObject m_PsGameObject;

    public virtual bool OnEvent(MLEvent mlevent)
    {
        return true;
    }
}
