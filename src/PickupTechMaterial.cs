/*
 * Adds a tech material to the inventory when the player touches it, then hides and is destroyed
 * 0.5 s later.
 */
using UnityEngine;
namespace ELLEDEX
{
    public class PickupTechMaterial : MonoBehaviour
    {
        public ConfAssetItemTechMaterial m_conf;

        /// <summary>
        /// Set only after a successful add, so a full inventory allows a retry while extra triggers
        /// never add the material twice.
        /// </summary>
        bool _isPickup = false;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_isPickup) return;
            if (!other.CompareTag("Player")) return;

            if (PersistentSingleton<GameManager>.Instance.InventoryManager.IsFull())
            {
                Debug.Log("PickupTechMaterial 背包已满");
                return;
            }
            _isPickup = true;
            PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(m_conf);

            gameObject.SetActive(false);
            Destroy(gameObject, 0.5f);
        }
    }
}
