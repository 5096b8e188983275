/*
 * Adds its equipment-weapon config to the inventory when the player touches it. If the inventory
 * is full it stays put; otherwise it hides at once and is destroyed 0.5 s later.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class PickupEquipWeaponItem : MonoBehaviour
    {
        public ConfAssetEquipWeapon m_conf;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.CompareTag("Player")) return;

            if (PersistentSingleton<GameManager>.Instance.InventoryManager.IsFull())
            {
                Debug.Log("PickupEquipWeaponItem 背包已满");
                return;
            }

            PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(m_conf);

            gameObject.SetActive(false);
            Destroy(gameObject, 0.5f);
        }
    }
}
