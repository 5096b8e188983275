/*
 * When its state is entered, sets the brain's patrol range and picks one random destination around
 * the brain's initial position.
 */
using UnityEngine;
using Pathfinding;

namespace ELLEDEX
{
    [CreateAssetMenu(fileName = "BrainActionPatrol", menuName = "ELLEDEX/AI/Action/BrainActionPatrol", order = 1)]
    public class BrainActionPatrol : BrainAction
    {
        public float m_patrolRange = 5;

        public override void OnEnterState(BrainContext context)
        {
            base.OnEnterState(context);
            context.m_brain.SetPatrolRange(m_patrolRange);
            SetNewDestination(context);
        }
        /// <summary>
        /// Empty on purpose: a new patrol point is picked only when the state is entered again.
        /// </summary>
        public override void PerformAction(BrainContext context)
        {
            
        }
        private void SetNewDestination(BrainContext context)
        {
            context.m_brain.SetNewDestination(m_patrolRange);
        }
    }
}
