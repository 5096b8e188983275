/*
 * On entry, picks the same target as the attack state, clears velocity and pushes the enemy away
 * from that target using the owner's knockback force and duration. With no target it returns to
 * idle.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class EnemyState_KnockBack : EnemyState
    {
        [SerializeField] private float m_knockbackForce = 10.0f;
        [SerializeField] private float m_duration;
        public override void Enter()
        {
            base.Enter();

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
            
            owner.SetVelocity(0, 0);
            // Owner minus target points away from the target; the vector is passed to KnockBack
            // without being normalised.
            Vector2 direction = (owner.transform.position - target.position);
            owner.KnockBack(direction, owner.m_knockbackForce, owner.m_duration);
        }
    }
}
