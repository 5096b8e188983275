/*
 * Serializable name and long value pair for one character attribute, with a random flag and a
 * min-max range used when the value has not been rolled yet.
 */
using UnityEngine;

namespace ELLEDEX
{
	/// <summary>
	/// CharacterAttribute 角色属性
	/// </summary>
	[System.Serializable]
	public class CharacterAttribute
	{
		// 英雄属性
		public CharacterAttributeName m_name;
		public long m_value;
		// 是否为随机属性
		public bool m_isRandom;
		public long m_randomMin;
		public long m_randomMax;
		
		public CharacterAttribute()
		{
		}

		public CharacterAttribute(CharacterAttributeName name, long value)
		{
			m_name = name;
			m_value = value;
		}
		public string ToAttributeString()
		{
			// Uses the enum name, for example HpMax with value 100 gives HpMax=100.
			return string.Format("{0}={1}", m_name, m_value);
		}

		public string GetNameText()
		{
			// Display text for the name comes from the game manager's localization attribute
			// config.
			return PersistentSingleton<GameManager>.Instance.m_confLocalAttribute.GetAttributeNameText(m_name);
		}
	}
}
