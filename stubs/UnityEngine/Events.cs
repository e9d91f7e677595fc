// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only RemoveAllListeners is declared on this base; Unity's UnityEventBase also has
        /// members for persistent listeners, such as GetPersistentEventCount.
        /// </summary>
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Only listeners added at runtime are held, so Invoke calls just these; Unity's UnityEvent
        /// also calls the persistent listeners set in the Inspector.
        /// </summary>
        readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke() { foreach (var c in m_calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_calls.Remove(call);
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke(T0 arg0) { foreach (var c in m_calls.ToArray()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> m_calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) => m_calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => m_calls.Remove(call);
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in m_calls.ToArray()) c(arg0, arg1); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1, T2>> m_calls = new List<UnityAction<T0, T1, T2>>();
        public void AddListener(UnityAction<T0, T1, T2> call) => m_calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => m_calls.Remove(call);
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var c in m_calls.ToArray()) c(arg0, arg1, arg2); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1, T2, T3>> m_calls = new List<UnityAction<T0, T1, T2, T3>>();
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => m_calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => m_calls.Remove(call);
        public override void RemoveAllListeners() => m_calls.Clear();
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (var c in m_calls.ToArray()) c(arg0, arg1, arg2, arg3); }
    }
}
