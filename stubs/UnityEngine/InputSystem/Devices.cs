// Stand-in for the Input System's devices and settings. The host feeds the controls with Set; a change
// made between frames counts from the next frame, as a queued event would, and then the actions update.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Controls
{
    public abstract class InputControl
    {
        public string name { get; internal set; }
        public string path { get; internal set; }
        internal virtual void Apply() { }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        public abstract TValue ReadValue();
    }

    public class ButtonControl : InputControl<float>
    {
        bool m_pressed, m_pending;
        int m_pressedFrame = -1, m_releasedFrame = -1;

        public bool isPressed => m_pressed;
        public bool wasPressedThisFrame => m_pressedFrame == Time.frameCount;
        public bool wasReleasedThisFrame => m_releasedFrame == Time.frameCount;
        public override float ReadValue() => m_pressed ? 1f : 0f;

        /// <summary>Host side: the button goes down (true) or up (false) from the next frame.</summary>
        public void Set(bool pressed)
        {
            m_pending = pressed;
            InputDevices.Queue(this);
        }

        internal override void Apply()
        {
            if (m_pending == m_pressed) return;
            m_pressed = m_pending;
            if (m_pressed) m_pressedFrame = Time.frameCount;
            else m_releasedFrame = Time.frameCount;
        }
    }

    public class KeyControl : ButtonControl
    {
        public Key keyCode { get; internal set; }
    }

    public class Vector2Control : InputControl<Vector2>
    {
        Vector2 m_value, m_pending;
        internal bool m_delta;
        public override Vector2 ReadValue() => m_value;

        /// <summary>Host side: the value from the next frame. A delta control (scroll, in notches; delta)
        /// adds up what is set between frames and goes back to zero the frame after.</summary>
        public void Set(Vector2 value)
        {
            m_pending = m_delta ? m_pending + value : value;
            InputDevices.Queue(this);
        }

        internal override void Apply()
        {
            m_value = m_pending;
            if (!m_delta || (m_value.x == 0f && m_value.y == 0f)) return;
            m_pending = Vector2.zero;
            InputDevices.Queue(this);
        }
    }

    public class TouchControl : InputControl
    {
        public ButtonControl press { get; } = new ButtonControl { name = "press" };
        public Vector2Control position { get; } = new Vector2Control { name = "position" };
    }
}

namespace UnityEngine.InputSystem
{
    using UnityEngine.InputSystem.Controls;

    public abstract class InputDevice
    {
        public string name => GetType().Name;
        internal virtual InputControl FindControl(string name) => null;
    }

    public class Pointer : InputDevice
    {
        public Vector2Control position { get; } = new Vector2Control { name = "position", path = "/Mouse/position" };
        public Vector2Control delta { get; } = new Vector2Control { name = "delta", m_delta = true };

        internal override InputControl FindControl(string name) =>
            name == "position" ? position : name == "delta" ? (InputControl)delta : null;
    }

    public class Mouse : Pointer
    {
        public static Mouse current { get; internal set; } = new Mouse();
        public ButtonControl leftButton { get; } = new ButtonControl { name = "leftButton", path = "/Mouse/leftButton" };
        public ButtonControl rightButton { get; } = new ButtonControl { name = "rightButton", path = "/Mouse/rightButton" };
        public ButtonControl middleButton { get; } = new ButtonControl { name = "middleButton", path = "/Mouse/middleButton" };
        public Vector2Control scroll { get; } = new Vector2Control { name = "scroll", path = "/Mouse/scroll", m_delta = true };

