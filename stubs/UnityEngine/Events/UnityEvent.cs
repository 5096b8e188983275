// Stand-in for UnityEngine.Events: listeners added at run time. Calls wired in the editor come from
// the data as a list of {target, method} pairs, called by name on the target.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public string m_StringArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<Delegate> m_listeners = new List<Delegate>();

        protected void Add(Delegate d) { if (d != null) m_listeners.Add(d); }
        protected void Remove(Delegate d) => m_listeners.Remove(d);
        public void RemoveAllListeners() => m_listeners.Clear();
        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        protected void Raise(params object[] args)
        {
            foreach (var call in m_PersistentCalls)
            {
                if (!call.m_Target) continue;
                object target = call.m_Target;
                // Unity chooses each persistent call's argument by the call's mode and skips calls
                // set to Off. This stub has neither: it passes the string argument when one is
                // set, else the event's first argument, and calls the method by its name.
                Engine.Call(target, call.m_MethodName, call.m_StringArgument ?? (args.Length > 0 ? args[0] : null));
            }
            // A listener's exception reaches the caller as itself, as from a direct call.
            foreach (var d in m_listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Raise();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Raise(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => Raise(arg0, arg1);
    }
}
