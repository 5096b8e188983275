/*
 * Heals every object on the masked layers while it stays inside this trigger, scaling a per-second
 * amount by the step time.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class HealInZone : MonoBehaviour
    {
        public LayerMask m_mask;
        public long healAmountPerSecond = 500L;

        private void OnTriggerStay2D(Collider2D other)
        {
            if ((1 << other.gameObject.layer & m_mask) != 0)
            {
                IDamageable damageable = other.GetComponent<IDamageable>();
                if (damageable != null)
                {
                    // The product is truncated, so 500 per second over a 0.02 s step heals 10.
                    long healAmount = (long)(healAmountPerSecond * Time.deltaTime);
                    Debug.Log("给" + other.name + " 加血" + healAmount);
                    damageable.AddHp(healAmount);
                }
            }
        }
    }
}
