/*
 * Hands its scene-weapon config directly to the player on contact, skipping the inventory, then
 * hides at once and is destroyed 0.5 s later.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class PickupSceneWeaponItem : MonoBehaviour
    {
        [SerializeField]
        protected ConfAssetSceneWeapon m_conf;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!other.CompareTag("Player")) return;

            PersistentSingleton<PlayerController>.Instance.Player.AddSceneWeapon(m_conf);

            gameObject.SetActive(false);
            Destroy(gameObject, 0.5f);
        }
    }
}
