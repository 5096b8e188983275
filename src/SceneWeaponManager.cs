/*
 * Keeps the list of weapon holders for a character, creates them from configuration assets,
 * destroys them, and raises the add and remove events for each change. Adding a weapon the
 * character already has replaces it with its next level when one exists. Fire forwards to every
 * holder while the fire input is held, and each weapon's own cooldown and magazine decide whether
 * it shoots.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;
namespace ELLEDEX
{
    public class SceneWeaponManager : MonoBehaviour
    {
        public const int MAX_WEAPON_COUNT = 6;
        [SerializeField]
        protected int m_targetLayer;

        private IEnumerable GetLayerList = new ValueDropdownList<int>()
        {
            { "Player Projectile", 9 },
            { "Enemy Projectile", 12 },
        };
        private List<SceneWeaponHolder> m_weaponsHolder = new List<SceneWeaponHolder>();

        public List<SceneWeaponHolder> GetHolders()
        {
            // Returns the live list, not a copy, so changes made by callers change this manager's
            // state.
            return m_weaponsHolder;
        }
        public int GetWeaponCount()
        {
            return m_weaponsHolder.Count;
        }
        private bool IsTrigger()
        {
            return GameManager.Instance.InputControl.m_playerInputActions.Gameplay.Fire.IsPressed();
        }
        public void Fire(Player owner)
        {
            if (!IsTrigger())
            {
                return;
            }
            foreach (SceneWeaponHolder holder in m_weaponsHolder)
            {
                holder.Weapon.Fire(owner);
            }
        }
        public void RemoveWeapon(int id)
        {
            foreach (SceneWeaponHolder weapon in m_weaponsHolder)
            {
                // Returning right after the removal stops the foreach from going on over a list it
                // has just changed, which would throw, so only the first match is removed.
                if (weapon.Weapon.SceneWeaponID == id)
                {
                    m_weaponsHolder.Remove(weapon);
                    GameEvent.OnSceneWeaponRemove.Invoke(weapon);
                    Destroy(weapon.gameObject);
                    return;
                }
            }
        }
        public void RemoveWeapon(SceneWeaponHolder weapon)
        {
            m_weaponsHolder.Remove(weapon);
            GameEvent.OnSceneWeaponRemove.Invoke(weapon);
            Destroy(weapon.gameObject);
        }
        public SceneWeaponHolder GetWeapon(int id)
        {
            return m_weaponsHolder.Find((x) => x.Weapon.SceneWeaponID == id);
        }
        public void AddWeapon(ConfAssetSceneWeapon conf, Character character)
        {
            SceneWeaponHolder existWeapon = GetWeapon(conf.m_id);
            // A weapon already held with no next level is not replaced: another instance of the
            // same configuration is added beside it.
            if (existWeapon != null && existWeapon.Weapon.NextLevelConf != null)
            {
                conf = existWeapon.Weapon.NextLevelConf;
                RemoveWeapon(existWeapon);
            }
            SceneWeaponHolder holder;
            // Rotating weapons are parented here so they turn with this object; the others stay
            // unparented and only track its position through SetParent.
            if (conf.m_prefab.Weapon.FollowRotation)
            {
                holder = Instantiate(conf.m_prefab, transform);
            }
            else
            {
                holder = Instantiate(conf.m_prefab);
                holder.SetParent(transform);
            }
            holder.SetOwner(character);
            holder.Weapon.SetTargetLayer(m_targetLayer);
            holder.gameObject.SetActive(true);
            m_weaponsHolder.Add(holder);
            // The event fires after the holder is in the list, so listeners already see it through
            // GetHolders.
            GameEvent.OnSceneWeaponAdd.Invoke(holder);
        }
        public void SetRotation(float angle)
        {
            foreach (SceneWeaponHolder holder in m_weaponsHolder)
            {
                holder.Weapon.SetRotation(angle);
            }
        }
        public void HideWeapon()
        {
            foreach (SceneWeaponHolder holder in m_weaponsHolder)
            {
                holder.gameObject.SetActive(false);
            }
        }
        public void ShowWeapon()
        {
            foreach (SceneWeaponHolder holder in m_weaponsHolder)
            {
                holder.gameObject.SetActive(true);
            }
        }
        public void Clear()
        {
            // Walking backwards keeps the indexes valid while RemoveWeapon takes entries out of
            // the list.
            for (int i = m_weaponsHolder.Count - 1; i >= 0; i--)
            {
                RemoveWeapon(m_weaponsHolder[i]);
            }
            m_weaponsHolder.Clear();
        }
    }
}
