/*
 * Receives animation events for a boss attack. The owner's Attack stores the attack prefab and
 * idle state through Set. The animation's begin event then spawns a copy of the prefab, the end
 * event destroys it, and the last event returns the Animator to the idle state. SetOwner must run
 * before any attack, because mirroring is read from the owner's body.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class EnemyAnimationEvent : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_projectile;

        private GameObject m_attackPrefab;

        private string m_idleAnimationName;

        private EnemyBehaivor m_owner;

        public void SetOwner(EnemyBehaivor owner)
        {
            m_owner = owner;
        }

        public void Set(GameObject attackPrefab, string idleAnimationName)
        {
            m_attackPrefab = attackPrefab;
            m_idleAnimationName = idleAnimationName;
        }

        public void EventBeginAttack()
        {
            // The copy spawns at the prefab's own world position and rotation, not relative to
            // this object.
            m_projectile = GameObject.Instantiate(m_attackPrefab,  m_attackPrefab.transform.position, m_attackPrefab.transform.rotation);
            
            // When the owner's body is mirrored, the projectile is turned 180° around Y and its X
            // angle is negated so that it faces the other way.
            if (m_owner.Body.localScale.x < 0)
            {
                Vector3 prefabEuler = m_attackPrefab.transform.rotation.eulerAngles;
                m_projectile.transform.localEulerAngles = new Vector3(-prefabEuler.x, prefabEuler.y + 180f, prefabEuler.z);
            }
            
            m_projectile.SetActive(true);
            
        }

        public void EventEndAttack()
        {
            // 动画结束
            if (m_projectile != null)
            {
                // Only the latest projectile is tracked, so a second begin event before this one
                // replaces the reference.
                Destroy(m_projectile);
            }
        }

        public void EventEndAttackAnimation()
        {
            transform.GetComponent<Animator>().Play(m_idleAnimationName);
        }
    }
}
