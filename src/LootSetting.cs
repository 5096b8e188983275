/*
 * One loot entry: a prefab released from the pool at a position with a percent chance.
 */
using System;
using UnityEngine;

namespace ELLEDEX
{
    [Serializable]
    public class LootSetting
    {
        public GameObject prefab;
        [Range(0, 100)] public float dropPercentage;

        public void Spawn(Vector3 position)
        {
            // A roll from 0 to 100 at or below dropPercentage spawns the prefab, so a setting of
            // 100 always drops.
            if (UnityEngine.Random.Range(0f, 100f) <= dropPercentage)
            {
                PoolManager.Release(prefab, position);
            }
        }
    }
}
