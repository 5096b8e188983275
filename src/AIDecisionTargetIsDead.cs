using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// This decision returns true if the brain's target is gone
	/// </summary>
	public class AIDecisionTargetIsDead : AIDecision
	{
		/// <summary>
		/// Returns whether the target is dead or not.
		/// If there's no target, returns true
		/// </summary>
		/// <returns></returns>
		public override bool Decide()
		{
			// Covers both an unassigned target and a destroyed Unity object, since the Unity null
			// check is true for both.
			if (m_brain.Target == null)
			{
				return true;
			}
			
			return false;
		}
	}
}
