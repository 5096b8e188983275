// Stand-in for Addressables' operation handles: a load finishes on the next frame, or at once on WaitForCompletion.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    internal sealed class AsyncOp
    {
        static readonly List<AsyncOp> s_pending = new List<AsyncOp>();
        readonly Func<object> m_run;
        internal readonly List<(Delegate callback, Action run)> m_completed = new List<(Delegate, Action)>();
        internal object m_result;
        internal AsyncOperationStatus m_status;
        internal bool m_isInstance;

        static AsyncOp() => Engine.BeforeFrame += () => { foreach (var op in s_pending.ToArray()) op.Complete(); };

        /// <summary>Queues a load; its result is null when it fails.</summary>
        internal AsyncOp(Func<object> run)
        {
            m_run = run;
            s_pending.Add(this);
        }

        internal bool Done => m_status != AsyncOperationStatus.None;

        internal void Complete()
        {
            if (Done) return;
            s_pending.Remove(this);
            m_result = m_run();
            m_status = m_result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            foreach (var c in m_completed.ToArray()) c.run();
        }

        internal static void Reset() => s_pending.Clear();
    }

    public struct AsyncOperationHandle : IAsyncWait
    {
        internal readonly AsyncOp m_op;
        internal AsyncOperationHandle(AsyncOp op) { m_op = op; }
        public bool IsDone => m_op != null && m_op.Done;
        /// <summary>
        /// Progress is only 0 until the load is done and 1 after it, for both handle types, unlike
        /// Addressables, which reports fractions as a load goes.
        /// </summary>
        public float PercentComplete => IsDone ? 1f : 0f;
    }

    public struct AsyncOperationHandle<TObject> : IAsyncWait
    {
        internal readonly AsyncOp m_op;
        internal AsyncOperationHandle(AsyncOp op) { m_op = op; }
        public bool IsDone => m_op != null && m_op.Done;
        public float PercentComplete => IsDone ? 1f : 0f;
        public AsyncOperationStatus Status => m_op?.m_status ?? AsyncOperationStatus.None;
        public TObject Result => m_op?.m_result is TObject r ? r : default;

        public TObject WaitForCompletion()
        {
            m_op?.Complete();
            return Result;
        }

        /// <summary>Raised when the load is done; a handler added after that is called at once.</summary>
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                var handle = this;
                if (IsDone) value(handle);
                else m_op.m_completed.Add((value, () => value(handle)));
            }
            remove => m_op?.m_completed.RemoveAll(c => c.callback == (Delegate)value);
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> h) => new AsyncOperationHandle(h.m_op);
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public Scene Scene { get; internal set; }
    }
}
