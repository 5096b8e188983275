/*
 * Stops the AI when the state is entered, and destroys the owner through the brain once the
 * state's animation has run its length.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class AIActionDie : AIAction
    {
        public override void OnEnterState()
        {
            base.OnEnterState();
            m_brain.Move(Vector2.zero);
        }

        public override void PerformAction()
        {
            if (m_state.IsAnimationFinished)
            {
                m_brain.m_owner.DestroyMe();
            }
        }
    }
}
