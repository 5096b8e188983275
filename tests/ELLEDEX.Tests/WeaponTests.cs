using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static ELLEDEX.Tests.Flow;
using Object = UnityEngine.Object;

namespace ELLEDEX.Tests
{
    /// <summary>The player's weapons in a level: scene weapons, guns, attribute weapons and their shots.</summary>
    public class WeaponTests : EngineTest
    {
        const string Hud = "GameManager/Canvas/PanelGamePlay/";
        static Player P => PlayerController.Instance.Player;

        /// <summary>Into the first level with the lord's gun; the level's enemies are put away, so only the test's targets are hit.</summary>
        static void StartToQuietLevel(int lordCard = 1)
        {
            StartToLevel(lordCard);
            foreach (var enemy in Object.FindObjectsOfType<Character>().Where(c => c != P)) enemy.gameObject.SetActive(false);
        }

        /// <summary>Holds a key until the condition holds, as a player walking to a pickup.</summary>
        static void Walk(Key key, Func<bool> until)
        {
            Keyboard.current[key].Set(true);
            StepUntil(until);
            Keyboard.current[key].Set(false);
            Engine.Step();
        }

        static void AimAt(Vector3 world) => Mouse.current.position.Set(Camera.main.WorldToScreenPoint(world));

        static void Trigger(bool down)
        {
            Mouse.current.leftButton.Set(down);
            Engine.Step();
        }

