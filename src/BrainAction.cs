using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// An empty action, here to provide a way to perform an action. Inherit from this to create various Actions and give them some unique behaviour
    /// </summary>
    public abstract class BrainAction : ScriptableObject
    {
        /// <summary>
        /// Performs this action.
        /// </summary>
        /// <param name="context">Context.</param>
        public abstract void PerformAction(BrainContext context); 
        /// <summary>
        /// This allows you to write code to initialise some variables when you enter this state, which allows you to initialise something.
        /// </summary>
        /// <param name="context">Context.</param>
        public virtual void OnEnterState(BrainContext context)
        {

        }
        /// <summary>
        /// This allows you to write code to reinitialise some variables when you exit this state.
        /// </summary>
        /// <param name="context">Context.</param>
        public virtual void OnExitState(BrainContext context)
        {

        }
    }
}
