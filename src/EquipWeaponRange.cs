/*
 * Drives a gun-style weapon with a magazine. Fire passes the base check, the cooldown flag and the
 * ammo count, then spends one round, starts the cooldown coroutine and spawns a muzzle effect, a
 * sound and a pooled projectile. When the last round is spent, ReloadCoroutine waits for the
 * level's reload interval and Reload refills the magazine. m_magazineCapacity is the count these
 * steps share, and every UI update happens only when the owner is a Player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    ///    远程武器
    ///    枪
    /// </summary>
    public class EquipWeaponRange : EquipWeapon
    {
        [SerializeField] protected GameObject m_muzzleVFX;
        [SerializeField] protected AudioData m_launchSFX;
        public GameObject m_projectilePrefab;

        [SerializeField] protected Transform m_muzzle;
        /// <summary>
        /// Half-width in degrees of the random spread added to the aim angle; PrepareProjectile
        /// treats negative values as zero.
        /// </summary>
        [SerializeField] private float m_randomAngle = 20;

        [SerializeField] private LightingTail m_lightingTail;

        private void Awake()
        {
            // Starts the weapon with a full magazine, taken from the configuration of its current
            // level.
            Reload();
        }

        public override bool Fire()
        {
            if (!base.Fire()) return false;

            if (m_isCooldown) return false;

            if (m_magazineCapacity <= 0) return false;

            m_magazineCapacity--;
            // With a capacity of 3, the third shot drops the count to 0 and starts the reload;
            // while the count stays 0, the ammo check above rejects every shot.
            if (m_magazineCapacity <= 0)
                StartCoroutine(ReloadCoroutine());
            else
            {
                var fullCapacity = m_conf.GetLevelData(m_level).GetAttribute(CharacterAttributeName.MagazineCapacity);
                if (m_owner is Player)
                    PersistentSingleton<GameManager>.Instance.UIManager.PanelGamePlay.m_panelMagazine.UpdateStats(m_magazineCapacity, fullCapacity);
            }

            StartCoroutine(CooldownCoroutine());

            PoolManager.Release(m_muzzleVFX, m_muzzle.position);
            PersistentSingleton<GameManager>.Instance.AudioManager.PlayRandomSFX(m_launchSFX);
            var go = PoolManager.Release(m_projectilePrefab, this);

            if (m_lightingTail != null) m_lightingTail.ShowTail(go);

            return true;
        }

        IEnumerator CooldownCoroutine()
        {
            // The attribute is read as milliseconds: it is clamped to at least 0 and divided by
            // 1000, so 250 gives a 0.25 second wait.
            float cooldown = m_conf.GetLevelData(m_level).m_attributes.GetAttributeValue(CharacterAttributeName.FireCoolDown);
            cooldown = Mathf.Max(0, cooldown);
            cooldown /= 1000f;
            m_isCooldown = true;
            // 冷却结束..
            yield return new WaitForSeconds(cooldown);
            m_isCooldown = false;
        }

        // 装弹完成..
        IEnumerator ReloadCoroutine()
        {
            if (m_owner is Player)
                PersistentSingleton<GameManager>.Instance.UIManager.PanelGamePlay.m_panelMagazine.OnReload();

            var reloadInterval = m_conf.GetLevelData(m_level).GetAttribute(CharacterAttributeName.ReloadInterval);

            // Unlike the cooldown, the reload interval goes to WaitForSeconds without conversion.
            yield return new WaitForSeconds(reloadInterval);
            Reload();
        }

        private void Reload()
        {
            m_magazineCapacity = m_conf.GetLevelData(m_level).GetAttribute(CharacterAttributeName.MagazineCapacity);
            if (m_owner is Player)
                PersistentSingleton<GameManager>.Instance.UIManager.PanelGamePlay.m_panelMagazine.UpdateStats(1, 1);
        }

        public override void PrepareProjectile(GameObject preparedObject)
        {
            // 随机角度设置
            var randomAngle = m_randomAngle;
            randomAngle = Mathf.Max(0, randomAngle);
            var randomValue = UnityEngine.Random.Range(-randomAngle, randomAngle);
            // The z rotation is the current aim angle plus a uniform offset, so an aim of 90 with
            // a spread of 20 gives 70 to 110 degrees.
            preparedObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, m_currentAngle + randomValue));

            preparedObject.transform.position = m_muzzle.position;
            // The projectile takes the weapon's target layer before Setup links it back to this
            // weapon.
            preparedObject.layer = m_targetLayer;
            preparedObject.GetComponent<ProjectileWeapon>().Setup(this);
        }

        public override bool IsTrigger()
        {
            if (m_owner is Player) // 玩家通过按键操控 每次检测
            {
                // Automatic weapons fire while the button is held, and others fire only on the
                // frame it goes down; non-player owners always report a trigger.
                if (m_isAutomatic) // 连续射击 按住
                    return PersistentSingleton<GameManager>.Instance.InputControl.m_playerInputActions.Gameplay.Fire.IsPressed();
                else // 按下按键
                    return PersistentSingleton<GameManager>.Instance.InputControl.m_playerInputActions.Gameplay.Fire.WasPressedThisFrame();
            }
            else // 怪物攻击循环检测
                return true;
        }

        public override void SetOwner(Character character)
        {
            base.SetOwner(character);

            // The magazine panel opens with the current count and the full capacity for this
            // level.
            var fullCapacity = m_conf.GetLevelData(m_level).GetAttribute(CharacterAttributeName.MagazineCapacity);
            if (m_owner is Player)
                PersistentSingleton<GameManager>.Instance.UIManager.PanelGamePlay.m_panelMagazine.Open(m_magazineCapacity, fullCapacity);
        }

        private void OnDisable()
        {
            // Only a player-owned weapon closes the magazine panel, and only if the panel exists.
            if (m_owner is Player)
            {
                var panelMagazine = PersistentSingleton<GameManager>.Instance.UIManager.PanelGamePlay.m_panelMagazine;
                if (panelMagazine != null) panelMagazine.Close();
            }
        }
    }
}
