/*
 * Holds one job's level table. Each row gives a level, its experience value and the attributes
 * attached to that level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace ELLEDEX
{
    [CreateAssetMenu(fileName = "ConfigCharacterLevel", menuName = "ELLEDEX/Character/ConfAssetCharacterLevel", order = 1)]
    public class ConfAssetCharacterLevel : ScriptableObject
    {
        [Serializable]
        public class LevelData
        {
            public int m_level;
            public int m_exp;
            public List<CharacterAttribute> m_attributes;
        }

        public Jobs m_job;
        public List<LevelData> m_levels;
    }
}
