/*
 * Base for behaviours an AIState runs: Initialization stores the brain and the owning state,
 * OnEnterState and OnExitState set ActionInProgress on and off, and the state calls PerformAction
 * whenever it performs its actions.
 */
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 执行的实际逻辑
    /// </summary>
    public abstract class AIAction : MonoBehaviour
    {
        protected AIBrain m_brain;
        protected AIState m_state;
        public virtual bool ActionInProgress { get; set; }
        public abstract void PerformAction();
        public virtual void Initialization(AIBrain brain, AIState state)
        {
            m_brain = brain;
            m_state = state;
        }
        public virtual void OnEnterState()
        {
            ActionInProgress = true;
        }
        public virtual void OnExitState()
        {
            ActionInProgress = false;
        }
    }
}
