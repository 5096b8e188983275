/*
 * Lists player levels with the experience value for each, and looks a row up by level.
 */
using System;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 玩家等级配置
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetPlayerLevel", menuName = "ELLEDEX/Player/ConfAssetPlayerLevel", order = 0)]
    public class ConfAssetPlayerLevel : ScriptableObject
    {
        [Serializable]
        public class Row
        {
            public int m_level;
            public long m_exp;
        }

        public Row[] m_rows;

        public Row GetRow(int level)
        {
            // Returns the first row with that level; a level with no row gives null.
            foreach (var row in m_rows)
            {
                if (row.m_level == level)
                {
                    return row;
                }
            }

            return null;
        }
    }
}
