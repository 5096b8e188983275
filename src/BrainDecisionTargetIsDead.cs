/*
 * True when the brain has no target or its target reports dead, letting a chase or attack state
 * fall back.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class DecisionStayParameters
    {
        public bool m_isStay;
    }
    [CreateAssetMenu(fileName = "BrainDecisionTargetIsDead", menuName = "ELLEDEX/AI/Decision/BrainDecisionTargetIsDead", order = 1)]
    public class BrainDecisionTargetIsDead : BrainDecision
    {
        public override bool Decide(BrainContext context)
        {
            if (context.m_brain.Target == null)
            {
                return true;
            }
            if(context.m_brain.Target.IsDead())
            {
                return true;
            }
            return false;
        }
    }
}
