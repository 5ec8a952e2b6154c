// Stand-in for Unity's scripting API: coroutines and the yield instructions the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;
        public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_allow = true;
        public bool isDone { get; private set; }
        /// <summary>
        /// progress is 0.9 until isDone and 1 after it in this stub, however far the work has gone;
        /// Unity reports the operation's real progress, rising from 0.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get { return m_allow; } set { m_allow = value; } }
        internal void Finish() { isDone = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal string m_methodName;
        internal bool m_done;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        int m_waitFrame;
        float m_resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }

        internal bool Ready(PlayerLoop.Phase phase)
        {
            if (Time.frameCount <= m_waitFrame && !(m_wait is WaitForEndOfFrame) && !(m_wait is WaitForFixedUpdate)) return false;
            if (m_wait == null) return phase == PlayerLoop.Phase.Update;
            if (m_wait is WaitForFixedUpdate) return phase == PlayerLoop.Phase.Fixed;
            if (m_wait is WaitForEndOfFrame) return phase == PlayerLoop.Phase.EndOfFrame;
            if (phase != PlayerLoop.Phase.Update) return false;
            if (m_wait is WaitForSeconds) return Time.time >= m_resumeAt;
            if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
            if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).isDone;
            if (m_wait is CustomYieldInstruction) return !((CustomYieldInstruction)m_wait).keepWaiting;
            return true;
        }

        internal void Step(PlayerLoop.Phase phase)
        {
            while (!m_done)
            {
                var top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator && !(current is CustomYieldInstruction))
                {
                    m_stack.Push((IEnumerator)current);
                    continue;
                }
                m_wait = current;
                m_waitFrame = Time.frameCount;
                if (current is WaitForSeconds) m_resumeAt = Time.time + ((WaitForSeconds)current).m_Seconds;
                return;
            }
        }
    }
}
