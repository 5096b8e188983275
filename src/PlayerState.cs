/*
 * Base for player states: Initialize gives each state the shared Animator, the player, the input
 * source and the state machine, which subclasses use to move, read input and switch states.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class PlayerState : CreatureState
    {
        protected PlayerController player;
        protected PlayerInputControl input;
        protected PlayerStateMachine stateMachine;

        public void Initialize(Animator animator, PlayerController player, PlayerInputControl input, PlayerStateMachine stateMachine)
        {
            m_animator = animator;
            this.stateMachine = stateMachine;
            this.input = input;
            this.player = player;
        }
    }
}
