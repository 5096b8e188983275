using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Shop panel: each open lays the stock from ConfAssetShop.RefreshData out on the cells by
    /// index, each with its item's first price. A cell past the stock stays empty. A selected cell's
    /// item is paid with its price, when the shop needs money, and goes to the bag.
    /// </summary>
    public class PanelShop : PanelBase
    {
        [SerializeField] private ConfAssetShop m_conf;
        [SerializeField] private UIGridShopItem[] m_grids;
        private Dictionary<int, ConfAssetItem> m_data = new Dictionary<int, ConfAssetItem>();

        private void OnEnable()
        {
            GameEvent.OnItemShopSelected += OnItemShopSelected;
        }

        private void OnDisable()
        {
            GameEvent.OnItemShopSelected -= OnItemShopSelected;
        }

        /// <summary>
        /// A short purchase is refused with MoneyManager's answer; an item without a price is free.
        /// </summary>
        private void OnItemShopSelected(int index)
        {
            var item = m_data[index];
            var money = PersistentSingleton<GameManager>.Instance.MoneyManager;
            // A mother ship docks once, so one already held is not sold again.
            if (item is ConfAssetItemMotherShip ship && PersistentSingleton<GameManager>.Instance.InventoryManager.MatherShip.Contains(ship))
            {
                return;
            }
            if (m_conf.m_isNeedMoney && item.m_price != null)
            {
                if (!money.IsEnoughMoney(item.m_price))
                {
                    return;
                }
                money.SubMoney(item.m_price);
            }
            PersistentSingleton<GameManager>.Instance.InventoryManager.AddItem(item);
        }

        public override void OnOpen()
        {
            base.OnOpen();
            var data = m_data = m_conf.RefreshData();
            for (int i = 0; i < m_grids.Length; i++)
            {
                data.TryGetValue(i, out var item);
                m_grids[i].SetItem(i, item);
                var price = m_grids[i].GetComponentInChildren<UIPrice>(true);
                price.gameObject.SetActive(item != null && item.m_price != null && item.m_price.Count > 0);
                if (price.gameObject.activeSelf)
                {
                    price.SetData(item.m_price[0]);
                }
            }
        }
    }
}
