/*
 * Scene weapon that, once the base Fire succeeds, spawns a muzzle effect, a pooled projectile and
 * an optional lighting tail, then plays the launch sound. PrepareProjectile places a projectile at
 * the muzzle on the target layer and links it to this weapon, and subclasses may change its aim
 * afterwards.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class SceneRangeWeapon : SceneWeapon
    {
        [SerializeField] protected GameObject m_muzzleVFX;
        [SerializeField] protected AudioData m_launchSFX;
        [SerializeField] protected Transform m_muzzle;
        [SerializeField] protected GameObject m_projectilePrefab;

        [SerializeField] private LightingTail m_lightingTail;

        public override bool Fire(Character owner)
        {
            var isFired = base.Fire(owner);
            if (!isFired) return false;
            PoolManager.Release(m_muzzleVFX, m_muzzle.position);
            var go = PoolManager.Release(m_projectilePrefab, this);
            // The tail is shown only when one is assigned, and it is given the released
            // projectile.
            if (m_lightingTail != null) m_lightingTail.ShowTail(go);

            PlayLaunchSFX();

            return true;
        }

        protected void PlayLaunchSFX()
        {
            PersistentSingleton<GameManager>.Instance.AudioManager.PlayRandomSFX(m_launchSFX);
        }

        public virtual void PrepareProjectile(GameObject preparedObject)
        {
            preparedObject.transform.position = m_muzzle.position;
            preparedObject.layer = m_targetLayer;
            preparedObject.GetComponent<ProjectileWeapon>().Setup(this);
        }
    }
}
