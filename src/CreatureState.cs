/*
 * Base for animator-driven states run by StateMachine. Enter hashes the state name, cross-fades
 * the animator to the animation with that same name, and records the start time.
 * IsAnimationFinished compares that elapsed time with the current clip length on layer 0. Exit,
 * LogicUpdate and PhysicUpdate are empty hooks for subclasses.
 */
using System;
using UnityEngine;
namespace ELLEDEX
{
    [Serializable]
    public abstract class CreatureState : IState
    {
        [SerializeField] protected string stateName;
        protected int stateHash;
        protected float stateStartTime;
        protected Animator m_animator;
        [SerializeField, Range(0f, 1f)] protected float transitionDuration = 0.1f;

        /// <summary>
        /// For example, 0.8 s after Enter with a 0.75 s clip playing gives true.
        /// </summary>
        protected bool IsAnimationFinished => StateDuration >= m_animator.GetCurrentAnimatorStateInfo(0).length;
        private float StateDuration => Time.time - stateStartTime;

        public virtual void Enter()
        {
            stateHash = Animator.StringToHash(stateName);

            if (m_animator)
            {
                m_animator.CrossFade(stateName, transitionDuration);
            }
            stateStartTime = Time.time;
        }

        public virtual void Exit()
        {
            // Do nothing
        }
        public virtual void LogicUpdate()
        {
            // Do nothing
        }
        public virtual void PhysicUpdate()
        {
            // Do nothing
        }
    }
}
