/*
 * An inventory item that, once added, gives its config to the player as a scene weapon and then
 * removes itself from the inventory.
 */
namespace ELLEDEX
{
    public class SceneWeaponItem : Item
    {
        public SceneWeaponItem(ConfAssetItem config) : base(config)
        {
        }

        public override void OnAdd()
        {
            base.OnAdd();
            PersistentSingleton<PlayerController>.Instance.Player.AddSceneWeapon(m_config as ConfAssetSceneWeapon);
            // 添加成功自动从背包删除
            PersistentSingleton<GameManager>.Instance.InventoryManager.RemoveItem(this);
        }
    }

}
