// Stand-in for the Input System's actions: InputAction, InputActionMap and InputActionAsset read from
// .inputactions JSON. Each frame, after the device changes, every enabled action updates and calls back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem.Utilities
{
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        readonly TValue[] m_array;
        internal ReadOnlyArray(TValue[] array) => m_array = array;
        public int Count => m_array?.Length ?? 0;
        public TValue this[int index] => m_array[index];
        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(m_array ?? Array.Empty<TValue>())).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public string interactions { get; set; }
        public string processors { get; set; }
        public string groups { get; set; }
        public string action { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
    }

    public struct InputControlScheme
    {
        public string name { get; internal set; }
        public string bindingGroup { get; internal set; }
    }

    public interface IInputActionCollection : IEnumerable<InputAction>
    {
        InputBinding? bindingMask { get; set; }
        ReadOnlyArray<InputDevice>? devices { get; set; }
        ReadOnlyArray<InputControlScheme> controlSchemes { get; }
        bool Contains(InputAction action);
        void Enable();
        void Disable();
    }

    public interface IInputActionCollection2 : IInputActionCollection
    {
        IEnumerable<InputBinding> bindings { get; }
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
        int FindBinding(InputBinding mask, out InputAction action);
    }

    public sealed class InputAction
    {
        const float PressPoint = 0.5f, ReleasePoint = PressPoint * 0.75f;
        static readonly List<InputAction> s_enabled = new List<InputAction>();

        public struct CallbackContext
        {
            internal CallbackContext(InputAction action, InputActionPhase phase)
            {
                this.action = action;
                this.phase = phase;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public TValue ReadValue<TValue>() where TValue : struct => action?.ReadValue<TValue>() ?? default;
        }

        readonly InputActionType m_type;
        internal readonly string m_id;
        internal readonly List<InputBinding> m_bindings = new List<InputBinding>();
        InputActionPhase m_phase = InputActionPhase.Disabled;
        Vector2 m_value;
        bool m_isVector, m_pressed, m_initialCheck;
        int m_pressedFrame = -1, m_releasedFrame = -1, m_performedFrame = -1;

        internal InputAction(string name, InputActionType type, string id)
        {
            this.name = name;
            m_type = type;
            m_id = id;
        }

        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started, performed, canceled;

        public bool IsPressed() => m_pressed;
        public bool WasPressedThisFrame() => m_pressedFrame == Time.frameCount;
        public bool WasReleasedThisFrame() => m_releasedFrame == Time.frameCount;
        public bool triggered => m_performedFrame == Time.frameCount;

        /// <summary>The value as of this frame's update: a float from a button, a Vector2 from a vector control
        /// or a 2D composite; default while disabled or at rest.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (m_value.x == 0f && m_value.y == 0f) return default;
            if (typeof(TValue) == typeof(Vector2) && m_isVector) return (TValue)(object)m_value;
            if (typeof(TValue) == typeof(float) && !m_isVector) return (TValue)(object)m_value.x;
            throw new InvalidOperationException(
                $"Cannot read value of type '{typeof(TValue).Name}' from action '{name}': its value is a {(m_isVector ? "Vector2" : "float")}");
        }

        /// <summary>Enabled while its control is held: pressed, without a press this frame. A value action
        /// then reports its current value at the next update.</summary>
        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            s_enabled.Add(this);
            InputDevices.Hook();
            m_phase = InputActionPhase.Waiting;
            var (value, isVector) = Read();
            m_pressed = value.magnitude >= PressPoint;
            // Value and PassThrough actions both take the initial check here. So a PassThrough
            // action performs at the first update after Enable, even with its control at rest,
            // whereas Unity's Input System gives that check to Value actions only unless it is
            // asked for.
            if (m_type == InputActionType.Button) (m_value, m_isVector) = (value, isVector);
            else m_initialCheck = true;
        }

        /// <summary>Cancels the action if it is in progress.</summary>
        public void Disable()
        {
            if (!enabled) return;
            bool inProgress = m_phase == InputActionPhase.Started || m_phase == InputActionPhase.Performed;
            Forget();
            s_enabled.Remove(this);
            if (inProgress) Raise(canceled, InputActionPhase.Canceled);
            m_phase = InputActionPhase.Disabled;
        }

        void Forget()
        {
            enabled = m_pressed = m_initialCheck = false;
            m_value = Vector2.zero;
            m_pressedFrame = m_releasedFrame = m_performedFrame = -1;
            m_phase = InputActionPhase.Disabled;
        }

        internal static void ForgetAll()
        {
            foreach (var a in s_enabled) a.Forget();
            s_enabled.Clear();
        }

        internal static void UpdateAll()
        {
            foreach (var a in s_enabled.ToArray())
                if (a.enabled) a.Update();
        }

        void Update()
        {
            var (value, isVector) = Read();
            float actuation = value.magnitude;
            bool pressEdge = !m_pressed && actuation >= PressPoint, releaseEdge = m_pressed && actuation < ReleasePoint;
            if (pressEdge) m_pressedFrame = Time.frameCount;
            if (releaseEdge) m_releasedFrame = Time.frameCount;
            m_pressed = pressEdge || m_pressed && !releaseEdge;
            bool changed = value.x != m_value.x || value.y != m_value.y || m_initialCheck;
            bool atRest = value.x == 0f && value.y == 0f;
            m_initialCheck = false;
            (m_value, m_isVector) = (value, isVector);
            bool inProgress = m_phase == InputActionPhase.Started || m_phase == InputActionPhase.Performed;
            switch (m_type)
            {
                case InputActionType.Button:
                    if (pressEdge)
                    {
                        Raise(started, InputActionPhase.Started);
                        Perform();
                    }
                    else if (releaseEdge && inProgress) Cancel();
                    break;
                case InputActionType.Value:
                    if (!changed) break;
                    if (!atRest)
                    {
                        if (!inProgress) Raise(started, InputActionPhase.Started);
                        Perform();
                        if (enabled) m_phase = InputActionPhase.Started;
                    }
                    else if (inProgress) Cancel();
                    break;
                default:
                    if (changed) Perform();
                    break;
            }
        }

        void Perform()
        {
            if (!enabled) return;
            m_performedFrame = Time.frameCount;
            Raise(performed, InputActionPhase.Performed);
        }

        void Cancel()
        {
            Raise(canceled, InputActionPhase.Canceled);
            if (enabled) m_phase = InputActionPhase.Waiting;
        }

        // A callback that throws is logged, and the others still run.
        void Raise(Action<CallbackContext> handlers, InputActionPhase phase)
        {
            if (phase != InputActionPhase.Canceled && !enabled) return;
            m_phase = phase;
            if (handlers == null) return;
            var context = new CallbackContext(this, phase);
            foreach (Action<CallbackContext> h in handlers.GetInvocationList())
            {
                try
                {
                    h(context);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // The binding with the largest actuation drives the action.
        (Vector2 value, bool isVector) Read()
        {
            var best = (value: Vector2.zero, isVector: false);
            float bestMagnitude = -1f;
            for (int i = 0; i < m_bindings.Count; i++)
            {
                var b = m_bindings[i];
                Vector2 v;
                bool isVector;
                // Every composite is read as a 2D vector from parts named up, down, left and
                // right. A 1DAxis or modifier composite, which Unity's Input System runs, has
                // parts under other names, so it yields zero here.
                if (b.isComposite)
                {
                    int end = i + 1;
                    while (end < m_bindings.Count && m_bindings[end].isPartOfComposite) end++;
                    v = Composite(b.path, i + 1, end);
                    isVector = true;
                    i = end - 1;
                }
                else
                {
                    var control = b.isPartOfComposite ? null : InputDevices.Resolve(b.path);
                    if (control is Vector2Control vc) (v, isVector) = (vc.ReadValue(), true);
                    else if (control is ButtonControl bc) (v, isVector) = (new Vector2(bc.ReadValue(), 0f), false);
                    else continue;
                }
                if (v.magnitude > bestMagnitude) (best, bestMagnitude) = ((v, isVector), v.magnitude);
            }
            return best;
        }

        // 2DVector: parts up/down/left/right. Mode 0 (default) digital and normalized, 1 digital, 2 analog.
        Vector2 Composite(string path, int start, int end)
        {
            int mode = path.Contains("mode=2") ? 2 : path.Contains("mode=1") ? 1 : 0;
            float up = 0f, down = 0f, left = 0f, right = 0f;
            for (int i = start; i < end; i++)
            {
                var b = m_bindings[i];
                float p = (InputDevices.Resolve(b.path) as ButtonControl)?.ReadValue() ?? 0f;
                if (mode != 2) p = p >= PressPoint ? 1f : 0f;
                switch (b.name?.ToLowerInvariant())
                {
                    case "up": up = Mathf.Max(up, p); break;
                    case "down": down = Mathf.Max(down, p); break;
                    case "left": left = Mathf.Max(left, p); break;
                    case "right": right = Mathf.Max(right, p); break;
                }
            }
            var v = new Vector2(right - left, up - down);
            return mode == 0 ? v.normalized : v;
        }

        internal bool Is(string nameOrId) =>
            string.Equals(name, nameOrId, StringComparison.OrdinalIgnoreCase) || string.Equals(m_id, nameOrId, StringComparison.OrdinalIgnoreCase);
    }

    public sealed class InputActionMap
    {
        internal readonly List<InputAction> m_actions = new List<InputAction>();
        internal readonly List<InputBinding> m_bindings = new List<InputBinding>();
        internal string m_id;

        internal InputActionMap(string name) => this.name = name;

        public string name { get; }
        public ReadOnlyArray<InputAction> actions => new ReadOnlyArray<InputAction>(m_actions.ToArray());
        public bool enabled => m_actions.Any(a => a.enabled);
        /// <summary>
        /// A missing action throws ArgumentException here, unlike Unity's indexer, which throws
        /// KeyNotFoundException.
        /// </summary>
        public InputAction this[string actionNameOrId] => FindAction(actionNameOrId, true);

        public void Enable() => m_actions.ForEach(a => a.Enable());
        public void Disable() => m_actions.ForEach(a => a.Disable());

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false) =>
            m_actions.FirstOrDefault(a => a.Is(actionNameOrId))
            ?? (throwIfNotFound ? throw new ArgumentException($"No action '{actionNameOrId}' in map '{name}'") : (InputAction)null);
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        readonly List<InputActionMap> m_maps = new List<InputActionMap>();
        InputControlScheme[] m_schemes = Array.Empty<InputControlScheme>();

        public ReadOnlyArray<InputActionMap> actionMaps => new ReadOnlyArray<InputActionMap>(m_maps.ToArray());
        /// <summary>
        /// Both the mask and the device list are only stored. In Unity's Input System they limit
        /// which bindings drive the actions, but here neither changes what any action reads.
        /// </summary>
        public InputBinding? bindingMask { get; set; }
        public ReadOnlyArray<InputDevice>? devices { get; set; }
        public ReadOnlyArray<InputControlScheme> controlSchemes => new ReadOnlyArray<InputControlScheme>(m_schemes);
        public IEnumerable<InputBinding> bindings => m_maps.SelectMany(m => m.m_bindings);

        /// <summary>Reads the .inputactions JSON: name, maps (actions, bindings) and controlSchemes.
        /// Interactions, processors and composites other than 2DVector are not run; each is logged.</summary>
        public static InputActionAsset FromJson(string json)
        {
            var root = JObject.Parse(json);
            var asset = CreateInstance<InputActionAsset>();
            asset.name = (string)root["name"] ?? "";
            foreach (var m in root["maps"] ?? new JArray())
            {
                var map = new InputActionMap((string)m["name"]) { m_id = (string)m["id"] };
                foreach (var a in m["actions"] ?? new JArray())
                {
                    Enum.TryParse((string)a["type"], out InputActionType type);
                    map.m_actions.Add(new InputAction((string)a["name"], type, (string)a["id"]));
                }
                foreach (var b in m["bindings"] ?? new JArray())
                {
                    var binding = new InputBinding
                    {
                        name = (string)b["name"], path = (string)b["path"], interactions = (string)b["interactions"],
                        processors = (string)b["processors"], groups = (string)b["groups"], action = (string)b["action"],
                        isComposite = (bool?)b["isComposite"] ?? false, isPartOfComposite = (bool?)b["isPartOfComposite"] ?? false,
                    };
                    if (!string.IsNullOrEmpty(binding.interactions) || !string.IsNullOrEmpty(binding.processors)
                        || binding.isComposite && !(binding.path ?? "").StartsWith("2DVector") && !(binding.path ?? "").StartsWith("Dpad"))
                        Debug.LogWarning($"Input stand-in: binding '{binding.name ?? binding.path}' of '{binding.action}' uses what it does not run");
                    map.m_bindings.Add(binding);
                    map.FindAction(binding.action)?.m_bindings.Add(binding);
                }
                asset.m_maps.Add(map);
            }
            asset.m_schemes = (root["controlSchemes"] ?? new JArray())
                .Select(s => new InputControlScheme { name = (string)s["name"], bindingGroup = (string)s["bindingGroup"] }).ToArray();
            return asset;
        }

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false) =>
            m_maps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase) || m.m_id == nameOrId)
            ?? (throwIfNotFound ? throw new ArgumentException($"No action map '{nameOrId}' in asset '{name}'") : (InputActionMap)null);

        /// <summary>By name or id, or "Map/Action".</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            int slash = actionNameOrId.IndexOf('/');
            var action = slash >= 0
                ? FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1))
                : m_maps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
            if (action == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in asset '{name}'");
            return action;
        }

        /// <summary>The index in its action's bindings of the first binding that matches the mask's set fields.</summary>
        public int FindBinding(InputBinding mask, out InputAction action)
        {
            bool Same(string m, string b) => m == null || string.Equals(m, b, StringComparison.OrdinalIgnoreCase);
            foreach (var a in this)
                for (int i = 0; i < a.m_bindings.Count; i++)
                {
                    var b = a.m_bindings[i];
                    // Only name, path, action and groups are compared, so a mask's interactions or
                    // processors are ignored here, though Unity's binding masks match on those as
                    // well.
                    if (Same(mask.name, b.name) && Same(mask.path, b.path) && Same(mask.action, b.action)
                        && (mask.groups == null || (b.groups ?? "").Split(';').Contains(mask.groups, StringComparer.OrdinalIgnoreCase)))
                    {
                        action = a;
                        return i;
                    }
                }
            action = null;
            return -1;
        }

        public bool Contains(InputAction action) => m_maps.Any(m => m.m_actions.Contains(action));
        public void Enable() => m_maps.ForEach(m => m.Enable());
        public void Disable() => m_maps.ForEach(m => m.Disable());
        public IEnumerator<InputAction> GetEnumerator() => m_maps.SelectMany(m => m.m_actions).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
