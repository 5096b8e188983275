using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Moves towards the brain's target
    /// </summary>
    [CreateAssetMenu(fileName = "BrainActionMoveTowardsTarget", menuName = "ELLEDEX/AI/Action/BrainActionMoveTowardsTarget", order = 1)]
    public class BrainActionMoveTowardsTarget : BrainAction
    {       
        public override void PerformAction(BrainContext context)
        {
            Move(context);
        }
        /// <summary>
        /// Moves towards the target's position if the target exists and is alive.
        /// </summary>
        /// <param name="context">Context.</param>
        protected virtual void Move(BrainContext context)
        {
            // A missing or dead target leaves the current destination and movement untouched; this
            // action never stops the brain by itself.
            if (context.m_brain.Target == null)
            {
                return;
            }
            if (context.m_brain.Target.IsDead())
            {
                return;
            }
            // Called every action tick, so the destination follows the target as it moves.
            context.m_brain.MoveTo(context.m_brain.Target.transform.position);
        }
        public override void OnExitState(BrainContext context)
        {
            base.OnExitState(context);
        }
    }
}
