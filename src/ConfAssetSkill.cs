using I2.Loc;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 技能配置表：主动技能与被动技能的基类
    /// </summary>
    public class ConfAssetSkill : ScriptableObject, ICsvData
    {
        /// <summary>
        /// Nested so that TechManager's bare SkillType still means UIGridSkillSelect.SkillType.
        /// </summary>
        public enum SkillType
        {
            /// <summary>
            /// 主动技能
            /// </summary>
            Active = 1,
            /// <summary>
            /// 被动技能
            /// </summary>
            Passive = 2,
        }

        /// <summary>
        /// 唯一，可索引
        /// </summary>
        public int m_id;

        /// <summary>
        /// Each subclass constructor sets this type.
        /// </summary>
        public SkillType m_type;

        [TermDropdown]
        public string m_termName;

        public string Name => LocalizationManager.GetTranslation(m_termName);

        [TermDropdown]
        public string m_termDesc;

        public string Desc => LocalizationManager.GetTranslation(m_termDesc);

        public Sprite m_icon;

        /// <summary>
        /// Lord level range in which the skill can be offered, 1 to 100 by default.
        /// </summary>
        public int m_minLevel = 1;//领主最小等级
        public int m_maxLevel = 100;//领主最大等级

        /// <summary>
        /// 领主ID，-1 表示所有领主
        /// </summary>
        public int m_roleId = -1;

        public static string CsvHead()
        {
            return "文件名,ID,技能类型,名称,描述,图标,领主最小等级,领主最大等级,领主ID";
        }

        public virtual string CsvData()
        {
            return string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}",
                this.name,
                m_id,
                m_type,
                CsvTool.EscapeCsv(Name),
                CsvTool.EscapeCsv(Desc),
                m_icon?.name ?? "",
                m_minLevel,
                m_maxLevel,
                m_roleId);
        }

        /// <summary>
        /// 释放技能；默认什么也不做
        /// </summary>
        public virtual void Cast()
        {
        }

        /// <summary>
        /// 在指定位置释放技能；没有重写时忽略位置，按 Cast() 释放
        /// </summary>
        public virtual void Cast(Vector3 position)
        {
            Cast();
        }
    }
}
