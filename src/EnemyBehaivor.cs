/*
 * A boss-type character that offers Move, Dash, PlayAnimate and Attack to outside callers and is
 * run by a Behavior Designer tree. Movement sets the Rigidbody2D velocity and mirrors the body by
 * direction. Attacks hand the prefab and idle state to the child EnemyAnimationEvent. A boss
 * health bar is set up on enable and refreshed after each hit. Die stops the tree, plays Death,
 * drops loot, grants experience and may complete a level task.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class EnemyBehaivor : Character
    {
        [SerializeField]
        private bool _isLevelTask;

        [SerializeField]
        private int _taskId;

        private Rigidbody2D m_rigidbody;

        private Animator m_animator;

        [SerializeField]
        private int m_deadExp = 1;

        [SerializeField]
        private string m_moveAnimation;

        public long MoveSpeed
        {
            get
            {
                // This is read from the MovementSpeed attribute on each access, so changes apply
                // at once. Being a long, it holds whole speeds only.
                return GetAttributeValue(CharacterAttributeName.MovementSpeed);
            }
        }

        public List<CharacterAttribute> m_attributes;

        [SerializeField]
        private Transform _body;
        public Transform Body => _body;

        public BossHealthBar healthBar;

        private EnemyAnimationEvent m_animationEvent;

        private BehaviorDesigner.Runtime.BehaviorTree m_behaviourTree;

        private LootSpawner m_lootSpawner;

        private void Awake()
        {
            m_behaviourTree = GetComponentInChildren<BehaviorDesigner.Runtime.BehaviorTree>();
            m_animator = GetComponentInChildren<Animator>();
            m_animationEvent = GetComponentInChildren<EnemyAnimationEvent>();
            // A child EnemyAnimationEvent is required; without one this call throws and the rest
            // of Awake is skipped.
            m_animationEvent.SetOwner(this);

            m_rigidbody = GetComponent<Rigidbody2D>();
            // The inspector-listed attributes are added once per object, not on each enable.
            m_attributeManager.AddAttributes(m_attributes);
            m_lootSpawner = GetComponent<LootSpawner>();

            // With no body assigned, the root transform is mirrored instead.
            if (!_body)
            {
                _body = transform;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            long maxHp = this.GetAttributeValue(CharacterAttributeName.HpMax);
            healthBar.Initialize(m_hp, maxHp);
        }

        public void Move(Vector2 moveDirection)
        {
            m_animator.Play(m_moveAnimation);
            AILookTowards(moveDirection);
            // For example, direction (0.6, 0.8) at speed 3 gives velocity (1.8, 2.4); a direction
            // that is not unit length changes the speed.
            Vector2 velocity = moveDirection * MoveSpeed;
            SetVelocity(velocity.x, velocity.y);
        }

        public void SetVelocity(float speedX, float speedY)
        {
            m_rigidbody.velocity = new Vector3(speedX, speedY);
        }

        public void AILookTowards(Vector2 direction)
        {
            if (direction.x < 0)
            {
                // Setting the scale to ±1 drops any other scale on the body; a direction with x of
                // 0 keeps the last facing.
                _body.localScale = new Vector2(-1, 1);
            }
            else if (direction.x > 0)
            {
                _body.localScale = new Vector2(1, 1);
            }
        }

        public void PlayAnimate(string stateName)
        {
            // A state already playing on layer 0 is not restarted by repeated calls.
            if (!m_animator.GetCurrentAnimatorStateInfo(0).IsName(stateName))
            {
                m_animator.Play(stateName);
            }
        }

        public void Dash(string dashStateName, Vector2 direction, float force, float decelerationTime)
        {
            if (!m_animator.GetCurrentAnimatorStateInfo(0).IsName(dashStateName))
            {
                m_animator.Play(dashStateName);
            }
            
            m_rigidbody.AddForce(direction * force, ForceMode2D.Impulse); // 施加初始冲刺力
            StartCoroutine(SlowDown(decelerationTime));
        }

        private IEnumerator SlowDown(float decelerationTime)
        {
            // The direction is kept each frame while the speed falls linearly from the speed read
            // at the start; for example, with 0.5 s the speed is halved at 0.25 s.
            float initialSpeed = m_rigidbody.velocity.magnitude;
            float elapsedTime = 0f;

            while (elapsedTime < decelerationTime)
            {
                float factor = Mathf.Lerp(1f, 0f, elapsedTime / decelerationTime);
                m_rigidbody.velocity = m_rigidbody.velocity.normalized * initialSpeed * factor;
                elapsedTime += Time.deltaTime;
                yield return null;
            }

            m_rigidbody.velocity = Vector2.zero; // 停止速度
        }

        public void Attack(string attackStateName, string idleStateName, GameObject attackPrefab)
        {
            // The prefab and idle state must be stored before the attack animation starts, since
            // its events read them.
            m_animationEvent.Set(attackPrefab, idleStateName);
            PlayAnimate(attackStateName);
        }

        public override void Die()
        {
            if (_isLevelTask)
            {
                GameEvent.OnLevelTaskComplete.Invoke(_taskId);
            }

            GameManager.Instance.AudioManager.PlayRandomSFX(deathSFX);
            if (deathVFX != null)
            {
                PoolManager.Release(deathVFX, transform.position);
            }
            // The tree no longer runs while the Death animation plays.
            m_behaviourTree.enabled = false;
            m_animator.Play("Death");
            if (m_lootSpawner != null)
            {
                m_lootSpawner.Spawn(transform.position);
            }
            PersistentSingleton<PlayerController>.Instance.AddExp(m_deadExp);
            GameEvent.OnEnemyDead.Invoke(GetCharacterType());
        }

        /// <summary>
        /// The bar is updated from HP after this hit is applied.
        /// </summary>
        public override void TakeDamage(long damage, Vector3 hitPoint, Vector2 hitDirection)
        {
            long maxHp = this.GetAttributeValue(CharacterAttributeName.HpMax);
            base.TakeDamage(damage, hitPoint, hitDirection);
            healthBar.UpdateStats(m_hp, maxHp);
        }

        public override CharacterType GetCharacterType()
        {
            // Because this reports Boss, the enemy-dead event raised in Die carries the Boss type.
            return CharacterType.Boss;
        }
    }
}
