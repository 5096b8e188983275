using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    /// <summary>
    /// Only SpawnEnemy adds to the list, so every despawn should be paired with RemoveFromList.
    /// </summary>
    public class EnemyManager : SingletonMonoBehaviour<EnemyManager>
    {
        List<GameObject> m_enemyList;

        public GameObject RandomEnemy
        {
            get
            {
                // Returns null when nothing is tracked, so callers must check.
                if (m_enemyList.Count == 0)
                {
                    return null;
                }

                // The int overload of Random.Range excludes its max, so the index is always in
                // range.
                return m_enemyList[Random.Range(0, m_enemyList.Count)];
            }
        }

        protected override void Awake()
        {
            base.Awake();
            m_enemyList = new List<GameObject>();
        }

        public void RemoveFromList(GameObject enemy)
        {
            m_enemyList.Remove(enemy);
        }

        public GameObject SpawnEnemy(GameObject prefab, Vector3 position)
        {
            GameObject enemy = PoolManager.Release(prefab, position);
            m_enemyList.Add(enemy);

            return enemy;
        }
    }
}
