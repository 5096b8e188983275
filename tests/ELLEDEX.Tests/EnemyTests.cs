using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static ELLEDEX.Tests.Flow;

namespace ELLEDEX.Tests
{
    /// <summary>The enemies of the levels: their AI, their death and what it gives, and their spawners.</summary>
    public class EnemyTests : EngineTest
    {
        static LevelManager Level => SingletonMonoBehaviour<LevelManager>.Instance;

        static T Find<T>(string name) where T : Component =>
            Object.FindObjectsOfType<T>().Single(c => c.name == name);

        /// <summary>One shot of the player's rifle (25 a second), aimed where an enemy stands within 5.</summary>
        static void KnockBackHit(Vector3 at)
        {
            Mouse.current.position.Set(Camera.main.WorldToScreenPoint(at));
            Mouse.current.leftButton.Set(true);
            Engine.Step();
            Mouse.current.leftButton.Set(false);
            Engine.Step(10);
        }

        static bool Plays(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

        [Fact]
        public void ABrainEnemyPatrolsChasesTheNearPlayerAndItsDeathInAKnockbackOpensTheDoor()
        {
            StartToLevel();
            var brain = Find<Brain>("Shooter");
            var player = PlayerController.Instance;
            // Far from the player it walks around its spawn point.
            StepUntil(() => brain.currentStateName == "Patrol");
            Assert.True(Vector2.Distance(brain.transform.position, new Vector2(2, 4)) < 3);
            Assert.Null(brain.Target);

            Keyboard.current[Key.D].Set(true);
            StepUntil(() => brain.currentStateName == "Chase");
            Keyboard.current[Key.D].Set(false);
            Assert.Same(player.Player, brain.Target);
            StepUntil(() => brain.currentStateName == "Attack");
            Assert.True(Vector2.Distance(brain.transform.position, player.transform.position) < 4);
            // In range it turns its pistol on the player and shoots.
            long hp = GameSetup.Hp(player.Player);
            StepUntil(() => GameSetup.Hp(player.Player) < hp, 200);
            var gun = brain.transform.Find("Weapons/EquipWeapon_701(Clone)/Weapon");
            // Facing left, the weapon mirrors its angle.
            Vector2 aim = new Vector2(gun.right.x * brain.transform.localScale.x, gun.right.y);
            Assert.True(Vector2.Angle(aim, player.transform.position - brain.transform.position) < 20);

            // The player's shot pushes it away; killed inside the knockback it still dies and despawns.
            var from = brain.transform.position;
            KnockBackHit(from);
            Assert.Equal("KnockBack", brain.currentStateName);
            Assert.True(brain.IsKnockback);
            Engine.Step(10);
            var pushed = brain.transform.position - from;
            Assert.True(pushed.magnitude > 0.5f && Vector2.Dot(pushed, from - player.transform.position) > 0);
            var door = Object.FindObjectOfType<SceneDoor>();
            Assert.False(door.m_opened);
            long exp = player.Player.Exp;
            brain.GetComponent<EnemyBrain>().TakeDamage(30, brain.transform.position, Vector2.zero);
            Assert.Equal("死亡", brain.currentStateName);
            Assert.Equal(exp + 1, player.Player.Exp);
            Assert.Equal(1, Level.Score);
            Assert.Equal(1, Level.DeadEnemy);
            Assert.True(door.m_opened);
            Engine.Step(20);
            Assert.Equal("死亡", brain.currentStateName);
            Engine.Step(20);
            Assert.True(brain == null);
            Assert.Single(Object.FindObjectsOfType<MoneyPickUp>());
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }

        [Fact]
        public void ThePushedRunnerStopsWhenItsKnockbackEndsAndChasesThePlayerAgain()
        {
            StartToLevel();
            var runner = Find<Brain>("Runner");
            var player = PlayerController.Instance;
            Keyboard.current[Key.D].Set(true);
            StepUntil(() => runner.currentStateName == "Chase");
            Keyboard.current[Key.D].Set(false);
            StepUntil(() => runner.currentStateName == "Attack");
            // Its AIPath moves it; the shot's push ends with the knockback's time, and it comes back into range.
            KnockBackHit(runner.transform.position);
            Assert.Equal("KnockBack", runner.currentStateName);
            StepUntil(() => !runner.IsKnockback, 60);
            Engine.Step();
            Assert.Equal(Vector2.zero, runner.GetComponent<Rigidbody2D>().velocity);
            float away = Vector2.Distance(runner.transform.position, player.transform.position);
            StepUntil(() => runner.currentStateName == "Attack", 300);
            Assert.True(Vector2.Distance(runner.transform.position, player.transform.position) < away);
        }

        [Fact]
        public void TheMeleeChaserHitsTheLivingTargetIsPushedBackAndStaysDeadUnderAKnockback()
        {
            StartToLevel();
            var chaser = Find<Enemy>("Chaser");
            var player = PlayerController.Instance.Player;
            long hp = GameSetup.Hp(player);
            Assert.True(Plays(chaser, "Walk"));
            StepUntil(() => Plays(chaser, "KnockBack"), 1000);
            Assert.True(Vector2.Distance(chaser.transform.position, player.transform.position) < 1.3f);
            Assert.Equal(hp - 5, GameSetup.Hp(player));
            // With a dead target kept, the next hit still goes to the player in reach.
            var controller = chaser.GetComponent<EnemyController>();
            controller.m_target = new GameObject("Corpse").AddComponent<Character>();
            controller.m_targetCheckFrequency = 100;
            StepUntil(() => GameSetup.Hp(player) == hp - 10, 200);

            chaser.TakeDamage(20, chaser.transform.position, Vector2.zero);
            Assert.True(Plays(chaser, "Dead"));
            Assert.Equal(1, Level.Score);
            Assert.True(Object.FindObjectOfType<SceneDoor>().m_opened);
            // A knockback on the corpse does not bring it back: it despawns after its death and drops its loot.
            KnockBackHit(chaser.transform.position);
            Assert.True(Plays(chaser, "Dead"));
            StepUntil(() => !chaser.gameObject.activeSelf, 40);
            // Its loot drops by the player, who may pick it up at once.
            Assert.Single(Object.FindObjectsOfType<MoneyPickUp>(true));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    
        /// <summary>Into the second level, through the door the first level's shooter opens when it dies.</summary>
        static void StartToLevel2()
        {
            StartToLevel();
            Find<EnemyBrain>("Shooter").TakeDamage(30, Vector3.zero, Vector2.zero);
            WalkRightInto("L1-5");
        }

        [Fact]
        public void TheBossTreeMovesDashesAndAttacksItsBarFollowsItsHpAndItsDeathStopsTheTree()
        {
            StartToLevel2();
            var boss = Find<EnemyBehaivor>("Boss");
            var body = boss.transform.Find("Body").GetComponent<Animator>();
            var player = PlayerController.Instance.Player;
            foreach (var other in Object.FindObjectsOfType<Enemy>().Concat<Character>(Object.FindObjectsOfType<CharacterAI>())) other.gameObject.SetActive(false);
            // It has walked toward the player; a dash pushes it on.
            Assert.True(boss.transform.position.x < 0 && boss.transform.position.y < 6);
            StepUntil(() => body.GetCurrentAnimatorStateInfo(0).IsName("Dash"));
            var start = boss.transform.position;
            Engine.Step(20);
            Assert.True(Vector2.Distance(boss.transform.position, start) > 0.5f);
            // The attack clip's events make the attack object where the boss stands, then remove it; it hurts the player in its reach.
            StepUntil(() => GameObject.Find("Attack(Clone)") != null);
            Assert.True(Vector2.Distance(GameObject.Find("Attack(Clone)").transform.position, boss.transform.position) < 2);
            long hp = GameSetup.Hp(player);
            player.transform.position = GameObject.Find("Attack(Clone)").transform.position;
            Engine.Step();
            Assert.Equal(hp - 30, GameSetup.Hp(player));
            StepUntil(() => GameObject.Find("Attack(Clone)") == null, 30);
            StepUntil(() => body.GetCurrentAnimatorStateInfo(0).IsName("Idle"), 30);
            // The next step fires the aimed shot, which turns to the player and hurts it.
            StepUntil(() => GameObject.Find("Shot(Clone)") != null);
            hp = GameSetup.Hp(player);
            StepUntil(() => GameSetup.Hp(player) < hp, 60);
            Assert.Equal(hp - 20, GameSetup.Hp(player));

            var fill = boss.transform.Find("HealthBar/Fill").GetComponent<UnityEngine.UI.Image>();
            boss.TakeDamage(50, boss.transform.position, Vector2.zero);
            Assert.Equal(0.75f, fill.fillAmount, 3);
            bool bossDead = false;
            GameEvent.OnEnemyDead += t => bossDead |= t == CharacterType.Boss;
            boss.TakeDamage(150, boss.transform.position, Vector2.zero);
            Assert.Equal(0f, fill.fillAmount);
            Assert.True(bossDead);
            Assert.Equal(1, Level.DeadBoss);
            Assert.True(body.GetCurrentAnimatorStateInfo(0).IsName("Death"));
            Assert.False(boss.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled);
            Assert.Single(Object.FindObjectsOfType<MoneyPickUp>(true));
            Engine.Step(150);
            Assert.True(body.GetCurrentAnimatorStateInfo(0).IsName("Death"));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    
        [Fact]
        public void TheLegacyEnemyRunsItsAIBrainStatesFromPatrolToItsDeath()
        {
            StartToLevel2();
            var brain = Find<AIBrain>("Sentry");
            var player = PlayerController.Instance;
            Assert.Contains(brain.CurrentState.StateName, new[] { "Patrol", "Idle" });
            Assert.True(Vector2.Distance(brain.transform.position, new Vector2(4, -4)) < 3);

            Keyboard.current[Key.D].Set(true);
            StepUntil(() => brain.CurrentState.StateName == "Chase");
            Keyboard.current[Key.D].Set(false);
            Assert.Same(player.transform, brain.Target);
            StepUntil(() => brain.CurrentState.StateName == "Attack");
            Assert.True(Vector2.Distance(brain.transform.position, player.transform.position) < 4);

            KnockBackHit(brain.transform.position);
            Assert.Equal("KnockBack", brain.CurrentState.StateName);
            StepUntil(() => brain.CurrentState.StateName != "KnockBack", 60);

            var door = Object.FindObjectOfType<SceneDoor>();
            brain.GetComponent<EnemyAI>().TakeDamage(30, brain.transform.position, Vector2.zero);
            Assert.Equal("死亡", brain.CurrentState.StateName);
            Assert.Equal(1, Level.Score);
            Assert.True(door.m_opened);
            StepUntil(() => !brain.gameObject.activeSelf, 40);
            Assert.Single(Object.FindObjectsOfType<MoneyPickUp>(true));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    
        [Fact]
        public void SpawnPointsMakeAWeightedEnemyAndTheRegistryKeepsTheLivingOnes()
        {
            StartToLevel();
            // The trap waits for the player's touch; then it shows its effect and leaves one of its enemies.
            Assert.NotNull(GameObject.Find("SpawnTrap"));
            Keyboard.current[Key.D].Set(true);
            StepUntil(() => GameObject.Find("SpawnTrap") == null);
            Keyboard.current[Key.D].Set(false);
            var spawned = Object.FindObjectsOfType<EnemyBrain>().Where(e => e.name.EndsWith("(Clone)")).ToList();
            Assert.Single(spawned);
            Assert.Contains(spawned[0].name, new[] { "Shooter(Clone)", "Runner(Clone)" });
            Assert.NotNull(GameObject.Find("SpawnEffect(Clone)"));

            // The registry hands out the level's living enemies, the trap's and those from the pool, and forgets the dead.
            var manager = SingletonMonoBehaviour<EnemyManager>.Instance;
            GameObject[] Living(params GameObject[] enemies) => enemies.OrderBy(e => e.GetInstanceID()).ToArray();
            GameObject[] Listed() => Living(Enumerable.Range(0, 300).Select(_ => EnemyManager.Instance.RandomEnemy).Distinct().ToArray());
            var prefab = AssetData.Load<GameObject>("Prefabs/Enemy/Shooter");
            var a = manager.SpawnEnemy(prefab, new Vector3(-5, 5, 0));
            var b = manager.SpawnEnemy(prefab, new Vector3(-3, 5, 0));
            Assert.True(a.activeSelf && a != b);
            Assert.Equal(new Vector3(-5, 5, 0), a.transform.position);
            a.GetComponent<EnemyBrain>().TakeDamage(30, Vector3.zero, Vector2.zero);
            Assert.Equal(Living(GameObject.Find("Shooter"), GameObject.Find("Runner"), GameObject.Find("Chaser"), spawned[0].gameObject, b), Listed());

            // The spawn point of the second level makes its enemy as the level starts.
            Find<EnemyBrain>("Shooter").TakeDamage(30, Vector3.zero, Vector2.zero);
            WalkRightInto("L1-5");
            Assert.Null(GameObject.Find("SpawnPoint"));
            var made = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Chaser(Clone)" || t.name == "Sentry(Clone)").ToList();
            Assert.Single(made);
            Assert.Equal(Living(GameObject.Find("Chaser"), GameObject.Find("Sentry"), made[0].gameObject), Listed());
            // Its random spawner leaves an HP pickup on two of its four points.
            var points = GameObject.Find("Level2/Supplies").transform.Cast<Transform>().Select(t => t.position).ToList();
            var supplies = Object.FindObjectsOfType<HPPickUp>().Select(h => h.transform.position).Distinct().ToList();
            Assert.Equal(2, supplies.Count);
            Assert.All(supplies, s => Assert.Contains(s, points));
            Assert.DoesNotContain(Log, l => l.type != LogType.Log);
        }
    }
}
