// Stand-in for Unity's Animator: named states with a length and animation events, played by name (no controller graph).
// Data (serialized fields of the Animator, filled from the object's JSON):
//   m_states: [{"name": "Death", "length": 0.5, "loop": false,
//               "events": [{"time": 0.4, "function": "DestroyMe", "stringParameter": "", "intParameter": 0, "floatParameter": 0}]}]
//   m_defaultState: the state entered when the Animator is enabled (empty: the first state);
//   m_unscaledTime: advance with unscaled time (Unity's UnscaledTime update mode).
// After Update each frame the current state's time advances by deltaTime * speed. An event whose time is passed calls its
// function by name on the MonoBehaviours of the Animator's GameObject, with the parameter the method takes. A looping
// state fires its events every cycle; a non-looping one holds at its end (normalizedTime >= 1).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        public class State
        {
            public string name;
            public float length;
            public bool loop;
            public List<Event> events = new List<Event>();
        }

        [Serializable]
        public class Event
        {
            public float time;
            public string function;
            public string stringParameter;
            public int intParameter;
            public float floatParameter;
        }

        const float Epsilon = 1E-5f;
        static readonly List<Animator> s_enabled = new List<Animator>();
        static Animator() => Engine.AfterUpdate += UpdateAll;

        [SerializeField] List<State> m_states = new List<State>();
        [SerializeField] string m_defaultState;
        [SerializeField] bool m_unscaledTime;
        State m_current;
        float m_time;
        bool m_fresh;
        int m_entries;

        public float speed { get; set; } = 1f;

        /// <summary>CRC-32 of the name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1u)));
            }
            return (int)~crc;
        }

        /// <summary>Without a normalizedTime, a state that is already playing goes on; with one, it starts there.</summary>
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var s = m_states.FirstOrDefault(x => x.name == stateName);
            if (s == null)
            {
                Debug.LogWarning($"Animator.GotoState: State could not be found: '{stateName}' on '{name}'");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (s == m_current) return;
                normalizedTime = 0f;
            }
            Enter(s, normalizedTime * s.length);
        }

        /// <summary>The blend is not modelled: the state is entered at once, as Play does.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_current, m_time);

        void Enter(State s, float time)
        {
            m_current = s;
            m_time = time;
            m_fresh = true;
            m_entries++;
        }

        void OnEnable()
        {
            s_enabled.Add(this);
            if (m_current != null || m_states.Count == 0) return;
            Enter(m_states.FirstOrDefault(x => x.name == m_defaultState) ?? m_states[0], 0f);
        }

        // Unity rebinds a disabled Animator: it starts again from the default state.
        void OnDisable()
        {
            s_enabled.Remove(this);
            m_current = null;
        }

        static void UpdateAll()
        {
            foreach (var a in s_enabled.ToArray())
                if (a && a.isActiveAndEnabled) a.Advance((a.m_unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * a.speed);
        }

        void Advance(float dt)
        {
            var s = m_current;
            if (s == null || dt <= 0f) return;
            float from = m_time, to = m_time + dt;
            bool inclusive = m_fresh;
            m_time = to;
            m_fresh = false;
            int entries = m_entries;
            bool cycles = s.loop && s.length > 0f;
            int first = cycles ? Mathf.FloorToInt(from / s.length) : 0, last = cycles ? Mathf.FloorToInt((to + Epsilon) / s.length) : 0;
            for (int k = first; k <= last; k++)
            {
                foreach (var e in s.events.OrderBy(x => x.time))
                {
                    float t = k * s.length + e.time;
                    if (!(t > from + Epsilon || inclusive && t >= from - Epsilon) || t > to + Epsilon) continue;
                    Fire(s, e);
                    if (m_entries != entries || !isActiveAndEnabled) return;
                }
            }
        }

        void Fire(State s, Event e)
        {
            bool received = false;
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
            {
                var m = Engine.FindMethod(mb.GetType(), e.function);
                if (m == null) continue;
                received = true;
                var p = m.GetParameters().Select(x => x.ParameterType).FirstOrDefault();
                object arg = p == typeof(string) ? e.stringParameter : p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : (object)null;
                Engine.CallMessage(mb, e.function, arg);
            }
            if (!received)
                Debug.LogError($"'{name}' AnimationEvent '{e.function}' on animation '{s.name}' has no receiver! Are you missing a component?");
        }

    }

    public struct AnimatorStateInfo
    {
        readonly string m_name;
        internal AnimatorStateInfo(Animator.State state, float time)
        {
            m_name = state?.name;
            length = state?.length ?? 0f;
            normalizedTime = length > 0f ? time / length : 0f;
        }

        /// <summary>Seconds; 0 when the Animator plays no state.</summary>
        public float length { get; }
        /// <summary>Grows past 1 as in Unity: its integer part counts the loops done.</summary>
        public float normalizedTime { get; }
        public bool IsName(string name) => m_name != null && (name == m_name || name == "Base Layer." + m_name);
    }
}
