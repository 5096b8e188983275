/*
 * Defines weighted entries for direct objects and for asset references, and at start activates one
 * object from m_list picked by weight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace ELLEDEX
{
    [System.Serializable]
    public class RandomWeightItem
    {
        public GameObject m_gameObject;
        /// <summary>
        /// Relative chance: an item is picked with probability weight / sum of all weights.
        /// </summary>
        public int m_weight;
    }


    [System.Serializable]
    public class RandomWeightAssetReferenceItem
    {
        public AssetReference m_gameObject;
        public int m_weight;
    }

    public class RandomShow : MonoBehaviour
    {

        public List<RandomWeightItem> m_list = new List<RandomWeightItem>();

        public List<RandomWeightAssetReferenceItem> m_listAssetReference = new List<RandomWeightAssetReferenceItem>();

        void Start()
        {
            // 计算随机池中总权重
            int m_sumWeight = 0;
            for (int i = 0; i < m_list.Count; i++)
            {
                RandomWeightItem item = m_list[i];
                m_sumWeight += item.m_weight;
            }
            // Weights 2 and 3 give a sum of 5 and a roll in 0..4, so 0-1 picks the first item and
            // 2-4 the second. With a zero sum the roll is 0 and nothing is activated.
            int m_random = Random.Range(0, m_sumWeight);

            int m_count = 0;
            for (int i = 0; i < m_list.Count; i++)
            {
                RandomWeightItem item = m_list[i];
                m_count += item.m_weight;
                if (m_count > m_random)
                {
                    item.m_gameObject.SetActive(true);
                    break;
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
