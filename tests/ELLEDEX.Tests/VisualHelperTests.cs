/*
 * Plays levels and the main menu to check visual helpers: Spine attachment swaps on enemies and
 * the attack box sized from the weapon attachment, where splatter lands on hits and on death, the
 * hardware and custom cursors following the mouse, and the timing of DelayShow and AnimatorEvents.
 * The navigation helpers come from Flow, imported statically. Timing checks count Engine.Step
 * calls, and the counts around each threshold fit a 0.02 s step.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using SplatterSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using Xunit;
using UnityEngine.EventSystems;
using static ELLEDEX.Tests.Flow;

namespace ELLEDEX.Tests
{
    /// <summary>Spine attachment swaps and splatter on the levels' enemies, cursors and timed objects (a level's props and a blinking action: LevelProgressTests).</summary>
    public class VisualHelperTests : EngineTest
    {
        /// <summary>
        /// The cast throws InvalidCastException if the slot holds an attachment that is not a
        /// RegionAttachment.
        /// </summary>
        static RegionAttachment Shown(SkeletonAnimation character, string slot) => (RegionAttachment)character.Skeleton.FindSlot(slot).Attachment;

        /// <summary>
        /// Single throws unless exactly one active component of that type has the name, so each
        /// name looked up must be unique.
        /// </summary>
        static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().Single(c => c.name == name);

        [Fact]
        public void SpineReplacersSwapAttachmentsAndTheColliderFitsTheWeapon()
        {
            StartToHome();
            Click("Home/LevelSelect/Open");
            Click("Home/LevelSelect/PanelLevelSelect/Level2");
            WaitForScene("L1-5");

            // The chaser's axe in its MELEE 46 skin, and its mask set straight on the HEAD slot: a 128 x 128 corner of a 512 texture.
            var chaser = Find<SkeletonAnimation>("Chaser");
            var weapon = Shown(chaser, "WEAPON");
            Assert.Equal(("Axe", 64f, 256f, "MELEE 46"), (weapon.Name, weapon.Width, weapon.Height, chaser.Skeleton.Skin.Name));
            var head = Shown(chaser, "HEAD");
            Assert.Equal(("Mask", 128f, 128f), (head.Name, head.Width, head.Height));
            Assert.Equal((0f, 0f, 0.25f, 0.25f), (head.Region.u, head.Region.v, head.Region.u2, head.Region.v2));
            // The boss's crown comes in a skin of its own.
            var boss = Find<SkeletonAnimation>("Boss");
            Assert.Equal(("Crown", "1CustomSkin"), (Shown(boss, "HEAD").Name, boss.Skeleton.Skin.Name));
            Assert.Contains((LogType.Log, "Slot 'HEAD' has been updated with new sprite."), Log);

            // Its attack's box fits the WEAPON attachment (1.6 x 2), turned.
            StepUntil(() => GameObject.Find("Attack(Clone)") != null);
            // One more step after the clone appears, so it has run a frame before its box is read.
            Engine.Step();
            var box = GameObject.Find("Attack(Clone)").GetComponent<BoxCollider2D>();
            // The 1.6 x 2 attachment turned a quarter gives a box of size (2, 1.6), centred with
            // no offset.
            Assert.Equal((new Vector2(2, 1.6f), Vector2.zero), (box.size, box.offset));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }

        [Fact]
        public void SplatterSpawnsTowardTheMouseOnHitAndUnderTheBodyOnDeath()
        {
            StartToLevel();
            var chaser = Find<Enemy>("Chaser");
            var at = chaser.transform.position;
            // The mouse sits 4 units to the right of the chaser, so hit splatter should land on
            // its right.
            Mouse.current.position.Set(Camera.main.WorldToScreenPoint(at + new Vector3(4, 0, 0)));
            Engine.Step();
            // The chaser may have moved during the step, so its position is read again as the
            // reference.
            at = chaser.transform.position;
            var splats = GM.MeshSplatterManager.Splats;
            // Earlier splats are dropped, so indices 0 to 2 are this test's blows.
            splats.Clear();

            chaser.TakeDamage(5, at, Vector2.right);
            chaser.TakeDamage(15, at, Vector2.right);

            // The killing blow splatters as a hit, then as a death; a hit lies a tenth of a unit toward the mouse.
            Assert.Equal(3, splats.Count);
            var mouse = Camera.main.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            mouse.z = 0;
            // Expected spot: at + 0.1 × the unit vector toward the mouse, with the mouse's z
            // zeroed so the offset stays in the plane; the tolerance is 0.01.
            Assert.True(Vector3.Distance(splats[0].position, at + 0.1f * (mouse - at).normalized) < 0.01f);
            Assert.True(splats[0].position.x > at.x);
            Assert.Equal(Color.red, splats[0].color.Value);
            // The death splat at index 2 lies exactly on the body with no direction and uses the
            // shared Config/Splatter settings asset.
            Assert.Equal((at, (Vector3?)null), (splats[2].position, splats[2].direction));
            Assert.Same(AssetData.Load<SplatterSettings>("Config/Splatter"), splats[2].settings);
        }

        [Fact]
        public void CursorsFollowAndChangeWithTheMouseAndTheBuildMaskHidesTheCustomOne()
        {
            StartTests.StartToMainMenu();
            var custom = GameManager.Instance.UIManager.m_customCursorAnimator;
            var animator = custom.GetComponent<Animator>();
            // The main menu's hardware cursor.
            var hardware = UIHost.Find("MainMenu").GetComponent<MouseCursor>();
            var (normal, frames) = (hardware.normalCursor, hardware.clickFrames);
            Assert.Same(normal, Cursor.texture);
            Mouse.current.position.Set(new Vector2(120, 45));
            Mouse.current.leftButton.Set(true);
            Engine.Step();
            // With the button down the hardware cursor is hidden and the custom cursor's UI
            // follows the mouse's screen position.
            Assert.False(Cursor.visible);
            Assert.Equal(new Vector3(120, 45, 0), custom.cursorUI.position);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Click"));
            // While the button is held, the click frames cycle every 5 steps: frame 0, then 1,
            // then 0 again; on release the normal texture returns.
            Assert.Same(frames[0], Cursor.texture);
            Engine.Step(5);
            Assert.Same(frames[1], Cursor.texture);
            Engine.Step(5);
            Assert.Same(frames[0], Cursor.texture);
            Mouse.current.leftButton.Set(false);
            Engine.Step();
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Release"));
            Assert.Same(normal, Cursor.texture);

            // The panel starts inactive; Open hides the custom cursor, and Close shows it again
            // and deactivates the panel.
            var mask = GameSetup.Inactive<PanelBuildMask>("PanelBuildMask");
            mask.Open();
            Assert.False(custom.gameObject.activeSelf);
            mask.Close();
            Assert.True(custom.gameObject.activeSelf);
            Assert.False(mask.gameObject.activeSelf);
        }

        [Fact]
        public void TimedObjectsShowAndDestroy()
        {
            GameSetup.GameManager();
            GameObject Hidden(string name) { var go = new GameObject(name); go.SetActive(false); return go; }
            var first = Hidden("First");
            var second = Hidden("Second");
            var delay = GameSetup.Inactive<DelayShow>("Delay");
            delay.m_list = new List<DelayItem> { new DelayItem { m_gameObject = first, m_delayTime = 1 }, new DelayItem { m_gameObject = second, m_delayTime = 2 } };
            delay.m_delayDestoryTime = 1;
            // At 0.02 s a step: 48 steps (0.96 s) show nothing, 52 (1.04 s) show the 1 s item, 152
            // show the 2 s item, and by 202 the component has removed itself.
            delay.Live();
            Engine.Step(48);
            Assert.Equal((false, false), (first.activeSelf, second.activeSelf));
            Engine.Step(4);
            Assert.Equal((true, false), (first.activeSelf, second.activeSelf));
            Engine.Step(100);
            Assert.True(second.activeSelf);
            Engine.Step(50);
            Assert.Null(delay.gameObject.GetComponent<DelayShow>());

            // Animation events end the effect: one object is pooled (deactivated), the other destroyed.
            GameObject Effect(string name, bool destroy)
            {
                var fx = GameSetup.Inactive<AnimatorEvents>(name).Set("destroyGameObject", destroy);
                // One 0.5 s Burst state whose event calls DestroyMe at 0.4 s; 21 steps (0.42 s)
                // pass the event but not the end of the state.
                fx.gameObject.AddComponent<Animator>().Set("m_states", new List<Animator.State>
                {
                    new Animator.State { name = "Burst", length = 0.5f, events = { new Animator.Event { time = 0.4f, function = "DestroyMe" } } },
                });
                return fx.Live().gameObject;
            }
            var pooled = Effect("Pooled", false);
            var gone = Effect("Gone", true);
            Engine.Step(21);
            Assert.False(pooled.activeSelf);
            // Unity's overloaded == makes a destroyed object equal null, which Assert.Null would
            // not see.
            Assert.True(gone == null);
        }
    }
}
