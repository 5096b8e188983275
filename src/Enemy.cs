/*
 * A state-machine-driven enemy. Awake caches its EnemyStateMachine and LootSpawner and seeds max
 * HP from m_maxHP. Die grants experience and score, raises the enemy-dead event, removes the
 * object from the enemy list and switches to the dead state. DestroyMe later plays a death sound,
 * hides the object, spawns loot and releases the unit's population. Touching a Player deals the
 * flat damage value to it.
 */
using System;
using UnityEngine;

namespace ELLEDEX
{
    public class Enemy : Character
    {
        public long damage;

        [Header("---- MOVE ----")]
        [SerializeField]
        public float moveSpeed = 0.5f;

        public int deadExp = 1;
        public long m_maxHP = 1;
        private EnemyStateMachine _stateMachine;
        private LootSpawner m_lootSpawner;
        public Money m_deathMoney;
        public ConfAssetItemShip m_confItemShip;

        protected virtual void Awake()
        {
            _stateMachine = GetComponent<EnemyStateMachine>();
            // Writes the inspector value into the HpMax attribute once per object in Awake, not on
            // each enable.
            this.SetAttributeValue(CharacterAttributeName.HpMax, m_maxHP);
            m_lootSpawner = GetComponent<LootSpawner>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        public override void Die()
        {
            PersistentSingleton<PlayerController>.Instance.AddExp(deadExp);
            GameEvent.OnEnemyDead.Invoke(GetCharacterType());

            LevelManager.Instance.AddScore(1);

            EnemyManager.Instance.RemoveFromList(gameObject);
            _stateMachine.SwitchState(typeof(EnemyState_Dead));
        }

        public void DestroyMe()
        {
            GameManager.Instance.AudioManager.PlayRandomSFX(deathSFX);
            gameObject.SetActive(false);

            if (m_lootSpawner != null)
            {
                m_lootSpawner.Spawn(transform.position);
            }

            if (m_confItemShip != null)
            {
                // Only units with a ship config release population, by its m_population.
                GameManager.Instance.SubUnitCount(m_confItemShip.m_population);
            }
        }

        protected virtual void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.TryGetComponent(out Player player))
            {
                // The first contact point and its normal serve as the hit position and direction.
                player.TakeDamage(damage, other.GetContact(0).point, other.GetContact(0).normal);
            }
        }
        
        public void Move()
        {
            // A dead enemy keeps its dead state instead of walking again, for example when a
            // knockback wait ends after death.
            if (IsDead())
            {
                return;
            }
            _stateMachine.SwitchState(typeof(EnemyState_Walk));
        }

        public void ChangeState(Type newStateType)
        {
            _stateMachine.SwitchState(newStateType);
        }

        public override CharacterType GetCharacterType()
        {
            return CharacterType.Enemy;
        }
    }
}
