/*
 * Serializable inspector data for one AI state: an animation name, its actions and its
 * transitions. Initialization must run first so that actions and decisions get the brain. After
 * that, EnterState, PerformActions, EvaluateTransitions and ExitState make up the state's life
 * cycle. Entering records the start time, cross-fades the animation and notifies actions, then
 * decisions; exiting notifies them in the same order. Transitions switch the brain to another
 * state by its name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ELLEDEX
{
    /// <summary>
    /// 定义状态的类型
    /// </summary>
    [System.Serializable]
    public class AIState
    {
        [SerializeField] private string m_stateName;
        protected AIBrain _brain;
        [SerializeField] protected string m_animationName;
        /// <summary>
        /// Cross-fade time given to the Animator on entry; the inspector limits it to 0 to 1.
        /// </summary>
        [SerializeField, Range(0f, 1f)] protected float transitionDuration = 0.1f;
        public List<AIAction> Actions;
        public List<AITransition> Transitions;
        protected Animator m_animator;

        public string StateName { get { return m_stateName; } }

        protected float stateStartTime;
        /// <summary>
        /// Compares the time since EnterState with the length of the Animator's current state on
        /// layer 0. For example, a 0.8 s clip counts as finished 0.8 s after entry. The animator
        /// must already be set by Initialization.
        /// </summary>
        public bool IsAnimationFinished
        {
            get
            {
                return (StateDuration) >= m_animator.GetCurrentAnimatorStateInfo(0).length;
            }
        }
        private float StateDuration
        {
            get
            {
                return Time.time - this.stateStartTime;
            }
        }

        public virtual void Initialization(AIBrain brain, Animator animator)
        {
            _brain = brain;
            m_animator = animator;

            // Each action also receives this state, so it can read IsAnimationFinished.
            foreach (AIAction action in Actions)
            {
                action.Initialization(brain, this);
            }
            foreach (AITransition transition in Transitions)
            {
                transition.m_decision.Initialization(brain);
            }
        }

        public virtual void EnterState()
        {
            stateStartTime = Time.time;
            // Skipped when there is no Animator or no animation name; the timer still starts.
            if (m_animator && !string.IsNullOrEmpty(m_animationName))
            {
                m_animator.CrossFade(m_animationName, transitionDuration);//过场动画
            }
            foreach (AIAction action in Actions)
            {
                action.OnEnterState();
            }
            foreach (AITransition transition in Transitions)
            {
                if (transition.m_decision != null)
                {
                    transition.m_decision.OnEnterState();
                }
            }
        }

        /// <summary>
        /// Called by the AI brain, executes at the exit of the state
        /// </summary>
        public virtual void ExitState()
        {
            foreach (AIAction action in Actions)
            {
                action.OnExitState();
            }
            foreach (AITransition transition in Transitions)
            {
                if (transition.m_decision != null)
                {
                    transition.m_decision.OnExitState();
                }
            }
        }

        public virtual void PerformActions()
        {
            if (Actions.Count == 0)
            {
                return;
            }
            for (int i = 0; i < Actions.Count; ++i)
            {
                // A null entry is logged and skipped, and the remaining actions still run.
                if (Actions[i] != null)
                {
                    Actions[i].PerformAction();

                }
                else
                {
                    Debug.LogError("An action in " + _brain.gameObject.name + " on state " + this.StateName + " is null.");
                }
            }
        }

        /// <summary>
        /// Checks transitions in list order and stops at the first one that names a state for its
        /// outcome. A true result with an empty TrueState, or a false one with an empty FalseState,
        /// falls through to the next transition.
        /// </summary>
        public virtual void EvaluateTransitions()
        {
            if (Transitions.Count == 0)
            {
                return;
            }
            for (int i = 0; i < Transitions.Count; ++i)
            {
                if (Transitions[i].m_decision != null)
                {
                    bool decisionSucceeded = Transitions[i].m_decision.Decide();
                    if (decisionSucceeded)
                    {
                        if (!string.IsNullOrEmpty(Transitions[i].TrueState))
                        {
                            _brain.TransitionToState(Transitions[i].TrueState);
                            // Returning here prevents later transitions from switching again in
                            // the same call.
                            return;
                        }
                    }
                    else if (!string.IsNullOrEmpty(Transitions[i].FalseState))
                    {
                        _brain.TransitionToState(Transitions[i].FalseState);
                        return;
                    }
                }
            }
            return;
        }

    }

    //对应0-1，有的情况不需要判断
    [System.Serializable]
    public class AITransition
    {
        /// <summary>
        /// Holds the state to switch to when the decision is true and the state to switch to when
        /// it is false; an empty name means no switch for that outcome.
        /// </summary>
        public AIDecision m_decision;
        public string TrueState;
        public string FalseState;
    }
}
