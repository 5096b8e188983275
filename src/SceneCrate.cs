/*
 * Breakable crate whose hit points equal its number of damage sprites. Every hit removes one
 * point, whatever the damage, and shows the next sprite. The last hit drops loot, spawns an effect
 * and destroys the crate.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class SceneCrate : IDamageable
    {
        private long m_hp;
        private BoxCollider2D m_myCollider;
        [SerializeField]
        private Sprite[] m_sprites;

        [SerializeField]
        private GameObject m_destroyFX;

        private SpriteRenderer m_spriteRenderer;
        private LootSpawner m_lootSpawner;


        private void Awake()
        {
            m_lootSpawner = GetComponent<LootSpawner>();
            // A crate with no sprites starts at 0 hp and counts as dead, so it takes no hits.
            m_hp = m_sprites.Length;
            m_myCollider = GetComponent<BoxCollider2D>();
            m_spriteRenderer = GetComponent<SpriteRenderer>();
        }

        public override bool IsDead()
        {
            return m_hp <= 0;
        }

        public override long GetAttributeValue(CharacterAttributeName name)
        {
            return 0;
        }

        public override CharacterType GetCharacterType()
        {
            return CharacterType.Enemy;
        }

        public override void AddHp(long hp)
        {
            m_hp += hp;
            if (m_hp > m_sprites.Length)
            {
                m_hp = m_sprites.Length;
            }
        }

        public override void TakeDamage(long damage, Vector3 hitPoint, Vector2 hitDirection)
        {
            // A broken crate waiting for its destruction takes no more hits, so it dies once.
            if (m_hp <= 0) return;
            m_hp--;
            if (m_hp <= 0)
            {
                Die();
                return;
            }

            if (m_spriteRenderer != null && m_sprites.Length > 0)
            {
                // With 3 sprites, hp goes 3→2→1, giving index 3-2 = 1 and then 3-1 = 2, and the
                // third hit calls Die; sprite 0 is never set here.
                int spriteIndex = m_sprites.Length - (int)m_hp;

                spriteIndex = Mathf.Clamp(spriteIndex, 0, m_sprites.Length - 1);
                m_spriteRenderer.sprite = m_sprites[spriteIndex];
            }
        }
        public void Die()
        {
            // Needs a LootSpawner on the same object, since it is used without a null check.
            m_lootSpawner.Spawn(transform.position);
            if (m_myCollider != null)
            {
                m_myCollider.enabled = false;

            }
            if (m_destroyFX != null)
            {
                // The effect is a fresh instance, not taken from a pool.
                Instantiate(m_destroyFX, transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }
}
