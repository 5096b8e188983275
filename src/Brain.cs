/*
 * Drives an AI agent as a state machine. On each Update, once enough time has passed, the current
 * BrainState runs its actions; on a separate timer it evaluates its transitions, which call back
 * into TransitionToState by name. Awake initialises every state with this brain and the animator,
 * and OnEnable resets the brain to the first entry of States. MoveTo records a destination, then
 * either hands it to an AIPath agent if one is attached or sets the Rigidbody2D velocity directly.
 * The patrol, alert and attack ranges are set by actions and decisions and drawn as gizmos, and
 * trigger contact with an EffectKnockBack leads into the "KnockBack" state.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using System.Collections;

namespace ELLEDEX
{
    [AddComponentMenu("ELLEDEX/AI/Brain")]
    public class Brain : MonoBehaviour
    {
        /// <summary>
        /// The state the brain is in when the game starts
        /// </summary>
        public virtual BrainState CurrentState { get; protected set; }
        /// <summary>
        /// True only while KnockBackCoroutine is waiting out m_knockbackDuration.
        /// </summary>
        public bool IsKnockback { get => m_isKnockBack; }
        /// <summary>
        /// Centre of random patrol points. Awake captures it from the transform and SetBornPosition
        /// can replace it.
        /// </summary>
        public Vector3 InitialPosition { get => m_initialPosition; }
        /// <summary>
        /// Filled in Awake from the CharacterBrain on the same object. Supplies MoveSpeed, IsDead
        /// and the weapon calls used by actions.
        /// </summary>
        public CharacterBrain m_owner;

        /// <summary>
        /// Order matters: OnEnable always starts in States[0], and FindState returns the first
        /// state with a matching name.
        /// </summary>
        public List<BrainState> States;
        /// <summary>
        /// Grows by deltaTime every active frame and is zeroed by OnExitState, so it is not zeroed
        /// when the very first state is entered.
        /// </summary>
        public float TimeInThisState;
        public IDamageable Target;
        /// <summary>
        /// Last point given to MoveTo, stored as a Vector2 so z is dropped. IsArrive and the AIPath
        /// destination both read it.
        /// </summary>
        public Vector2 m_destination;

        /// <summary>
        /// Both timers use a strict greater-than test, so 0 runs every frame. For example, with 0.5
        /// a tick fires on the first frame more than 0.5 s after the previous one.
        /// </summary>
        [SerializeField] float m_actionsFrequency;
        [SerializeField] float m_decisionFrequency;

        /// <summary>
        /// Both start at 0, so the first tick fires once Time.time exceeds the matching frequency.
        /// </summary>
        protected float m_lastActionsUpdate;
        protected float m_lastDecisionsUpdate;

        [SerializeField] protected Animator m_animator;

        [Header("Debug")]
        public float m_knockbackForce = 10f;
        public float m_knockbackDuration = 0.5f;

        private Rigidbody2D m_rigidbody;
        private Collider2D m_collider;

        /// <summary>
        /// When false, Update does nothing. ResetBrain sets it back to true.
        /// </summary>
        [SerializeField] private bool m_brainActive = true;

        /// <summary>
        /// The gizmos draw these three ranges. IsInAttackRange compares against the attack range,
        /// and BrainDecisionDetectTargetRadius scans with the alert range.
        /// </summary>
        [SerializeField] private float _patrolRange = 20f;
        [SerializeField] private float _alertRange = 35f;
        [SerializeField] private float _attackRange = 30f;

        private BrainState m_newState;
        private bool m_isKnockBack;

        [SerializeField] private Vector3 m_initialPosition;
        public string currentStateName; // for debug

        /// <summary>
        /// Refreshed at the end of every active Update while Target is set, so it keeps the last
        /// position after Target is cleared.
        /// </summary>
        public Vector3 m_lastKnownTargetPosition = Vector3.zero;

        /// <summary>
        /// Optional. When present, movement and arrival checks go through A* pathfinding instead of
        /// the Rigidbody2D.
        /// </summary>
        private AIPath _aiPath;


        /// <summary>
        /// Picks a point in a square, not a circle, around the initial position. For example, range
        /// 5 and initial x of 10 gives x anywhere from 5 to 15.
        /// </summary>
        private void SimpleSetNewDestination(float patrolRange)
        {
            float x_randPos = Random.Range(-patrolRange, patrolRange);
            float y_randPos = Random.Range(-patrolRange, patrolRange);
            Vector3 randomPos = new Vector3(m_initialPosition.x + x_randPos, m_initialPosition.y + y_randPos, m_initialPosition.z);
            MoveTo(randomPos);
        }
        /// <summary>
        /// If ten samples find no walkable node, it logs an error and leaves the previous
        /// destination in place.
        /// </summary>
        private void AISetNewDestination(float patrolRange)
        {
            Vector3 center = m_initialPosition;
            var randomNode = RandomPointOnGraph(center, patrolRange);
            if (randomNode != null)
            {
                MoveTo((Vector3)randomNode.position);
            }
            else
            {
                Debug.LogError("找不到巡逻点");
            }
        }
        /// <summary>
        /// Stores the range first so the patrol gizmo shows it even on AIPath agents, where
        /// SetPatrolRange is ignored.
        /// </summary>
        public void SetNewDestination(float patrolRange)
        {
            _patrolRange = patrolRange;
            if (!_aiPath)
            {
                SimpleSetNewDestination(_patrolRange);
                return;
            }   
            AISetNewDestination(_patrolRange);
        }
        /// <summary>
        /// Samples up to ten points in a disc of the given radius. Because GetNearest snaps to the
        /// closest graph node, the returned node can lie outside the disc. Needs an active
        /// AstarPath.
        /// </summary>
        private GraphNode RandomPointOnGraph(Vector3 center, float range)
        {
            for (int i = 0; i < 10; i++)
            {
                Vector2 rand = Random.insideUnitCircle * range;
                Vector3 candidate = center + new Vector3(rand.x, rand.y, 0);
                GraphNode node = AstarPath.active.GetNearest(candidate).node;

                if (node != null && node.Walkable)
                    return node;
            }
            return null; // 搜尋失敗
        }

        /// <summary>
        /// The initial position is captured before the states are initialised. The AIPath agent
        /// starts stopped with rotation off, because facing is handled by flipping the scale in
        /// AILookTowards.
        /// </summary>
        protected virtual void Awake()
        {
            m_initialPosition = transform.position; // 設置角色初始位置m_initialPosition
            m_owner = GetComponent<CharacterBrain>();
            m_rigidbody = GetComponent<Rigidbody2D>();
            m_collider = GetComponent<Collider2D>();
            foreach (BrainState state in States)
            {
                state.Initialization(this, m_animator);
            }

            _aiPath = GetComponent<AIPath>();
            if (_aiPath)
            {
                _aiPath.enableRotation = false;
                _aiPath.isStopped = true;
            }         
        }
        /// <summary>
        /// Only takes effect if called after Awake; otherwise Awake overwrites it with the
        /// transform position.
        /// </summary>
        public void SetBornPosition(Vector3 position)
        {
            m_initialPosition = position;
        }
        protected virtual void Start()
        {

        }

        /// <summary>
        /// Runs after Awake, so m_collider is already assigned. It also undoes DisableCollider when
        /// the object is re-enabled.
        /// </summary>
        protected void OnEnable()
        {
            ResetBrain();
            m_collider.enabled = true;
        }

        /// <summary>
        /// 將行為與決策頻率分開
        /// </summary>
        protected virtual void Update()
        {
            // Does nothing while paused (timeScale 0) or before any state is current.
            if (!m_brainActive || this.CurrentState == null || Time.timeScale == 0.0f)
            {
                return;
            }
            if (Time.time - m_lastActionsUpdate > m_actionsFrequency)
            {
                this.CurrentState.PerformActions();
                m_lastActionsUpdate = Time.time;
            }
            if (!m_brainActive)
            {
                return; // can happen if an action has called Destroy
            }
            // Transitions are checked after actions in the same frame, so a newly entered state
            // first acts on a later action tick.
            if (Time.time - m_lastDecisionsUpdate > m_decisionFrequency)
            {
                this.CurrentState.EvaluateTransitions();
                m_lastDecisionsUpdate = Time.time;
            }
            // Counts every active frame, even when neither timer fired.
            TimeInThisState += Time.deltaTime;

            StoreLastKnownPosition();
        }

        protected virtual void StoreLastKnownPosition()
        {
            if (Target != null)
            {
                m_lastKnownTargetPosition = Target.transform.position;
            }
        }

        /// <summary>
        /// Restores the brain to its initial state, usually on respawn.
        /// </summary>
        private void ResetBrain()
        {
            m_brainActive = true;
            this.enabled = true;
            // Exits the running state first so its actions and decisions get OnExitState and the
            // timer is zeroed.
            if (CurrentState != null)
            {
                CurrentState.ExitState();
                OnExitState();
            }
            if (States.Count > 0)
            {
                // Always restarts from States[0], exiting and re-entering it even if it was
                // already current.
                m_newState = States[0];
                CurrentState = m_newState;
                if (CurrentState != null)
                {
                    CurrentState.EnterState();
                }
            }
        }
        /// <summary>
        /// Exits the current state
        /// </summary>
        protected virtual void OnExitState()
        {
            TimeInThisState = 0f;
        }

        public void DisableCollider()
        {
            m_collider.enabled = false;
        }

        /// <summary>
        /// Transitions to the specified state.
        /// </summary>
        /// <param name="newStateName">New state name.</param>
        public virtual void TransitionToState(string newStateName)
        {
            // An unknown or empty name leaves the brain unchanged.
            m_newState = FindState(newStateName);
            if (m_newState == null)
            {
                return;
            }

            // Only updated for names that resolve to a state.
            currentStateName = newStateName; // for debug
            // The first transition enters the state without any exit call.
            if (CurrentState == null)
            {
                CurrentState = m_newState;
                if (CurrentState != null)
                {
                    CurrentState.EnterState();
                }
                return;
            }

            // Asking for the state that is already current does nothing, so it is not re-entered
            // and TimeInThisState keeps counting.
            if (newStateName != CurrentState.StateName)
            {
                CurrentState.ExitState();
                OnExitState();
                CurrentState = m_newState;
                if (CurrentState != null)
                {
                    CurrentState.EnterState();
                }
            }
        }

        /// <summary>
        /// Goes through all available states and returns the one that matches the name passed in parameters
        /// </summary>
        /// <param name="stateName">The name of the state we're looking for.</param>
        protected BrainState FindState(string stateName)
        {
            foreach (BrainState state in States)
            {
                if (state.StateName == stateName)
                {
                    return state;
                }
            }
            // An empty name fails silently, without the error.
            if (stateName != "")
            {
                Debug.LogError("You're trying to transition to state '" + stateName + "' in " + this.gameObject.name + "'s AI Brain, but no state of this name exists. Make sure your states are named properly, and that your transitions states match existing states.");
            }

            return null;
        }

        /// <summary>
        /// Sets the scale to exactly -1 or 1 on x, replacing any other scale. A zero x keeps the
        /// previous facing.
        /// </summary>
        public void AILookTowards(Vector2 direction)
        {
            if (direction.x < 0)
                this.transform.localScale = new Vector2(-1, 1);
            else if (direction.x > 0)
                this.transform.localScale = new Vector2(1, 1);
        }
        /// <summary>
        /// With AIPath, the direction is only used for facing and for stop/start; the agent itself
        /// heads to m_destination. Without AIPath, the velocity is direction times MoveSpeed, e.g.
        /// (0.6, 0.8) at speed 5 gives (3, 4).
        /// </summary>
        public void Move(Vector2 moveDirection)
        {
            AILookTowards(moveDirection);
            Vector2 velocity = moveDirection * m_owner.MoveSpeed;

            if (_aiPath)
            {
                _aiPath.maxSpeed = m_owner.MoveSpeed;
                if (moveDirection == Vector2.zero)
                {
                    _aiPath.isStopped = true;
                    return;
                }
                _aiPath.isStopped = false;
                _aiPath.destination = m_destination;

                return;
            }


            SetVelocity(velocity.x, velocity.y);

        }
        /// <summary>
        /// With AIPath the distance argument is ignored and the agent's reachedDestination is used
        /// instead.
        /// </summary>
        public bool IsArrive(float distance = 0.1f)
        {
            if (_aiPath)
                return _aiPath.reachedDestination;

            if (Vector3.Distance(transform.position, m_destination) < distance)
                return true;
            return false;
        }
        /// <summary>
        /// Strictly less than the attack range counts as in range. Reads Target's transform
        /// directly.
        /// </summary>
        public bool IsInAttackRange()
        {
            if (Vector3.Distance(transform.position, Target.transform.position) < _attackRange)
            {
                return true;
            }
            return false;

        }
        private void OnDrawGizmosSelected()
        {
            if (transform == null)
            {
                return;
            }

            // 畫巡邏範圍
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, _patrolRange);

            // 畫感知範圍
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, _alertRange);

            // 畫攻擊範圍
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, _attackRange);
        }

        public void SetAttackRange(float range)
        {
            _attackRange = range;
        }
        public void SetAlertRange(float range)
        {
            _alertRange = range;
        }
        public float GetAlertRange()
        {
            return _alertRange;
        }
        /// <summary>
        /// Only changes the range when no AIPath is attached. AIPath agents get their range through
        /// SetNewDestination.
        /// </summary>
        public void SetPatrolRange(float range)
        {
            if(!_aiPath)
                _patrolRange = range;
        }
        public float GetPatrolRange()
        {
            return _patrolRange;
        }
        /// <summary>
        /// The destination is stored before moving so Move can pass it to AIPath. If the target
        /// equals the current position, the normalised direction is zero and Move stops.
        /// </summary>
        public void MoveTo(Vector3 targetPosition)
        {
            SetDestination(targetPosition);
            Vector2 moveDirection = (targetPosition - transform.position).normalized;
            Move(moveDirection);
        }
        /// <summary>
        /// Sets the velocity of the object.
        /// </summary>
        /// <param name="speedX">The x value of the new velocity vector.</param>
        /// <param name="speedY">The y value of the new velocity vector.</param>
        public void SetVelocity(float speedX, float speedY)
        {
            m_rigidbody.velocity = new Vector3(speedX, speedY);
        }

        private void SetDestination(Vector2 destination)
        {
            m_destination = destination;
        }

        /// <summary>
        /// Stops movement first so pathing does not oppose the push. The direction from the player
        /// is not normalised, so the force grows with distance: 2 units away with force 10 pushes
        /// with 20.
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
            // The push ends with its time; an AIPath agent would otherwise keep its speed.
            SetVelocity(0, 0);
            // After the knockback time has passed, a state named "KnockBack" is entered; if that
            // state is already current, nothing changes. A unit that died meanwhile stays dead.
            if (!m_owner.IsDead()) TransitionToState("KnockBack");
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.TryGetComponent<EffectKnockBack>(out EffectKnockBack knockBackInfo))
            {
                // Hits during an active knockback, or on a dead unit, are ignored, so the force and
                // duration stay as they were.
                if (m_isKnockBack || m_owner.IsDead()) return;
                // The hit's force and duration are stored before the transition so any later
                // KnockBack call and the coroutine use them.
                m_knockbackForce = knockBackInfo.m_knockbackForce;
                m_knockbackDuration = knockBackInfo.m_duration;
                TransitionToState("KnockBack");
            }
        }
    }
}
