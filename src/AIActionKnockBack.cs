/*
 * Triggers the brain's knockback once, on entering the state; later updates add nothing.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class AIActionKnockBack : AIAction
    {
        public override void OnEnterState()
        {
            base.OnEnterState();
            m_brain.KnockBack();
        }

        public override void PerformAction()
        {
        }
    }
}