        internal override InputControl FindControl(string name)
        {
            switch (name)
            {
                case "leftbutton": return leftButton;
                case "rightbutton": return rightButton;
                case "middlebutton": return middleButton;
                case "scroll": return scroll;
                default: return base.FindControl(name);
            }
        }
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; internal set; }
        public Vector2Control rightStick { get; } = new Vector2Control { name = "rightStick", path = "/Gamepad/rightStick" };
    }

    public class Touchscreen : Pointer
    {
        public static Touchscreen current { get; internal set; } = new Touchscreen();
        public TouchControl primaryTouch { get; } = new TouchControl();
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; internal set; } = new Keyboard();
        readonly Dictionary<Key, KeyControl> m_keys = new Dictionary<Key, KeyControl>();
        static readonly Dictionary<string, Key> s_names = KeyNames();

        static string ControlName(Key key)
        {
            var n = key.ToString();
            return char.ToLowerInvariant(n[0]) + n.Substring(1);
        }

        // Control names: the lowerCamelCase key name ("leftArrow"); a digit key is also "1".
        static Dictionary<string, Key> KeyNames()
        {
            var names = new Dictionary<string, Key>(StringComparer.OrdinalIgnoreCase) { ["anyKey"] = Key.None };
            foreach (Key k in Enum.GetValues(typeof(Key)))
            {
                if (k == Key.None) continue;
                names[ControlName(k)] = k;
                if (k >= Key.Digit1 && k <= Key.Digit0) names[k.ToString().Substring(5)] = k;
            }
            return names;
        }

        internal override InputControl FindControl(string name) => s_names.TryGetValue(name, out var k) ? this[k] : null;

        public KeyControl this[Key key]
        {
            get
            {
                if (!m_keys.TryGetValue(key, out var k))
                {
                    var name = ControlName(key);
                    m_keys[key] = k = new KeyControl { keyCode = key, name = name, path = "/Keyboard/" + name };
                }
                return k;
            }
        }

        /// <summary>
        /// anyKey here is a key of its own that changes only through its own Set or the name
        /// "anyKey". In the Input System it reads as pressed whenever any key is down.
        /// </summary>
        public KeyControl anyKey => this[Key.None];
        public KeyControl escapeKey => this[Key.Escape];
        public KeyControl spaceKey => this[Key.Space];
        public KeyControl enterKey => this[Key.Enter];
        public KeyControl tabKey => this[Key.Tab];
        public KeyControl leftShiftKey => this[Key.LeftShift];
        public KeyControl upArrowKey => this[Key.UpArrow];
        public KeyControl downArrowKey => this[Key.DownArrow];
        public KeyControl leftArrowKey => this[Key.LeftArrow];
        public KeyControl rightArrowKey => this[Key.RightArrow];
        public KeyControl wKey => this[Key.W];
        public KeyControl aKey => this[Key.A];
        public KeyControl sKey => this[Key.S];
        public KeyControl dKey => this[Key.D];
        public KeyControl eKey => this[Key.E];
        public KeyControl qKey => this[Key.Q];
        public KeyControl rKey => this[Key.R];
        public KeyControl fKey => this[Key.F];
        public KeyControl iKey => this[Key.I];
        public KeyControl tKey => this[Key.T];
        public KeyControl bKey => this[Key.B];
        public KeyControl digit1Key => this[Key.Digit1];
        public KeyControl digit2Key => this[Key.Digit2];
        public KeyControl digit3Key => this[Key.Digit3];
        public KeyControl digit4Key => this[Key.Digit4];
        public KeyControl digit5Key => this[Key.Digit5];
        public KeyControl digit6Key => this[Key.Digit6];
        public KeyControl digit7Key => this[Key.Digit7];
        public KeyControl digit8Key => this[Key.Digit8];
        public KeyControl digit9Key => this[Key.Digit9];
        public KeyControl digit0Key => this[Key.Digit0];
    }

    public enum Key
    {
        None, Space, Enter, Tab, Backquote, Quote, Semicolon, Comma, Period, Slash, Backslash, LeftBracket, RightBracket,
        Minus, Equals, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Digit1, Digit2, Digit3, Digit4, Digit5, Digit6, Digit7, Digit8, Digit9, Digit0, LeftShift, RightShift,
        LeftAlt, RightAlt, LeftCtrl, RightCtrl, LeftMeta, RightMeta, ContextMenu, Escape, LeftArrow, RightArrow,
        UpArrow, DownArrow, Backspace, PageDown, PageUp, Home, End, Insert, Delete, CapsLock, NumLock, PrintScreen,
        ScrollLock, Pause, NumpadEnter, NumpadDivide, NumpadMultiply, NumpadPlus, NumpadMinus, NumpadPeriod,
        NumpadEquals, Numpad0, Numpad1, Numpad2, Numpad3, Numpad4, Numpad5, Numpad6, Numpad7, Numpad8, Numpad9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    public class InputSettings
    {
        public enum UpdateMode
        {
            ProcessEventsInDynamicUpdate = 1,
            ProcessEventsInFixedUpdate = 2,
            ProcessEventsManually = 3,
        }

        public UpdateMode updateMode { get; set; } = UpdateMode.ProcessEventsInDynamicUpdate;
    }

    /// <summary>
    /// This stub has no Update method, so in manual mode queued changes are never applied. In the
    /// Input System, calling InputSystem.Update() processes them.
    /// </summary>
    public static class InputSystem
    {
        public static InputSettings settings { get; internal set; } = new InputSettings();
    }

    /// <summary>The queue of device changes, applied at the start of a frame, and the update of the actions.</summary>
    public static class InputDevices
    {
        static readonly List<InputControl> s_queued = new List<InputControl>();
        static bool s_hooked;

        internal static void Hook()
        {
            if (s_hooked) return;
            s_hooked = true;
            Engine.BeforeFrame += Update;
        }

        internal static void Queue(InputControl control)
        {
            Hook();
            if (!s_queued.Contains(control)) s_queued.Add(control);
        }

        // Dynamic mode processes input every frame; fixed mode only in a frame that runs a fixed step
        // (none while the time scale is 0); manual mode never on its own.
        static void Update()
        {
            var mode = InputSystem.settings.updateMode;
            bool fixedStep = Time.timeScale > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1E-5f;
            if (mode == InputSettings.UpdateMode.ProcessEventsInDynamicUpdate
                || mode == InputSettings.UpdateMode.ProcessEventsInFixedUpdate && fixedStep)
            {
                var queued = s_queued.ToArray();
                s_queued.Clear();
                foreach (var c in queued) c.Apply();
                InputAction.UpdateAll();
            }
            Input.Step();
        }

        /// <summary>The control a binding path such as "&lt;Keyboard&gt;/w" names (any case), or null.</summary>
        internal static InputControl Resolve(string path)
        {
            int slash = path == null ? -1 : path.IndexOf('/');
            if (slash < 2 || path[0] != '<' || path[slash - 1] != '>') return null;
            InputDevice device;
            switch (path.Substring(1, slash - 2).ToLowerInvariant())
            {
                case "keyboard": device = Keyboard.current; break;
                // "<Pointer>" maps to the mouse alone here. The Input System also matches
                // touchscreens and other pointer devices.
                case "mouse": case "pointer": device = Mouse.current; break;
                // Any other layout resolves to no control here, "<Gamepad>" and "<Touchscreen>"
                // among them, so a binding to it never fires. The Input System binds such paths to
                // a matching device when one is present.
                default: device = null; break;
            }
            return device?.FindControl(path.Substring(slash + 1).ToLowerInvariant());
        }

        /// <summary>Fresh devices and settings, and no action enabled, as at the start of the player.</summary>
        public static void Reset()
        {
            s_queued.Clear();
            Mouse.current = new Mouse();
            Touchscreen.current = new Touchscreen();
            Keyboard.current = new Keyboard();
            InputSystem.settings = new InputSettings();
            InputAction.ForgetAll();
            Input.Reset();
        }
    }
}
