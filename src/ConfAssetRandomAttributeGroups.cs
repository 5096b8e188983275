/*
 * Defines groups of random attributes, each identified by an ID. Within a group, each entry names
 * an attribute, a weight and a value range. A draw picks an entry by weight, then a value inside
 * its range. GetRandomAttributes repeats that draw count times into a new manager. ConfAssetEquip
 * finds its group by ID in this table.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ELLEDEX
{
	/// <summary>
	/// 随机属性组,装备或物品随机属性加成
	/// </summary>
	[CreateAssetMenu(fileName = "ConfAssetRandomAttributeGroups", menuName = "ELLEDEX/Attribute/ConfAssetRandomAttributeGroups", order = 1)]
	public class ConfAssetRandomAttributeGroups : ScriptableObject
	{
		/// <summary>
		/// 一个随机属性的定义：这个属性有多大概率，这个概率的取值范围
		/// </summary>
		[Serializable]
		public class RandomAttribute
		{
			public CharacterAttributeName m_attributeName;
			public long m_minValue;
			public long m_maxValue;
			public long m_randomWeight;

			public long GetRandomValue()
			{
				// The long bounds convert to Unity's float overload, which includes both ends, and
				// the cast truncates. Min 5 and max 8 give 5, 6 or 7, and give 8 only when the
				// draw lands exactly on the maximum.
				return (long)UnityEngine.Random.Range(m_minValue, m_maxValue);
			}
		}

		[Serializable]
		public class RandomGroup
		{
			public int m_id;
			public List<RandomAttribute> m_attributes;

			/// <summary>
			/// 已知具有权重probabilities为序列概率函数 [概率0，概率1，...，概率i]
			/// 用概率函数求出总权重:sum
			/// 生成0~sum的随机数：randomValue
			/// 给randomValue赋值走完整个序列：if (randomValue <= probability[i++]) return i;
			/// 概率权重函数：w[i]=randomSeed
			/// randomSeed=Random(0~w)
			/// w是一个数字，标识概率函数算出来的总权重
			/// randomSeed随机数,范围是总权重，它落在哪个区间就选中哪一项
			/// 例如总权重wColor=65
			/// 这是三种颜色的概率，wColor由三个概率求出，面积越大，命中概率越高
			/// 三种颜色概率，wColor=65是：（50红色概率，10绿色概率，5蓝色概率）
			/// 取0～65的随机数如果是60，则是绿色
			/// </summary>
			/// <returns></returns>
			private RandomAttribute GetRandomAttribute()
			{
                float total = 0;
                foreach (var l in m_attributes)
                {
                    total = total + l.m_randomWeight;
                }
                
                // Both bounds are floats here, so the draw can equal total; the last entry still
                // matches then, because its running sum equals total.
                var randomValue = UnityEngine.Random.Range(0, total);
                float sum = 0;
                foreach (var l in m_attributes)
                {
                    // Running sums decide the pick. With weights 3 and 1 the total is 4, and a
                    // draw of 3.5 passes the first entry (sum 3) and returns the second (sum 4).
                    // An empty list falls through to null.
                    sum = sum + l.m_randomWeight;
                    if (randomValue <= sum)
                    {
                        return l;
                    }
                }
                return null;
            }


			private CharacterAttribute GetRandomCharacterAttribute()
			{
                var attriItem = GetRandomAttribute();
                var value = attriItem.GetRandomValue();
                return new CharacterAttribute(attriItem.m_attributeName, value);
            }

            public CharacterAttributeManager GetRandomAttributes(int count)
            {
				var manager = new CharacterAttributeManager();
				for (int i = 0; i < count; i++)
				{
					// Draws are independent, so the same attribute can come up more than once; a
					// count of 0 or less gives an empty manager.
					manager.AddAttribute(GetRandomCharacterAttribute());
				}

				return manager;
            }
		}

		public List<RandomGroup> m_groups;
	}
}
