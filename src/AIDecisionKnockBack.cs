using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// This decision returns true if the owner of the brain has been knocked back.
	/// </summary>
	public class AIDecisionKnockBack : AIDecision
	{
		/// <summary>
		/// On Decide we return true if we're knocked back
		/// </summary>
		/// <returns></returns>
		public override bool Decide()
		{
			// Reads the brain flag directly, so this decision is true for as long as the brain
			// reports knockback.
			return m_brain.IsKnockback;
		}
	}
}
