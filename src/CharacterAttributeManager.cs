/*
 * Stores character attributes as a list keyed by name, where each lookup is a linear search that
 * takes the first matching entry. Missing names read as 0, and set or add operations create a
 * missing entry only when isDefault is true. GetAttributesText renders one line per entry: an
 * unrolled random range, a percentage scaled down by Character.PERCENT_FACTOR, or a plain integer.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ELLEDEX
{
	/// <summary>
	/// CharacterAttributeManager 属性管理器
	/// </summary>
	[System.Serializable]
	public class CharacterAttributeManager
	{
		public List<CharacterAttribute> m_list = new List<CharacterAttribute>();
		
		public void Clear()
		{
			m_list.Clear();
		}
		
		public long GetAttributeValue(CharacterAttributeName name)
		{
			CharacterAttribute attribute = m_list.Find(x => x.m_name == name);
			if(attribute != null)
			{
				return attribute.m_value;
			}
			return 0;
		}
		
		/// <summary>
		/// 设置属性值，没有属性时仅当 isDefault 为真才添加
		/// </summary>
		public void SetAttributeValue(CharacterAttributeName name, long value, bool isDefault = true)
		{
			CharacterAttribute attribute = m_list.Find(x => x.m_name == name);
			// With isDefault false, a missing name is left absent and the value is dropped.
			if(attribute == null)
			{
				if(isDefault)
				{
					attribute = new CharacterAttribute(name, value);
					m_list.Add(attribute);
				}
				return;
			}
			attribute.m_value = value;
		}

		public CharacterAttribute GetAttribute(CharacterAttributeName name)
		{
			return m_list.Find(x => x.m_name == name);
		}
		
		/// <summary>
		/// 累加属性值，没有属性时仅当 isDefault 为真才添加
		/// </summary>
		public void AddAttribute(CharacterAttributeName name, long value, bool isDefault = true)
		{
			CharacterAttribute attribute = m_list.Find(x => x.m_name == name);
			if(attribute == null)
			{
				if(isDefault)
				{
					attribute = new CharacterAttribute(name, value);
					m_list.Add(attribute);
				}
				return;
			}
			// An existing entry accumulates, for example 200 plus 50 gives 250. A missing name
			// starts at the added value.
			attribute.m_value += value;
		}
		

		public void AddAttribute(CharacterAttribute attribute)
		{
			CharacterAttribute self = m_list.Find(x => x.m_name == attribute.m_name);
			if(self == null)
			{
				// This overload stores the passed object itself, so the list and the caller share
				// it and later additions through this manager also change the caller's instance.
				m_list.Add(attribute);
				return;
			}
			self.m_value += attribute.m_value;
		}

		public void AddAttributes(CharacterAttributeManager attributes)
		{
			foreach (var attribute in attributes.m_list)
			{
				// Copies by name and value, so the source's entries are not shared and names
				// already present are summed.
				AddAttribute(attribute.m_name, attribute.m_value);
			}
		}

		public void AddAttributes(List<CharacterAttribute> attributes)
		{
			foreach (var attribute in attributes)
			{
				AddAttribute(attribute.m_name, attribute.m_value);
			}
		}

		public string GetAttributesText()
		{
			StringBuilder str = new StringBuilder();
			for (int i = 0; i < m_list.Count; i++)
			{
				var item = m_list[i];

				// 场景1：随机属性 + 未随机出值
				if (item.m_isRandom && item.m_value == 0)
				{
					// 显示范围：(最小-最大)
					string range = $"({item.m_randomMin}-{item.m_randomMax})";
					str.Append(item.GetNameText()).Append(" ").Append(range).AppendLine();
				}
				// 场景2：普通属性（百分比格式：10% 显示为 0.1，15.55% 显示为 0.1555）
				else if (IsPercent(item.m_name))
				{
					// 直接除以 PERCENT_FACTOR（10.00% → 0.1，15.55% → 0.1555）
					float percentValue = item.m_value / (float)Character.PERCENT_FACTOR; 
					// 转字符串：保留4位小数
					string percentStr = percentValue.ToString("F4"); 
					str.Append(item.GetNameText()).Append(" ").Append(percentStr).AppendLine();
				}
				// 场景3：整数属性直接拼
				else
				{
					str.Append(item.GetNameText()).Append(" ").Append(item.m_value).AppendLine();
				}
			}
			return str.ToString();
		}
		bool IsPercent(CharacterAttributeName name)
		{
			// Only these five names use the scaled display. Every other name prints its raw
			// integer.
			if(name == CharacterAttributeName.CritChance) return true;
			if(name == CharacterAttributeName.CritMultiplier) return true;
			if(name == CharacterAttributeName.ArmorPenetration) return true;
			if(name == CharacterAttributeName.LifeSteal) return true;
			if(name == CharacterAttributeName.Resistance) return true;
			return false;
		}

		public string CsvData()
		{
			return CsvTool.ListAttribute(m_list);
		}
	}
}
