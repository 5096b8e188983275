/*
 * On each action tick with a target, turns the brain to face it, rotates the owner's weapon toward
 * it and sometimes fires.
 */
using UnityEngine;

namespace ELLEDEX
{
    [CreateAssetMenu(fileName = "BrainActionShoot", menuName = "ELLEDEX/AI/Action/BrainActionShoot", order = 1)]
    public class BrainActionShoot : BrainAction
    {       
        public override void PerformAction(BrainContext context)
        {
            if (context.m_brain.Target == null)
            {
                return;
            }
            Vector2 direction = (context.m_brain.Target.transform.position - context.m_brain.transform.position).normalized;
            context.m_brain.AILookTowards(direction);
            PointTowardsPlayer(context);
        }
        public void PointTowardsPlayer(BrainContext context)
        {
            IDamageable target = context.m_brain.Target;
            Vector2 weaponPosition = new Vector2(context.m_brain.transform.position.x,
                                                context.m_brain.transform.position.y);
            Vector2 targetPosition = new Vector2(target.transform.position.x,
                                                 target.transform.position.y);

            // Atan2 returns -180 to 180 degrees, and negatives are shifted into 0 to 360. A target
            // straight below gives -90, which becomes 270.
            float angle = Mathf.Atan2(targetPosition.y - weaponPosition.y, targetPosition.x - weaponPosition.x) * Mathf.Rad2Deg;
            if (angle < 0)
            {
                angle += 360;
            }
            context.m_brain.m_owner.RotationWeapon(angle);
            TryToTriggerWeapon(context.m_brain.m_owner);
        }

        private void TryToTriggerWeapon(Character owner)
        {
            // Random.value lies in 0 to 1, so about 45% of action ticks fire. The real fire rate
            // therefore depends on the brain's action frequency.
            if (Random.value < 0.45f)
            {
                owner.Fire();
            }

        }


    }
}
