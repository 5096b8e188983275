/*
 * A loot pickup that adds m_value to the player's HP before the base pickup runs.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class HPPickUp : LootItem
    {
        public long m_value;
        
        protected override void PickUp()
        {
            PersistentSingleton<PlayerController>.Instance.Player.AddHp(m_value);
            base.PickUp();
        }
    }
}
