/*
 * A character brain for units of either camp. Awake casts the ship config's tech-ship effect onto
 * player-camp units, and each hit refreshes an optional health bar. Die completes a level task if
 * flagged, rewards the player only for enemy-camp deaths, removes the unit from the enemy list and
 * sends its AI brain to the dead state. DestroyMe then plays death feedback, releases population,
 * drops loot and disposes of the object.
 */
using CityBuilderCore;
using UnityEngine;

namespace ELLEDEX
{
    public class EnemyBrain : CharacterBrain
    {
        [SerializeField]
        private bool _isLevelTask;

        [SerializeField]
        private int _taskId;

        [SerializeField]
        private int m_deadExp = 1;

        [SerializeField]
        private int m_deadScore = 1;

        private LootSpawner m_lootSpawner;

        [SerializeField]
        private bool m_isFromPool;  // 是否来自对象池

        public string m_deadStateName = "死亡";

        [SerializeField]
        private Building m_building;

        public Money m_deathMoney;

        [SerializeField]
        private HealthBar m_healthBar;

        public ConfAssetItemShip m_confItemShip;

        protected override void Awake()
        {
            base.Awake();
            m_lootSpawner = GetComponent<LootSpawner>();
            // Only player-camp units get the ship's attribute bonus; enemy units with a ship
            // config still release population but gain no bonus.
            if (m_confCharacter.m_camp == ConfAssetCharacter.Camp.Player)
            {
                if (m_confItemShip)
                {
                    EffectTechShip techShip = new EffectTechShip(m_confItemShip);
                    techShip.CastTo(this);
                }
            }
        }

        public override void TakeDamage(long damage, Vector3 hitPoint, Vector2 hitDirection)
        {
            base.TakeDamage(damage, hitPoint, hitDirection);

            m_healthBar?.SetHealth(m_hp, GetAttributeValue(CharacterAttributeName.HpMax));
        }

        public override void Die()
        {
            GameManager.DebugLog(name + " 死亡");
            if (_isLevelTask)
            {
                GameEvent.OnLevelTaskComplete.Invoke(_taskId);
            }
            // A player-camp unit's death gives no experience or score and raises no enemy-dead
            // event.
            if (m_confCharacter.m_camp == ConfAssetCharacter.Camp.Enemy)
            {
                PersistentSingleton<PlayerController>.Instance.AddExp(m_deadExp);
                GameEvent.OnEnemyDead.Invoke(GetCharacterType());
                LevelManager.Instance.AddScore(m_deadScore);
            }
            // Removal from the enemy list runs for units of either camp.
            EnemyManager.Instance.RemoveFromList(gameObject);
            m_aiBrain.DisableCollider();
            m_aiBrain.TransitionToState(m_deadStateName);
        }

        public override void DestroyMe()
        {
            GameManager.Instance.AudioManager.PlayRandomSFX(deathSFX);
            if (deathVFX != null)
            {
                PoolManager.Release(deathVFX, transform.position);
            }

            // Population is released here for a dead unit; OnDestroy skips units whose IsDead is
            // true, so a later destroy does not release it again.
            if (m_confItemShip != null)
            {
                GameManager.Instance.SubUnitCount(m_confItemShip.m_population);
            }

            if (m_lootSpawner != null)
            {
                m_lootSpawner.Spawn(transform.position);
            }

            // Disposal order: a linked building is terminated first; otherwise a pooled object is
            // only deactivated for reuse, and any other object is destroyed.
            if (m_building != null)
            {
                m_building.Terminate();
            }
            else if (m_isFromPool)
            {
                gameObject.SetActive(false);
            }
            else
            {
                GameObject.Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            // A unit removed alive, as with its scene, frees its place as its death does.
            if (m_confItemShip != null && !IsDead()) GameManager.Instance?.SubUnitCount(m_confItemShip.m_population);
        }

        public override CharacterType GetCharacterType()
        {
            return CharacterType.Enemy;
        }
    }
}
