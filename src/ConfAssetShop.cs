/*
 * Configures a shop: a price flag and price, a refresh flag, fixed lists of items per category,
 * and pools that each offer one item the player does not already own. RefreshData assembles the
 * current stock as a dictionary keyed by slot number from 0. It puts the fixed lists first and the
 * random pool picks after them. Pool picks depend on InventoryManager, so the stock changes as the
 * player acquires items.
 */
using System.Collections.Generic;
using UnityEngine;
using CityBuilderCore;
using System;

namespace ELLEDEX
{
	[CreateAssetMenu(fileName = "ConfAssetShop", menuName = "ELLEDEX/Shop/ConfAssetShop", order = 1)]
	public class ConfAssetShop : ScriptableObject
	{
		/// <summary>
		/// 是否需要货币
		/// </summary>
		public bool m_isNeedMoney;

		public Money m_price;

		public bool m_canRefresh;

		//常规物品
		public List<ConfAssetConsumable> m_consumables;
		//母舰
		public List<ConfAssetItemMotherShip> m_motherShip;
		//舰艇
		public List<ConfAssetItemShip> m_ship;
		//装备
		public List<ConfAssetEquipWeapon> m_equipWeapons;
		//场景武器
		public List<ConfAssetSceneWeapon> m_sceneWeapons;
		//货币
		public List<ConfAssetItemCoin> m_coins;
		//科技材料
		public List<ConfAssetItemTechMaterial> m_techMaterials;

		[Serializable]
		public class EquipPool
		{
			public List<ConfAssetEquip> m_items;

			/// <summary>
			/// Keeps only the entries whose m_id InventoryManager cannot find as an Equip, then
			/// picks one of them uniformly. With three entries and one owned, the pick is between
			/// the other two. Returns null when the pool is empty or everything in it is owned.
			/// </summary>
			public ConfAssetEquip Get()
			{
				if (m_items == null || m_items.Count == 0)
				{
					return null;
				}

				var notInItems = new List<ConfAssetEquip>();
				foreach (var item in m_items)
				{
					var finditem = PersistentSingleton<GameManager>.Instance.InventoryManager
						.FindItemByID(item.m_id, ItemType.Equip);
					if (finditem != null)
					{
						continue;
					}

					notInItems.Add(item);
				}

				if (notInItems.Count == 0)
				{
					return null;
				}

				// The int overload excludes the upper bound, so the index stays within 0 to Count
				// - 1.
				var randomIndex = UnityEngine.Random.Range(0, notInItems.Count);
				return notInItems[randomIndex];
			}
		}

		[Serializable]
		public class AttributeWeaponPool
		{
			public List<ConfAssetAttributeWeapon> m_items;

			/// <summary>
			/// Same filtering and pick as EquipPool.Get; ownership is also checked under
			/// ItemType.Equip.
			/// </summary>
			public ConfAssetAttributeWeapon Get()
			{
				if (m_items == null || m_items.Count == 0)
				{
					return null;
				}

				var notInItems = new List<ConfAssetAttributeWeapon>();
				foreach (var item in m_items)
				{
					var finditem = PersistentSingleton<GameManager>.Instance.InventoryManager
						.FindItemByID(item.m_id, ItemType.Equip);
					if (finditem != null)
					{
						continue;
					}

					notInItems.Add(item);
				}

				if (notInItems.Count == 0)
				{
					return null;
				}

				var randomIndex = UnityEngine.Random.Range(0, notInItems.Count);
				return notInItems[randomIndex];
			}
		}

		[Serializable]
		public class EquipWeaponPool
		{
			public List<ConfAssetEquipWeapon> m_items;

			/// <summary>
			/// Same filtering and pick as the other pools, applied to equip weapons.
			/// </summary>
			public ConfAssetEquipWeapon Get()
			{
				if (m_items == null || m_items.Count == 0)
				{
					return null;
				}

				var notInItems = new List<ConfAssetEquipWeapon>();
				foreach (var item in m_items)
				{
					var finditem = PersistentSingleton<GameManager>.Instance.InventoryManager
						.FindItemByID(item.m_id, ItemType.Equip);
					if (finditem != null)
					{
						continue;
					}

					notInItems.Add(item);
				}

				if (notInItems.Count == 0)
				{
					return null;
				}

				var randomIndex = UnityEngine.Random.Range(0, notInItems.Count);
				return notInItems[randomIndex];
			}
		}

