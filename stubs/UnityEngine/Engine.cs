// Stand-in for Unity's player loop: the lifecycle messages, frame stepping, coroutines, Invoke and Destroy.
// The host and the tests drive it with Engine.Step; nothing in the game calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time, float repeat)> s_invokes =
            new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> s_pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Length of one frame in seconds of unscaled time.</summary>
        public static float FrameLength = 0.02f;

        /// <summary>Hooks run each frame at the point Unity runs them: input before FixedUpdate, physics after it, animation after Update.</summary>
        public static event Action BeforeFrame, AfterFixedUpdate, AfterUpdate;

        /// <summary>Forgets every object and resets the clock: a fresh start of the player.</summary>
        public static void Reset()
        {
            InFrame = false;
            foreach (var r in Roots.ToArray()) DestroyNow(r);
            Roots.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            Time.Reset();
            InputSystem.InputDevices.Reset();
            SceneManagement.SceneManager.Reset();
            AssetData.ClearCache();
        }

        /// <summary>Unity's quit: OnApplicationQuit to each active behaviour, then OnDisable to all, then OnDestroy to all.</summary>
        internal static void Quit()
        {
            foreach (var b in s_behaviours.ToArray())
                if (b.isActiveAndEnabled && !b.m_destroyed) Call(b, "OnApplicationQuit", null);
            foreach (var r in Roots.ToArray()) HierarchyActiveChanged(r, false);
            foreach (var r in Roots.ToArray()) DestroyNow(r);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        internal static bool InFrame { get; private set; }

        static void Frame()
        {
            InFrame = true;
            Time.BeginFrame(FrameLength);
            BeforeFrame?.Invoke();
            RunStarts();
            // Unity caps the fixed steps of one frame through Time.maximumDeltaTime; this loop has
            // no such cap and steps until fixed time is within 1E-5 s of frame time, and runs none
            // while timeScale is 0.
            while (Time.timeScale > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1E-5f)
            {
                Time.BeginFixedStep();
                foreach (var b in Live()) Call(b, "FixedUpdate", null);
                ResumeCoroutines(c => c.m_waiting is WaitForFixedUpdate);
                AfterFixedUpdate?.Invoke();
                Time.EndFixedStep();
            }
            RunStarts();
            foreach (var b in Live()) Call(b, "Update", null);
            RunInvokes();
            ResumeCoroutines(c => c.Ready() && !(c.m_waiting is WaitForEndOfFrame) && !(c.m_waiting is WaitForFixedUpdate));
            AfterUpdate?.Invoke();
            foreach (var b in Live()) Call(b, "LateUpdate", null);
            // Unity resumes WaitForEndOfFrame after the frame is rendered; with no rendering here
            // it resumes right after LateUpdate, before the delayed destroys of this frame run.
            ResumeCoroutines(c => c.m_waiting is WaitForEndOfFrame);
            RunDestroys();
            InFrame = false;
        }

        static IEnumerable<MonoBehaviour> Live() =>
            s_behaviours.ToArray().Where(b => b.m_started && b.isActiveAndEnabled && !b.m_destroyed);

        static void RunStarts()
        {
            while (true)
            {
                var pending = s_behaviours.Where(b => !b.m_started && b.m_awoken && b.isActiveAndEnabled && !b.m_destroyed).ToArray();
                if (pending.Length == 0) return;
                foreach (var b in pending)
                {
                    if (b.m_started || !b.isActiveAndEnabled) continue;
                    b.m_started = true;
                    var r = Call(b, "Start", null);
                    if (r is IEnumerator e) StartCoroutine(b, e);
                }
            }
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) s_behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy && c is Behaviour b) Activate(b);
        }

        /// <summary>Runs the lifecycle of an object tree built without it (clones, data), if it is active.</summary>
        public static void Register(GameObject root)
        {
            foreach (var go in root.transform.Walk())
                foreach (var mb in go.m_components.OfType<MonoBehaviour>())
                    if (!s_behaviours.Contains(mb)) s_behaviours.Add(mb);
            if (root.activeInHierarchy) HierarchyActiveChanged(root, true);
        }

        static void Activate(Behaviour b)
        {
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake", null);
            }
            if (b.m_enabled && !b.m_onEnableCalled && b.gameObject.activeInHierarchy && !b.m_destroyed)
            {
                b.m_onEnableCalled = true;
                Call(b, "OnEnable", null);
            }
        }

        static void Deactivate(Behaviour b)
        {
            if (!b.m_onEnableCalled) return;
            b.m_onEnableCalled = false;
            Call(b, "OnDisable", null);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (var g in go.transform.Walk())
            {
                if (active && !g.activeInHierarchy) continue;
                foreach (var c in g.m_components.ToArray())
                {
                    if (!(c is Behaviour b) || b.m_destroyed) continue;
                    if (active) Activate(b);
                    else
                    {
                        Deactivate(b);
                        if (b is MonoBehaviour mb) StopAllCoroutines(mb);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (b.m_enabled) Activate(b);
            else Deactivate(b);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t) => s_pendingDestroy.Add((obj, Time.time + t));

        static void RunDestroys()
        {
            var due = s_pendingDestroy.Where(p => p.time <= Time.time + 1E-6f).ToArray();
            foreach (var p in due)
            {
                s_pendingDestroy.Remove(p);
                if (p.obj) DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy)
                    {
                        go.m_activeSelf = false;
                        HierarchyActiveChanged(go, false);
                    }
                    foreach (var g in go.transform.Walk().ToArray())
                        foreach (var c in g.m_components.ToArray()) DestroyComponent(c);
                    foreach (var g in go.transform.Walk().ToArray()) g.m_destroyed = true;
                    var parent = go.transform.m_parent;
                    if (parent != null) parent.m_children.Remove(go.transform);
                    else Roots.Remove(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.m_components.Remove(c);
                    break;
                default:
                    obj.m_destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is Behaviour b)
            {
                Deactivate(b);
                if (b is MonoBehaviour mb)
                {
                    StopAllCoroutines(mb);
                    CancelInvoke(mb, null);
                    s_behaviours.Remove(mb);
                }
                if (b.m_awoken) Call(b, "OnDestroy", null);
            }
            c.m_destroyed = true;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            return s_methods[(type, name)] = m;
        }

        /// <summary>Calls a message method as Unity does: an exception is logged, not thrown.</summary>
        internal static object Call(object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            // An argument typed in the inspector comes as text; a bool or number parameter takes its value.
            if (ps.Length == 1 && arg is string text && ps[0].ParameterType.IsPrimitive)
                arg = Convert.ChangeType(text, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            try
            {
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static bool CallMessage(object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            var r = Call(target, name, arg);
            if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            return true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                var top = c.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine))
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                c.Wait(y);
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            s_coroutines.Remove(c);
        }

        static void ResumeCoroutines(Func<Coroutine, bool> filter)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_done || !s_coroutines.Contains(c) || !filter(c)) continue;
                if (c.m_waiting is WaitForEndOfFrame || c.m_waiting is WaitForFixedUpdate || c.Ready()) Advance(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_owner == owner) Finish(routine);
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in s_coroutines.Where(c => c.m_owner == owner && c.m_stack.Contains(routine)).ToArray()) Finish(c);
        }
        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            // Unity's string form of StopCoroutine stops only coroutines started by method name;
            // this one stops any coroutine of the owner whose root iterator's type name contains
            // "<methodName>".
            foreach (var c in s_coroutines.Where(c => c.m_owner == owner && c.m_root.GetType().Name.Contains("<" + methodName + ">")).ToArray())
                Finish(c);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_coroutines.Where(c => c.m_owner == owner).ToArray()) Finish(c);
        }

        // ---- Invoke ----

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            s_invokes.Add((owner, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            s_invokes.Any(i => i.owner == (object)owner && i.method == method);

        static void RunInvokes()
        {
            foreach (var i in s_invokes.ToArray())
            {
                if (i.time > Time.time + 1E-6f || !s_invokes.Contains(i)) continue;
                s_invokes.Remove(i);
                if (!i.owner) continue;
                if (i.repeat > 0f) s_invokes.Add((i.owner, i.method, i.time + i.repeat, i.repeat));
                CallMessage(i.owner, i.method, null);
            }
        }
    }
}
