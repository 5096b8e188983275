/*
 * Tests three engine pieces in isolation, each built from bare GameObjects. PersistentSingleton
 * keeps the first live copy, keeps it across scene loads and clears Instance when it is destroyed.
 * PoolManager.Release reuses an inactive copy of a prefab before making a new one. A range weapon
 * releases a pooled projectile that damages a target. GameSetup.Inactive, Set and Live let fields
 * be filled before an object goes live, and Engine.Step advances frames so that destruction and
 * physics take effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ELLEDEX.Tests
{
    public class SingletonAndPoolTests : EngineTest
    {
        /// <summary>
        /// Records the Instance seen inside Init and counts the calls to Init, to show that
        /// Instance is already set when Init runs and that a rejected copy never runs it.
        /// </summary>
        class Solo : PersistentSingleton<Solo>
        {
            public Solo m_instanceAtInit;
            public int m_inits;
            protected override void Init() { m_instanceAtInit = Instance; m_inits++; }
        }

        [Fact]
        public void TheFirstCopyIsTheSingletonAcrossSceneLoadsAndASecondDestroysItself()
        {
            var first = GameSetup.Inactive<Solo>("First");
            // An inactive copy has not yet claimed Instance.
            Assert.Null(Solo.Instance);
            first.Live();
            Assert.Same(first, Solo.Instance);
            Assert.Same(first, first.m_instanceAtInit);

            // A second live copy is destroyed within one frame without running Init, and Unity's
            // bool conversion reports the destroyed object as false.
            var second = new GameObject("Second").AddComponent<Solo>();
            Engine.Step();
            Assert.False(second);
            Assert.Equal(0, second.m_inits);
            Assert.Same(first, Solo.Instance);

            var sceneObject = new GameObject("Plain");
            // The scene must be registered in the test scene table before LoadScene can find it.
            SceneTable.Register("Next");
            SceneManager.LoadScene("Next");
            // Loading a scene destroys the ordinary object but not the singleton.
            Assert.False(sceneObject);
            Assert.True(first);
            Assert.Same(first, Solo.Instance);

            Object.Destroy(first.gameObject);
            Engine.Step();
            // Destroying the singleton clears Instance.
            Assert.Null(Solo.Instance);
        }

        [Fact]
        public void ReleaseReusesAnInactiveCopyAndMakesANewOneWhenAllAreInUse()
        {
            // The prefab stays inactive, as the last assertion checks, while the copies Release
            // hands out are active.
            var prefab = new GameObject("Shell");
            prefab.SetActive(false);
            var one = PoolManager.Release(prefab, new Vector3(1, 0, 0));
            var two = PoolManager.Release(prefab, new Vector3(2, 0, 0));
            Assert.NotSame(one, two);
            Assert.True(one.activeSelf && two.activeSelf);

            one.SetActive(false);
            // The first copy is inactive again, so Release reuses it, reactivates it and moves it
            // to the new position.
            var three = PoolManager.Release(prefab, new Vector3(3, 0, 0));
            Assert.Same(one, three);
            Assert.True(three.activeSelf);
            Assert.Equal(new Vector3(3, 0, 0), three.transform.position);

            // The destroyed copy is skipped: after the step Release reuses two, and once two is in
            // use it has to make a fifth copy.
            Object.Destroy(three);
            two.SetActive(false);
            Engine.Step();
            Assert.Same(two, PoolManager.Release(prefab, Vector3.zero));
            var five = PoolManager.Release(prefab, Vector3.zero);
            Assert.True(five);
            Assert.NotSame(two, five);
            Assert.False(prefab.activeSelf);
        }

        [Fact]
        public void ARangeWeaponReleasesItsProjectileAtTheMuzzleArmedWithItsDamage()
        {
            GameSetup.GameManager();
            var conf = ScriptableObject.CreateInstance<ConfAssetSceneWeapon>();
            conf.m_attributes.SetAttributeValue(CharacterAttributeName.AttackPower, 50);
            var muzzle = new GameObject("Muzzle").transform;
            muzzle.position = new Vector3(4, 1, 0);
            // The muzzle at (4, 1) fixes where the projectile appears, and the attack power of 50
            // sets its damage.
            var weapon = GameSetup.Inactive<SceneRangeWeapon>("Gun").Set("m_conf", conf).Set("m_muzzle", muzzle).Live();
            weapon.SetOwner(new GameObject("Owner").AddComponent<Character>());
            weapon.SetTargetLayer(10);

            var enemy = GameSetup.Inactive<Character>("Enemy");
            enemy.SetAttributeValue(CharacterAttributeName.HpMax, 80);
            enemy.transform.position = muzzle.position;
            enemy.gameObject.AddComponent<CircleCollider2D>();
            // A kinematic body lets the trigger overlap register without the enemy being moved by
            // physics.
            enemy.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            enemy.Live();

            var prefab = new GameObject("Bolt");
            prefab.SetActive(false);
            prefab.AddComponent<CircleCollider2D>().isTrigger = true;
            // A speed of zero keeps the bolt at the muzzle, where the enemy stands.
            prefab.AddComponent<ProjectileWeapon>().Set("m_moveSpeed", 0f);

            // Releasing with a weapon places the bolt at the weapon's muzzle and puts it on the
            // weapon's target layer, 10.
            var bolt = PoolManager.Release(prefab, weapon);
            Assert.True(bolt.activeSelf);
            Assert.Equal(muzzle.position, bolt.transform.position);
            Assert.Equal(10, bolt.layer);

            // After one step the bolt hits the enemy: 80 HpMax minus 50 attack leaves 30 HP, and
            // the bolt is deactivated so the pool can reuse it.
            Engine.Step();
            Assert.Equal(30, GameSetup.Hp(enemy));
            Assert.False(bolt.activeSelf);
        }
    }
}
