/*
 * Each update, when the brain has a Target, turns the AI to face it, rotates the owner's weapon to
 * the target's angle and fires with a 45% chance.
 */
using UnityEngine;
using System;

namespace ELLEDEX
{
    public class AIActionShoot : AIAction
    {
        public override void PerformAction()
        {
            if (m_brain.Target == null)
            {
                return;
            }
            Vector2 direction = (m_brain.Target.position - m_brain.transform.position).normalized;
            m_brain.AILookTowards(direction);
            PointTowardsPlayer();
        }
        public void PointTowardsPlayer()
        {
            Transform target = m_brain.Target;
            // 获取自身和目标物体的位置
            Vector2 enemyPosition = new Vector2(m_brain.transform.position.x, m_brain.transform.position.y);
            Vector2 targetPosition = new Vector2(target.position.x, target.position.y);

            // 计算物体朝向目标物体的方向角度
            float angle = Mathf.Atan2(targetPosition.y - enemyPosition.y, targetPosition.x - enemyPosition.x) * 180 / Mathf.PI;
            // Atan2 gives -180 to 180 degrees, and negative results are moved into 0 to 360. For
            // example, a target below and to the right at (1,-1) gives -45, which becomes 315.
            if (angle < 0)
            {
                angle += 360;
            }
            m_brain.m_owner.RotationWeapon(angle);
            TryToTriggerWeapon(m_brain.m_owner);
        }

        private void TryToTriggerWeapon(Character owner)
        {
            // Random.value lies in [0,1], so about 45% of calls fire.
            if (UnityEngine.Random.value < 0.45f)
            {
                owner.Fire();
            }
        }
    }
}
