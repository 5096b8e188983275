/*
 * Ship item exposing its config as ConfAssetItemShip; its m_count hides the base field.
 */
namespace ELLEDEX
{
    public class ItemShip: Item
    {
        public int m_count;
        public ConfAssetItemShip Config => m_config as ConfAssetItemShip;

        public ItemShip(ConfAssetItemShip config) : base(config)
        {
        }
    }
}
