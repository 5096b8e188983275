using System.Collections.Generic;

namespace ELLEDEX
{
    /// <summary>
    /// 玩家持有的一个被动技能及其等级
    /// </summary>
    public class PassiveSkill
    {
        public ConfAssetAddAttribute m_conf;
        public int m_level;
    }

    /// <summary>
    /// 本局获得的被动技能，按配置ID索引；同一技能再次获得时升一级
    /// </summary>
    public class PassiveSkillManager
    {
        private Dictionary<int, PassiveSkill> _data = new Dictionary<int, PassiveSkill>();

        public Dictionary<int, PassiveSkill> Data => _data;

        /// <summary>
        /// A null config (the GM panel's as cast of a passive that adds no attributes) is ignored.
        /// </summary>
        public void Add(ConfAssetAddAttribute conf)
        {
            if (conf == null)
            {
                return;
            }

            if (!_data.TryGetValue(conf.m_id, out var skill))
            {
                skill = new PassiveSkill { m_conf = conf };
                _data.Add(conf.m_id, skill);
            }

            skill.m_level += 1;
        }

        /// <summary>
        /// Sum over the held skills of the attribute per level times the skill level.
        /// </summary>
        public long GetAttributeValue(CharacterAttributeName name)
        {
            long value = 0;
            foreach (var skill in _data.Values)
            {
                value += skill.m_conf.m_attributes.GetAttributeValue(name) * skill.m_level;
            }
            return value;
        }

        public void Clear()
        {
            _data.Clear();
        }
    }
}
