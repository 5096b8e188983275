/*
 * Holds the enemy still, and switches to walking on the next physics step once a player exists and
 * is alive; otherwise it keeps waiting.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class EnemyState_Idle : EnemyState
    {
        public override void Enter()
        {
            base.Enter();
            owner.SetVelocity(0, 0);
        }
        public override void LogicUpdate()
        {

        }
        public override void PhysicUpdate()
        {
            if (PersistentSingleton<PlayerController>.Instance == null)
                return;
            if (PersistentSingleton<PlayerController>.Instance.Player.IsDead())
                return;
            stateMachine.SwitchState(typeof(EnemyState_Walk));
        }
    }
}
