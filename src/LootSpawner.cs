/*
 * Rolls every loot setting at a drop position, each at its own random offset within m_radius, so
 * one call can spawn several drops.
 */
using UnityEngine;

namespace ELLEDEX
{
    public class LootSpawner : MonoBehaviour
    {
        [SerializeField] private LootSetting[] lootSettings;
        [SerializeField] private float m_radius = 1;

        public void Spawn(Vector2 position)
        {
            foreach (var lootSetting in lootSettings)
            {
                // The Vector2 sum converts to a Vector3 with z set to 0.
                lootSetting.Spawn(position + UnityEngine.Random.insideUnitCircle * m_radius);
            }
        }
    }
}
