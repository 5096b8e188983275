/*
 * Moving projectile. Each enable turns the collider back on and starts MoveCoroutine, which moves
 * the object one speed-scaled step per frame along its local direction until it has covered
 * m_maxDistance. Reaching that range and striking anything both disable the collider and
 * deactivate the object, so it can be enabled again later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class SceneProjectileMove : SceneProjectile
    {
        // move
        [SerializeField] protected float m_maxDistance = 160;
        [SerializeField] protected float m_moveSpeed = 80;
        [SerializeField] protected Vector2 m_moveDirection;

        protected Coroutine m_moveCoroutine;

        public virtual void Launch()
        {
            m_moveCoroutine = StartCoroutine(MoveCoroutine());
        }

        protected virtual void DestroyProjectile()
        {
            gameObject.SetActive(false);
        }

        protected override void HitDamageable(IDamageable enemy)
        {
            base.HitDamageable(enemy);
            m_collider.enabled = false;
            StopCoroutine(m_moveCoroutine);
            DestroyProjectile();
        }

        protected override void HitNothing()
        {
            base.HitNothing();
            m_collider.enabled = false;
            DestroyProjectile();
        }

        public virtual IEnumerator MoveCoroutine()
        {
            float distanceTravelled = 0;
            // With a speed of 80 and a range of 160, the loop runs for about two seconds and
            // overshoots by at most one frame's step; a speed of zero or less ends it at once.
            while (distanceTravelled < m_maxDistance && m_moveSpeed > 0)
            {
                var distanceThisFrame = m_moveSpeed * Time.deltaTime;
                distanceTravelled += distanceThisFrame;
                transform.Translate(m_moveDirection * distanceThisFrame);
                yield return null;
            }
            HitNothing();
        }


        protected virtual void OnEnable()
        {
            m_collider.enabled = true;
            Launch();
        }
    }
}
