/*
 * Moves the player on each physics step while movement input is held, returns to idle when that
 * input stops, and starts a roll when roll input is pressed.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class PlayerState_Walk : PlayerState
    {

        public override void LogicUpdate()
        {
            //满足输入条件切换状态
            if (!input.Move)
            {
                stateMachine.SwitchState(typeof(PlayerState_Idle));
                return;
            }
            if (input.Roll)
            {
                player.Roll();
            }
        }

        public override void PhysicUpdate()
        {
            player.Move();
        }
    }
}
