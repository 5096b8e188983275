/*
 * Holds the player's bag items, stacked fleet ships and owned mother ships, and turns item configs
 * into inventory entries. AddItem(ConfAssetItem) is the main entry point: it sends mother ships
 * and ships to their own lists, turns coins straight into money, and wraps other configs in Item
 * objects that AddItem(Item) places under the bag-capacity rule. Only unequipped items count
 * toward m_capacity. Ship and mother-ship changes are broadcast through GameEvent, and the
 * Get...SaveData methods flatten the three lists into save records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace ELLEDEX
{
    public class InventoryManager : MonoBehaviour
    {
        /// <summary>
        /// Limit on unequipped items only; AddItem(Item) and IsFull compare BagCount, not
        /// m_items.Count, against it.
        /// </summary>
        public int m_capacity = 32;
        private List<Item> m_items = new List<Item>();
        private List<ConfAssetItemMotherShip> m_matherShip = new List<ConfAssetItemMotherShip>();
        private List<ItemShip> m_ships = new List<ItemShip>();

        public List<Item> Items => m_items;
        public List<ItemShip> Ship => m_ships;
        public List<ConfAssetItemMotherShip> MatherShip => m_matherShip;

        public void Clear()
        {
            // Mother-ship removal events fire while the list still holds them.
            m_matherShip.ForEach(x => GameEvent.OnMotherShipRemove.Invoke(x));
            m_matherShip.Clear();
            // Ships are copied, cleared, then announced, so OnShipRemove handlers already see an
            // empty m_ships and can't disturb the loop.
            var ships = m_ships.ToList();
            m_ships.Clear();
            ships.ForEach(x => GameEvent.OnShipRemove.Invoke(x));
            // Only Equip-type items survive, whether equipped or not.
            m_items.RemoveAll(item => item.Type != ItemType.Equip);
        }

        public void ClearAll()
        {
            // Empties only the item list; ships and mother ships stay.
            m_items.Clear();
        }

        public ItemShip GetShip(int id)
        {
            // First ship whose config id matches, or null.
            return m_ships.Find(x => x.m_config.m_id == id);
        }

        public List<SaveMatherShip> GetMatherShipSaveData()
        {
            List<SaveMatherShip> shipData = new List<SaveMatherShip>();
            for (int i = 0; i < m_matherShip.Count; i++)
            {
                shipData.Add(new SaveMatherShip()
                {
                    id = m_matherShip[i].m_id,
                });
            }
            return shipData;
        }

        public List<SaveShip> GetShipSaveData()
        {
            List<SaveShip> shipData = new List<SaveShip>();
            for (int i = 0; i < m_ships.Count; i++)
            {
                // One record per stack: the config id and how many ships it holds.
                shipData.Add(new SaveShip()
                {
                    id = m_ships[i].m_config.m_id,
                    count = m_ships[i].m_count,
                });
            }
            return shipData;
        }

        public List<SaveItem> GetSaveData()
        {
            List<SaveItem> itemData = new List<SaveItem>();
            foreach (var item in m_items)
            {
                SaveItem saveItem = new SaveItem();
                saveItem.id = item.m_config.m_id;
                saveItem.bagIndex = item.m_bagIndex;
                // The type saved here is read from the config, while the Equip check below uses
                // item.Type.
                saveItem.itemType = item.m_config.Type;
                saveItem.isEquipped = item.IsEquipped;
                // Items reporting the Equip type must be EquipItem instances, or the cast throws
                // InvalidCastException; other items keep equipType and the attribute fields at
                // their defaults.
                if (item.Type == ItemType.Equip)
                {
                    saveItem.equipType = ((EquipItem)item).EquipType;
                    saveItem.attributes = ((EquipItem)item).m_attributes;
                    saveItem.randomAttributes = ((EquipItem)item).RandomAttributes;
                }
                itemData.Add(saveItem);
            }
            return itemData;
        }

        public bool SellItem(Item item)
        {
            // Equipped items can't be sold; the bag and money stay unchanged.
            if (item.IsEquipped)
            {
                return false;
            }

            m_items.Remove(item);
            // The config's price is credited through MoneyManager.AddMoney, which raises
            // OnMoneyChanged.
            PersistentSingleton<GameManager>.Instance.MoneyManager.AddMoney(item.m_config.m_price);
            return true;
        }

        public bool IsFull()
        {
            // Example: with m_capacity 32, 31 unequipped items plus any number of equipped ones
            // gives false; one more unequipped item makes it true.
            return BagCount() >= m_capacity;
        }

        private int BagCount()
        {
            int count = 0;
            // Counts unequipped items only, so equipped gear never takes a bag slot.
            for (int i = 0; i < m_items.Count(); i++)
            {
                if (m_items[i].IsEquipped == false)
                {
                    count += 1;
                }
            }
            return count;
        }

        public void AddInitSelectShip()
        {
            // Clears without firing OnShipRemove, then rebuilds from GameManager's m_initShip;
            // each entry goes through AddShip with count 1 and fires OnShipAdd, and a repeated
            // config adds to the same stack.
            m_ships.Clear();
            foreach (var ship in PersistentSingleton<GameManager>.Instance.m_initShip)
            {
                AddShip(ship);
            }
        }

        public void AddShip(ConfAssetItemShip config, int count = 1)
        {
            // Ships stack by config id: an existing stack gets count added, otherwise a new
            // ItemShip is created and listed first.
            ItemShip ship = m_ships.Find(x => x.m_config.m_id == config.m_id);
            if (ship == null)
            {
                ship = new ItemShip(config);
                m_ships.Add(ship);
            }

            ship.m_count += count;
            // Fires with the stack after its count changes, for new and existing stacks alike.
            GameEvent.OnShipAdd.Invoke(ship);
        }

        public void DelShip(ConfAssetItemShip config)
        {
            ItemShip ship = m_ships.Find(x => x.m_config.m_id == config.m_id);
            // An unknown config does nothing and fires no event.
            if (ship != null)
            {
                ship.m_count -= 1;
                // The stack leaves the list once its count reaches zero or below, but OnShipRemove
                // fires on every decrement, with the stack object either way.
                if (ship.m_count <= 0)
                {
                    m_ships.Remove(ship);
                }

                GameEvent.OnShipRemove.Invoke(ship);
            }
        }

        public void AddMatherShip(ConfAssetItemMotherShip ship)
        {
            // Contains uses the config's equality, so the same config is not listed twice and
            // doesn't raise unit capacity twice.
            if (m_matherShip.Contains(ship))
            {
                Debug.Log("MotherShip already exists!");
                return;
            }

            Debug.Log("Add MotherShip:" + ship.Name);
            m_matherShip.Add(ship);
            // Each mother ship docks m_portNumber more units.
            PersistentSingleton<GameManager>.Instance.AddUnitCapacity(ship.m_portNumber);
            GameEvent.OnMotherShipAdd.Invoke(ship);
        }

        public void MoveToLast(Item item)
        {
            if (item == null)
            {
                return;
            }

            // Re-added only if it was present, so an item not in the bag is never inserted here; a
            // present item ends up last.
            if (m_items.Remove(item))
            {
                m_items.Add(item);
            }
        }

        public bool AddItem(Item newItem)
        {
            // Scene weapons, attribute weapons and buildings go in with no capacity check.
            if (newItem is SceneWeaponItem || newItem is AttributeWeaponItem || newItem is ItemBuilding)
            {
                m_items.Add(newItem);
                newItem.OnAdd();
                return true;
            }

            if (newItem is ItemTechMaterial)
            {
                // Tech materials stack by config id: an existing TechMaterial entry gains one
                // count and the new object is not listed; they also skip the capacity check.
                Item old = m_items.Find(x => x.m_config.m_id == newItem.m_config.m_id && x.Type == ItemType.TechMaterial);
                if (old != null)
                {
                    old.m_count += 1;
                }
                else
                {
                    m_items.Add(newItem);
                }
                // OnAdd runs on the new object even when it was merged into an older stack.
                newItem.OnAdd();
                return true;
            }

            // Every other item needs a free slot; with 32 unequipped items and m_capacity 32 it is
            // refused and false is returned.
            if (BagCount() < m_capacity)
            {
                m_items.Add(newItem);
                newItem.OnAdd();
                return true;
            }
            else
            {
                Debug.Log("Inventory is full!");
                return false;
            }
        }

        public Item AddItem(ConfAssetItem config)
        {
            // Stays null for mother ships, ships, coins and configs whose class matches no branch.
            Item item = null;
            switch (config.Type)
            {
                case ItemType.MotherShip:
                    AddMatherShip(config as ConfAssetItemMotherShip);
                    break;
                case ItemType.Ship:
                    AddShip(config as ConfAssetItemShip);
                    break;
                case ItemType.Equip:
                    // Branch order matters: equip weapons take the capacity-checked path in
                    // AddItem(Item), while scene and attribute weapons bypass it.
                    if (config is ConfAssetEquipWeapon)
                    {
                        item = new EquipWeaponItem(config);
                        AddItem(item);
                    }
                    else if (config is ConfAssetSceneWeapon)
                    {
                        item = new SceneWeaponItem(config);
                        AddItem(item);
                    }
                    else if (config is ConfAssetAttributeWeapon)
                    {
                        item = new AttributeWeaponItem(config);
                        AddItem(item);
                    }
                    else
                    {
                        item = new EquipItem(config);
                        AddItem(item);
                    }
                    break;
                case ItemType.Building:
                    if (config is ConfAssetBuildingData)
                    {
                        item = new ItemBuilding(config as ConfAssetBuildingData);
                        AddItem(item);
                    }
                    break;
                case ItemType.ItemCoin:
                    if (config is ConfAssetItemCoin)
                    {
                        var coin = config as ConfAssetItemCoin;
                        // Coins never enter the bag; their GetMoney value is credited at once.
                        PersistentSingleton<GameManager>.Instance.MoneyManager.AddMoney(coin.GetMoney());
                    }
                    break;
                case ItemType.TechMaterial:
                    if (config is ConfAssetItemTechMaterial)
                    {
                        item = new ItemTechMaterial(config as ConfAssetItemTechMaterial);
                        AddItem(item);
                    }
                    break;
            }
            // The inner AddItem result is not checked, so a created item is returned even when a
            // full bag refused it; for a tech material merged into a stack it is the new object,
            // not the stack.
            return item;
        }

        public void RemoveItem(Item item)
        {
            // An absent item only logs.
            if (m_items.Contains(item))
            {
                m_items.Remove(item);
            }
            else
            {
                Debug.Log("Item not found in inventory!");
            }
        }

        /// <summary>
        /// Each list entry takes one unit. Every entry is looked up before anything is changed, so
        /// one missing or short material leaves all counts untouched. An empty list succeeds.
        /// </summary>
        public bool RemoveTechMaterial(List<ConfAssetItemTechMaterial> configs)
        {
            if (configs.Count == 0)
            {
                return true;
            }

            List<Item> removeList = new List<Item>();
            for (int i = 0; i < configs.Count; i++)
            {
                // A repeated config finds the same item each time, so that item is decremented
                // once per repeat, and it must hold a unit for each.
                Item item = FindItemByID(configs[i].m_id, ItemType.TechMaterial);
                // Example: configs [A, A] with A's stack at count 1: the first A finds 0 earlier
                // picks and passes, the second finds 1, which is not below 1, so false returns
                // before any count changed.
                if (item == null || removeList.FindAll(x => x == item).Count >= item.m_count)
                {
                    return false;
                }
                removeList.Add(item);
            }

            // Reached only after every entry passed, so each decrement is backed by a checked
            // unit; a stack reaching zero is dropped through RemoveItem.
            for (int i = 0; i < removeList.Count; i++)
            {
                Item item = removeList[i];
                item.m_count -= 1;
                if (item.m_count <= 0)
                {
                    RemoveItem(item);
                }
            }
            return true;
        }

        public void DisplayInventory()
        {
            Debug.Log("Inventory contains:");
            // Logs each item's GetName in list order.
            foreach (Item item in m_items)
            {
                Debug.Log("Item: " + item.GetName());
            }
        }

        public Item FindItemByID(int id, ItemType type)
        {
            foreach (Item item in m_items)
            {
                // Matches config id and config type together, and the first match in list order
                // wins; for tech materials, which AddItem keeps as one entry per id, that is the
                // stack.
                if (item.m_config.m_id == id && item.m_config.Type == type)
                {
                    return item;
                }
            }
            return null;
        }

        public bool HasItem(ConfAssetItem config)
        {
            foreach (Item item in m_items)
            {
                // Same id-and-type match as FindItemByID, checked against the given config's own
                // type.
                if (item.m_config.m_id == config.m_id && item.m_config.Type == config.Type)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
