using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Runs the AIStates of a CharacterAI (EnemyAI). Every frame the current state performs its
    /// actions and then evaluates its transitions. Movement sets the Rigidbody2D velocity.
    /// </summary>
    [AddComponentMenu("ELLEDEX/AI/AIBrain")]
    public class AIBrain : MonoBehaviour
    {
        public virtual AIState CurrentState { get; protected set; }
        public bool IsKnockback { get => m_isKnockBack; }
        public CharacterAI m_owner;

        public List<AIState> States;
        public float TimeInThisState;
        public Transform Target;
        /// <summary>
        /// The point IsArrive measures against, set by MoveTo.
        /// </summary>
        public Vector2 m_destination;

        [SerializeField] protected Animator m_animator;

        [Header("Debug")]
        public float m_knockbackForce = 10f;
        public float m_knockbackDuration = 0.5f;

        private Rigidbody2D m_rigidbody;
        private bool m_isKnockBack;

        protected virtual void Awake()
        {
            m_owner = GetComponent<CharacterAI>();
            m_rigidbody = GetComponent<Rigidbody2D>();
            // States must be initialised before OnEnable enters the first one.
            foreach (AIState state in States)
            {
                state.Initialization(this, m_animator);
            }
        }

        protected void OnEnable()
        {
            // Every enable, including a reuse from the pool, restarts the brain in States[0].
            ResetBrain();
        }

        protected virtual void Update()
        {
            if (CurrentState == null || Time.timeScale == 0.0f)
            {
                return;
            }
            CurrentState.PerformActions();
            CurrentState.EvaluateTransitions();
            TimeInThisState += Time.deltaTime;
        }

        private void ResetBrain()
        {
            // A knockback cut short by deactivation would otherwise leave the flag set.
            m_isKnockBack = false;
            if (CurrentState != null)
            {
                CurrentState.ExitState();
                TimeInThisState = 0f;
            }
            if (States.Count > 0)
            {
                CurrentState = States[0];
                CurrentState.EnterState();
            }
        }

        /// <summary>
        /// Transitioning to the state already active does nothing.
        /// </summary>
        public virtual void TransitionToState(string newStateName)
        {
            AIState newState = FindState(newStateName);
            if (newState == null)
            {
                return;
            }
            if (CurrentState == null)
            {
                CurrentState = newState;
                CurrentState.EnterState();
                return;
            }
            if (newStateName != CurrentState.StateName)
            {
                CurrentState.ExitState();
                TimeInThisState = 0f;
                CurrentState = newState;
                CurrentState.EnterState();
            }
        }

        protected AIState FindState(string stateName)
        {
            foreach (AIState state in States)
            {
                if (state.StateName == stateName)
                {
                    return state;
                }
            }
            if (stateName != "")
            {
                Debug.LogError("You're trying to transition to state '" + stateName + "' in " + this.gameObject.name + "'s AI Brain, but no state of this name exists. Make sure your states are named properly, and that your transitions states match existing states.");
            }
            return null;
        }

        public void AILookTowards(Vector2 direction)
        {
            // Zero x leaves the facing unchanged.
            if (direction.x < 0)
                this.transform.localScale = new Vector2(-1, 1);
            else if (direction.x > 0)
                this.transform.localScale = new Vector2(1, 1);
        }

        /// <summary>
        /// A zero direction stops the body.
        /// </summary>
        public void Move(Vector2 moveDirection)
        {
            AILookTowards(moveDirection);
            m_rigidbody.velocity = moveDirection * m_owner.MoveSpeed;
        }

        public void MoveTo(Vector3 targetPosition)
        {
            m_destination = targetPosition;
            Move((targetPosition - transform.position).normalized);
        }

        public bool IsArrive(float distance = 0.1f)
        {
            return Vector3.Distance(transform.position, m_destination) < distance;
        }

        /// <summary>
        /// Pushes the owner away from the player, as Brain does (the direction is not normalised,
        /// so the push grows with distance). IsKnockback is true for m_knockbackDuration seconds.
        /// </summary>
        public void KnockBack()
        {
            Move(Vector2.zero);
            Vector2 knockbackDirection = transform.position - PersistentSingleton<PlayerController>.Instance.transform.position;
            m_rigidbody.AddForce(knockbackDirection * m_knockbackForce);

            StartCoroutine(KnockBackCoroutine());
        }

        IEnumerator KnockBackCoroutine()
        {
            m_isKnockBack = true;
            yield return new WaitForSeconds(m_knockbackDuration);
            m_isKnockBack = false;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.TryGetComponent<EffectKnockBack>(out EffectKnockBack knockBackInfo))
            {
                // Hits during a knockback, or on a dead owner, are ignored.
                if (m_isKnockBack || m_owner.IsDead()) return;
                m_knockbackForce = knockBackInfo.m_knockbackForce;
                m_knockbackDuration = knockBackInfo.m_duration;
                TransitionToState("KnockBack");
            }
        }
    }
}
