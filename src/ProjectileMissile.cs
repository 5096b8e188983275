/*
 * Weapon projectile that homes on a random enemy. With no enemy it flies straight through the base
 * start-up; otherwise the guidance system's coroutine steers it while the usual lifetime timer
 * runs.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class ProjectileMissile : ProjectileWeapon
    {
        private ProjectileGuidanceSystem m_guidanceSystem;

        protected override void Awake()
        {
            base.Awake();
            m_guidanceSystem = GetComponent<ProjectileGuidanceSystem>();
        }

        protected override void OnEnable()
        {
            SetTarget(EnemyManager.Instance.RandomEnemy);

            // Reset so each reuse starts from the same heading.
            transform.rotation = Quaternion.identity;

            if (m_target == null)
            {
                base.OnEnable();
            }
            else
            {
                m_collider.enabled = true;
                StartCoroutine(m_guidanceSystem.HomingCoroutine(m_target));
                StartCoroutine(DeactivateCoroutine());
            }
        }
    }
}
