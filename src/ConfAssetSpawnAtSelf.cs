/*
 * Active skill that spawns a prefab at the player's position, or at a given position, and can
 * parent it to the player so it follows them. The prefab, mana cost and cooldown all come from
 * m_levelTechDatas for the current tech level, using the same fallback: an empty list gives the
 * base values, an entry matching the level gives that entry, a positive level with no match gives
 * the last entry in the list, and anything else gives the base values. Entries for the next level
 * drive the upgrade tip and the upgrade cost.
 */
using System.Collections.Generic;
using UnityEngine;
using ELLEDEX;
using System;

namespace ELLEDEX
{
	/// <summary>
	/// 在自身下方生成
	/// </summary>
	[CreateAssetMenu(fileName = "ConfAssetSpawnAtSelf", menuName = "MM/Skill/Active/ConfAssetSpawnAtSelf", order = 1)]
	public class ConfAssetSpawnAtSelf : ConfAssetActiveSkill	
	{
		/// <summary>
		/// 默认预制体
		/// </summary>
		public GameObject m_prefab;
		/// <summary>
		/// 是否跟随玩家
		/// </summary>
		public bool m_followPlayer;
		/// <summary>
		/// 科技升级数据
		/// </summary>
		public List<TechLevelData> m_levelTechDatas = new List<TechLevelData>();
		/// <summary>
		/// 科技等级数据
		/// </summary>
		[Serializable]
		public class TechLevelData
		{
			public int m_level;
			public float m_coolDown;
			/// <summary>
			/// 消耗法力
			/// </summary>
			public long m_mp;
			public long m_amount;
			public List<ConfAssetItemTechMaterial> m_materials = new List<ConfAssetItemTechMaterial>();
			public GameObject m_prefab;
		}

		/// <summary>
		/// The three added columns match the three values CsvData appends, in the same order.
		/// </summary>
		public static string CsvHead()
		{
			return ConfAssetActiveSkill.CsvHead() + ",默认预制体,是否跟随玩家,科技升级数据";
		}
		public override string CsvData()
		{
			return base.CsvData() + "," +
				$"{m_prefab?.name}," +
				$"{m_followPlayer}," +
				CsvTool.ListTechLevelData(m_levelTechDatas);
		}

		public ConfAssetSpawnAtSelf()
		{
			m_activeSkillType = ActiveSkillType.SpawnAtSelf;
		}

		public override void Cast()
		{
			// The spawn point is the player's current position, not a caller-supplied one.
			Vector3 pos = PersistentSingleton<ELLEDEX.PlayerController>.Instance.Player.transform.position;
			var prefab = GetPrefab();
			if (m_followPlayer)
			{
				GameObject go = GameObject.Instantiate(prefab, pos, Quaternion.identity, PersistentSingleton<ELLEDEX.PlayerController>.Instance.Player.transform);
				// Only this overload registers the spawn with the player; Cast(Vector3) parents it
				// but does not call AddFollowSkill.
				PersistentSingleton<ELLEDEX.PlayerController>.Instance.Player.AddFollowSkill(go);
			}
			else
			{
				GameObject.Instantiate(prefab, pos, Quaternion.identity);
			}
        }


        /// <summary>
        /// Spawns at the given position; with m_followPlayer set, the instance is still parented to
        /// the player transform.
        /// </summary>
        public override void Cast(Vector3 position)
        {
			var prefab = GetPrefab();
            if (m_followPlayer)
			{
				GameObject.Instantiate(prefab, position, Quaternion.identity, PersistentSingleton<ELLEDEX.PlayerController>.Instance.Player.transform);
            }
			else
			{
                GameObject.Instantiate(prefab, position, Quaternion.identity);
            }
        }

        /// <summary>
        /// Example: with entries for levels 1, 2 and 3 and a tech level of 5, no entry matches, so
        /// the last list entry's prefab is used. Because this takes list order rather than the
        /// highest level, the list should end with its top level. A level of 0 with no level-0
        /// entry falls back to m_prefab.
        /// </summary>
        GameObject GetPrefab()
		{
            if (m_levelTechDatas.Count == 0)
            {
                return m_prefab;
            }
            int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);
            var data = m_levelTechDatas.Find(x => x.m_level == level);
            if (data != null)
			{
                return data.m_prefab;
            }

            if (level > 0)
            {
                return m_levelTechDatas[m_levelTechDatas.Count - 1].m_prefab;
            }
            return m_prefab;
		}

		/// <summary>
		/// Uses the same lookup and fallback as GetPrefab, applied to the mana cost.
		/// </summary>
		public override long GetCostMp()
		{
            if (m_levelTechDatas.Count == 0)
            {
                return m_mp;
            }
            int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);
            var data = m_levelTechDatas.Find(x => x.m_level == level);
            if (data != null)
            {
                return data.m_mp;
            }

            if (level > 0)
            {
                return m_levelTechDatas[m_levelTechDatas.Count - 1].m_mp;
            }
            return m_mp;
        }

        /// <summary>
        /// Uses the same lookup and fallback as GetPrefab, applied to the cooldown.
        /// </summary>
        public override float GetCoolDown()
        {
            if (m_levelTechDatas.Count == 0)
            {
                return m_coolDown;
            }
            int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);
            var data = m_levelTechDatas.Find(x => x.m_level == level);
            if (data != null)
            {
                return data.m_coolDown;
            }

            if (level > 0)
            {
                return m_levelTechDatas[m_levelTechDatas.Count - 1].m_coolDown;
            }
            return m_coolDown;
        }

        /// <summary>
        /// Returns the highest m_level in the list, or 0 when the list is empty or no level is
        /// above 0.
        /// </summary>
        public int GetMaxLevel()
		{
			int level = 0;
			foreach (var item in m_levelTechDatas)
			{
				if (item.m_level > level)
				{
					level = item.m_level;
				}
			}
			return level;
		}


        /// <summary>
        /// Returns null when no entry has exactly the current level plus one, for example at the
        /// top level.
        /// </summary>
        public TechLevelData GetNextLevelData()
        {
            int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);

            return m_levelTechDatas.Find(x => x.m_level == level + 1);
        }

        public TechLevelData GetCurrentLevelData()
        {
            int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);

            return m_levelTechDatas.Find(x => x.m_level == level);
        }

        public string GetNextLevelTip()
        {
            string format = I2.Loc.ScriptLocalization.主动技能升级提示;
            var data = GetNextLevelData();
            if (data == null)
            {
                // With no next level, the result is an empty string rather than the description.
                return "";
            }
            // The format string receives mana as {0}, cooldown as {1} and upgrade amount as {2}.
            string str = string.Format(format, data.m_mp, data.m_coolDown, data.m_amount);

            return Desc + str;
        }

        public long GetNextLevelMoney()
        {
            var data = GetNextLevelData();
            if (data != null)
            {
                return data.m_amount;
            }
			// No next level means an upgrade cost of 0.
			return 0;
        }
    }
}
