using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 增加属性的被动技能
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetAddAttribute", menuName = "MM/Skill/Passive/ConfAssetAddAttribute", order = 1)]
    public class ConfAssetAddAttribute : ConfAssetPassiveSkill
    {
        /// <summary>
        /// 每级增加的属性
        /// </summary>
        public CharacterAttributeManager m_attributes = new CharacterAttributeManager();
    }
}
