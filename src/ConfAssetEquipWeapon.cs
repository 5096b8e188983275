/*
 * Configures an equippable weapon: per-level attribute sets, a holder prefab, hand type and damage
 * type. Its description and CSV row build on ConfAssetEquip's and add the attributes of the level
 * 1 row. GetLevelData searches the level rows.
 */
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 装备武器配置表
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetEquipWeapon_", menuName = "ELLEDEX/Weapon/ConfAssetEquipWeapon", order = 1)]
    public class ConfAssetEquipWeapon : ConfAssetEquip
    {
        [System.Serializable]
        public class LevelData
        {
            public int m_level;
            public CharacterAttributeManager m_attributes = new CharacterAttributeManager();

            public long GetAttribute(CharacterAttributeName name)
            {
                return m_attributes.GetAttributeValue(name);
            }
        }


        public LevelData[] m_levels;
        public EquipWeaponHolder m_prefab;

        public HandType m_handType;
        public DamageType m_damageType;

        public ConfAssetEquipWeapon() : base()
        {
            m_type = ItemType.Equip;
            // Runs after the base constructor has set m_type, so new weapon assets start with the
            // weapon equip type.
            m_equipType = EquipType.EquipWeapon;
        }

        /// <summary>
        /// Desc and CsvData both need a row with level 1. Without one, GetLevelData returns null
        /// and they throw.
        /// </summary>
        public override string Desc => base.Desc + "\n" + GetLevelData(1).m_attributes.GetAttributesText();

        /// <summary>
        /// Static methods cannot be overridden, so this hides ConfAssetEquip.CsvHead with new;
        /// callers must name this class to get the weapon columns.
        /// </summary>
        public static new string CsvHead()
        {
            return ConfAssetEquip.CsvHead()
                   + ",属性"
                   + ",武器预制体"
                   + ",手持类型"
                   + ",伤害分类";
        }

        public override string CsvData()
        {
            // base.CsvData already holds the equip's fixed attributes; the level 1 attributes
            // follow as a separate column.
            return string.Format("{0},{1},{2},{3},{4}"
                , base.CsvData()
                , GetLevelData(1).m_attributes.CsvData()
                , m_prefab?.name ?? ""
                , m_handType
                , m_damageType);
        }

        public LevelData GetLevelData(int level)
        {
            // A linear scan; if two rows share a level, the earlier one wins.
            foreach (var row in this.m_levels)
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
