/*
 * Shows its equipment's name and adds that equipment to the inventory when the player touches it.
 * A full inventory leaves the item in place for a later touch.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
namespace ELLEDEX
{
    public class PickupEquipItem : MonoBehaviour
    {
        public UnityEvent OnAdd;

        public bool m_isEquip = true;

        public ConfAssetEquip m_equip;

        [SerializeField]
        private TextMeshProUGUI m_textName;

        private void Awake()
        {
            // 添加商品名称名字
            m_textName.text = m_equip.Name;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.CompareTag("Player")) return;

            if (PersistentSingleton<GameManager>.Instance.InventoryManager.IsFull())
            {
                Debug.Log("PickupEquipItem 背包已满");
                return;
            }
            PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(m_equip);

            // Only equip-mode items hide and raise OnAdd; others stay visible until the delayed
            // Destroy below removes them 0.5 s later.
            if (m_isEquip)
            {
                gameObject.SetActive(false);
                OnAdd?.Invoke();
            }

            Destroy(gameObject, 0.5f);
        }

        
    }
}
