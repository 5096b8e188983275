/*
 * Reads pointer input through Unity's Input System as one abstraction over touch and mouse, so
 * callers need not check which device exists. Each method branches on
 * Application.isMobilePlatform: mobile builds read only the primary touch of the current
 * touchscreen, other builds read only the current mouse. The class holds no state; the press and
 * release checks depend on the Input System's per-frame flags, so they must be polled each frame
 * to catch them.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace ELLEDEX
{
    public static class PointerUtility
    {
        public static Vector2 GetPointerPosition()
        {
            if (Application.isMobilePlatform)
            {
                // The touch position is returned only while the finger is down, so a lifted finger
                // falls through to Vector2.zero and cannot be told apart from a touch at the
                // screen origin.
                if (Touchscreen.current != null && Touchscreen.current.primaryTouch.press.isPressed)
                {
                    return Touchscreen.current.primaryTouch.position.ReadValue();
                }
            }
            else
            {
                if (Mouse.current != null)
                {
                    // The mouse position is returned whether or not any button is held.
                    return Mouse.current.position.ReadValue();
                }
            }

            // 没有找到任何指针设备，返回默认位置
            return Vector2.zero;
        }

        public static bool IsPointerPressedThisFrame()
        {
            if (Application.isMobilePlatform)
            {
                if (Touchscreen.current != null && Touchscreen.current.primaryTouch.press.wasPressedThisFrame)
                {
                    return true;
                }
            }
            else
            {
                // On desktop only the left button counts as the pointer press.
                if (Mouse.current != null && Mouse.current.leftButton.wasPressedThisFrame)
                {
                    return true;
                }
            }

            // 没有找到任何指针设备，返回false
            return false;
        }

        /// <summary>
        /// check pointer is released this frame
        /// </summary>
        public static bool IsPointerReleasedThisFrame()
        {
            if (Application.isMobilePlatform)
            {
                if (Touchscreen.current != null && Touchscreen.current.primaryTouch.press.wasReleasedThisFrame)
                {
                    return true;
                }
            }
            else
            {
                if (Mouse.current != null && Mouse.current.leftButton.wasReleasedThisFrame)
                {
                    return true;
                }
            }

            // 没有找到任何指针设备，返回false
            return false;
        }

        public static bool IsPointerCancel()
        {
            // Mobile builds have no cancel gesture here, so this method always returns false for
            // them.
            if (!Application.isMobilePlatform)
                // if pc platform, cancel pointer this frame when right button pressed
                if (Mouse.current != null && Mouse.current.rightButton.wasPressedThisFrame)
                {
                    Debug.Log("检测到鼠标右键取消");
                    return true;
                }

            // Also reached when no mouse is connected.
            return false;
        }
        
        
    }
}
