/*
 * Runs one IState at a time: Update forwards to LogicUpdate and FixedUpdate to PhysicUpdate.
 * SwitchState exits the old state before entering the new one. States can be switched by instance
 * or by type through stateTable, which subclasses fill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class StateMachine : MonoBehaviour
    {
        /// <summary>
        /// 目前的狀態(繼承IState介面者
        /// </summary>
        private IState currentState;
        /// <summary>
        /// 狀態列表
        /// </summary>
        protected Dictionary<Type, IState> stateTable;

        private void Update()
        {
            // A state must be switched on before the first frame.
            currentState.LogicUpdate();
        }

        private void FixedUpdate()
        {
            currentState.PhysicUpdate();
        }
        protected void SwitchOn(IState newState)
        {
            currentState = newState;
            currentState.Enter();
        }
        /// <summary>
        /// 切換目前狀態，newState 將取代 currentState
        /// </summary>
        /// <param name="newState"></param>
        public void SwitchState(IState newState)
        {
            // The first switch has no previous state to exit.
            currentState?.Exit();
            SwitchOn(newState);
        }

        public void SwitchState(Type newStateType)
        {
            // Dictionary indexing throws KeyNotFoundException for a type not registered in
            // stateTable.
            SwitchState(stateTable[newStateType]);
        }
    }
}
