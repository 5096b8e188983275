/*
 * Points a simple projectile at the player before the base start-up runs.
 */
using UnityEngine;

namespace ELLEDEX
{

    public class ProjectileAimingPlayer : ProjectileSimple
    {
        protected override void OnEnable()
        {
            Player player = PersistentSingleton<PlayerController>.Instance.Player;
            if (player != null)
            {
                SetTarget(player.gameObject);
                Vector3 direction = player.transform.position - transform.position;
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                // The -90 turns local up toward the player: a player straight to the right gives
                // atan2 = 0°, so a rotation of -90° maps local up to world right.
                transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
            }
            base.OnEnable();
        }
    }
}
