/*
 * Serves as the base item asset that other configuration types derive from. It carries an ID, a
 * type, localized name and description, an icon, prices and the role IDs allowed to equip it.
 * CsvHead and CsvData define the shared leading CSV columns that subclasses extend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using I2.Loc;

namespace ELLEDEX
{
    /// <summary>
    /// 物品配置表
    /// </summary>
    public class ConfAssetItem : ScriptableObject, ICsvData
    {
        /// <summary>
        /// 唯一，可索引
        /// </summary>
        [Tooltip("用来作为保存数据的凭据")]
        public int m_id;

        public ItemType m_type;

        [TermDropdown]
        public string m_termName;

        public string Name => LocalizationManager.GetTranslation(m_termName);

        [TermDropdown]
        public string m_termDesc;

        /// <summary>
        /// Virtual so that subclasses can append attribute text. CsvData translates m_termDesc
        /// directly, so the description column holds only the plain translation.
        /// </summary>
        public virtual string Desc => LocalizationManager.GetTranslation(m_termDesc);

        public Sprite m_icon;
        public List<Money> m_price;

        public List<int> m_roleIdList = new List<int>();//可以装备的领主Id

        public ItemType Type => m_type;

        public static string CsvHead()
        {
            // Eight columns; subclasses such as ConfAssetEquip and ConfAssetBuildingData add their
            // own columns after this prefix.
            return "文件名,ID,物品类型,名称,描述,图标,价格,领主角色ID";
        }

        /// <summary>
        /// Name and description are CSV-escaped because they can contain commas. Columns match
        /// CsvHead.
        /// </summary>
        public virtual string CsvData()
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6},{7}",
                this.name,
                m_id,
                m_type,
                CsvTool.EscapeCsv(Name),
                CsvTool.EscapeCsv(LocalizationManager.GetTranslation(m_termDesc)),
                m_icon?.name ?? "",
                CsvTool.ListMoney(m_price),
                CsvTool.ListInt(m_roleIdList));
        }
    }
}
