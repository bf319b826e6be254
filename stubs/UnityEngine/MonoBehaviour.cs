// Part of the engine stand-in (a plain replacement for Unity 4.x's UnityEngine assembly; not Unity's code).
// MonoBehaviour: the script life cycle (Awake, OnEnable/OnDisable, Start, Update..., OnDestroy; run by EngineHost),
// coroutines and Invoke timers on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        /// <summary>
        /// Every construction, plain new included, adds the behaviour to the host's list with no
        /// message. Unity instead warns that a MonoBehaviour may not be created with new.
        /// </summary>
        public MonoBehaviour() { EngineHost.Behaviours.Add(this); }

        internal bool IsRunning { get { return m_Awoken && m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }

        internal void DoAwake()
        {
            if (m_Awoken || m_Destroyed) return;
            m_Awoken = true;
            EngineHost.CallMessage(this, "Awake");
            if (IsRunning) EngineHost.CallMessage(this, "OnEnable");
        }

        internal void UpdateRunning(bool wasRunning)
        {
            bool now = IsRunning;
            if (now && !wasRunning) EngineHost.CallMessage(this, "OnEnable");
            else if (!now && wasRunning) EngineHost.CallMessage(this, "OnDisable");
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            EngineHost.Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName) { EngineHost.Coroutines.ForEach(c => { if (c.m_Owner == this && c.m_MethodName == methodName) c.Stop(); }); }
        public void StopCoroutine(IEnumerator routine) { EngineHost.Coroutines.ForEach(c => { if (c.m_Owner == this && c.m_Routine == routine) c.Stop(); }); }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
        public void StopAllCoroutines() { EngineHost.Coroutines.ForEach(c => { if (c.m_Owner == this) c.Stop(); }); }

        // ---- Invoke ----
        internal class InvokeTimer
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
            public float repeatRate;
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.Invokes.Add(new InvokeTimer { owner = this, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
        }
        public void CancelInvoke() { EngineHost.Invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { EngineHost.Invokes.RemoveAll(i => i.owner == this && i.methodName == methodName); }
        public bool IsInvoking() { return EngineHost.Invokes.Exists(i => i.owner == this); }
        public bool IsInvoking(string methodName) { return EngineHost.Invokes.Exists(i => i.owner == this && i.methodName == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
