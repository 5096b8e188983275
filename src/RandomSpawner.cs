/*
 * On Start, places copies of a prefab at distinct, randomly chosen spawn points. The point list is
 * copied and shuffled, and the first itemCount entries are used, so no point gets two items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX
{
    public class RandomSpawner : MonoBehaviour
    {
        public List<Transform> spawnPoints; // 场景中所有可能的刷新点
        public GameObject itemPrefab; // 要刷新的物品预制体
        public int itemCount = 3; // 随机生成的数量，这里是3个

        void Start()
        {
            SpawnItems();
        }

        void SpawnItems()
        {
            if (spawnPoints == null || spawnPoints.Count == 0 || itemPrefab == null)
            {
                Debug.LogWarning("请检查刷新点列表和物品Prefab是否设置");
                return;
            }

            // 确保生成数量不超过刷新点总数
            if (itemCount > spawnPoints.Count)
            {
                Debug.LogWarning("生成数量超过了刷新点数量，会自动限制为最大数量");
                // Clamps the field itself, so the reduced count stays on the component after this
                // call.
                itemCount = spawnPoints.Count;
            }

            // 创建刷新点列表的副本，并对其进行随机化，这样可以避免重复选择
            List<Transform> availablePoints = new List<Transform>(spawnPoints);
            ShuffleList(availablePoints);

            // 生成指定数量的物品
            for (int i = 0; i < itemCount; i++)
            {
                // 从随机化后的列表中取出第 i 个点
                Transform spawnPoint = availablePoints[i];

                // 在选定的位置生成物品
                Instantiate(itemPrefab, spawnPoint.position, spawnPoint.rotation);
            }
        }

        // 辅助方法：用于列表随机化的Fisher-Yates洗牌算法
        void ShuffleList<T>(List<T> list)
        {
            // Each position from the end swaps with a random index at or below it. For 3 points,
            // index 2 swaps with one of 0 to 2, then index 1 with one of 0 to 1.
            for (int i = list.Count - 1; i > 0; i--)
            {
                // The int overload of Random.Range excludes its max, hence i + 1.
                int j = Random.Range(0, i + 1);
                T temp = list[i];
                list[i] = list[j];
                list[j] = temp;
            }
        }
    }
}
