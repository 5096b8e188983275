/*
 * Character that caches its AIBrain component before running the base Awake setup.
 */
using UnityEngine;

namespace ELLEDEX
{
	public class CharacterAI : CharacterWithEquip
	{
		protected AIBrain m_aiBrain;
		
		protected override void Awake()
		{
			m_aiBrain = GetComponent<AIBrain>();
			base.Awake();
		}
	}
}
