/*
 * Serializable pair of a GameObject and a float delay time.
 */
using UnityEngine;

namespace ELLEDEX
{
	[System.Serializable]
	public class DelayItem
	{
		public GameObject m_gameObject;
		public float m_delayTime;
	}
}
