/*
 * A skill config whose type is set to passive when it is constructed.
 */
namespace ELLEDEX
{
    /// <summary>
    /// 被动技能
    /// </summary>
    public class ConfAssetPassiveSkill : ConfAssetSkill
    {
        public ConfAssetPassiveSkill()
        {
            m_type = SkillType.Passive;
        }
    }
}
