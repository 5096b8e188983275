/*
 * Sets stateName from the player's dash state name before base.Enter runs, spawns the roll effect
 * from the pool at the player's position and parented to it, then starts a roll lasting
 * m_rollTime.
 */
using UnityEngine;

namespace ELLEDEX
{
    [System.Serializable]
    public class PlayerState_Roll : PlayerState
    {
        public float m_rollTime = 0.35f;
        public GameObject m_rollVFX;
        public override void Enter()
        {
            stateName = PersistentSingleton<PlayerController>.Instance.Player.GetDashStateName();
            base.Enter();
            if (m_rollVFX != null)
            {
                Transform tf = player.transform;
                PoolManager.Release(m_rollVFX, tf.position, tf);
            }
            player.Roll(m_rollTime);
        }
    }
}
