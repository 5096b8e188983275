/*
 * On each physics step, drops back to idle when there is no living player or no target, and
 * returns to walking when the target is beyond the owner's reach. Otherwise it deals one hit and
 * switches to knockback. The target is the player when the owner's layers include the player's,
 * and is replaced by the owner's m_target while that target is alive.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class EnemyState_Attack : EnemyState
    {
        public override void LogicUpdate()
        {
        }
        public override void PhysicUpdate()
        {
            if (PersistentSingleton<PlayerController>.Instance == null)
            {
                stateMachine.SwitchState(typeof(EnemyState_Idle));
                return;
            }
            if (PersistentSingleton<PlayerController>.Instance.Player.IsDead())
            {
                stateMachine.SwitchState(typeof(EnemyState_Idle));
                return;
            }

            Transform target = null;
            // A living m_target overrides the player, which is why it is checked second.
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
            // Squared lengths avoid a square root. For example, with endReachedDistanceSqr at 4, a
            // target 2.5 units away (6.25) sends the enemy back to walking.
            if (direction.sqrMagnitude > owner.endReachedDistanceSqr)
            {
                stateMachine.SwitchState(typeof(EnemyState_Walk));
                return;
            }

            Hit();
            // Switching right after the hit means each arrival in range deals exactly one hit
            // before the enemy is pushed away.
            stateMachine.SwitchState(typeof(EnemyState_KnockBack));
        }

        /// <summary>
        /// Prefers a living m_target over the player, as the target choice above does. The hit
        /// point is the target's own position, and no knockback is passed.
        /// </summary>
        private void Hit()
        {
            if (owner.m_target != null && !owner.m_target.IsDead())
            {
                owner.m_target.TakeDamage(owner.Damage, owner.m_target.transform.position, Vector2.zero);
                return;
            }
            PersistentSingleton<PlayerController>.Instance.TakeDamage(owner.Damage);
        }
    }
}
