/*
 * Plays the hit state, then returns the player to idle once its animation has run its length.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class PlayerState_Hit : PlayerState
    {
        public override void Enter()
        {
            base.Enter();
        }
        public override void LogicUpdate()
        {
            if (IsAnimationFinished)
            {
                stateMachine.SwitchState(typeof(PlayerState_Idle));
            }
        }
    }
}
