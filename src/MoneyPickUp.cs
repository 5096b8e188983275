/*
 * A loot pickup that gives the player the configured Money amount, then runs the base pickup.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class MoneyPickUp : LootItem
    {
        [SerializeField] private Money m_money;
        protected override void PickUp()
        {
            PersistentSingleton<GameManager>.Instance.MoneyManager.AddMoney(m_money);
            base.PickUp();
        }
    }
}
