/*
 * Picks one random patrol point around the position held on entry. PerformAction is empty, so a
 * new point is chosen only when the state is entered again.
 */
using UnityEngine;
using System;

namespace ELLEDEX
{
    public class AIActionPatrol : AIAction
    {
        public float m_patrolRange = 5.0f;
        Vector3 m_initialPosition;
        public override void OnEnterState()
        {
            base.OnEnterState();
            m_initialPosition = base.transform.position;
            SetNewDestination();
        }

        public override void PerformAction()
        {
        }
        private void SetNewDestination()
        {
            // Example: a range of 5 around (2,3) gives a point in the square from (-3,-2) to
            // (7,8).
            float x = UnityEngine.Random.Range(-m_patrolRange, m_patrolRange);
            float y = UnityEngine.Random.Range(-m_patrolRange, m_patrolRange);
            m_brain.MoveTo(new Vector3(m_initialPosition.x + x,
              m_initialPosition.y + y,
              m_initialPosition.z));
        }
    }
}
