/*
 * Configures a building as an item: a lord level range, a tech level cap, per-level hit points and
 * cost, upgrade materials, a localized category and the CityBuilderCore BuildingInfo. Hit points
 * and next-level figures are computed from the level that the game's TechManager reports for this
 * asset, so they grow as that level rises. CsvHead and CsvData extend the base item's columns with
 * the same six fields in the same order.
 */
using System.Collections.Generic;
using CityBuilderCore;
using UnityEngine;
using I2.Loc;

namespace ELLEDEX
{
    /// <summary>
    /// 建筑信息配置
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetBuildingData", menuName = "ELLEDEX/Building/ConfAssetBuildingData")]
    public class ConfAssetBuildingData : ConfAssetItem
    {
        public int minLevel = 1;//领主最小等级
        public int maxLevel = 100;//领主最大等级

        public int m_maxLevel = 10;//建筑最大等级
        public long m_hp;
        public long m_amount;
        public List<ConfAssetItemTechMaterial> m_materials;

        [TermDropdown]
        public string m_termCategory;
        /// <summary>
        /// Translated on every read, so the text follows the current I2 language.
        /// </summary>
        public string Category => LocalizationManager.GetTranslation(m_termCategory);

        public BuildingInfo BuildingInfo;

        public static string CsvHead()
        {
            return ConfAssetItem.CsvHead()
                   + ",领主最小等级"
                   + ",领主最大等级"
                   + ",最大科技等级"
                   + ",科技升一级血量"
                   + ",升一级科技消耗科技点数"
                   + ",升一级科技消耗材料";
        }

        public override string CsvData()
        {
            // Column order must match CsvHead. Each format adds its own trailing comma before the
            // material list.
            return base.CsvData()
                   + "," + string.Format("{0},", minLevel)
                   + string.Format("{0},", maxLevel)
                   + string.Format("{0},", m_maxLevel)
                   + string.Format("{0},", m_hp)
                   + string.Format("{0},", m_amount)
                   + CsvTool.ListTechMaterial(m_materials);
        }

        /// <summary>
        /// Scales linearly with the reported tech level: level 3 with m_hp 200 gives 600, and level
        /// 0 gives 0.
        /// </summary>
        public long GetMaxHp()
        {
            // 最大血量跟随建造时的等级
            return PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this) * m_hp;
        }

        public string GetNextLevelTip()
        {
            var level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);
            var format = ScriptLocalization.建筑升级提示;
            // Previews the next level. At level 2 with m_hp 100 and m_amount 50, the format
            // receives 300 and 150, and the formatted text is placed after the inherited
            // description.
            var hp = (level + 1) * m_hp;
            var amount = (level + 1) * m_amount;
            var re = string.Format(format, hp, amount);
            return Desc + re;
        }

        public long GetNextLevelMoney()
        {
            int level = PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this);
            // Uses the same (level + 1) * m_amount figure that GetNextLevelTip shows, so the tip
            // and this value agree.
            return (level + 1) * m_amount;
        }

        public List<ConfAssetItemTechMaterial> GetNextLevelMaterials()
        {
            // Returns the configured list itself rather than a copy, and the same list at every
            // level; a caller that edits it changes the asset.
            return m_materials;
        }

        public int GetMaxLevel()
        {
            // A zero counts as unset and is written back as 10, so the first call can change the
            // asset's field.
            if (m_maxLevel == 0)
            {
                m_maxLevel = 10;
            }

            return m_maxLevel;
        }

        /// <summary>
        /// 是否最大等级
        /// </summary>
        /// <returns></returns>
        public bool IsMaxLevel()
        {
            // Becomes true once the tech level reaches or passes the cap, for example level 10
            // against the default cap of 10.
            return PersistentSingleton<GameManager>.Instance.TechManager.GetLevel(this) >= GetMaxLevel();
        }
    }
}
