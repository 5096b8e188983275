/*
 * Keeps a singleton registry of live enemy GameObjects so other code can find them. SpawnEnemy
 * takes an instance from PoolManager and registers it, and RandomEnemy picks any registered enemy.
 * The list is created in Awake, so every member must be reached only after Awake has run.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Every enemy adds itself when enabled and removes itself when it dies or is disabled.
    /// </summary>
    public class EnemyManager : SingletonMonoBehaviour<EnemyManager>
    {
        List<GameObject> m_enemyList;

        /// <summary>
        /// Returns null when no enemy is registered. Otherwise it picks uniformly, because the
        /// integer overload of Random.Range excludes its upper bound: with 3 enemies the index is
        /// 0, 1 or 2.
        /// </summary>
        public GameObject RandomEnemy
        {
            get
            {
                if (m_enemyList.Count == 0)
                {
                    return null;
                }

                return m_enemyList[Random.Range(0, m_enemyList.Count)];
            }
        }

        protected override void Awake()
        {
            base.Awake();
            m_enemyList = new List<GameObject>();
        }

        public void AddToList(GameObject enemy)
        {
            // The Contains check keeps each enemy in the list at most once, even when it is both
            // spawned here and added again on enable.
            if (!m_enemyList.Contains(enemy)) m_enemyList.Add(enemy);
        }

        public void RemoveFromList(GameObject enemy)
        {
            m_enemyList.Remove(enemy);
        }

        public GameObject SpawnEnemy(GameObject prefab, Vector3 position)
        {
            GameObject enemy = PoolManager.Release(prefab, position);
            AddToList(enemy);

            return enemy;
        }
    }
}
