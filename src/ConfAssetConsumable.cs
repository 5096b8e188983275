/*
 * Configures a consumable item with an amount and a kind. Use applies that amount to the current
 * player.
 */
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 消耗品
    /// 
    /// </summary>
    [CreateAssetMenu(fileName = "ConfAssetConsumable", menuName = "ELLEDEX/Consumable/ConfAssetConsumable", order = 1)]
    public class ConfAssetConsumable : ConfAssetItem
    {
        public long m_value;
        public ConsumableType m_consumableType;

        public ConfAssetConsumable() : base()
        {
            // Sets the default for newly created assets; a value saved in the asset is loaded over
            // it.
            m_type = ItemType.Consumable;
        }
        
        public void Use()
        {
            // Only Hp and Mp have an effect; any other kind leaves the player unchanged.
            switch (m_consumableType)
            {
                case ConsumableType.Hp:
                    PersistentSingleton<PlayerController>.Instance.Player.AddHp(m_value);
                    break;
                case ConsumableType.Mp:
                    PersistentSingleton<PlayerController>.Instance.Player.AddMP(m_value);
                    break;
            }
        }
    }
}
