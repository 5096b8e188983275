/*
 * Defines an item asset for attribute weapons. It holds a level range, a damage type, trigger
 * prefab data for bullet, shield, hit and dash events, threshold triggers for health and mana, the
 * holder prefab, a link to another weapon asset, and an attribute set. The description appends
 * that attribute set to the localized item text.
 */
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 属性武器
    /// 
    /// 
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetAttributeWeapon_", menuName = "ELLEDEX/Weapon/ConfAssetAttributeWeapon", order = 1)]
    public class ConfAssetAttributeWeapon : ConfAssetItem
    {
        public int minLevel = 1;//领主最小等级
        public int maxLevel = 100;//领主最大等级
        public DamageType m_damageType;

        /// <summary>
        /// 子弹事件
        /// </summary>
        public TriggerPrefabData m_weaponBulletTrigger;
        /// <summary>
        /// 护盾事件
        /// </summary>
        public TriggerPrefabData m_shieldTrigger;
        /// <summary>
        /// 受击事件
        /// </summary>
        public TriggerPrefabData m_hitTrigger;
        /// <summary>
        /// 冲刺事件
        /// </summary>
        public TriggerPrefabData m_dashTrigger;
        /// <summary>
        /// 血量阈值
        /// </summary>
        public TriggerThresholdPrefab m_healthTrigger;
        /// <summary>
        /// 魔法阈值
        /// </summary>
        public TriggerThresholdPrefab m_manaTrigger;
        public AttributeWeaponHolder m_prefab;
        public ConfAssetAttributeWeapon m_nextLevelConf;

        /// <summary>
        /// m_attributes is created together with the object, so this getter does not meet a null
        /// manager on a newly created asset.
        /// </summary>
        public override string Desc => base.Desc + "\n" + m_attributes.GetAttributesText();

        public CharacterAttributeManager m_attributes = new CharacterAttributeManager();
        public string m_stateNameDash = "";
    }
}
