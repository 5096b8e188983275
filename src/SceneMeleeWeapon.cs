/*
 * Melee weapon placed in a scene. A successful Fire plays the attack animation, and CollisionCheck
 * sorts each trigger contact into a hit on an IDamageable or a call to the empty HitNothing hook.
 * A hit deals damage, spawns the hit effect and plays a sound.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class SceneMeleeWeapon : SceneWeapon
    {
        [SerializeField] protected AudioData m_hitSFX;
        [SerializeField] protected GameObject m_hitVFX;
        [SerializeField] protected Animator m_animator;

        [SerializeField] protected string m_attackAnimateName = "Attack";

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            CollisionCheck(collider);
        }

        protected virtual void HitDamageable(IDamageable enemy)
        {
            var damageToEnemy = GetDamage(enemy, enemy.transform.position);
            var selfPosition = transform.position;
            // The push direction runs from the weapon to the enemy, and the enemy's own position
            // serves as the hit point.
            Vector2 direction = (enemy.transform.position - selfPosition).normalized;
            enemy.TakeDamage(damageToEnemy, enemy.transform.position, direction);

            PoolManager.Release(m_hitVFX, enemy.transform.position, Quaternion.LookRotation(direction));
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

        public override bool Fire(Character owner)
        {
            var isFired = base.Fire(owner);
            if (!isFired) return false;

            // The animation plays only when an animator is assigned; Fire still succeeds without
            // one.
            if (m_animator)
            {
                m_animator.Play(m_attackAnimateName);
            }

            return true;
        }
    }
}
