using System.Collections;
using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// This decision returns true for a set duration after the state is entered
	/// </summary>
	public class AIDecisionStay : AIDecision
	{
		public float m_duration = 2f;
		private bool m_isStay;
		
		/// <summary>
		/// On enter state we start the stay timer
		/// </summary>
		public override void OnEnterState()
		{
			// Each entry stops the earlier stay first, so an older one cannot clear m_isStay early.
			StopAllCoroutines();
			StartCoroutine(StayCoroutine(m_duration));
		}

		/// <summary>
		/// Returns true while the stay duration has not elapsed
		/// </summary>
		/// <returns>The decision.</returns>
		public override bool Decide()
		{
			// Stays false before the first state entry.
			return m_isStay;
		}
		
		private IEnumerator StayCoroutine(float duration)
		{
			m_isStay = true;
			yield return new WaitForSeconds(duration);
			m_isStay = false;
		}
	}
}
