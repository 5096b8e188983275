/*
 * True when the brain is strictly within _range of the player held by the PlayerController
 * singleton. It ignores the brain's own Target.
 */
using UnityEngine;

namespace ELLEDEX
{
    [CreateAssetMenu(fileName = "BrainDecisionArrivePlayer", menuName = "ELLEDEX/AI/Decision/BrainDecisionArrivePlayer", order = 1)]
    public class BrainDecisionArrivePlayer : BrainDecision
    {
        [SerializeField] float _range = 1;

        public override bool Decide(BrainContext context)
        {
            if (Vector3.Distance(context.m_brain.transform.position, PersistentSingleton<PlayerController>.Instance.Player.transform.position) < _range)
            {
                return true;
            }
            return false;
        }
    }
}
