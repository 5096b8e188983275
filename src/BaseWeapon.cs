using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Base of scene and equipped weapons: the damage of a hit. The weapon's own stats (the
    /// properties below) add to the owner's attributes of the same names. Percent attributes use
    /// Character.PERCENT_FACTOR: 10000 means 100%.
    /// </summary>
    public abstract class BaseWeapon : MonoBehaviour
    {
        protected Character m_owner;

        protected abstract float Lifesteal { get; }
        protected abstract float AttackPower { get; }
        protected abstract float CritChance { get; }
        protected abstract float CritMultiplier { get; }
        protected abstract float ArmorPenetration { get; }

        /// <summary>
        /// Attack, times (1 + crit multiplier) on a crit, minus the target's Defense left after
        /// armor penetration, then cut by the target's Resistance; never below 0. Lifesteal heals
        /// the owner by its share of the result, and the hit prefab fires at hitPoint.
        /// With 100 attack, no crit, 40 defense, 50% penetration and 10% resistance: (100 - 20)
        /// * 0.9 = 72.
        /// </summary>
        public long GetDamage(IDamageable enemy, Vector3 hitPoint)
        {
            long factor = Character.PERCENT_FACTOR;
            long damage = (long)(AttackPower + m_owner.AttackPower);
            // Random.Range(int, int) gives 0..9999, so 10000 always crits and 0 never does.
            if (Random.Range(0, (int)factor) < (long)(CritChance + m_owner.CritChance))
            {
                damage = damage * (factor + (long)(CritMultiplier + m_owner.CritMultiplier)) / factor;
            }

            long penetration = System.Math.Clamp((long)(ArmorPenetration + m_owner.ArmorPenetration), 0, factor);
            damage -= enemy.GetAttributeValue(CharacterAttributeName.Defense) * (factor - penetration) / factor;
            damage = damage * (factor - enemy.GetAttributeValue(CharacterAttributeName.Resistance)) / factor;
            damage = System.Math.Max(0, damage);

            long heal = damage * (long)(Lifesteal + m_owner.Lifesteal) / factor;
            if (heal > 0)
            {
                m_owner.AddHp(heal);
            }

            TriggerPrefab(hitPoint);
            return damage;
        }

        /// <summary>
        /// Hit effect at the hit point; nothing by default.
        /// </summary>
        protected virtual void TriggerPrefab(Vector3 hitPoint)
        {
        }
    }
}
