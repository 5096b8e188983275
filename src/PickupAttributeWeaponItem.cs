/*
 * Gives its attribute-weapon config straight to the player on contact, with no inventory check,
 * then hides at once and is destroyed half a second later.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class PickupAttributeWeaponItem : MonoBehaviour
    {
        [SerializeField]
        protected ConfAssetAttributeWeapon m_conf;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.CompareTag("Player")) return;

            PersistentSingleton<PlayerController>.Instance.Player.AddAttributeWeapon(m_conf);

            gameObject.SetActive(false);
            Destroy(gameObject, 0.5f);
        }
    }
}
