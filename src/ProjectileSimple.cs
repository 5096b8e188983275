/*
 * Projectile that deals a fixed m_damage per hit, default 1. When it ends it is deactivated rather
 * than destroyed, so it can be enabled again.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class ProjectileSimple : Projectile
    {

        [SerializeField]
        private long m_damage = 1;

        protected override void TakeDamage(IDamageable enemy, Vector3 hitPoint, Vector2 hitDirection)
        {
            enemy.TakeDamage(m_damage, hitPoint, hitDirection);
        }

        protected override void DestroyMe()
        {
            gameObject.SetActive(false);
        }
    }
}
