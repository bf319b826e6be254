/*
 * Event message with an id and a receiver; senders push user data in order and receivers read it
 * back by index.
 */
using System;
using System.Collections;

public class MLEvent
{
    public PsGameObject Receiver;
    public int m_iEventID;

    /// <summary>
    /// Store user defined event data.
    /// </summary>
    private ArrayList m_EventArgs;

    public MLEvent()
    {
        m_iEventID = -1;
        m_EventArgs = new ArrayList();
    }

    public MLEvent(int eventid)
    {
        m_iEventID = eventid;
        m_EventArgs = new ArrayList();
    }

    public void PushUserData<T>(T data)
    {
        m_EventArgs.Add(data);
    }

    /// <summary>
    /// An index past the end logs and yields default(T). The type must match the stored one, since
    /// a boxed int read as long throws.
    /// </summary>
    public T GetUserData<T>(int index)
    {
        if (index >= m_EventArgs.Count)
        {
            Debuger.LogError("MLEvent GetUserData Error:" + index);
            return default(T);
        }
        return (T)m_EventArgs[index];
    }

}
