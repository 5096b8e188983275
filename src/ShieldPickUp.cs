using UnityEngine;

namespace ELLEDEX
{
    public class ShieldPickUp : LootItem
    {
        [SerializeField] private int fullHealthScoreBonus = 200;
        [SerializeField] private float shieldBonus = 20;
        [SerializeField] private AudioData fullHealthPickUpSFX;

        /// <summary>
        /// Raises the player's magic shield before the base pickup runs.
        /// </summary>
        protected override void PickUp()
        {
            PersistentSingleton<PlayerController>.Instance.Player.ShowMagicShield();
            base.PickUp();
        }
    }
}
