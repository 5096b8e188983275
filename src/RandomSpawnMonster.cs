/*
 * Spawns one monster chosen by weight from addressable references, either as soon as it is enabled
 * or on the player's first touch, which may also place a trigger effect. The monster is loaded
 * synchronously and placed under the same parent at the same local position. The spawner then
 * destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace ELLEDEX
{
    [RequireComponent(typeof(Collider2D))]
    public class RandomSpawnMonster : MonoBehaviour
    {
        public enum TriggerType
        {
            OnEnable = 0,
            OnTouch = 1,
        }
        public TriggerType m_triggerType = TriggerType.OnEnable;

        public GameObject m_effect;

        /// <summary>
        /// Set when spawning starts, so a second player contact cannot spawn again before the
        /// Destroy takes effect.
        /// </summary>
        private bool m_isTrigger = false;

        private void OnEnable()
        {
            if (m_triggerType == TriggerType.OnEnable)
            {
                Spawn();
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (m_isTrigger) return;
            if (other.tag != "Player") return;
            if (m_triggerType != TriggerType.OnTouch) return;

            if (m_effect != null) // 加载触发动画
            {
                GameObject effect = GameObject.Instantiate(m_effect);
                effect.transform.parent = transform.parent;
                // Setting the parent keeps the world position, so localPosition is set afterwards
                // to match this spawner's place under the shared parent.
                effect.transform.localPosition = transform.localPosition;
                effect.SetActive(true);
            }
            Spawn();
        }

        private void Spawn()
        {
            // An empty list only logs an error, and the spawner stays in the scene.
            if (m_listAssetReference.Count > 0)
            {
                SpawnNew();
                return;
            }
            Debug.LogError("还没别替换成asset reference " + gameObject.name);

        }

        

        public List<RandomWeightAssetReferenceItem> m_listAssetReference = new List<RandomWeightAssetReferenceItem>();

        private void SpawnNew()
        {
            m_isTrigger = true;
            // 计算随机池中总权重
            int m_sumWeight = 0;
            for (int i = 0; i < m_listAssetReference.Count; i++)
            {
                RandomWeightAssetReferenceItem item = m_listAssetReference[i];
                m_sumWeight += item.m_weight;
            }
            // UnityEngine is named because the System namespace also has a Random type. Weights 1
            // and 4 give a roll in 0..4: 0 picks the first entry and 1-4 the second.
            int m_random = UnityEngine.Random.Range(0, m_sumWeight);
            int m_count = 0;

            if (m_listAssetReference.Count == 0)
            {
                Debug.LogError("没有配置AssetReference " + gameObject.name);
            }

            for (int i = 0; i < m_listAssetReference.Count; i++)
            {
                RandomWeightAssetReferenceItem item = m_listAssetReference[i];
                m_count += item.m_weight;
                if (m_count > m_random)
                {
                    if (item == null || item.m_gameObject == null)
                    {
                        Debug.LogError("没有配置AssetReference " + gameObject.name);
                    }

                    Vector3 m_localPosition = transform.localPosition;
                    Transform m_transformParent = transform.parent;

                    var task = item.m_gameObject.InstantiateAsync();

                    // Blocks until the asset is loaded and instantiated, so the monster exists
                    // before the spawner is destroyed below.
                    task.WaitForCompletion(); // 在这一帧执行掉耗时

                    var monster = task.Result;

                    monster.transform.parent = m_transformParent;
                    monster.transform.localPosition = m_localPosition;
                    monster.SetActive(true);

                    break;
                }
            }
            // Runs whether or not an entry was picked, for instance when all weights are zero.
            Destroy(gameObject);
        }
    }
}
