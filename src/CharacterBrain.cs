/*
 * Character that caches its Brain component before the base CharacterWithEquip.Awake setup runs.
 */
using UnityEngine;

namespace ELLEDEX
{
	public class CharacterBrain : CharacterWithEquip
	{
		protected Brain m_aiBrain;
		
		protected override void Awake()
		{
			m_aiBrain = GetComponent<Brain>();
			base.Awake();
		}
	}
}
