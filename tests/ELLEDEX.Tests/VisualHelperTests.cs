using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using SplatterSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using Xunit;

namespace ELLEDEX.Tests
{
    /// <summary>Spine attachment swaps, splatter, cursors, timed objects and blinking.</summary>
    public class VisualHelperTests : EngineTest
    {
        /// <summary>A knight with a WEAPON slot (its sword 40 x 200, 12 up the hand) and a HEAD slot.</summary>
        static SkeletonAnimation Knight(string name, string weaponAttachment = "WEAPON")
        {
            var knight = GameSetup.Inactive<SkeletonAnimation>(name);
            knight.slots = new List<SkeletonAnimation.SlotEntry>
            {
                new SkeletonAnimation.SlotEntry { name = "HEAD", attachment = "HEAD" },
                new SkeletonAnimation.SlotEntry { name = "WEAPON", attachment = weaponAttachment },
            };
            knight.skins.Add(new SkeletonAnimation.SkinEntry
            {
                name = "default",
                attachments =
                {
                    new SkeletonAnimation.AttachmentEntry { slot = "HEAD", name = "HEAD", width = 50, height = 50 },
                    new SkeletonAnimation.AttachmentEntry { slot = "WEAPON", name = "WEAPON", x = 0, y = 12, width = 40, height = 200 },
                },
            });
            return knight;
        }

        static T On<T>(SkeletonAnimation knight) where T : Component
        {
            var c = knight.gameObject.AddComponent<T>();
            c.GetType().GetField("skeletonAnimation").SetValue(c, knight);
            return c;
        }

        static RegionAttachment Shown(SkeletonAnimation knight, string slot) => (RegionAttachment)knight.Skeleton.FindSlot(slot).Attachment;

        [Fact]
        public void SpineReplacersSwapAttachmentsAndTheColliderFitsTheWeapon()
        {
            var helmet = Sprite.Create(new Texture2D(512, 512) { name = "Heads" }, new Rect(64, 0, 128, 256), Vector2.zero);
            helmet.name = "Helmet";
            var axe = Sprite.Create(new Texture2D(64, 256) { name = "Axe" }, new Rect(0, 0, 64, 256), Vector2.zero);
            axe.name = "Axe";

            var a = Knight("A");
            var replacer = On<SpineSpriteReplacer>(a);
            (replacer.slotName, replacer.newSprite) = ("HEAD", helmet);
            var b = Knight("B");
            var adder = On<SpineExternalSkinAdder>(b);
            (adder.slotName, adder.attachmentName, adder.newSprite) = ("HEAD", "HEAD", helmet);
            var c = Knight("C", "MELEE 46");
            On<SpineWeaponSkinReplacer>(c).newSprite = axe;
            var d = Knight("D");
            var box = d.gameObject.AddComponent<BoxCollider2D>();
            On<SpineWeaponCollider>(d);
            foreach (var k in new[] { a, b, c, d }) k.Live();
            Engine.Step();

            var head = Shown(a, "HEAD");
            Assert.Equal(("Helmet", 128f, 256f), (head.Name, head.Width, head.Height));
            Assert.Equal((0.125f, 0f, 0.375f, 0.5f), (head.Region.u, head.Region.v, head.Region.u2, head.Region.v2));
            Assert.Equal("Helmet", Shown(b, "HEAD").Name);
            Assert.Equal("1CustomSkin", b.Skeleton.Skin.Name);
            var weapon = Shown(c, "WEAPON");
            Assert.Equal(("Axe", 64f, 256f, "MELEE 46"), (weapon.Name, weapon.Width, weapon.Height, c.Skeleton.Skin.Name));
            Assert.Equal((new Vector2(200, 40), new Vector2(0, 12)), (box.size, box.offset));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);

            // A slot the skeleton lacks changes nothing and says so.
            var e = Knight("E");
            var lost = On<SpineSpriteReplacer>(e);
            (lost.slotName, lost.newSprite) = ("TAIL", helmet);
            e.Live();
            Engine.Step();
            Assert.Equal("HEAD", Shown(e, "HEAD").Name);
            Assert.Contains((LogType.Error, "Slot not found: TAIL"), Log);
        }

        [Fact]
        public void SplatterSpawnsTowardTheMouseOnHitAndUnderTheBodyOnDeath()
        {
            var gm = GameSetup.GameManager();
            var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);
            new GameObject("Level").AddComponent<LevelManager>();
            var grunt = GameSetup.Inactive<Character>("Grunt");
            grunt.transform.position = new Vector3(2, 1, 0);
            var splatter = grunt.gameObject.AddComponent<CharacterSplatter>();
            splatter.m_splatOffset = 0.5f;
            splatter.m_hitSplatterColor = Color.green;
            grunt.OnTakeDamageEvent = new UnityEvent { m_PersistentCalls = { new PersistentCall { m_Target = splatter, m_MethodName = "HandleHit" } } };
            grunt.OnDeathEvent = new UnityEvent { m_PersistentCalls = { new PersistentCall { m_Target = splatter, m_MethodName = "HandleDeath" } } };
            grunt.Live().Set("m_hp", 10L);
            Mouse.current.position.Set(camera.WorldToScreenPoint(new Vector3(6, 1, 0)));
            Engine.Step();

