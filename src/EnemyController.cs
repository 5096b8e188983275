/*
 * Movement, knockback and target search for a state-machine enemy, working with the Enemy and
 * EnemyStateMachine on the same object. Move either steers an A* Pathfinding AIPath toward a
 * position or, without one, sets the Rigidbody2D velocity from the enemy's moveSpeed. Entering a
 * knockback trigger copies its force and duration and switches to the knockback state. KnockBack
 * pushes the body and walks again after the duration. FindTarget picks the nearest living
 * IDamageable in range, at most once per interval.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

namespace ELLEDEX
{
    public class EnemyController : MonoBehaviour
    {
        [SerializeField]
        private float m_detectionRange = 5f;

        public LayerMask m_targetLayer;

        public float m_targetCheckFrequency = 3;

        public IDamageable m_target;

        private float m_lastTargetCheckTimestamp;

        [SerializeField]
        public float endReachedDistanceSqr = 0.2f; // 结束点距离的平方

        private EnemyStateMachine m_stateMachine;

        public float m_knockbackForce = 10;

        private Enemy enemy;

        private Rigidbody2D m_rigidbody;

        public Vector3 m_detectionOriginOffset = new Vector3(0,0,0);

        public long Damage
        {
            get
            {
                return enemy.damage;
            }
        }

        public Enemy Enemy
        {
            get { return enemy; }
        }

        public float m_duration = 0;

        private AIPath _aiPath;

        private void Awake()
        {
            m_rigidbody = GetComponent<Rigidbody2D>();
            m_stateMachine = GetComponent<EnemyStateMachine>();
            enemy = GetComponent<Enemy>();
            
            _aiPath = GetComponent<AIPath>();

            // The path agent starts stopped and never rotates the object, leaving facing to the
            // scale flip in AILookTowards.
            if (_aiPath)
            {
                _aiPath.enableRotation = false;
                _aiPath.isStopped = true;
            }
        }

        public bool ContainsPlayerLayer()
        {
            int playerLayer = LayerMask.NameToLayer("Player");
            // This checks the Player layer's bit in the mask; for example, layer 8 checks value
            // 256.
            return (m_targetLayer.value & (1 << playerLayer)) != 0;
        }

        private void OnEnable()
        {
            // Each enable resets the state machine, so a re-enabled enemy restarts in its initial
            // state.
            m_stateMachine?.InitState();
        }

        public void AILookTowards(Vector2 direction)
        {
            if (direction.x < 0)
            {
                transform.localScale = new Vector2(-1, 1);
            }
            else if (direction.x > 0)
            {
                transform.localScale = new Vector2(1, 1);
            }
        }
        
        public void Move(Vector2 moveDirection, Vector3 targetPosition)
        {
            AILookTowards(moveDirection);
            if (_aiPath)
            {
                // A zero direction only stops the agent, and its last destination is kept.
                if (moveDirection == Vector2.zero)
                {
                    _aiPath.isStopped = true;
                }
                else
                {
                    _aiPath.isStopped = false;
                    _aiPath.destination = targetPosition;
                }
            }
            else
            {
                // Without pathfinding the velocity is direction times moveSpeed; for example, (1,
                // 0) at 0.5 moves 0.5 units per second.
                Vector2 velocity = moveDirection * enemy.moveSpeed;
                SetVelocity(velocity.x, velocity.y);
            }
        }
        
        public void SetVelocity(float speedX, float speedY)
        {
            m_rigidbody.velocity = new Vector3(speedX, speedY);
        }

        // 击退运动协程
        public void KnockBack(Vector2 direction, float force, float duration)
        {
            // This uses the default Force mode, not Impulse, so the push is scaled by the physics
            // step and the body's mass.
            m_rigidbody.AddForce(direction * force);
            StartCoroutine(KnockBackCoroutine(duration));
        }

        private IEnumerator KnockBackCoroutine(float duration)
        {
            yield return new WaitForSeconds(duration);
            // After the wait the enemy walks again; Move does nothing if it died meanwhile.
            enemy.Move();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Force and duration are copied from the knockback source before entering the
            // knockback state, which reads them. A dead enemy stays in its dead state.
            if (!enemy.IsDead() && other.TryGetComponent(out EffectKnockBack knockback))
            {
                m_knockbackForce = knockback.m_knockbackForce;
                m_duration = knockback.m_duration;
                m_stateMachine.SwitchState(typeof(EnemyState_KnockBack));
            }
        }

        // 寻找敌人
        public void FindTarget()
        {
            // m_targetCheckFrequency works as the minimum number of seconds between searches, so 3
            // allows one search every 3 s, and calls in between keep the old target.
            if ((Time.time - m_lastTargetCheckTimestamp) < m_targetCheckFrequency)
            {
                return;
            }
            // 寻找
            m_lastTargetCheckTimestamp = Time.time;
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, m_detectionRange, m_targetLayer);
            IDamageable target = null;
            float minDistance = Mathf.Infinity;
            foreach (Collider2D col in colliders)
            {
                // 排除自己
                if (col.gameObject == gameObject || col.transform.IsChildOf(gameObject.transform))
                {
                    continue;
                }
                IDamageable damageable = col.GetComponent<IDamageable>();
                
                if (damageable == null)
                {
                    continue;
                }

                if (damageable.IsDead())
                {
                    continue;
                }
                
                // The nearest target wins; at equal distance the first one found is kept.
                float distance = Vector2.Distance(transform.position, col.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    target = damageable;
                }
            }
            // With nothing valid in range, the target is cleared to null.
            m_target = target;
        }
    }
}
