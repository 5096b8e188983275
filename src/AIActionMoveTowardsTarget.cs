/*
 * Each update steers the brain toward its Target along a unit direction, so the distance to the
 * target does not change the speed passed to Move.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class AIActionMoveTowardsTarget : AIAction
    {
        protected Vector2 _direction;
        public override void PerformAction()
        {
            Move();
        }
        protected virtual void Move()
        {
            // With no target, Move is skipped for this update.
            if (m_brain.Target == null)
            {
                return;
            }
            _direction = (m_brain.Target.position - m_brain.transform.position).normalized;
            m_brain.Move(_direction);
        }

        public override void OnExitState()
        {
            base.OnExitState();
        }
    }
}
