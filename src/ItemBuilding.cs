/*
 * An item that, when added, raises the building-unlock event with its building config and then
 * removes itself from the inventory.
 */
namespace ELLEDEX
{
    public class ItemBuilding : Item
    {
        public ConfAssetBuildingData Config => m_config as ConfAssetBuildingData;

        public ItemBuilding(ConfAssetBuildingData config) : base(config)
        {
        }

        public override void OnAdd()
        {
            base.OnAdd();

            GameEvent.OnUnLockBuilding.Invoke(Config);
            PersistentSingleton<GameManager>.Instance.InventoryManager.RemoveItem(this);
        }
    }
}
