/*
 * Base for conditions that a transition tests: the state initialises it with the brain, calls
 * Decide when it evaluates transitions, and notifies it on state entry and exit.
 */
using UnityEngine;

namespace ELLEDEX
{
    public abstract class AIDecision : MonoBehaviour
    {
        protected AIBrain m_brain;
        public abstract bool Decide();
        public virtual void Initialization(AIBrain brain)
        {
            m_brain = brain;
        }
        public virtual void OnEnterState()
        {
        }
        public virtual void OnExitState()
        {
        }
    }
}
