using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// An empty decision used to determine whether or not we should perform a transition
    /// </summary>
    public abstract class BrainDecision : ScriptableObject
    {
        /// <summary>
        /// Implements this method to decide whether or not to perform a transition
        /// </summary>
        /// <param name="context">Context.</param>
        public abstract bool Decide(BrainContext context);

        /// <summary>
        /// Called when the owning state is entered, only for transitions whose decision is set; use
        /// it to create per-state parameters.
        /// </summary>
        public virtual void OnEnterState(BrainContext context)
        {

        }

        public virtual void OnExitState(BrainContext context)
        {

        }
    }
}
