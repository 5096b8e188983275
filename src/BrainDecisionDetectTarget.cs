/*
 * On entering a state, stores AttackRange in the context and on the brain. Decide then only asks
 * whether the current Target is within that range.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class DecisionAttackRangeParameters
    {
        public float m_attackRange = 3;
    }
    [CreateAssetMenu(fileName = "BrainDecisionDetectTargetAttackRange", menuName = "ELLEDEX/AI/Decision/BrainDecisionDetectTargetAttackRange", order = 1)]
    public class BrainDecisionDetectTargetAttackRange : BrainDecision
    {
        public float AttackRange = 3;

        public override void OnEnterState(BrainContext context)
        {
            DecisionAttackRangeParameters attackRangeParameters = new DecisionAttackRangeParameters();
            attackRangeParameters.m_attackRange = AttackRange;
            // The context keys entries by type, so entering again replaces the earlier parameters.
            context.SetActionParameters<DecisionAttackRangeParameters>(attackRangeParameters);
            context.m_brain.SetAttackRange(AttackRange);
        }

        public override bool Decide(BrainContext context)
        {
            return context.m_brain.IsInAttackRange();
        }
    }
}
