/*
 * A CreatureState bound to an enemy. Initialize supplies the animator, owner and state machine
 * that Enter and subclasses read.
 */
using System;
using UnityEngine;

namespace ELLEDEX
{
    [Serializable]
    public class EnemyState : CreatureState
    {
        protected EnemyController owner;
        protected EnemyStateMachine stateMachine;

        public void Initialize(Animator animator, EnemyController owner, EnemyStateMachine stateMachine)
        {
            this.m_animator = animator;
            this.stateMachine = stateMachine;
            this.owner = owner;
        }
    }
}
