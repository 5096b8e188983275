/*
 * Enemy logic for characters run by an AI brain. Die rewards the player with m_deadExp experience
 * and m_deadScore score, raises the enemy-dead event, removes the object from the enemy list and
 * moves the brain to the state named m_deadStateName. DestroyMe plays the death sound and effect,
 * hides the object and drops loot.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class EnemyAI : CharacterAI
    {
        [SerializeField]
        private int m_deadExp = 1;

        [SerializeField]
        private int m_deadScore = 1;

        public string m_deadStateName = "死亡";

        private LootSpawner m_lootSpawner;

        protected override void Awake()
        {
            base.Awake();
            m_lootSpawner = GetComponent<LootSpawner>();
        }

        public override void Die()
        {
            GameManager.DebugLog(name + " 死亡");
            PersistentSingleton<PlayerController>.Instance.AddExp(m_deadExp);
            GameEvent.OnEnemyDead.Invoke(GetCharacterType());

            LevelManager.Instance.AddScore(m_deadScore);

            EnemyManager.Instance.RemoveFromList(gameObject);
            // The name must exactly match a state in the brain.
            m_aiBrain.TransitionToState(m_deadStateName);
        }

        public override void DestroyMe()
        {
            GameManager.Instance.AudioManager.PlayRandomSFX(deathSFX);
            if (deathVFX != null)
            {
                PoolManager.Release(deathVFX, transform.position);
            }
            gameObject.SetActive(false);

            if (m_lootSpawner != null)
            {
                m_lootSpawner.Spawn(transform.position);
            }
        }

        public override CharacterType GetCharacterType()
        {
            return CharacterType.Enemy;
        }
    }
}
