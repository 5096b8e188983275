/*
 * Damageable scene building with hit points, a health bar, damage-stage sprites and loot. Awake
 * sets hp to the max, raised by the tech bonus when a city-builder Building is bound, and enable
 * and disable are broadcast through GameEvent. Damage lowers hp and swaps sprites until hp reaches
 * zero. Die then reports any level task, spawns loot and effects, and either terminates the
 * Building or destroys the object.
 */
using CityBuilderCore;
using UnityEngine;
using UnityEngine.Events;

namespace ELLEDEX
{
    public class SceneBuilding : IDamageable
    {
        [SerializeField]
        private bool _isLevelTask = false;
        [SerializeField]
        private int _taskId = 0;

        [SerializeField]
        private long m_maxHp;
        [SerializeField]
        private GameObject m_destroyFX;
        [SerializeField]
        private Sprite[] m_sprites;

        [SerializeField]
        private Building m_building; // 自动绑定

        private BoxCollider2D m_myCollider;
        private LootSpawner m_lootSpawner;
        private SpriteRenderer m_spriteRenderer;
        /// <summary>
        /// Heals are clamped to m_maxHp; a killing hit can take it below zero.
        /// </summary>
        private long m_hp;

        [SerializeField]
        private HealthBar m_healthBar; // 可手动绑定

        public UnityEvent OnTakeHealEvent;
        public UnityEvent OnTakeDamage;
        public UnityEvent OnDeadEvent;

        private void Awake()
        {
            m_lootSpawner = GetComponent<LootSpawner>();
            m_myCollider = GetComponent<BoxCollider2D>();
            m_spriteRenderer = GetComponent<SpriteRenderer>();
            m_hp = m_maxHp;

            // 科技增加血量
            if (m_building)
            {
                var techHp = GameManager.Instance.TechManager.GetBuildingMaxHp(m_building.BuildId);
                Debug.Log(string.Format("科技增加血量{0}", techHp));
                // The tech bonus raises the max hp too, so a heal keeps it.
                m_hp = m_maxHp += techHp;
            }
            m_healthBar?.SetHealth(m_hp,m_maxHp);
        }

        /// <summary>
        /// Each enable announces the building and each disable withdraws it, so listeners see it
        /// only while it is active.
        /// </summary>
        private void OnEnable()
        {
            // 建筑初始化
            GameEvent.OnSceneBuildingBuild.Invoke(this);
        }

        private void OnDisable()
        {
            GameEvent.OnSceneBuildingDestroy.Invoke(this);
        }

        public override bool IsDead()
        {
            return m_hp <= 0;
        }

        public override void AddHp(long hp)
        {
            m_hp += hp;
            if (m_hp > m_maxHp)
            {
                m_hp = m_maxHp;
            }
            m_healthBar?.SetHealth(m_hp, m_maxHp);
            OnTakeHealEvent?.Invoke();
        }

        public void FullHp()
        {
            m_hp = m_maxHp;
            m_healthBar?.SetHealth(m_hp, m_maxHp);
            OnTakeHealEvent?.Invoke();
        }

        public override void TakeDamage(long damage, Vector3 hitPoint, Vector2 hitDirection)
        {
            // A dead building ignores hits, so Die runs only once.
            if (m_hp <= 0) return;
            // Raised before hp is reduced, on every hit including the killing one.
            OnTakeDamage?.Invoke();
            m_hp -= damage;
            if (m_hp <= 0)
            {
                m_healthBar?.SetHealth(0, m_maxHp);
                Die();
                return;
            }
            m_healthBar?.SetHealth(m_hp, m_maxHp);

            if (m_spriteRenderer != null)
            {
                UpdateSprite();
            }
        }

        private void UpdateSprite()
        {
            if (m_sprites == null || m_sprites.Length == 0) return;

            float hpRatio = (float)m_hp / m_maxHp;
            // With 4 sprites and hp 50 of 100, a ratio of 0.5 gives floor(0.5 × 3) = 1. Full hp
            // shows sprite 0, and lower hp moves toward the last sprite.
            int spriteIndex = Mathf.FloorToInt((1f - hpRatio) * (m_sprites.Length - 1));
            spriteIndex = Mathf.Clamp(spriteIndex, 0, m_sprites.Length - 1);

            m_spriteRenderer.sprite = m_sprites[spriteIndex];
        }

        public void Die()
        {
            if (_isLevelTask)
            {
                GameEvent.OnLevelTaskComplete.Invoke(_taskId);
            }
            // The LootSpawner is optional here; without one no loot drops.
            m_lootSpawner?.Spawn(transform.position);

            if (m_myCollider != null)
            {
                m_myCollider.enabled = false;
            }

            if (m_destroyFX != null)
            {
                PoolManager.Release(m_destroyFX, transform.position);
            }

            OnDeadEvent?.Invoke();

            // A bound Building is ended through the city-builder system rather than by a plain
            // Destroy of this object.
            if(m_building)
            {
                m_building.Terminate();
            }
            else
            {
                Destroy(gameObject);
            }
            
        }

        /// <summary>
        /// Every attribute reads as 0.
        /// </summary>
        public override long GetAttributeValue(CharacterAttributeName name)
        {
            return 0;
        }

        public override CharacterType GetCharacterType()
        {
            return CharacterType.Enemy;
        }
    }
}
