/*
 * Each physics step refreshes the owner's target search, then moves toward the chosen target until
 * it is within reach. At that point it stops and switches to attacking. With no living player or
 * no target, it goes idle.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class EnemyState_Walk : EnemyState
    {
        public override void LogicUpdate()
        {
        }

        public override void PhysicUpdate()
        {
            if (PersistentSingleton<PlayerController>.Instance == null
                || PersistentSingleton<PlayerController>.Instance.Player.IsDead())
            {
                stateMachine.SwitchState(typeof(EnemyState_Idle));
                return;
            }

            // FindTarget runs before the choice below, so m_target reflects this step's search.
            owner.FindTarget();

            Transform target = null;
            if (owner.ContainsPlayerLayer())
            {
                target = PersistentSingleton<PlayerController>.Instance.transform;
            }

            if (owner.m_target != null)
            {
                if (!owner.m_target.IsDead())
                {
                    target = owner.m_target.transform;
                }
            }

            if (target == null)
            {
                stateMachine.SwitchState(typeof(EnemyState_Idle));
                return;
            }

            Vector2 direction = target.position - owner.transform.position;

            // Within reach, the owner gets a zero direction but still receives the target
            // position, and then the attack state takes over.
            if (direction.sqrMagnitude > owner.endReachedDistanceSqr)
                owner.Move(direction, target.position);
            else
            {
                owner.Move(Vector2.zero, target.position);
                stateMachine.SwitchState(typeof(EnemyState_Attack));
            }
        }
    }
}
