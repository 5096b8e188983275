/*
 * Picks one random point around the position held on entry and moves the owner toward it on each
 * physics step. A new point is chosen only when the state is entered again.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class EnemyState_Patrol : EnemyState
    {
        public float m_patrolRange = 5.0f;
        Vector3 m_initialPosition;
        Vector3 m_destination;
        public override void Enter()
        {
            base.Enter();
            m_initialPosition = owner.transform.position;
            SetNewDestination();
        }
        public override void LogicUpdate()
        {

        }

        public override void PhysicUpdate()
        {
            // The direction is recomputed from the current position on every step, so it gets
            // shorter as the owner nears the point.
            Vector2 direction = m_destination - owner.transform.position;
            owner.Move(direction, m_destination);
        }
        private void SetNewDestination()
        {
            float x = Random.Range(-m_patrolRange, m_patrolRange);
            float y = Random.Range(-m_patrolRange, m_patrolRange);
            m_destination = new Vector3(m_initialPosition.x + x,
              m_initialPosition.y + y,
              m_initialPosition.z);
        }
    }
}
