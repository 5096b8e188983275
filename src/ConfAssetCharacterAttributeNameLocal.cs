/*
 * Maps character attribute names to localized display text through a list of rows.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

namespace ELLEDEX
{
	/// <summary>
	/// 属性名字的本地化配置
	/// </summary>
	[CreateAssetMenu(fileName = "ConfAssetCharacterAttributeNameLocal", menuName = "ELLEDEX/Local/ConfAssetCharacterAttributeNameLocal", order = 1)]
	public class ConfAssetCharacterAttributeNameLocal : ScriptableObject
	{
		public List<ConfAttributeNameLocal> m_list = new List<ConfAttributeNameLocal>();

		public string GetAttributeNameText(CharacterAttributeName name)
		{
			foreach (var row in m_list)
			{
				if (row.m_name == name)
				{
					// A linear scan returns the first row with the name, converting its
					// LocalizedString to a string; a name with no row gives an empty string.
					return row.m_localI2;
				}
			}
			return "";
		}

	}
}
