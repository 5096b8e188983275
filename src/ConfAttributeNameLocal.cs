/*
 * Holds one row that pairs an attribute name with its I2 localized text and a percent flag.
 */
using System;
using I2.Loc;

namespace ELLEDEX
{
	/// <summary>
	/// 单个属性名字的本地化
	/// </summary>
	[Serializable]
	public class ConfAttributeNameLocal
	{
		public CharacterAttributeName m_name;
		public LocalizedString m_localI2;
		public bool m_isPercent;
	}
}
