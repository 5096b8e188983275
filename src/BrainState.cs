using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// An AI Brain state, composed of a list of actions to perform, and a list of transitions to evaluate
    /// </summary>
    [System.Serializable]
    public class BrainState
    {
        public string StateName { get => m_stateName; }
        [SerializeField] string m_stateName;
        /// <summary>
        /// animation names in this state
        /// </summary>
        [SerializeField] protected string m_animationName;

        public List<BrainAction> m_actions;
        public List<BrainTransition> m_transitions;

        /// <summary>
        /// 動畫播放時間
        /// </summary>
        [SerializeField, Range(0f, 1f)] protected float m_transitionDuration = 0.1f;

        protected Animator m_animator;
        protected float stateStartTime;
        private float StateDuration => Time.time - stateStartTime;
        /// <summary>
        /// Only layer 0 is checked, and with no animator this is always true. Right after CrossFade
        /// the current clip may still be the previous one.
        /// </summary>
        public bool IsAnimationFinished => m_animator == null ? true : StateDuration >= m_animator.GetCurrentAnimatorStateInfo(0).length;
        //動畫播放完畢


        BrainContext m_context;

        /// <summary>
        /// Initialises this state. This is called by the Brain.
        /// </summary>
        /// <param name="brain">Brain.</param>
        public virtual void Initialization(Brain brain, Animator animator)
        {
            m_context = new BrainContext(brain, this);
            m_animator = animator;
        }

        /// <summary>
        /// To be called when this state is entered
        /// </summary>
        public virtual void EnterState()
        {
            // The start time is taken before the crossfade, so IsAnimationFinished counts from
            // entry.
            stateStartTime = Time.time;
            if (m_animator && !string.IsNullOrEmpty(m_animationName))
            {
                m_animator.CrossFade(m_animationName, m_transitionDuration);
            }
            // Actions are entered before decisions, so decisions may read data that actions set on
            // entry.
            foreach (BrainAction action in m_actions)
            {
                if (action != null) action.OnEnterState(m_context);
            }
            foreach (BrainTransition transition in m_transitions)
            {
                if (transition.m_decision != null)
                {
                    transition.m_decision.OnEnterState(m_context);
                }
            }
        }

        /// <summary>
        /// To be called when this state is exited
        /// </summary>
        public virtual void ExitState()
        {
            foreach (BrainAction action in m_actions)
            {
                if (action != null) action.OnExitState(m_context);
            }
            foreach (BrainTransition transition in m_transitions)
            {
                if (transition.m_decision != null)
                {
                    transition.m_decision.OnExitState(m_context);
                }
            }
        }

        /// <summary>
        /// To be called on Update, performs all this state's actions
        /// </summary>
        public virtual void PerformActions()
        {
            if (m_actions.Count == 0)
            {
                return;
            }

            for (int i = 0; i < m_actions.Count; i++)
            {
                // Null actions are logged every tick rather than stopping the remaining actions.
                if (m_actions[i] != null)
                {
                    m_actions[i].PerformAction(m_context);
                }
                else
                {
                    Debug.LogError("An action in " + m_context.m_brain.gameObject.name + " on state " + StateName + " is null.");
                }
            }
        }

        /// <summary>
        /// To be called on Update, evaluates all this state's transitions
        /// </summary>
        public virtual void EvaluateTransitions()
        {
            if (m_transitions.Count == 0)
            {
                return;
            }

            // Transitions are evaluated in list order, and the first one that switches state stops
            // evaluation. A result whose target is empty falls through to the next transition.
            for (int i = 0; i < m_transitions.Count; i++)
            {
                if (m_transitions[i].m_decision != null)
                {
                    bool decisionResult = m_transitions[i].m_decision.Decide(m_context);                    
                    if (decisionResult)
                    {
                        if (!string.IsNullOrEmpty(m_transitions[i].TrueState))
                        {
                            m_context.m_brain.TransitionToState(m_transitions[i].TrueState);
                            break;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(m_transitions[i].FalseState))
                        {
                            m_context.m_brain.TransitionToState(m_transitions[i].FalseState);
                            break;
                        }
                    }
                }
            }
        }
    }
}
