/*
 * A plain inventory item that exposes its config as a tech-material config and adds no behavior.
 */
namespace ELLEDEX
{
    public class ItemTechMaterial: Item
    {
        
        public ConfAssetItemTechMaterial Config => m_config as ConfAssetItemTechMaterial;
        public ItemTechMaterial(ConfAssetItemTechMaterial config) : base(config)
        {
        }
    }
}
