/*
 * Halts the AI by moving it with a zero vector on entry, and does nothing on each update.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class AIActionDoNothing : AIAction
    {
        public override void OnEnterState()
        {
            base.OnEnterState();
            m_brain.Move(Vector2.zero);
        }

        public override void PerformAction()
        {
        }
    }
}
