// Stand-in for the Input System's pointer and keyboard devices. The host feeds them with Press,
// Release and Move; a change made between frames counts for the next frame, as a queued event would.
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Controls
{
    public abstract class InputControl
    {
        public string name { get; internal set; }
        public string path { get; internal set; }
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

        internal void Apply()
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
        Vector2 m_value;
        public override Vector2 ReadValue() => m_value;
        /// <summary>Host side: the new value.</summary>
        public void Set(Vector2 value) => m_value = value;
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
    }

    public class Pointer : InputDevice
    {
        public Vector2Control position { get; } = new Vector2Control { name = "position", path = "/Mouse/position" };
        public Vector2Control delta { get; } = new Vector2Control { name = "delta" };
    }

    public class Mouse : Pointer
    {
        public static Mouse current { get; internal set; } = new Mouse();
        public ButtonControl leftButton { get; } = new ButtonControl { name = "leftButton", path = "/Mouse/leftButton" };
        public ButtonControl rightButton { get; } = new ButtonControl { name = "rightButton", path = "/Mouse/rightButton" };
        public ButtonControl middleButton { get; } = new ButtonControl { name = "middleButton", path = "/Mouse/middleButton" };
        public Vector2Control scroll { get; } = new Vector2Control { name = "scroll", path = "/Mouse/scroll" };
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

        public KeyControl this[Key key]
        {
            get
            {
                if (!m_keys.TryGetValue(key, out var k))
                {
                    var n = key.ToString();
                    var name = char.ToLowerInvariant(n[0]) + n.Substring(1);
                    m_keys[key] = k = new KeyControl { keyCode = key, name = name, path = "/Keyboard/" + name };
                }
                return k;
            }
        }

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

    /// <summary>The queue of device changes, applied at the start of each frame.</summary>
    public static class InputDevices
    {
        static readonly List<ButtonControl> s_queued = new List<ButtonControl>();
        static bool s_hooked;

        internal static void Queue(ButtonControl control)
        {
            if (!s_hooked)
            {
                s_hooked = true;
                Engine.BeforeFrame += Update;
            }
            s_queued.Add(control);
        }

        static void Update()
        {
            var queued = s_queued.ToArray();
            s_queued.Clear();
            foreach (var c in queued) c.Apply();
        }

        /// <summary>Fresh devices, as at the start of the player.</summary>
        public static void Reset()
        {
            s_queued.Clear();
            Mouse.current = new Mouse();
            Touchscreen.current = new Touchscreen();
            Keyboard.current = new Keyboard();
        }
    }
}