        static int Active(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

        /// <summary>The smallest damageable thing with hp and defense: a bare Character on the enemy layer.</summary>
        static Character Target(Vector3 at, long hp = 100, long defense = 0)
        {
            var target = GameSetup.Inactive<Character>("Target");
            target.gameObject.layer = LayerMask.NameToLayer("Enemy");
            target.transform.position = at;
            target.gameObject.AddComponent<BoxCollider2D>();
            target.SetAttributeValue(CharacterAttributeName.HpMax, hp);
            target.SetAttributeValue(CharacterAttributeName.Defense, defense);
            return target.Live();
        }

        static T EnemyShot<T>(Vector3 at, long damage, Vector2 direction) where T : Projectile
        {
            var shot = GameSetup.Inactive<T>("Shot").Set("m_damage", damage).Set("m_moveSpeed", 10f).Set("m_moveDirection", direction);
            shot.gameObject.layer = LayerMask.NameToLayer("EnemyBullet");
            shot.transform.position = at;
            shot.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            shot.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            return shot.Live();
        }

        [Fact]
        public void SceneWeaponsArePickedUpUpgradedShownAndFireWhileHeldWithCooldownMagazineAndReload()
        {
            StartToQuietLevel();
            var added = new List<SceneWeaponHolder>();
            Action<SceneWeaponHolder> onAdd = added.Add;
            GameEvent.OnSceneWeaponAdd += onAdd;
            Walk(Key.W, () => P.transform.position.y >= 3);
            Walk(Key.D, () => P.GetSceneWeaponHolders().Count == 3);
            GameEvent.OnSceneWeaponAdd -= onAdd;

            // The second missile launcher raised it to level 2 in place of a second copy.
            var holders = P.GetSceneWeaponHolders();
            Assert.Equal(new[] { 601, 602, 603 }, holders.Select(h => h.Weapon.SceneWeaponID));
            Assert.Equal(4, added.Count);
            Assert.Equal("Item/Desc_601_2", holders[0].Weapon.Conf.m_termDesc);
            Assert.Contains(Hud + "WeaponSlots/Slot1/Icon image: Art/Weapon/Weapon_601", UIHost.Screen());
            Assert.Contains(Hud + "WeaponSlots/Slot3/Icon image: Art/Weapon/Weapon_603", UIHost.Screen());
            Assert.DoesNotContain(UIHost.Screen(), l => l.StartsWith(Hud + "WeaponSlots/Slot4/"));
            UIHost.Hover(Hud + "WeaponSlots/Slot1");
            Assert.True(bl_ToolTip.Instance.IsShow);
            Assert.Equal("二级：更多导弹，更高伤害", bl_ToolTip.Instance.Text);
            UIHost.Leave(Hud + "WeaponSlots/Slot1");
            Assert.False(bl_ToolTip.Instance.IsShow);

            // The blade hurts what its trigger touches, swinging or not: 40 attack and the lord's,
            // half the target's 10 defense pierced.
            AimAt(P.transform.position + new Vector3(8, 0, 0));
            Engine.Step();
            var target = Target(P.transform.position + new Vector3(1.2f, 0, 0), defense: 10);
            Engine.Step(2);
            Assert.Equal(100 - (40 + P.GetAttributeValue(CharacterAttributeName.AttackPower) - 5), GameSetup.Hp(target));
            target.gameObject.SetActive(false);

            // Straight up, where nothing stops the shots before their lifetime.
            AimAt(P.transform.position + Vector3.up * 5);
            Trigger(true);
            Assert.True(holders[2].Weapon.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack"));
            Engine.Step(49);
            // The machine gun waits 0.1 s between shots.
            Assert.InRange(Active("Bullet"), 8, 11);
            Engine.Step(90);
            // Its magazine holds 20, the level-2 launcher's 6 (level 1: 4).
            Assert.Equal(20, Active("Bullet"));
            Assert.Equal(6, Active("Missile"));
            Trigger(false);
            Engine.Step(130);
            Assert.Equal(0, Active("Bullet"));
            // Reloaded after 2 s.
            Trigger(true);
            Assert.Equal(1, Active("Bullet"));
            Trigger(false);
        }

        [Fact]
        public void AShotDealsItsWeaponsDamageAndIsReleasedOnAHitOrAMissAndMissilesHomeOnAnEnemy()
        {
            StartToQuietLevel(2);
            long attack = P.GetAttributeValue(CharacterAttributeName.AttackPower);
            var target = Target(P.transform.position + new Vector3(4, 0, 0), defense: 5);
            AimAt(P.transform.position + new Vector3(8, 0, 0));
            Trigger(true);
            Trigger(false);
            Assert.Equal(1, Active("GunBullet"));
            // The gun put its shot on the player's projectile layer, which the player's body ignores.
            Assert.Equal(LayerMask.NameToLayer("PlayerBullet"), Object.FindObjectsOfType<ProjectileWeapon>().Single().gameObject.layer);
            StepUntil(() => Active("GunBullet") == 0, 20);
            // The pistol's 15 attack and the lord's, less the target's 5 defense.
            Assert.Equal(100 - (15 + attack - 5), GameSetup.Hp(target));
            Assert.Equal(1, Active("Hit"));
            // The hit effect plays its sound as the pool shows it.
            Assert.Equal("Audio/Hit", SoundTests.Source("m_sfxPlayer").lastPlayedClip.name);

            target.gameObject.SetActive(false);
            var wall = new GameObject("Wall");
            wall.transform.position = target.transform.position;
            wall.AddComponent<BoxCollider2D>();
            Engine.Step(20);
            Trigger(true);
            Trigger(false);
            Assert.Equal(1, Active("GunBullet"));
            StepUntil(() => Active("GunBullet") == 0, 20);
            Object.Destroy(wall);
            // After the cooldown, a shot across the trap in the middle of the level flies on.
            AimAt(Vector3.zero);
            Engine.Step(15);
            Trigger(true);
            Trigger(false);
            Engine.Step(30);
            Assert.True(Object.FindObjectsOfType<ProjectileWeapon>().Single().transform.position.x > 1);

            // The missile launcher's shots turn to the level's one enemy back in play, behind the aim.
            Walk(Key.W, () => P.transform.position.y >= 3);
            Walk(Key.D, () => P.GetSceneWeaponHolders().Count == 1);
            var enemy = Object.FindObjectsOfType<EnemyBrain>(true).Single(e => e.name == "Runner");
            enemy.transform.position = P.transform.position + new Vector3(-4, 3, 0);
            enemy.gameObject.SetActive(true);
            Trigger(true);
            Trigger(false);
            StepUntil(() => GameSetup.Hp(enemy) < 60, 60);
            Assert.Equal(60 - (30 + attack), GameSetup.Hp(enemy));
            Assert.Equal(0, Active("Missile"));
        }

        [Fact]
        public void ThePistolTakesTheFreeArmFiresOncePerClickAndShowsAndReloadsItsMagazine()
        {
            // The second lord's left arm holds armour, so the one-handed pistol takes the right.
            StartToQuietLevel(2);
            Assert.Equal(701, P.GetEquipItem(EquipPos.RightArm).m_config.m_id);
            Assert.False(P.transform.Find("ArmLeft").gameObject.activeSelf);
            Assert.True(P.transform.Find("ArmRight").gameObject.activeSelf);
            var magazine = UIHost.Find(Hud + "Magazine");
            var fill = magazine.transform.Find("Front").GetComponent<Image>();
            Assert.Equal(1f, fill.fillAmount);

            AimAt(P.transform.position + Vector3.up * 5);
            // Held past its 0.3 s cooldown, it still fires once.
            Trigger(true);
            Engine.Step(25);
            Trigger(false);
            Assert.Equal(1, Active("GunBullet"));
            Assert.Equal(5f / 6, fill.fillAmount, 3);
            for (int shot = 2; shot <= 6; shot++)
            {
                Engine.Step(15);
                Trigger(true);
                Trigger(false);
            }
            Assert.Equal(6, Active("GunBullet"));
            Assert.True(magazine.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Reload"));
            Engine.Step(15);
            Trigger(true);
            Trigger(false);
            Assert.Equal(6, Active("GunBullet"));
            // The reload takes 1 s.
            Engine.Step(40);
            Assert.Equal(1f, fill.fillAmount);
            Trigger(true);
            Trigger(false);
            Assert.Equal(5f / 6, fill.fillAmount, 3);
        }

        [Fact]
        public void TheRifleTakesBothArmsAndItsHeldShotsPierceEveryTargetInLine()
        {
            StartToQuietLevel(1);
            Assert.Equal(702, P.GetEquipItem(EquipPos.LeftArm).m_config.m_id);
            Assert.False(P.transform.Find("ArmLeft").gameObject.activeSelf);
            Assert.False(P.transform.Find("ArmRight").gameObject.activeSelf);

            var near = Target(P.transform.position + new Vector3(3, 0, 0));
            var far = Target(P.transform.position + new Vector3(5, 0, 0));
            AimAt(P.transform.position + new Vector3(8, 0, 0));
            Trigger(true);
            Trigger(false);
            StepUntil(() => GameSetup.Hp(far) < 100, 30);
            long damage = 10 + P.GetAttributeValue(CharacterAttributeName.AttackPower);
            Assert.Equal(100 - damage, GameSetup.Hp(near));
            Assert.Equal(100 - damage, GameSetup.Hp(far));
            Assert.Equal(1, Active("RifleBullet"));

            // Held, it keeps firing every 0.15 s.
            AimAt(P.transform.position + Vector3.up * 5);
            Trigger(true);
            Engine.Step(29);
            Trigger(false);
            Assert.InRange(Active("RifleBullet"), 4, 6);
        }

        [Fact]
        public void AttributeWeaponsAddTheirValuesAndTheirTriggersFireOnHitRollAndLowHpAfterTheirCooldowns()
        {
            StartToQuietLevel();
            long attack = P.GetAttributeValue(CharacterAttributeName.AttackPower);
            long hpMax = P.GetAttributeValue(CharacterAttributeName.HpMax);
            Walk(Key.S, () => P.transform.position.y <= -3);
            Walk(Key.D, () => P.GetAttributeWeaponHolders().Count == 2);
            Assert.Equal(new[] { 801, 802 }, P.GetAttributeWeaponHolders().Select(h => h.Conf.m_id));
            // The second energy core is its level 2: +20 attack rather than +10.
            Assert.Equal(attack + 20, P.GetAttributeValue(CharacterAttributeName.AttackPower));
            Assert.Equal(hpMax + 100, P.GetAttributeValue(CharacterAttributeName.HpMax));

            // A rifle hit sets off the blast of the core whose damage type it has.
            var target = Target(P.transform.position + new Vector3(3, 0, 0), 1000);
            AimAt(P.transform.position + new Vector3(8, 0, 0));
            Trigger(true);
            Trigger(false);
            StepUntil(() => Active("Blast") == 1, 20);
            Assert.Equal(1000 - 10 - attack - 20, GameSetup.Hp(target));
            // The blast plays one of its explosions as it starts.
            Engine.Step();
            Assert.Contains(SoundTests.Source("m_sfxPlayer").lastPlayedClip.name, new[] { "Audio/Explosion_1", "Audio/Explosion_2" });
            target.gameObject.SetActive(false);
            Engine.Step(30);

            // A roll sets it off too, then waits 2 s, longer than the roll's own 1 s.
            Keyboard.current[Key.Space].Set(true);
            Engine.Step();
            Keyboard.current[Key.Space].Set(false);
            Assert.Equal(1, Active("Blast"));
            Engine.Step(60);
            Keyboard.current[Key.Space].Set(true);
            Engine.Step();
            Keyboard.current[Key.Space].Set(false);
            Assert.Equal(0, Active("Blast"));
            Engine.Step(60);
            Keyboard.current[Key.Space].Set(true);
            Engine.Step();
            Keyboard.current[Key.Space].Set(false);
            Assert.Equal(1, Active("Blast"));

            // A hit sets off the guard core's spark, and one that leaves 200 hp or less its second.
            long hp = GameSetup.Hp(P);
            EnemyShot<ProjectileSimple>(P.transform.position + new Vector3(-3, 0, 0), hp - 150, Vector2.right);
            StepUntil(() => GameSetup.Hp(P) < hp, 50);
            Assert.Equal(150, GameSetup.Hp(P));
            Assert.Equal(2, Active("Spark"));
            Engine.Step(60);
            EnemyShot<ProjectileSimple>(P.transform.position + new Vector3(-3, 0, 0), 10, Vector2.right);
            StepUntil(() => GameSetup.Hp(P) < 150, 50);
            Assert.Equal(1, Active("Spark"));
        }
    }
}
