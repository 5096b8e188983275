using UnityEngine;

namespace ELLEDEX
{
    public class ShieldPickUp : LootItem
    {
        [SerializeField] private int fullHealthScoreBonus = 200;
        [SerializeField] private float shieldBonus = 20;
        [SerializeField] private AudioData fullHealthPickUpSFX;

        /// <summary>
        /// Pickup behaviour comes entirely from the base LootItem.
        /// </summary>
        protected override void PickUp()
        {
            base.PickUp();
        }
    }
}
