/*
 * Returns true once the brain reports that it has arrived.
 */
using UnityEngine;
namespace ELLEDEX
{
    public class AIDecisionArrive : AIDecision
    {
        public override bool Decide()
        {
            return m_brain.IsArrive();
        }
    }
}
