/*
 * Base scene projectile. On entering a trigger it checks the collider for an IDamageable. On a hit
 * it deals its fixed m_damage in the direction from the projectile to the target and spawns a hit
 * effect and sound; otherwise it calls the overridable HitNothing. Subclasses hook movement and
 * removal onto these two outcomes.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class SceneProjectile : MonoBehaviour
    {
        [SerializeField] protected long m_damage = 1;

        [SerializeField] protected AudioData m_hitSFX;
        [SerializeField] protected GameObject m_hitVFX;

        protected Collider2D m_collider;
        protected void Awake()
        {
            // Cached once so that subclasses can switch the collider off after a hit.
            m_collider = GetComponent<Collider2D>();
        }

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            CollisionCheck(collider);
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            Debug.Log("OnCollisionEnter2D");
        }

        protected virtual void HitDamageable(IDamageable enemy)
        {
            var damageToEnemy = GetDamage(enemy);
            var selfPosition = transform.position;
            Vector2 direction = (enemy.transform.position - selfPosition).normalized;
            // Here the projectile's own position is passed as the hit point, not the enemy's.
            enemy.TakeDamage(damageToEnemy, selfPosition, direction);

            PoolManager.Release(m_hitVFX, selfPosition, Quaternion.LookRotation(direction));
            PersistentSingleton<GameManager>.Instance.AudioManager.PlayRandomSFX(m_hitSFX);
        }

        protected void CollisionCheck(Collider2D collider)
        {
            if (collider.gameObject.TryGetComponent<IDamageable>(out var enemy))
            {
                HitDamageable(enemy);
            }
            else
            {
                HitNothing();
            }
        }

        protected virtual void HitNothing()
        {
            
        }

        private long GetDamage(IDamageable enemy)
        {
            return m_damage;
        }
    }
}
