using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Shop panel: each open lays the stock from ConfAssetShop.RefreshData out on the cells by
    /// index, each with its item's first price. A cell past the stock stays empty.
    /// </summary>
    public class PanelShop : PanelBase
    {
        [SerializeField] private ConfAssetShop m_conf;
        [SerializeField] private UIGridShopItem[] m_grids;

        public override void OnOpen()
        {
            base.OnOpen();
            var data = m_conf.RefreshData();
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
