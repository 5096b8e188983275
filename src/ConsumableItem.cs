/*
 * An inventory item used up on add: its consumable config's Use runs at once, then the item is
 * removed from the inventory.
 */
namespace ELLEDEX
{
    public class ConsumableItem : Item
    {
        public ConsumableItem(ConfAssetItem config) : base(config)
        {
        }

        public override void OnAdd()
        {
            base.OnAdd();
            (m_config as ConfAssetConsumable).Use();
            // 添加成功但需要从背包删除(暂时)
            PersistentSingleton<GameManager>.Instance.InventoryManager.RemoveItem(this);
        }
    }
}
