using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 掉落物. The player picks it up by touching it. Subclasses apply their effect in PickUp and
    /// then call base.PickUp, which plays the pickup sound and deactivates the item, so the pool
    /// (LootSetting spawns it through PoolManager) can reuse it.
    /// </summary>
    public class LootItem : MonoBehaviour
    {
        [SerializeField] protected AudioData m_pickUpSFX;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.CompareTag("Player")) return;

            PickUp();
        }

        protected virtual void PickUp()
        {
            PersistentSingleton<GameManager>.Instance.AudioManager.PlayRandomSFX(m_pickUpSFX);
            gameObject.SetActive(false);
        }
    }
}
