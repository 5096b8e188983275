/*
 * An inventory item that, once added, gives its config to the player as an attribute weapon and
 * then removes itself from the inventory.
 */
namespace ELLEDEX
{
    public class AttributeWeaponItem : Item
    {
        public AttributeWeaponItem(ConfAssetItem config) : base(config)
        {
        }

        public override void OnAdd()
        {
            base.OnAdd();
            PersistentSingleton<PlayerController>.Instance.Player.AddAttributeWeapon(m_config as ConfAssetAttributeWeapon);
            // 添加成功后需要从背包删除
            PersistentSingleton<GameManager>.Instance.InventoryManager.RemoveItem(this);
        }
    }
}