            grunt.TakeDamage(4, grunt.transform.position, Vector2.right);
            grunt.TakeDamage(6, grunt.transform.position, Vector2.right);

            // The killing blow splatters as a hit, then as a death.
            var splats = gm.MeshSplatterManager.Splats;
            Assert.Equal(3, splats.Count);
            Assert.True(splats[0].position == new Vector3(4, 1, 0) && splats[0].direction.Value == new Vector3(4, 0, 0));
            Assert.Equal(Color.green, splats[0].color.Value);
            Assert.Equal((new Vector3(2, 1, 0), (Vector3?)null, Color.red), (splats[2].position, splats[2].direction, splats[2].color.Value));
        }

        [Fact]
        public void CursorsFollowAndChangeWithTheMouseAndTheBuildMaskHidesTheCustomOne()
        {
            StartTests.StartToMainMenu();
            var custom = GameManager.Instance.UIManager.m_customCursorAnimator;
            var animator = custom.GetComponent<Animator>();
            var normal = new Texture2D(32, 32);
            var frames = new[] { new Texture2D(32, 32), new Texture2D(32, 32) };
            var hardware = GameSetup.Inactive<MouseCursor>("Cursor");
            (hardware.normalCursor, hardware.clickFrames, hardware.frameRate) = (normal, frames, 0.1f);
            hardware.Live();

            Mouse.current.position.Set(new Vector2(120, 45));
            Mouse.current.leftButton.Set(true);
            Engine.Step();
            Assert.False(Cursor.visible);
            Assert.Equal(new Vector3(120, 45, 0), custom.cursorUI.position);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Click"));
            Assert.Same(frames[0], Cursor.texture);
            Engine.Step(5);
            Assert.Same(frames[1], Cursor.texture);
            Engine.Step(5);
            Assert.Same(frames[0], Cursor.texture);
            Mouse.current.leftButton.Set(false);
            Engine.Step();
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Release"));
            Assert.Same(normal, Cursor.texture);

            var mask = GameSetup.Inactive<PanelBuildMask>("PanelBuildMask");
            mask.Open();
            Assert.False(custom.gameObject.activeSelf);
            mask.Close();
            Assert.True(custom.gameObject.activeSelf);
            Assert.False(mask.gameObject.activeSelf);
        }

        [Fact]
        public void TimedObjectsShowDestroyAndBlink()
        {
            var gm = GameSetup.GameManager();
            GameObject Hidden(string name) { var go = new GameObject(name); go.SetActive(false); return go; }
            var first = Hidden("First");
            var second = Hidden("Second");
            var delay = GameSetup.Inactive<DelayShow>("Delay");
            delay.m_list = new List<DelayItem> { new DelayItem { m_gameObject = first, m_delayTime = 1 }, new DelayItem { m_gameObject = second, m_delayTime = 2 } };
            delay.m_delayDestoryTime = 1;
            delay.Live();
            var never = Hidden("Never");
            var always = Hidden("Always");
            var random = GameSetup.Inactive<RandomShow>("Random");
            random.m_list = new List<RandomWeightItem> { new RandomWeightItem { m_gameObject = never, m_weight = 0 }, new RandomWeightItem { m_gameObject = always, m_weight = 1 } };
            random.Live();

            Engine.Step(48);
            Assert.Equal((false, false), (first.activeSelf, second.activeSelf));
            Assert.Equal((false, true), (never.activeSelf, always.activeSelf));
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
            Assert.True(gone == null);

            var lamp = new GameObject("Lamp");
            var blink = new ConfigActionBlink { m_object = lamp, m_timeSpan = 0.1f, m_times = 2 };
            var events = new GameObject("Event").AddComponent<EventObject>();
            gm.InputControl.EnableGameplayInput();
            events.StartCoroutine(blink.Execute(events));
            Assert.False(lamp.activeSelf);
            Assert.False(gm.InputControl.m_playerInputActions.Gameplay.enabled);
            Engine.Step(5);
            Assert.True(lamp.activeSelf);
            Engine.Step(5);
            Assert.False(lamp.activeSelf);
            Engine.Step(11);
            Assert.True(lamp.activeSelf);
            Assert.True(gm.InputControl.m_playerInputActions.Gameplay.enabled);
        }
    }
}
