// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// Coroutine: a running IEnumerator of a MonoBehaviour, stepped by EngineHost each frame. It waits for what it
// yields: null or a number (next frame), WaitForSeconds (simulated time), WaitForEndOfFrame, another
// Coroutine or IEnumerator (until it ends), WWW and AsyncOperation (until isDone).
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_WaitFrame;
        internal bool m_EndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
        }

        internal void Stop()
        {
            m_Done = true;
        }

        // Runs the routine up to its next yield.
        internal void Step()
        {
            if (m_Done) return;
            if (Object.IsNull(m_Owner)) { m_Done = true; return; }
            try
            {
                if (!m_Routine.MoveNext()) { m_Done = true; return; }
            }
            catch (Exception e)
            {
                m_Done = true;
                Debug.LogException(e);
                return;
            }
            object y = m_Routine.Current;
            m_Wait = null;
            m_WaitUntil = -1f;
            m_EndOfFrame = false;
            m_WaitFrame = Time.frameCount;
            if (y is WaitForSeconds) m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
            else if (y is WaitForEndOfFrame) m_EndOfFrame = true;
            else if (y is IEnumerator)
            {
                Coroutine child = new Coroutine(m_Owner, (IEnumerator)y, null);
                EngineHost.Coroutines.Add(child);
                child.Step();
                m_Wait = child;
            }
            else if (y is Coroutine || y is WWW || y is AsyncOperation) m_Wait = y;
        }

        // Whether what the routine waits for has come (checked once per frame, and at the end of the frame).
        internal bool Ready(bool endOfFrame)
        {
            if (m_Done) return false;
            if (m_EndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
            if (m_Wait is WWW) return ((WWW)m_Wait).isDone;
            if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
            if (m_WaitUntil >= 0f) return Time.time >= m_WaitUntil;
            return Time.frameCount > m_WaitFrame;
        }
    }
}
