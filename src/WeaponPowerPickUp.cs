/*
 * A loot pickup that adds nothing beyond the base pickup behavior.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class WeaponPowerPickUp : LootItem
    {
        [SerializeField] private int fullPowerScoreBonus = 200;
        [SerializeField] private AudioData fullPowerPickUpSFX;

        protected override void PickUp()
        {
            base.PickUp();
        }
    }
}