		[Serializable]
		public class SceneWeaponPool
		{
			public List<ConfAssetSceneWeapon> m_items;

			/// <summary>
			/// Same as the other pools; scene weapons are also looked up under ItemType.Equip.
			/// </summary>
			public ConfAssetSceneWeapon Get()
			{
				if (m_items == null || m_items.Count == 0)
				{
					return null;
				}

				var notInItems = new List<ConfAssetSceneWeapon>();
				foreach (var item in m_items)
				{
					var finditem = PersistentSingleton<GameManager>.Instance.InventoryManager
						.FindItemByID(item.m_id, ItemType.Equip);
					if (finditem != null)
					{
						continue;
					}

					notInItems.Add(item);
				}

				if (notInItems.Count == 0)
				{
					return null;
				}

				var randomIndex = UnityEngine.Random.Range(0, notInItems.Count);
				return notInItems[randomIndex];
			}
		}

		/// <summary>
		/// Each pool adds at most one item per refresh.
		/// </summary>
		public List<EquipPool> m_equipPool = new List<EquipPool>();
		public List<AttributeWeaponPool> m_attributeWeaponPool = new List<AttributeWeaponPool>();
		public List<EquipWeaponPool> m_equipWeaponPool = new List<EquipWeaponPool>();
		public List<SceneWeaponPool> m_sceneWeaponPool = new List<SceneWeaponPool>();

		/// <summary>
		/// 商店物品刷新
		/// </summary>
		/// <returns></returns>
		public Dictionary<int, ConfAssetItem> RefreshData()
		{
			var re = new Dictionary<int, ConfAssetItem>();
			// Slot keys are consecutive from 0; index advances only when an item is added, so no
			// key is skipped.
			int index = 0;
			// Fixed lists are added in full, in this order: mother ships, ships, consumables,
			// equip weapons, scene weapons, coins, tech materials.
			for (int i = 0; i < m_motherShip.Count; i++)
			{
				var confItem = m_motherShip[i];
				re[index] = confItem;
				index++;
			}
			for (int i = 0; i < m_ship.Count; i++)
			{
				var confItem = m_ship[i];
				re[index] = confItem;
				index++;
			}

			for (int i = 0; i < m_consumables.Count; i++)
			{
				var confItem = m_consumables[i];
				re[index] = confItem;
				index++;
			}

			for (int i = 0; i < m_equipWeapons.Count; i++)
			{
				var confItem = m_equipWeapons[i];
				re[index] = confItem;
				index++;
			}

			for (int i = 0; i < m_sceneWeapons.Count; i++)
			{
				var confItem = m_sceneWeapons[i];
				re[index] = confItem;
				index++;
			}

			for (int i = 0; i < m_coins.Count; i++)
			{
				var confItem = m_coins[i];
				re[index] = confItem;
				index++;
			}

			for (int i = 0; i < m_techMaterials.Count; i++)
			{
				var confItem = m_techMaterials[i];
				re[index] = confItem;
				index++;
			}

			// Pool picks follow, and a pool that returns null adds nothing. For example, 2 fixed
			// items plus three pools, one of them exhausted, give keys 0 to 3.
			for (int i = 0; i < m_equipPool.Count; i++)
			{
				var pool = m_equipPool[i];
				var confItem = pool.Get();
				if (confItem == null)
				{
					continue;
				}
				re[index] = confItem;
				index++;
			}

			for (int i = 0; i < m_attributeWeaponPool.Count; i++)
			{
				var pool = m_attributeWeaponPool[i];
				var confItem = pool.Get();
				if (confItem == null)
				{
					continue;
				}
				re[index] = confItem;
				index++;
			}

			for (int i = 0; i < m_equipWeaponPool.Count; i++)
			{
				var pool = m_equipWeaponPool[i];
				var confItem = pool.Get();
				if (confItem == null)
				{
					continue;
				}
				re[index] = confItem;
				index++;
			}

			for (int i = 0; i < m_sceneWeaponPool.Count; i++)
			{
				var pool = m_sceneWeaponPool[i];
				var confItem = pool.Get();
				if (confItem == null)
				{
					continue;
				}
				re[index] = confItem;
				index++;
			}
			// A new dictionary is built on every call, and pool picks are random, so later slots
			// can differ between refreshes.
			return re;
		}

		private Dictionary<int, ConfAssetItem> m_datas = new Dictionary<int, ConfAssetItem>();
	}
}
