/*
 * Configures a piece of equipment: look, job, slot type, quality, fixed attributes, and how many
 * random attributes to draw from which group. The description and CSV row both include the fixed
 * attributes. GetRandomAttributes uses the random-group table held by GameManager.
 */
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 装备属性配置表
    /// </summary>
    [CreateAssetMenu(fileName = "ConfigEquip_", menuName = "ELLEDEX/Equip/CreateConfigEquip", order = 1)]
    public class ConfAssetEquip : ConfAssetItem
    {
        public Sprite m_show;//外观
        public Jobs m_job;//职业
        public EquipType m_equipType;//装备类型
        public EquipQuality m_quality;//装备品质
        public int m_randomAttributesCount;//随机属性条数
        public int m_randomAttributesLibId;//随机属性组ID

        public CharacterAttributeManager m_attributes = new CharacterAttributeManager();

        public ConfAssetEquip() : base()
        {
            m_type = ItemType.Equip;
        }

        /// <summary>
        /// A subclass that overrides Desc and calls base.Desc still receives this attribute text;
        /// DescBase skips it and gives only the plain item description.
        /// </summary>
        public override string Desc => base.Desc + "\n" + m_attributes.GetAttributesText();

        public string DescBase => base.Desc;

        public static string CsvHead()
        {
            return ConfAssetItem.CsvHead()
                   + ",外观"
                   + ",职业"
                   + ",装备类型"
                   + ",品质"
                   + ",属性"
                   + ",随机属性条数"
                   + ",随机属性组ID";
        }

        public override string CsvData()
        {
            // A missing sprite writes an empty cell instead of failing.
            var show = m_show ? m_show.name : "";
            // Eight fields follow the base columns. Their order must stay aligned with CsvHead.
            return string.Format("{0},{1},{2},{3},{4},{5},{6},{7}"
                , base.CsvData()
                , show
                , m_job
                , m_equipType
                , m_quality
                , m_attributes.CsvData()
                , m_randomAttributesCount
                , m_randomAttributesLibId);
        }

        public CharacterAttributeManager GetRandomAttributes()
        {
            var group = PersistentSingleton<GameManager>.Instance.m_confAssetRandomAttributeGroups
                .m_groups.Find((x) => { return x.m_id == m_randomAttributesLibId; });
            // The group is found by m_randomAttributesLibId; with no match the method logs a
            // warning and returns an empty manager, so callers always receive a non-null result.
            if (group == null)
            {
                Debug.LogWarning($"随机组{m_randomAttributesLibId}不存在");
                return new CharacterAttributeManager();
            }
            // Every call draws again, so two calls on the same asset can give different
            // attributes.
            return group.GetRandomAttributes(m_randomAttributesCount);
        }
    }
}
