using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// A weapon held in an arm slot. Its combat stats come from the m_conf row of m_level.
    /// </summary>
    public class EquipWeapon : BaseWeapon
    {
        [SerializeField] protected ConfAssetEquipWeapon m_conf;
        protected int m_level = 1;

        // 连续射击（按住）
        [SerializeField] protected bool m_isAutomatic;
        protected int m_targetLayer;
        protected float m_currentAngle;
        protected bool m_isCooldown;
        protected long m_magazineCapacity;

        private CharacterAttributeManager Attributes => m_conf.GetLevelData(m_level).m_attributes;
        protected override float Lifesteal => Attributes.GetAttributeValue(CharacterAttributeName.LifeSteal);
        protected override float AttackPower => Attributes.GetAttributeValue(CharacterAttributeName.AttackPower);
        protected override float CritChance => Attributes.GetAttributeValue(CharacterAttributeName.CritChance);
        protected override float CritMultiplier => Attributes.GetAttributeValue(CharacterAttributeName.CritMultiplier);
        protected override float ArmorPenetration => Attributes.GetAttributeValue(CharacterAttributeName.ArmorPenetration);

        /// <summary>
        /// The base gate: true when the trigger is pulled. Subclasses add cooldown and ammo.
        /// </summary>
        public virtual bool Fire()
        {
            return IsTrigger();
        }

        public virtual bool IsTrigger()
        {
            return true;
        }

        public virtual void PrepareProjectile(GameObject preparedObject)
        {
        }

        public virtual void SetOwner(Character character)
        {
            m_owner = character;
        }

        public void SetTargetLayer(int layer)
        {
            m_targetLayer = layer;
        }

        /// <summary>
        /// A mirrored weapon (negative world X scale) gets the mirrored angle, so it keeps
        /// pointing along the aim: 30 becomes 150.
        /// </summary>
        public void SetRotation(float angle)
        {
            m_currentAngle = angle;
            if (transform.lossyScale.x < 0)
            {
                angle = 180 - angle;
            }
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }

        protected override void TriggerPrefab(Vector3 hitPoint)
        {
            // No damage type means no hit prefab is spawned.
            if (m_conf.m_damageType == DamageType.None)
            {
                return;
            }
            m_owner.TriggerPrefab(hitPoint, m_conf.m_damageType);
        }
    }
}
