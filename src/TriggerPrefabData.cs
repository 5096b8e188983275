using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// A prefab an attribute weapon spawns on an event, at most once per cooldown (seconds).
    /// No prefab means no effect.
    /// </summary>
    [System.Serializable]
    public class TriggerPrefabData
    {
        public GameObject prefab;
        public float cooldown;
    }

    /// <summary>
    /// Fires when the value (HP or mana) is at or below threshold.
    /// </summary>
    [System.Serializable]
    public class TriggerThresholdPrefab : TriggerPrefabData
    {
        public long threshold;
    }
}
