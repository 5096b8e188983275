/*
 * True while the brain's knockback timer runs, so a state can react to being hit.
 */
using UnityEngine;

namespace ELLEDEX
{
    ///<summary>
    /// 被撞擊是否激活Knockback
    ///</summary>

    [CreateAssetMenu(fileName = "BrainDecisionKnockBack", menuName = "ELLEDEX/AI/Decision/BrainDecisionKnockBack", order = 1)]
    public class BrainDecisionKnockBack : BrainDecision
    {
        public override bool Decide(BrainContext context)
        {
            return context.m_brain.IsKnockback;
        }
    }
}
