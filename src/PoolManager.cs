using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Object pools by prefab, created on demand. Release hands out an inactive copy of the prefab
    /// (a new one when all copies are in use), placed and activated, so its OnEnable re-arms it.
    /// Copies go back to the pool by deactivating themselves; destroyed copies are dropped.
    /// </summary>
    public static class PoolManager
    {
        private static readonly Dictionary<GameObject, List<GameObject>> s_pools = new Dictionary<GameObject, List<GameObject>>();

        private static GameObject Take(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            if (prefab == null) return null;
            if (!s_pools.TryGetValue(prefab, out var pool))
            {
                pool = new List<GameObject>();
                s_pools[prefab] = pool;
            }
            pool.RemoveAll(x => x == null);
            var obj = pool.Find(x => !x.activeSelf);
            if (obj == null)
            {
                // The copy is made inactive, so its Awake and OnEnable run once it is placed.
                bool active = prefab.activeSelf;
                prefab.SetActive(false);
                obj = Object.Instantiate(prefab, position, rotation, parent);
                prefab.SetActive(active);
                pool.Add(obj);
            }
            else if (parent != null)
            {
                obj.transform.SetParent(parent);
            }
            obj.transform.SetPositionAndRotation(position, rotation);
            if (obj.TryGetComponent(out IPoolObject poolObject)) poolObject.Reset();
            return obj;
        }

        public static GameObject Release(GameObject prefab, Vector3 position)
        {
            return Release(prefab, position, (Transform)null);
        }

        public static GameObject Release(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            var obj = Take(prefab, position, rotation, null);
            if (obj != null) obj.SetActive(true);
            return obj;
        }

        public static GameObject Release(GameObject prefab, Vector3 position, Transform parent)
        {
            var obj = Take(prefab, position, prefab == null ? Quaternion.identity : prefab.transform.rotation, parent);
            if (obj != null) obj.SetActive(true);
            return obj;
        }

        /// <summary>
        /// A projectile of a weapon: the weapon places and arms it before it activates. Scene and
        /// equipped weapons each declare their own PrepareProjectile, hence two overloads.
        /// </summary>
        public static GameObject Release(GameObject prefab, SceneRangeWeapon weapon) =>
            Release(prefab, weapon.transform, weapon.PrepareProjectile);

        public static GameObject Release(GameObject prefab, EquipWeapon weapon) =>
            Release(prefab, weapon.transform, weapon.PrepareProjectile);

        private static GameObject Release(GameObject prefab, Transform weapon, System.Action<GameObject> prepare)
        {
            var obj = Take(prefab, weapon.position, Quaternion.identity, null);
            if (obj == null) return null;
            prepare(obj);
            obj.SetActive(true);
            return obj;
        }
    }
}
