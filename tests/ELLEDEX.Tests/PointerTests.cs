/*
 * Tests how PointerUtility reads the mouse and how MouseCursor animates a click, driving a
 * simulated mouse one Engine.Step per frame. Pressed-this-frame is true only on the step the
 * button goes down, and a held right button reads as cancel. The cursor shows its normal texture
 * until the left button is held, then cycles the click frames at frameRate, and it goes back to
 * normal on release.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace ELLEDEX.Tests
{
    public class PointerTests : EngineTest
    {
        [Fact]
        public void PointerUtilityReadsTheMouse()
        {
            Mouse.current.position.Set(new Vector2(120, 45));
            Mouse.current.leftButton.Set(true);
            Engine.Step();
            Assert.Equal(new Vector2(120, 45), PointerUtility.GetPointerPosition());
            Assert.True(PointerUtility.IsPointerPressedThisFrame());
            Assert.False(PointerUtility.IsPointerCancel());

            Engine.Step();
            // A button still held on the next step no longer counts as pressed this frame.
            Assert.False(PointerUtility.IsPointerPressedThisFrame());

            Mouse.current.leftButton.Set(false);
            Mouse.current.rightButton.Set(true);
            Engine.Step();
            // On the same step, the left release reads as released and the right press as cancel.
            Assert.True(PointerUtility.IsPointerReleasedThisFrame());
            Assert.True(PointerUtility.IsPointerCancel());
        }

        [Fact]
        public void MouseCursorCyclesClickFramesWhileHeld()
        {
            var normal = new Texture2D(8, 8) { name = "normal" };
            var frames = new[] { new Texture2D(8, 8) { name = "a" }, new Texture2D(8, 8) { name = "b" } };
            var cursor = new GameObject("Cursor").AddComponent<MouseCursor>();
            cursor.normalCursor = normal;
            cursor.clickFrames = frames;
            // At 0.05 s per frame, three steps here advance one frame, and the cycle wraps from b
            // back to a.
            cursor.frameRate = 0.05f;
            Engine.Step();
            Assert.Same(normal, Cursor.texture);

            Mouse.current.leftButton.Set(true);
            Engine.Step();
            Assert.Same(frames[0], Cursor.texture);
            Engine.Step(3);
            Assert.Same(frames[1], Cursor.texture);
            Engine.Step(3);
            Assert.Same(frames[0], Cursor.texture);

            Mouse.current.leftButton.Set(false);
            Engine.Step();
            Assert.Same(normal, Cursor.texture);
            // Once released, the cursor stays normal and does not keep animating.
            Engine.Step(10);
            Assert.Same(normal, Cursor.texture);
        }
    }
}
