/*
 * Maps currency types to CityBuilderCore items and to scores, as two serialized lists of pairs.
 * GetItemByMoney reads only the item list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CityBuilderCore;

namespace ELLEDEX
{
	/// <summary>
	/// 建筑表
	/// </summary>
	[CreateAssetMenu(fileName = "ConfAssetBuilding", menuName = "ELLEDEX/Building/ConfAssetBuilding")]
	public class ConfAssetBuilding : ScriptableObject
	{
		[Serializable]
		public class ItemToMoney
		{
			public CityBuilderCore.Item m_item;
			//花费
			public MoneyType m_moneyType;

		}

		[Serializable]
		public class SoreToMoney
		{
			public Score m_score;
			//花费
			public MoneyType m_moneyType;
		}

		public List<ItemToMoney> m_itemToMoneys = new List<ItemToMoney>();
		public List<SoreToMoney> m_scoreToMoneys = new List<SoreToMoney>();

		/// <summary>
		/// 支付货币
		/// </summary>
		/// <param name="moneyType"></param>
		/// <returns></returns>
		public CityBuilderCore.Item GetItemByMoney(MoneyType moneyType)
		{
			// List.Find returns the first pair whose currency matches, so if one currency appears
			// twice the earlier pair wins; when nothing matches the method returns null.
			var result = m_itemToMoneys.Find((x)=>x.m_moneyType == moneyType);
			if (result == null)
			{
				return null;
			}
			return result.m_item;
		}
	}
}
