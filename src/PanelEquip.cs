using TMPro;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Equipment panel: clicking a slot shows the item's details, and a double click takes the
    /// selected item off.
    /// </summary>
    public class PanelEquip : PanelBase
    {
        [SerializeField] private TextMeshProUGUI m_textDesc;

        private Item m_selectedItem;

        private void OnEnable()
        {
            GameEvent.OnItemSelected += OnItemSelected;
        }

        private void OnDisable()
        {
            GameEvent.OnItemSelected -= OnItemSelected;
        }

        private void OnItemSelected(Item item)
        {
            m_selectedItem = item;
            m_textDesc.text = item.Desc;
        }

        /// <summary>
        /// The double click follows a click, so the item is the selected one. An equipped item's
        /// bag index is its slot. The slots are refreshed, since no event empties a slot.
        /// </summary>
        public void RemoveEquip()
        {
            var equip = (EquipItem)m_selectedItem;
            if (PlayerController.Instance.Player.UnequipItem((EquipPos)equip.m_bagIndex))
            {
                GameEvent.OnEquipRemove.Invoke(equip);
            }

            m_selectedItem = null;
            m_textDesc.text = "";
            foreach (var grid in GetComponentsInChildren<UIGridEquipItem>())
            {
                grid.Refresh();
            }
        }
    }
}
