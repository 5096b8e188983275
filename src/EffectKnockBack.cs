using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// 击退效果. Put on a trigger collider (a projectile or a hitbox). Brain, AIBrain and
    /// EnemyController copy these values when the trigger touches them, then enter their knockback
    /// state.
    /// </summary>
    public class EffectKnockBack : MonoBehaviour
    {
        public float m_knockbackForce = 10f;
        /// <summary>
        /// Seconds the knockback lasts.
        /// </summary>
        public float m_duration = 0.5f;
    }
}
