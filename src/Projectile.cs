/*
 * Base for moving projectiles: OnEnable restarts a lifetime timer and, if speed is nonzero, a
 * per-frame move coroutine. A trigger hit on an IDamageable plays effects and calls TakeDamage,
 * while any other collider ends the shot via HitNothing. Subclasses supply the damage in
 * TakeDamage and choose whether DestroyMe destroys or only deactivates. Because OnEnable
 * re-enables the collider, a deactivated projectile can be reused.
 */
using System.Collections;
using UnityEngine;

namespace ELLEDEX
{
    [RequireComponent(typeof(Collider2D))]
    public class Projectile : MonoBehaviour
    {
        [SerializeField]
        protected float m_moveSpeed = 80.0f;
        [SerializeField]
        protected AudioData m_hitSFX;
        [SerializeField]
        protected GameObject m_hitVFX;
        [SerializeField]
        protected Vector2 m_moveDirection;

        [SerializeField]
        protected bool m_isPenetrate;  // 是否有穿透性

        [SerializeField]
        private float m_lifetime = 3.0f;
        /// <summary>
        /// Built once in Awake from m_lifetime and reused on every enable, so later changes to
        /// m_lifetime have no effect.
        /// </summary>
        WaitForSeconds m_waitLifetime;

        protected Collider2D m_collider;
        protected Coroutine m_moveCoroutine;
        protected GameObject m_target;
        protected ProjectileDamage m_damageComponent;
        protected void SetTarget(GameObject target)
        {
            m_target = target;
        }
        protected virtual void Awake()
        {
            m_collider = GetComponent<Collider2D>();
            m_damageComponent = GetComponent<ProjectileDamage>();
            m_waitLifetime = new WaitForSeconds(m_lifetime);
        }

        protected virtual void OnEnable()
        {
            m_collider.enabled = true;
            StartCoroutine(DeactivateCoroutine());

            // The move loop only runs for positive speed; a negative value ends it at once and the
            // shot goes through HitNothing.
            if (m_moveSpeed != 0) 
            {
                m_moveCoroutine = StartCoroutine(MoveCoroutine());
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.TryGetComponent(out IDamageable enemy))
            {
                HitDamageable(enemy);
            }
            else
            {
                // Penetration only applies to damageables; touching any other collider ends the
                // projectile.
                HitNothing();
            }
        }
        public void Move()
        {
            // Translate works in local space by default, so the object's rotation turns
            // m_moveDirection.
            transform.Translate(m_moveDirection * m_moveSpeed * Time.deltaTime);
        }
        protected IEnumerator DeactivateCoroutine()
        {
            yield return m_waitLifetime;

            DestroyMe();
        }
        public virtual IEnumerator MoveCoroutine()
        {
            while (m_moveSpeed > 0.0f)
            {
                Move();
                yield return null;
            }

            HitNothing();
        }

        // 未击中
        protected virtual void HitNothing()
        {
            m_collider.enabled = false;
            DestroyMe();   // 未击中销毁
        }

        // 击中敌人
        protected void HitDamageable(IDamageable enemy)
        {
            // Turning the collider off first stops further triggers during the same flight; a
            // penetrating shot keeps both its collider and its movement.
            if (m_isPenetrate == false)
            {
                m_collider.enabled = false;
                if (m_moveCoroutine != null)
                {
                    StopCoroutine(m_moveCoroutine);
                }
            }

            Vector3 hitPoint = transform.position;
            Vector2 hitDirection = (enemy.transform.position - hitPoint).normalized;

            // 爆炸
            PoolManager.Release(m_hitVFX, hitPoint, Quaternion.LookRotation(hitDirection));

            GameManager.Instance.AudioManager.PlayRandomSFX(m_hitSFX);

            TakeDamage(enemy, hitPoint, hitDirection);

            if (m_isPenetrate == false)
            {
                DestroyMe();
            }
        }

        // 销毁自己
        protected virtual void DestroyMe()
        {
            Destroy(gameObject);
        }

        // 对敌人造成伤害
        protected virtual void TakeDamage(IDamageable enemy, Vector3 hitPoint, Vector2 hitDirection)
        {
        }
    }
}
