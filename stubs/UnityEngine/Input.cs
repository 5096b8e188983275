// Stand-in for Unity's legacy Input class and KeyCode: read from the Input System devices the host feeds.
using System;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist here, numbered from 0 in the order listed. Unity's KeyCode has many
    /// more keys and gives most of them their character codes, such as 8 for Backspace and 97 for
    /// A, so a number cast to KeyCode names a different key here than in Unity.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        UpArrow, DownArrow, RightArrow, LeftArrow, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        // The Input Manager's default axes: keys move the value toward -1..1 at 3 a second, it falls back
        // to 0 at 3 a second, and reversing snaps to 0 first.
        const float Sensitivity = 3f, Gravity = 3f;
        static float s_horizontal, s_vertical;

        public static Vector3 mousePosition => Mouse.current?.position.ReadValue() ?? Vector2.zero;

        public static bool GetKeyDown(KeyCode key) => Control(key)?.wasPressedThisFrame ?? false;
        public static bool GetMouseButton(int button) => Button(button)?.isPressed ?? false;
        public static bool GetMouseButtonDown(int button) => Button(button)?.wasPressedThisFrame ?? false;
        public static bool GetMouseButtonUp(int button) => Button(button)?.wasReleasedThisFrame ?? false;

        /// <summary>"Horizontal" (A/D, arrows), "Vertical" (W/S, arrows), "Mouse ScrollWheel" (0.1 a notch).</summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return s_horizontal;
                case "Vertical": return s_vertical;
                case "Mouse ScrollWheel": return (Mouse.current?.scroll.ReadValue().y ?? 0f) * 0.1f;
                default: throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }

        static KeyControl Control(KeyCode key)
        {
            var name = key.ToString();
            if (key == KeyCode.None || Keyboard.current == null) return null;
            if (key == KeyCode.Return) return Keyboard.current[Key.Enter];
            if (name.StartsWith("Alpha")) name = "Digit" + name.Substring(5);
            return Keyboard.current[(Key)Enum.Parse(typeof(Key), name.Replace("Control", "Ctrl"))];
        }

        static ButtonControl Button(int button)
        {
            var m = Mouse.current;
            return m == null ? null : button == 0 ? m.leftButton : button == 1 ? m.rightButton : button == 2 ? m.middleButton : null;
        }

        static float Raw(Key negative, Key alternateNegative, Key positive, Key alternatePositive)
        {
            var k = Keyboard.current;
            if (k == null) return 0f;
            return (k[positive].isPressed || k[alternatePositive].isPressed ? 1f : 0f)
                - (k[negative].isPressed || k[alternateNegative].isPressed ? 1f : 0f);
        }

        static float Smooth(float value, float raw)
        {
            if (raw != 0f && value != 0f && Mathf.Sign(raw) != Mathf.Sign(value)) value = 0f;
            return Mathf.MoveTowards(value, raw, (raw != 0f ? Sensitivity : Gravity) * Time.unscaledDeltaTime);
        }

        internal static void Step()
        {
            s_horizontal = Smooth(s_horizontal, Raw(Key.A, Key.LeftArrow, Key.D, Key.RightArrow));
            s_vertical = Smooth(s_vertical, Raw(Key.S, Key.DownArrow, Key.W, Key.UpArrow));
            // OnMouseDown goes to the collider under the mouse, seen from the main camera, as the left button goes down.
            if (GetMouseButtonDown(0) && Camera.main != null)
                Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(mousePosition))?.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset() => s_horizontal = s_vertical = 0f;
    }
}
