/*
 * Tests damage sums on SceneWeapon, trigger thresholds and cooldowns on AttributeWeaponManager,
 * and MoneyPickUp collection, using bare Characters and GameObjects instead of a level. Gun builds
 * a fresh ConfAssetSceneWeapon with the given attributes, brings the weapon live and gives it its
 * owner, so in GetDamage the owner's attributes add to the weapon's. In the worked sums a value of
 * 5000 counts as half, so 3000 + 2000 penetration halves the defense and 1000 resistance takes
 * 10%.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace ELLEDEX.Tests
{
    public class WeaponAndLootTests : EngineTest
    {
        static Character NewCharacter(string name) => new GameObject(name).AddComponent<Character>();

        static SceneWeapon Gun(Character owner, long attack, long crit, long critMultiplier, long penetration, long lifesteal = 0)
        {
            var conf = ScriptableObject.CreateInstance<ConfAssetSceneWeapon>();
            conf.m_attributes.SetAttributeValue(CharacterAttributeName.AttackPower, attack);
            conf.m_attributes.SetAttributeValue(CharacterAttributeName.CritChance, crit);
            conf.m_attributes.SetAttributeValue(CharacterAttributeName.CritMultiplier, critMultiplier);
            conf.m_attributes.SetAttributeValue(CharacterAttributeName.ArmorPenetration, penetration);
            conf.m_attributes.SetAttributeValue(CharacterAttributeName.LifeSteal, lifesteal);
            var gun = GameSetup.Inactive<SceneWeapon>("Gun").Set("m_conf", conf).Live();
            gun.SetOwner(owner);
            return gun;
        }

        [Fact]
        public void DamageSumsWeaponAndOwnerThenAppliesCritArmourAndResistance()
        {
            var owner = NewCharacter("Owner");
            owner.SetAttributeValue(CharacterAttributeName.AttackPower, 40);
            owner.SetAttributeValue(CharacterAttributeName.CritMultiplier, 2000);
            owner.SetAttributeValue(CharacterAttributeName.ArmorPenetration, 2000);
            var target = NewCharacter("Target");
            target.SetAttributeValue(CharacterAttributeName.Defense, 40);
            // Against this target, the weapon's 3000 penetration plus the owner's 2000 halves its
            // 40 defense.
            target.SetAttributeValue(CharacterAttributeName.Resistance, 1000);

            // (60 + 40 - 40 * (1 - 0.5)) * 0.9
            Assert.Equal(72, Gun(owner, 60, 0, 3000, 3000).GetDamage(target, Vector3.zero));
            // Crit chances set so that only weapon + owner together beat the roll this hit makes.
            Random.InitState(7);
            // Seeding 7 gives this roll, and the re-seed before GetDamage makes the hit draw the
            // same number.
            int roll = Random.Range(0, (int)Character.PERCENT_FACTOR);
            // Example: a roll of 9 gives the owner 5 and the weapon 5, which together make 10, one
            // above the roll.
            owner.SetAttributeValue(CharacterAttributeName.CritChance, roll - roll / 2);
            // Crit multiplier 3000 + 2000 is the 1.5 factor in the sum below.
            var gun = Gun(owner, 60, roll / 2 + 1, 3000, 3000);
            Random.InitState(7);
            // (100 * 1.5 - 20) * 0.9
            Assert.Equal(117, gun.GetDamage(target, Vector3.zero));
        }

        [Fact]
        public void PenetrationCapsAtFullDamageNeverGoesNegativeAndLifestealHealsTheOwner()
        {
            var owner = NewCharacter("Owner");
            owner.SetAttributeValue(CharacterAttributeName.HpMax, 1000);
            var target = NewCharacter("Target");
            target.SetAttributeValue(CharacterAttributeName.Defense, 40);

            // Penetration 15000 pierces past all 40 defense, yet the damage stays at the 100
            // attack; 10 attack against 40 defense gives 0, not a negative.
            Assert.Equal(100, Gun(owner, 100, 0, 0, 15000).GetDamage(target, Vector3.zero));
            Assert.Equal(0, Gun(owner, 10, 0, 0, 0).GetDamage(target, Vector3.zero));

            long hp = GameSetup.Hp(owner);
            // 100 attack less 40 defense deals 60; lifesteal 5000 returns half of it, 30, to the
            // owner.
            Assert.Equal(60, Gun(owner, 100, 0, 0, 0, lifesteal: 5000).GetDamage(target, Vector3.zero));
            Assert.Equal(hp + 30, GameSetup.Hp(owner));
        }

        /// <summary>
        /// FindObjectsOfType(true) also returns inactive objects, so pooled clones are counted too.
        /// </summary>
        static int Count(string name) => Object.FindObjectsOfType<Transform>(true).Count(t => t.name == name + "(Clone)");

        /// <summary>
        /// Templates stay inactive, so they don't run in the scene.
        /// </summary>
        static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        [Fact]
        public void ThresholdTriggersFireAtOrBelowTheirValueAndTriggersWaitOutTheirCooldown()
        {
            var conf = ScriptableObject.CreateInstance<ConfAssetAttributeWeapon>();
            conf.m_prefab = Prefab("Holder").AddComponent<AttributeWeaponHolder>();
            conf.m_damageType = DamageType.Elemental;
            conf.m_healthTrigger = new TriggerThresholdPrefab { prefab = Prefab("Heal"), threshold = 30 };
            // The mana trigger has a threshold but no prefab, and the lookup at 0 mana returns
            // null.
            conf.m_manaTrigger = new TriggerThresholdPrefab { threshold = 30 };
            conf.m_hitTrigger = new TriggerPrefabData { prefab = Prefab("Spark"), cooldown = 0.5f };
            conf.m_weaponBulletTrigger = new TriggerPrefabData { prefab = Prefab("Burn") };
            var weapons = new GameObject("Weapons").AddComponent<AttributeWeaponManager>();
            weapons.AddWeapon(conf, null);

            // 31 is above the threshold of 30 and gives nothing, while 30 itself fires: the check
            // is at or below.
            Assert.Null(weapons.GetTriggerHPThresholdPrefab(31));
            Assert.Same(conf.m_healthTrigger, weapons.GetTriggerHPThresholdPrefab(30));
            Assert.Null(weapons.GetTriggerMPThresholdPrefab(0));

            weapons.TriggerHitPrefab(Vector3.zero);
            // The second call falls within the 0.5 s cooldown and spawns nothing; it is still
            // blocked after 20 steps (0.4 s) and fires again after 30 (0.6 s).
            weapons.TriggerHitPrefab(Vector3.zero);
            Assert.Equal(1, Count("Spark"));
            Engine.Step(20);
            weapons.TriggerHitPrefab(Vector3.zero);
            Assert.Equal(1, Count("Spark"));
            Engine.Step(10);
            weapons.TriggerHitPrefab(Vector3.zero);
            Assert.Equal(2, Count("Spark"));

            // The weapon-bullet trigger only answers hits of the configured Elemental damage type.
            weapons.TriggerPrefab(Vector3.zero, DamageType.None);
            Assert.Equal(0, Count("Burn"));
            weapons.TriggerPrefab(Vector3.zero, DamageType.Elemental);
            Assert.Equal(1, Count("Burn"));
        }

        [Fact]
        public void LootIsPickedUpOnlyByThePlayerWhichGetsItsMoney()
        {
            var game = GameSetup.GameManager();
            var loot = GameSetup.Inactive<MoneyPickUp>("Coin").Set("m_money", new Money(MoneyType.Gold, 5));
            // The coin is a trigger, and the bodies get kinematic Rigidbody2Ds, because 2D trigger
            // contacts need a Rigidbody2D on one side.
            loot.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            loot.Live();

            GameObject Body(string name, string tag, Vector3 at)
            {
                var go = new GameObject(name) { tag = tag };
                go.transform.position = at;
                go.AddComponent<CircleCollider2D>();
                go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                return go;
            }
            // The crate overlaps the coin at the origin but is untagged, so the coin stays; the
            // player, 5 units away, doesn't touch it yet.
            Body("Crate", "Untagged", Vector3.zero);
            var player = Body("Hero", "Player", new Vector3(5, 0, 0));
            Engine.Step();
            Assert.True(loot.gameObject.activeSelf);
            Assert.Equal(0, game.MoneyManager.GetMoney(MoneyType.Gold));

            // Once the player is on the coin, the coin deactivates and its 5 gold reach the
            // MoneyManager.
            player.transform.position = Vector3.zero;
            Engine.Step();
            Assert.False(loot.gameObject.activeSelf);
            Assert.Equal(5, game.MoneyManager.GetMoney(MoneyType.Gold));
        }
    }
}
