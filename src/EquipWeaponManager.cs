using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// The weapons a character holds, one per arm slot, as children of this transform.
    /// </summary>
    public class EquipWeaponManager : MonoBehaviour
    {
        // Projectile layer: PlayerBullet 10, EnemyBullet 11
        [SerializeField]
        protected int m_targetLayer;

        private Dictionary<EquipPos, EquipWeaponHolder> m_weapons = new Dictionary<EquipPos, EquipWeaponHolder>();

        /// <summary>
        /// A weapon already in the slot is replaced.
        /// </summary>
        public bool AddWeapon(ConfAssetEquipWeapon config, EquipPos pos)
        {
            RemoveWeapon(pos);
            EquipWeaponHolder holder = Instantiate(config.m_prefab, transform);
            holder.Weapon.SetTargetLayer(m_targetLayer);
            holder.SetOwner(GetComponentInParent<Character>());
            holder.gameObject.SetActive(true);
            m_weapons[pos] = holder;
            return true;
        }

        public bool RemoveWeapon(EquipPos pos)
        {
            if (!m_weapons.TryGetValue(pos, out EquipWeaponHolder holder))
            {
                return false;
            }
            m_weapons.Remove(pos);
            Destroy(holder.gameObject);
            return true;
        }

        /// <summary>
        /// Each weapon decides by its own trigger, cooldown and ammo whether it shoots.
        /// </summary>
        public void Fire()
        {
            foreach (EquipWeaponHolder holder in m_weapons.Values)
            {
                holder.Weapon.Fire();
            }
        }

        public void SetRotation(float angle)
        {
            foreach (EquipWeaponHolder holder in m_weapons.Values)
            {
                holder.Weapon.SetRotation(angle);
            }
        }

        public void HideWeapon()
        {
            foreach (EquipWeaponHolder holder in m_weapons.Values)
            {
                holder.gameObject.SetActive(false);
            }
        }

        public void ShowWeapon()
        {
            foreach (EquipWeaponHolder holder in m_weapons.Values)
            {
                holder.gameObject.SetActive(true);
            }
        }
    }
}
