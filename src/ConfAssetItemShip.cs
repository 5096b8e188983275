using System.Collections.Generic;
using ELLEDEX;
using UnityEngine;
using System;

namespace ELLEDEX
{
	/// <summary>
	/// 兵种
	/// </summary>
	[CreateAssetMenu(fileName = "ConfAssetShip", menuName = "MM/Ship/ConfAssetShip", order = 1)]
	public class ConfAssetItemShip : ConfAssetItem
	{
		public ShipType m_shipType;
		public GameObject m_prefab;
		/// <summary>
		/// 占人口数量
		/// </summary>
		public int m_population;
		/// <summary>
		/// 升级局内等级数据
		/// </summary>
		public List<LevelData> m_levelDatas = new List<LevelData>();
		/// <summary>
		/// 升级兵种一级属性
		/// </summary>
		public CharacterAttributeManager m_attributesTech = new CharacterAttributeManager();
		/// <summary>
		/// 升级科技花销数值
		/// </summary>
		public long m_amountTech;
		/// <summary>
		/// 升级科技花销材料
		/// </summary>
		public List<ConfAssetItemTechMaterial> m_materials = new List<ConfAssetItemTechMaterial>();
		/// <summary>
		/// 赠送数量
		/// </summary>
		public int m_giveCount;
		public int minLevel = 1;
		public int maxLevel = 100;
		public int m_maxTechLevel = 10;

		/// <summary>
		/// 兵种等级数据
		/// </summary>
		[Serializable]
		public class LevelData
		{
			public int m_level;
			public GameObject m_prefab;
		}

		/// <summary>
		/// 生成配置表头
		/// </summary>
		/// <returns></returns>
		public static string CsvHead()
		{
			// Column order here must match the field order written by CsvData.
			return ConfAssetItem.CsvHead() + ",兵种," +
				"默认预制体," +
				"占人口数量," +
				"局内等级预制体," +
				"赠送数量," +
				"领主最小等级," +
				"领主最大等级," +
				"最大科技等级," +
				"升一级科技属性," +
				"升一级科技消耗科技点数," +
				"升一级科技消耗材料";
		}
		/// <summary>
		/// 生成配置数据
		/// </summary>
		/// <returns></returns>
		public override string CsvData()
		{
			return base.CsvData() + "," +
				$"{m_shipType}," +
				$"{m_prefab?.name}," +
				$"{m_population}," +
				CsvTool.ListLevelData(m_levelDatas) + "," +
				$"{m_giveCount}," +
				$"{minLevel}," +
				$"{maxLevel}," +
				$"{m_maxTechLevel}," +
				m_attributesTech.CsvData() + "," +
				$"{m_amountTech}," +
				CsvTool.ListTechMaterial(m_materials);
		}

		/// <summary>
		/// 获取当前等级的预制体
		/// </summary>
		/// <returns></returns>
		public GameObject GetPrefab()
		{
			// The ship level comes from GameManager, not from the tech level TechManager tracks,
			// so prefab choice can differ from the tech tip and cost.
			int level = PersistentSingleton<GameManager>.Instance.GetShipLevel(m_id);
			if (m_levelDatas.Count == 0)
			{
				return m_prefab;
			}
			// An exact level match wins; otherwise any level above zero falls back to the last
			// list entry, not the highest level, so keep the list sorted ascending.
			var data = m_levelDatas.Find(x => x.m_level == level);
			if (data != null)
			{
				return data.m_prefab;
			}

			if (level > 0)
			{
				return m_levelDatas[m_levelDatas.Count - 1].m_prefab;
			}
			else
			{
				// Only level zero or below with no matching entry reaches here; it logs and uses
				// the default prefab.
				Debug.LogError($"找不到等级为{level}的兵种{m_id}预制体");
				return m_prefab;
			}
		}

		/// <summary>
		/// 获取兵种属性
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public long GetAttributeValue(CharacterAttributeName name)
		{
			long val = m_attributesTech.GetAttributeValue(name);
			int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);
			// Attributes scale linearly with the tech level: 5 HpMax per level at level 3 gives 15,
			// and level 0 gives 0.
			return val * level;
		}

		public int GetMaxLevel()
		{
			return m_maxTechLevel;
		}
		/// <summary>
		/// 获取下一等级需要花销的材料
		/// </summary>
		/// <returns></returns>
		public List<ConfAssetItemTechMaterial> GetNextLevelMaterials()
		{
			// The same material list applies at every level; only the money cost grows.
			return m_materials;
		}
		/// <summary>
		/// 获取下一等级需要花销数值
		/// </summary>
		/// <returns></returns>
		public long GetNextLevelMoney()
		{
			int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);
			// Cost grows linearly with the tech level being reached: with 200 per level at tech
			// level 2, the next step costs 3 * 200 = 600.
			return (level + 1) * m_amountTech;
		}

		/// <summary>
		/// 升级兵种下一级提示
		/// </summary>
		/// <returns></returns>
		public string GetNextLevelTip()
		{

			string format = I2.Loc.ScriptLocalization.士兵升级提示;

			int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);
			// Format arguments are {0} HpMax, {1} AttackPower, {2} cost, all for the next tech
			// level; the localized string must use that order.
			long val1 = m_attributesTech.GetAttributeValue(CharacterAttributeName.HpMax) * (level + 1);
			long val2 = m_attributesTech.GetAttributeValue(CharacterAttributeName.AttackPower) * (level + 1);
			long val3 = (level + 1) * m_amountTech;
			string str = string.Format(format, val1, val2, val3);

			return Desc + str;
		}
		public bool IsMaxLevel()
		{
			// Tech level is capped by m_maxTechLevel alone, separate from the minLevel and
			// maxLevel lord range.
			return PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this) >= m_maxTechLevel;
		}
	}
}
