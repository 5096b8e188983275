/*
 * True once the brain reports arrival at its last MoveTo destination, via AIPath or the default
 * 0.1 distance.
 */
using UnityEngine;

namespace ELLEDEX
{
    [CreateAssetMenu(fileName = "BrainDecisionArrive", menuName = "ELLEDEX/AI/Decision/BrainDecisionArrive", order = 1)]
    public class BrainDecisionArrive : BrainDecision
    {
        public override bool Decide(BrainContext context)
        {
            return context.m_brain.IsArrive();
        }
    }
}
