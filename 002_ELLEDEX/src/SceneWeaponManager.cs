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
        private List<SceneWeaponHolder> m_weaponsHoler = new List<SceneWeaponHolder>();

        public List<SceneWeaponHolder> GetHolders()
        {
            return m_weaponsHoler;
        }
        public int GetWeaponCount()
        {
            return m_weaponsHoler.Count;
        }
        private bool IsTrigger()
        {
            return GameManager.Instance.InputControl.m_playerInputActions.Gameplay.Fire.IsPressed();
        }
        /// <summary>
        /// Every held weapon is asked to fire every call while the input is held. Each weapon's
        /// cooldown and magazine decide whether it really shoots, and the result is ignored.
        /// </summary>
        public void Fire(Player owner)
        {
            if (!IsTrigger())
            {
                return;
            }
            foreach (SceneWeaponHolder holder in m_weaponsHoler)
            {
                holder.Weapon.Fire(owner);
            }
        }
        public void RemoveWeapon(int id)
        {
            foreach (SceneWeaponHolder weapon in m_weaponsHoler)
            {
                // Removing from the list inside foreach works only because the method returns
                // right after.
                if (weapon.Weapon.SceneWeaponID == id)
                {
                    m_weaponsHoler.Remove(weapon);
                    // Listeners still get a live object, since Destroy takes effect at the end of
                    // the frame.
                    GameEvent.OnSceneWeaponRemove.Invoke(weapon);
                    Destroy(weapon.gameObject);
                    return;
                }
            }
        }
        public void RemoveWeapon(SceneWeaponHolder weapon)
        {
            m_weaponsHoler.Remove(weapon);
            GameEvent.OnSceneWeaponRemove.Invoke(weapon);
            Destroy(weapon.gameObject);
        }
        public SceneWeaponHolder GetWeapon(int id)
        {
            return m_weaponsHoler.Find((x) => x.Weapon.SceneWeaponID == id);
        }
        /// <summary>
        /// If a weapon with this id exists and has a next level, that level replaces it. Otherwise
        /// the new weapon is added next to any existing one with the same id.
        /// </summary>
        public void AddWeapon(ConfAssetSceneWeapon conf, Character character)
        {
            SceneWeaponHolder existWeapon = GetWeapon(conf.m_id);
            if (existWeapon != null && existWeapon.Weapon.NextLevelConf != null)
            {
                conf = existWeapon.Weapon.NextLevelConf;
                RemoveWeapon(existWeapon);
            }
            SceneWeaponHolder category;
            // Rotation-following weapons become children so they turn and flip with this
            // transform. The rest only track its position through the holder.
            if (conf.m_prefab.Weapon.FollowRotation)
            {
                category = Instantiate(conf.m_prefab, transform);
            }
            else
            {
                category = Instantiate(conf.m_prefab);
                category.SetParent(transform);
            }
            category.SetOwner(character);
            category.Weapon.SetTargetLayer(m_targetLayer);
            // Activated explicitly in case the prefab is stored inactive.
            category.gameObject.SetActive(true);
            m_weaponsHoler.Add(category);
            GameEvent.OnSceneWeaponAdd.Invoke(category);
        }
        public void SetRotation(float angle)
        {
            foreach (SceneWeaponHolder holder in m_weaponsHoler)
            {
                holder.Weapon.SetRotation(angle);
            }
        }
        public void HideWeapon()
        {
            foreach (SceneWeaponHolder holder in m_weaponsHoler)
            {
                holder.gameObject.SetActive(false);
            }
        }
        public void ShowWeapon()
        {
            foreach (SceneWeaponHolder holder in m_weaponsHoler)
            {
                holder.gameObject.SetActive(true);
            }
        }
        public void Clear()
        {
            // Backwards because RemoveWeapon removes the entry from this list.
            for (int i = m_weaponsHoler.Count - 1; i >= 0; i--)
            {
                RemoveWeapon(m_weaponsHoler[i]);
            }
            m_weaponsHoler.Clear();
        }
    }
}
