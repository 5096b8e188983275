// Stand-in for Unity's coroutine handle and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waiting;
        internal float m_resumeTime;
        internal int m_frame;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_root = routine;
            m_stack.Push(routine);
        }

        internal void Wait(object y)
        {
            m_waiting = y;
            // A frame's wait ends in the next frame; one begun between frames (the host's input, which
            // Unity handles inside a frame) in the frame after.
            m_frame = Time.frameCount + (Engine.InFrame ? 0 : 1);
            if (y is WaitForSeconds w) m_resumeTime = Time.time + w.m_seconds;
        }

        internal bool Ready()
        {
            switch (m_waiting)
            {
                case WaitForSeconds _: return Time.time + 1E-6f >= m_resumeTime;
                case Coroutine c: return c.m_done;
                case IAsyncWait a: return a.IsDone;
                default: return Time.frameCount > m_frame;
            }
        }
    }

    /// <summary>What a coroutine can wait on until it is done (asynchronous loads).</summary>
    public interface IAsyncWait
    {
        bool IsDone { get; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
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
        public float waitTime { get; set; }
        float m_until = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0f) m_until = Time.realtimeSinceStartup + waitTime;
                // Real time advances only by whole frames here, so this wait ends on a frame
                // boundary, not by the wall clock as in Unity.
                if (Time.realtimeSinceStartup + 1E-6f < m_until) return true;
                m_until = -1f;
                return false;
            }
        }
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
}
