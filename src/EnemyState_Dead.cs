/*
 * Stops the enemy on entry, and destroys it once the state's animation has run its length, checked
 * on every physics step.
 */
using System;
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class EnemyState_Dead : EnemyState
    {
        public override void Enter()
        {
            base.Enter();
            owner.SetVelocity(0, 0);
        }
        public override void PhysicUpdate()
        {
            if (IsAnimationFinished)
            {
                owner.Enemy.DestroyMe();
            }
        }
    }
}
