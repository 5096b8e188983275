/*
 * Spawns the player's units from ships held in inventory. A polling coroutine checks twice a
 * second and, once any configured ship is held, starts one spawning loop, with _spawningStarted
 * keeping it to one. Each turn picks a random held ship, announces it, waits m_waitTime, waits for
 * population room, spawns its prefab at a random spawn point, then takes the ship out of inventory
 * and adds its population. The loop ends when the pool empties, and the poller can start it again
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace ELLEDEX
{
    public class PlayerUnitSpawner : MonoBehaviour
    {
        public ConfAssetItemShip[] m_confAssetShips;
        public List<Transform> m_spawnList;
        public float m_waitTime = 1.1f;
        private WaitForSeconds m_wait;
        private WaitForSeconds _waitCheck     = new WaitForSeconds(0.5f);
        private bool           _spawningStarted = false;

        [SerializeField] private bool m_isDebug;

        void Start()
        {
            // m_wait is made once here, so changing m_waitTime afterwards has no effect.
            m_wait        = new WaitForSeconds(m_waitTime);
            StartCoroutine(CheckAndStartSpawning());
        }
        public void Refresh()
        {

        }

        IEnumerator CheckAndStartSpawning()
        {
            while (true)
            {
                if (!_spawningStarted && GetPool().Count > 0)
                {
                    _spawningStarted = true;
                    StartCoroutine(SpawningCoroutine());
                }
                yield return _waitCheck;
            }
        }

        /// <summary>
        /// Keeps the result of GetShip for each configured ship id, leaving out the ids that return
        /// null.
        /// </summary>
        List<ItemShip> GetPool()
        {
            var pool = new List<ItemShip>();
            foreach (var item in m_confAssetShips)
            {
                var ship = PersistentSingleton<GameManager>.Instance.InventoryManager.GetShip(item.m_id);
                if (ship != null)
                {
                    pool.Add(ship);
                }
            }

            return pool;
        }


        IEnumerator SpawningCoroutine()
        {
            while (true)
            {
                if (!m_isDebug)
                {
                    while (PersistentSingleton<GameManager>.Instance.IsFullPopulation())
                    {
                        Debug.Log("人口已满，无法刷怪");
                        yield return m_wait;
                    }
                }

                var pool = GetPool();
                if (pool.Count == 0)
                {
                    _spawningStarted = false;
                    yield break;
                }

                var poolItem = pool[Random.Range(0, pool.Count)];

                GameEvent.OnSpawnUnit(m_waitTime, poolItem);

                yield return m_wait;

                if (!m_isDebug)
                {
                    // Debug mode skips both waits. Example: with 8 units and capacity 10, a ship
                    // of population 3 waits, since 3 + 8 = 11 > 10.
                    while (poolItem.Config.m_population + PersistentSingleton<GameManager>.Instance.UnitCount >
                           PersistentSingleton<GameManager>.Instance.UnitCapacity)
                    {
                        Debug.Log("人口不足，无法刷怪");
                        yield return m_wait;
                    }
                }

                // m_spawnList needs at least one entry.
                var spawn = m_spawnList[Random.Range(0, m_spawnList.Count)];
                var brain = SingletonMonoBehaviour<EnemyManager>.Instance
                    .SpawnEnemy(poolItem.Config.GetPrefab(), spawn.position)
                    .GetComponent<Brain>();

                if (brain)
                {
                    brain.SetBornPosition(spawn.position);
                }


                PersistentSingleton<GameManager>.Instance.InventoryManager.DelShip(poolItem.Config);
                PersistentSingleton<GameManager>.Instance.AddUnitCount(poolItem.Config.m_population);
            }
        }
    }
}
