/*
 * Gates weapon shots behind a magazine, a per-shot cooldown and a reload delay, reading its timing
 * and combat values from the configuration asset's attributes. Awake fills the magazine, and each
 * successful Fire spends one round and starts the cooldown coroutine. Emptying the magazine also
 * starts the reload coroutine that refills it. SetRotation aims the weapon and mirrors the angle
 * on flipped objects, while SetOwner and SetTargetLayer are set by whoever spawns it.
 */
using UnityEngine;
using System.Collections;
namespace ELLEDEX
{
    public class SceneWeapon : BaseWeapon
    {
        protected int m_targetLayer;
        [SerializeField]
        protected ConfAssetSceneWeapon m_conf;

        [SerializeField]
        private float m_cooldown = 200;
        [SerializeField]
        private bool m_followRotation = true;
        protected float m_currentAngle;
        [SerializeField]
        private Transform m_rotateNode;
        protected bool m_isCooldown;
        protected long m_magazineCapacity;

        public Sprite Icon { get { return m_conf.m_icon; } }
        public int SceneWeaponID { get { return m_conf.m_id; } }
        public ConfAssetSceneWeapon NextLevelConf { get { return m_conf.m_nextLevelConf; } }
        public ConfAssetSceneWeapon Conf { get { return m_conf; } }
        protected override float Lifesteal => m_conf.m_attributes.GetAttributeValue(CharacterAttributeName.LifeSteal);
        protected override float AttackPower => m_conf.m_attributes.GetAttributeValue(CharacterAttributeName.AttackPower);
        protected override float CritChance => m_conf.m_attributes.GetAttributeValue(CharacterAttributeName.CritChance);
        protected override float CritMultiplier => m_conf.m_attributes.GetAttributeValue(CharacterAttributeName.CritMultiplier);
        protected override float ArmorPenetration => m_conf.m_attributes.GetAttributeValue(CharacterAttributeName.ArmorPenetration);
        public bool FollowRotation => m_followRotation;

        private void Awake()
        {
            Reload();
        }
        /// <summary>
        /// Returns whether a round was spent; this method only updates the magazine and the timers.
        /// </summary>
        public virtual bool Fire(Character owner)
        {
            if (m_isCooldown)
            {
                return false;
            }
            // While a reload is pending the magazine stays at zero, so each shot is refused until
            // ReloadCoroutine refills it.
            if (m_magazineCapacity <= 0)
            {
                return false;
            }
            m_magazineCapacity--;
            if (m_magazineCapacity <= 0)
            {
                StartCoroutine(ReloadCoroutine());
            }
            StartCoroutine(CooldownCoroutine());
            return true;
        }
        private IEnumerator CooldownCoroutine()
        {
            // FireCoolDown is in milliseconds: 250 becomes a 0.25 second wait, and negative values
            // are clamped to no wait.
            float cooldown = m_conf.m_attributes.GetAttributeValue(CharacterAttributeName.FireCoolDown);
            cooldown = Mathf.Max(0, cooldown);
            cooldown /= 1000;
            m_isCooldown = true;
            yield return new WaitForSeconds(cooldown);
            m_isCooldown = false;
        }
        public virtual void SetRotation(float angle)
        {
            if (!m_followRotation)
            {
                return;
            }
            m_currentAngle = angle;
            Transform transformToRotate = transform;
            if (m_rotateNode != null)
            {
                transformToRotate = m_rotateNode;
            }
            // On a mirrored object, with a negative world x scale, the angle is reflected, so 30
            // degrees becomes 150; m_currentAngle keeps the unreflected value.
            if (transformToRotate.lossyScale.x < 0)
            {
                angle = 180 - angle;
            }
            transformToRotate.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }
        public void SetOwner(Character character)
        {
            m_owner = character;
        }
        public void SetTargetLayer(int layer)
        {
            m_targetLayer = layer;
        }
        protected override void TriggerPrefab(Vector3 hitPoint)
        {
            // Weapons with no damage type skip the hit effect; otherwise it is passed to the
            // owner, so SetOwner must have run first.
            if (Conf.m_damageType == DamageType.None)
            {
                return;
            }
            m_owner.TriggerPrefab(hitPoint, Conf.m_damageType);
        }
        private void Reload()
        {
            m_magazineCapacity = m_conf.m_attributes.GetAttributeValue(CharacterAttributeName.MagazineCapacity);
        }
        private IEnumerator ReloadCoroutine()
        {
            // Unlike the cooldown, ReloadInterval goes to WaitForSeconds unconverted, so it is
            // taken as seconds.
            float interval = m_conf.m_attributes.GetAttributeValue(CharacterAttributeName.ReloadInterval);
            yield return new WaitForSeconds(interval);
            Reload();
        }
    }
}
