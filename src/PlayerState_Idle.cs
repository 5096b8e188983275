using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class PlayerState_Idle : PlayerState
    {
        public override void Enter()
        {
            base.Enter();
            player.SetVelocity(0f, 0f);
        }

        /// <summary>
        /// Movement takes priority. When both move and roll are held, the state switches to Walk
        /// and the roll is ignored this frame.
        /// </summary>
        public override void LogicUpdate()
        {
            //满足输入条件切换状态
            if (input.Move)
            {
                stateMachine.SwitchState(typeof(PlayerState_Walk));
                return;
            }
            if (input.Roll)
            {
                player.Roll();
            }
        }

        /// <summary>
        /// Holds the player still: a push from another body leaves no speed behind.
        /// </summary>
        public override void PhysicUpdate()
        {
            player.SetVelocity(0f, 0f);
        }
    }
}
