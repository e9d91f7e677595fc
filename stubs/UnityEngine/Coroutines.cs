// Stand-in for the Unity engine's coroutine types (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitUntil, WaitWhile, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation).
// The headless frame loop (Headless.cs) runs them in virtual time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class YieldInstruction { }

    // The handle of a running coroutine; the frame loop keeps its state here.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;             // what it waits on: null = next frame
        internal double m_resumeAt;         // for WaitForSeconds (scaled time)
        internal int m_lastStepFrame = -1;
        internal bool m_done;
        internal List<Coroutine> m_waiters;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_deadline = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                // Time.s_unscaledTime is the frame loop's virtual clock, so this waits in
                // simulated seconds, whereas Unity counts real elapsed time.
                if (m_deadline < 0) m_deadline = Time.s_unscaledTime + waitTime;
                if (Time.s_unscaledTime + 1e-6 < m_deadline) return true;
                m_deadline = -1;
                return false;
            }
        }
        public override void Reset() { m_deadline = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => m_predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;
        internal Action m_onActivate;     // run when the operation may finish (scene activation)
        internal bool m_activationBlocked;
        Action<AsyncOperation> m_completed;

        public bool isDone => m_isDone;
        public float progress => m_isDone ? 1f : m_progress;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (m_isDone) value(this); else m_completed += value; }
            remove { m_completed -= value; }
        }

        public AsyncOperation() { }

        internal void Finish()
        {
            if (m_isDone) return;
            m_isDone = true;
            m_progress = 1f;
            Loop.OperationEnded(this);
            var c = m_completed; m_completed = null;
            try { c?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
