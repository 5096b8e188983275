/*
 * Projectile whose damage comes from the firing weapon, asked per enemy and hit point. When it
 * ends it is deactivated rather than destroyed.
 */
using UnityEngine;

namespace ELLEDEX
{

    public class ProjectileWeapon : Projectile
    {
        protected BaseWeapon m_weapon;

        /// <summary>
        /// Must run before the first hit, since damage is read from m_weapon.
        /// </summary>
        public void Setup(BaseWeapon weapon)
        {
            m_weapon = weapon;

        }


        private long GetDamage(IDamageable enemy, Vector3 hitPoint)
        {
            return m_weapon.GetDamage(enemy, hitPoint);
        }

        protected override void TakeDamage(IDamageable enemy, Vector3 hitPoint, Vector2 hitDirection)
        {
            enemy.TakeDamage(GetDamage(enemy, hitPoint), hitPoint, hitDirection);
        }

        protected override void DestroyMe()
        {
            gameObject.SetActive(false);
        }
    }
}
