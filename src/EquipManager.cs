/*
 * Tracks one equipped item per slot and sums their fixed and random attribute values. EquipItem
 * clears slots as needed, places the item and calls its OnEquip with the slot number. UnequipItem
 * moves the item to the end of the inventory and calls OnUnequip before removing it.
 */
using System.Collections.Generic;

namespace ELLEDEX
{
    public class EquipManager
    {
        public Dictionary<EquipPos, EquipItem> m_equipItems = new Dictionary<EquipPos, EquipItem>();

        public EquipItem GetEquipItem(EquipPos pos)
        {
            if (m_equipItems.TryGetValue(pos, out EquipItem ret))
            {
                return ret;
            }
            return null;
        }

        public long GetAttribute(CharacterAttributeName name)
        {
            // Both attribute sets are summed over all slots; for example, 5 base and 2 random
            // attack plus a ring's 3 gives 10, and no items gives 0.
            long ret = 0;
            foreach (EquipItem equipItem in m_equipItems.Values)
            {
                ret += equipItem.m_attributes.GetAttributeValue(name);
                ret += equipItem.m_randomAttributes.GetAttributeValue(name);
            }
            return ret;
        }

        public bool EquipItem(Character character, EquipItem item, EquipPos pos, bool force = false)
        {
            // 如果是武器
            if (pos == EquipPos.LeftArm && item is EquipWeaponItem weaponItem)
            {
                // A weapon for the left arm always replaces what is there, whatever force says; a
                // two-handed weapon also clears the right arm.
                var weapon = weaponItem.EquipWeaponConfig;
                if (weapon.m_handType == HandType.Two)
                {
                    // 双手武器，清空之前的武器
                    UnequipItem(character, EquipPos.LeftArm);
                    UnequipItem(character, EquipPos.RightArm);
                }
                else
                {
                    // 单手武器
                    UnequipItem(character, pos);
                }
            }
            else
            {
                // 如果当前位置已经有装备了
                if (m_equipItems.ContainsKey(pos))
                {
                    // Other slots refuse to replace an occupied slot unless force is set.
                    if (!force)
                    {
                        return false;
                    }

                    UnequipItem(character, pos);
                }
            }
            
            m_equipItems[pos] = item;
            item.OnEquip((int)pos, character);

            return true;
        }

        public bool UnequipItem(Character character, EquipPos pos)
        {
            if (m_equipItems.TryGetValue(pos, out EquipItem item))
            {
                GameManager.Instance.InventoryManager.MoveToLast(item);
                item.OnUnequip(character);
            }
            return m_equipItems.Remove(pos);
        }
    }
}
