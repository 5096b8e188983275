/*
 * A loot pickup that adds m_value to the player's MP before the base pickup runs.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class MPPickUp : LootItem
    {
        public long m_value;
        
        protected override void PickUp()
        {
            PersistentSingleton<PlayerController>.Instance.Player.AddMP(m_value);
            base.PickUp();
        }
    }
}
