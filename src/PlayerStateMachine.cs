/*
 * Builds the player's state table in Awake, giving each state the serialized Animator, the
 * PlayerController, the GameManager's input and this machine, keyed by runtime type for
 * SwitchState. InitState enters idle and must be called after Awake. PlayFootstep plays the
 * footstep clip through the player when one is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class PlayerStateMachine : CreatureStateMachine
    {
        [SerializeField] private PlayerState_Walk stateWalk;
        [SerializeField] private PlayerState_Idle stateIdle;
        [SerializeField] private PlayerState_Hit m_stateHit;
        [SerializeField] private PlayerState_Roll m_stateRoll;
        [SerializeField] private PlayerState_Defeated m_stateDefeated;
        [SerializeField] private Animator m_animator;
        public AudioClip m_footClip;
        private PlayerInputControl input;
        private PlayerController player;
        private void Awake()
        {
            player = GetComponent<PlayerController>();
            // The GameManager singleton must be available when Awake runs, because input is read
            // from it here.
            input = PersistentSingleton<GameManager>.Instance.InputControl;

            // initialize state
            stateTable = new Dictionary<Type, IState>(2);

            // Each state type can be added only once; a second state of the same type would make
            // Dictionary.Add throw.
            stateWalk.Initialize(m_animator, player, input, this);
            stateTable.Add(stateWalk.GetType(), stateWalk);
            stateIdle.Initialize(m_animator, player, input, this);
            stateTable.Add(stateIdle.GetType(), stateIdle);
            m_stateHit.Initialize(m_animator, player, input, this);
            stateTable.Add(m_stateHit.GetType(), m_stateHit);
            m_stateRoll.Initialize(m_animator, player, input, this);
            stateTable.Add(m_stateRoll.GetType(), m_stateRoll);
            m_stateDefeated.Initialize(m_animator, player, input, this);
            stateTable.Add(m_stateDefeated.GetType(), m_stateDefeated);
        }

        public void InitState()
        {
            SwitchOn(stateTable[typeof(PlayerState_Idle)]);
        }

        public void PlayFootstep()
        {
            if (m_footClip != null)
            {
                player.PlayOneShot(m_footClip);
            }
        }
    }
}
