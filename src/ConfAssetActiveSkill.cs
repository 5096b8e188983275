using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 主动技能
    /// </summary>
    public class ConfAssetActiveSkill : ConfAssetSkill
    {
        /// <summary>
        /// 冷却时间
        /// </summary>
        public float m_coolDown;

        /// <summary>
        /// 消耗法力
        /// </summary>
        public long m_mp;

        /// <summary>
        /// 是否是建筑技能
        /// </summary>
        public bool m_isBuildingSkill;

        public enum ActiveSkillType
        {
            None = 0,
            /// <summary>
            /// 在自身下方生成
            /// </summary>
            SpawnAtSelf = 1,
            /// <summary>
            /// 治疗全部建筑物
            /// </summary>
            HealAllBuildings = 2,
        }

        /// <summary>
        /// Protected and not serialized by Unity; each subclass sets it in its constructor so the
        /// exported type always matches the class.
        /// </summary>
        protected ActiveSkillType m_activeSkillType;

        public static string CsvHead()
        {
            // Four columns are added here, matching the four values CsvData appends, in the same
            // order.
            return ConfAssetSkill.CsvHead() + ",冷却时间,消耗法力,是否是建筑技能,主动技能类型";
        }
        public override string CsvData()
        {
            return base.CsvData() + "," +
                $"{m_coolDown}," +
                $"{m_mp}," +
                $"{m_isBuildingSkill}," +
                $"{m_activeSkillType}";
        }

        public ConfAssetActiveSkill()
        {
            m_type = SkillType.Active;
        }

        /// <summary>
        /// Virtual so subclasses with per-level data can replace the flat value; callers should use
        /// these getters rather than the fields.
        /// </summary>
        public virtual float GetCoolDown()
        {
            return m_coolDown;
        }

        public virtual long GetCostMp()
        {
            return m_mp;
        }
    }
}
