/*
 * Active skill whose cast heals every building through UnitFactoryManager; its constructor sets
 * the HealAllBuildings skill type.
 */
using UnityEngine;

namespace ELLEDEX.Skill
{
    /// <summary>
    /// 治疗所有建筑
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetHealAllBuildings", menuName = "MM/Skill/Active/ConfAssetHealAllBuildings", order = 1)]
    public class ConfAssetHealAllBuildings : ConfAssetActiveSkill
    {
        public override string CsvData()
        {
            // Adds three empty fields, but no CsvHead is declared here, so the inherited header
            // has no columns for them.
            return base.CsvData() + ",,,";
        }

        public ConfAssetHealAllBuildings()
        {
            m_activeSkillType = ActiveSkillType.HealAllBuildings;
        }

        public override void Cast()
        {
            SingletonMonoBehaviour<UnitFactoryManager>.Instance.HealAll();
        }
    }
}
