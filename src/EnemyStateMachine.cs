/*
 * Builds the enemy's state table from serialized state objects. Each state receives the child
 * Animator, the EnemyController and this machine, and is keyed by its runtime type so that
 * SwitchState(typeof(...)) can find it. InitState starts the machine in the idle state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class EnemyStateMachine : CreatureStateMachine
    {
        [SerializeField] private EnemyState_Attack stateAttack;
        [SerializeField] private EnemyState_Walk stateWalk;
        [SerializeField] private EnemyState_Idle stateIdle;
        [SerializeField] private EnemyState_Dead stateDead;
        [SerializeField] private EnemyState_KnockBack m_stateKnockBack;
        [SerializeField] private EnemyState_Spawn m_stateSpawn;

        private EnemyController owner;

        public enum State
        {
            Idle,
            Walk,
            Attack,
            Dead,
            KnockBack,
            Spawn
        }


        /// <summary>
        /// Stops the table from being built twice: InitState may run before or after Awake, and
        /// Dictionary.Add throws on a repeated type key.
        /// </summary>
        private bool m_isInit = false;
        private void Awake()
        {
            InitializeStateMachine();
        }
        private void InitializeStateMachine()
        {
            if (m_isInit)
                return;
            m_isInit = true;
            owner = GetComponent<EnemyController>();
            animator = GetComponentInChildren<Animator>();

            // initialize state
            stateTable = new Dictionary<Type, IState>(3);

            // Only the five states added below can be found by type.
            stateAttack.Initialize(animator, owner, this);
            stateTable.Add(stateAttack.GetType(), stateAttack);
            stateWalk.Initialize(animator, owner, this);
            stateTable.Add(stateWalk.GetType(), stateWalk);
            stateIdle.Initialize(animator, owner, this);
            stateTable.Add(stateIdle.GetType(), stateIdle);
            stateDead.Initialize(animator, owner, this);
            stateTable.Add(stateDead.GetType(), stateDead);
            m_stateKnockBack.Initialize(animator, owner, this);
            stateTable.Add(m_stateKnockBack.GetType(), m_stateKnockBack);
        }

        public void InitState()
        {
            InitializeStateMachine();
            // Calling InitializeStateMachine first lets InitState work even if Awake has not run
            // yet.
            SwitchOn(stateTable[typeof(EnemyState_Idle)]);
        }

    }
}
