/*
 * Keeps the player's attribute weapons as copies of their prefabs under this object, sums their
 * attributes, picks the dash animation, and spawns the prefabs their triggers name. AddWeapon
 * turns a held weapon of the same id into its next-level config by removing the old holder first,
 * and RemoveWeapon raises the remove event before destroying the holder. Every spawn, and every
 * shield, passes through IsReady, which keeps one ready-time table keyed by the trigger data. The
 * HP and MP threshold getters bypass that table. Clear empties both the holders and the table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// The player's attribute weapons: their summed attributes, the dash animation and the prefabs
    /// their triggers spawn. Each trigger waits out its own cooldown.
    /// </summary>
    public class AttributeWeaponManager : MonoBehaviour
    {
        // 没有属性武器指定冲刺动画时使用
        [SerializeField] private string m_stateNameDash = "Roll";

        /// <summary>
        /// Kept in the order the weapons were added, so the last entry is the newest;
        /// GetDashStateName relies on that.
        /// </summary>
        private List<AttributeWeaponHolder> m_weaponsHolder = new List<AttributeWeaponHolder>();

        // Time.time at which each trigger may fire again
        private Dictionary<TriggerPrefabData, float> m_readyTime = new Dictionary<TriggerPrefabData, float>();

        public List<AttributeWeaponHolder> GetHolders()
        {
            return m_weaponsHolder;
        }

        public int GetWeaponCount()
        {
            return m_weaponsHolder.Count;
        }

        private AttributeWeaponHolder GetWeapon(int id)
        {
            // Find gives the first holder with that id, or null when none is held.
            return m_weaponsHolder.Find((x) => x.Conf.m_id == id);
        }

        public void AddWeapon(ConfAssetAttributeWeapon conf, Character character)
        {
            AttributeWeaponHolder existWeapon = GetWeapon(conf.m_id);
            // When the held weapon has no next level, conf stays as passed and the old holder is
            // kept, so a second copy with the same id is added.
            if (existWeapon != null && existWeapon.Conf.m_nextLevelConf != null)
            {
                conf = existWeapon.Conf.m_nextLevelConf;
                RemoveWeapon(existWeapon);
            }
            // The prefab's root is an AttributeWeaponHolder, and the copy is parented to this
            // object, so destroying the manager takes the copies with it.
            AttributeWeaponHolder holder = Instantiate(conf.m_prefab, transform);
            holder.SetConf(conf);
            holder.gameObject.SetActive(true);
            m_weaponsHolder.Add(holder);
            GameEvent.OnAttributeWeaponAdd.Invoke(holder);
        }

        public void RemoveWeapon(AttributeWeaponHolder weapon)
        {
            m_weaponsHolder.Remove(weapon);
            GameEvent.OnAttributeWeaponRemove.Invoke(weapon);
            Destroy(weapon.gameObject);
        }

        public void Clear()
        {
            // Goes backwards because RemoveWeapon takes each holder out of the list being walked.
            for (int i = m_weaponsHolder.Count - 1; i >= 0; i--)
            {
                RemoveWeapon(m_weaponsHolder[i]);
            }
            // With the cooldowns cleared, the next weapons' triggers can fire at once.
            m_readyTime.Clear();
        }

        public long GetAttributeWeaponAttributeValue(CharacterAttributeName name)
        {
            long value = 0;
            foreach (AttributeWeaponHolder holder in m_weaponsHolder)
            {
                // Plain sum over all held weapons: two weapons giving 5 and 3 of an attribute
                // yield 8.
                value += holder.Conf.m_attributes.GetAttributeValue(name);
            }
            return value;
        }

        /// <summary>
        /// The latest weapon that names a dash animation decides it.
        /// </summary>
        public string GetDashStateName()
        {
            // Walks from the newest weapon back, so a later weapon's dash animation overrides an
            // earlier one's.
            for (int i = m_weaponsHolder.Count - 1; i >= 0; i--)
            {
                if (!string.IsNullOrEmpty(m_weaponsHolder[i].Conf.m_stateNameDash))
                {
                    return m_weaponsHolder[i].Conf.m_stateNameDash;
                }
            }
            return m_stateNameDash;
        }

        /// <summary>
        /// 子弹命中：只触发伤害类型相同的属性武器
        /// </summary>
        public void TriggerPrefab(Vector3 hitPoint, DamageType damageType)
        {
            foreach (AttributeWeaponHolder holder in m_weaponsHolder)
            {
                if (holder.Conf.m_damageType == damageType)
                {
                    Spawn(holder.Conf.m_weaponBulletTrigger, hitPoint);
                }
            }
        }

        // 受击
        public void TriggerHitPrefab(Vector3 position)
        {
            foreach (AttributeWeaponHolder holder in m_weaponsHolder)
            {
                Spawn(holder.Conf.m_hitTrigger, position);
            }
        }

        // 冲刺
        public void TriggerRollPrefab(Vector3 position)
        {
            foreach (AttributeWeaponHolder holder in m_weaponsHolder)
            {
                Spawn(holder.Conf.m_dashTrigger, position);
            }
        }

        /// <summary>
        /// 护盾：生成的物体挂在 parent 下并加入 shields，随护盾一起销毁
        /// </summary>
        public void TriggerShieldPrefab(Transform parent, List<GameObject> shields)
        {
            foreach (AttributeWeaponHolder holder in m_weaponsHolder)
            {
                TriggerPrefabData data = holder.Conf.m_shieldTrigger;
                if (IsReady(data))
                {
                    // The shield is parented rather than placed at a position, so it moves with
                    // the parent.
                    shields.Add(Instantiate(data.prefab, parent));
                }
            }
        }

        /// <summary>
        /// The first weapon whose HP threshold the value has reached, or null. The caller keeps
        /// the cooldown.
        /// </summary>
        public TriggerThresholdPrefab GetTriggerHPThresholdPrefab(long hp)
        {
            return m_weaponsHolder.Find((x) => IsReached(x.Conf.m_healthTrigger, hp))?.Conf.m_healthTrigger;
        }

        public TriggerThresholdPrefab GetTriggerMPThresholdPrefab(long mp)
        {
            return m_weaponsHolder.Find((x) => IsReached(x.Conf.m_manaTrigger, mp))?.Conf.m_manaTrigger;
        }

        private bool IsReached(TriggerThresholdPrefab data, long value)
        {
            // A trigger with no prefab is never reached. Otherwise, with threshold 30, an hp of 30
            // reaches it and 31 does not.
            return data.prefab != null && value <= data.threshold;
        }

        private void Spawn(TriggerPrefabData data, Vector3 position)
        {
            if (IsReady(data))
            {
                Instantiate(data.prefab, position, Quaternion.identity);
            }
        }

        /// <summary>
        /// True when the trigger has a prefab and is off cooldown; its cooldown then starts.
        /// </summary>
        private bool IsReady(TriggerPrefabData data)
        {
            if (data.prefab == null)
            {
                return false;
            }
            // A trigger that has never fired has no entry yet, so it passes this check.
            if (m_readyTime.TryGetValue(data, out float readyTime) && Time.time < readyTime)
            {
                return false;
            }
            // Firing at Time.time 12 with a cooldown of 3 stores 15, so the trigger refuses until
            // Time.time reaches 15.
            m_readyTime[data] = Time.time + data.cooldown;
            return true;
        }
    }
}
